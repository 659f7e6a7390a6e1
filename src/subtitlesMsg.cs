using UnityEngine;

/// <summary>
/// HUD subtitle line. Other scripts set subTitle and then showSubtitle; the label shows subTitle for as
/// long as showSubtitle stays true (a new subTitle replaces the text at once) and is cleared when it
/// goes false.
/// </summary>
[System.Serializable]
public class subtitlesMsg : MonoBehaviour {

	[System.NonSerialized] public static bool showSubtitle = false;				//shows/hides the subtitle
	[System.NonSerialized] public static string subTitle;						//text of the line to be displayed

	public GameObject subtitleLabel;												//the UILabel which displays the text

  public virtual void Update () {
		if (subtitlesMsg.showSubtitle == true) {
			subtitleLabel.GetComponent<UILabel>().text = subtitlesMsg.subTitle;
		} else {
			subtitleLabel.GetComponent<UILabel>().text = "";
		}
	}
}

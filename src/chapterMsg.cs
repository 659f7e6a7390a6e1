using UnityEngine;
using System.Collections;

[System.Serializable]
public class chapterMsg : MonoBehaviour {

	[System.NonSerialized] public static bool showChapter = false;					//turns on/off the chapter texture
	[System.NonSerialized] public static string chapterTitle; 						//text of the title to be displayed
	public float waitLength = 8.0f;													//how long title stays on screen
	public GameObject chapterLabel;													//the UILabel which displays the text
	public GameObject tween;														//performs the opening/closing animation

  public virtual void Update () {
		if (chapterMsg.showChapter == true) {
			this.StartCoroutine_Auto(displayMessage(chapterMsg.chapterTitle, this.waitLength));
			chapterMsg.showChapter = false;
			// waitLength goes back to 8 after each title, so an inspector value other than 8
			// applies only to the first title shown.
			this.waitLength = 8.0f;
		}
	}

  /// <summary>
  /// Reversing the tween opens the banner and playing it forward closes it.
  /// </summary>
  public virtual System.Collections.IEnumerator displayMessage (string chapterTitle, float waitLength) {
		//reverse tween
		(tween.GetComponent("TweenPosition") as TweenPosition).PlayReverse();
		chapterLabel.GetComponent<UILabel>().text = chapterTitle; 
		yield return new WaitForSeconds(waitLength);
		//replay tween
		(tween.GetComponent("TweenPosition") as TweenPosition).PlayForward();
	}
}

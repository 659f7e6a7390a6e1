/*
 * When the player enters the trigger, shows the audio clip's localized subtitle lines one after
 * another through subtitlesMsg's static fields, each for its own time.
 */
using UnityScript.Lang;
using Boo.Lang;
using System.Collections;

[System.Serializable]
public class cutsceneSubtitles : UnityEngine.MonoBehaviour
{
	private Array subtitleSegments;
	
	public float startDelay;
	public float[] subtitleTimers;

  public cutsceneSubtitles() {
		subtitleSegments = new Array();
	}

  public virtual void Start() {
		var clipName = this.audio.clip.ToString();
		// Drops the last 24 characters of the clip's string form, and the rest is the key looked
		// up in the subtitles section.
		clipName = clipName.Remove(clipName.Length - 24);
		var tempString = Language.Get(clipName,"subtitles");
		// Segments are split on the two-character text backslash-n, not on a newline.
		subtitleSegments = tempString.Split(new string[] { "\\n" }, System.StringSplitOptions.None);
	}

  public virtual IEnumerator ShowSubtitles() {
		yield return new UnityEngine.WaitForSeconds(startDelay);
		for (var i = 0; i < subtitleTimers.Length; i++) {
			subtitlesMsg.subTitle = System.Convert.ToString(subtitleSegments[i]);
			subtitlesMsg.showSubtitle = true;
			yield return new UnityEngine.WaitForSeconds(subtitleTimers[i]);
			subtitlesMsg.showSubtitle = false;
		}
	}

  public virtual void OnTriggerEnter(UnityEngine.Collider other) {
		if (other.gameObject.name == "Player") {
			// Disabling the collider keeps later entries from restarting the sequence.
			this.transform.gameObject.collider.enabled = false;
			this.StartCoroutine_Auto(this.ShowSubtitles());
		}
	}
}

using UnityEngine;
using System.Collections;

public partial class landingSiteStartScript : MonoBehaviour
{
	/// <summary>
	/// Shows the named intro line (mission control and crew) as a subtitle, its text taken from the
	/// subtitles sheet under the same name. The line is hidden 3 seconds later unless a newer line has
	/// replaced it by then.
	/// </summary>
	public void triggerMcDialog (string dialogName)
	{
		string line = Language.Get(dialogName, "subtitles");
		subtitlesMsg.subTitle = line;
		subtitlesMsg.showSubtitle = true;
		StartCoroutine(hideLine());

		IEnumerator hideLine ()
		{
			yield return new WaitForSeconds(3);
			if (subtitlesMsg.subTitle == line) {
				subtitlesMsg.showSubtitle = false;
			}
		}
	}
}

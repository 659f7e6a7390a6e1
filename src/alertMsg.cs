using UnityEngine;
using System.Collections;

[System.Serializable]
public class alertMsg : MonoBehaviour {

	[System.NonSerialized] public static bool showAlert = false;					//turns on/off the alert texture
	[System.NonSerialized] public static string alertMessage; 						//text of the message to be displayed
	[System.NonSerialized] public static float msgLength = 8.0f;					//how long message stays on screen
	[System.NonSerialized] public static bool silentMsg;							//sets whether alert makes sound or not

	public AudioClip alertSound;													//sound made when alert appears
	public GameObject alertLabel;													//the UILabel which displays the text
	public GameObject blackBox;
	public GameObject tween;														//performs the opening/closing animation
	private int alertCount;															//counts the alerts shown; only the newest closes the box

  /// <summary>
  /// Other scripts request an alert by setting the statics and then showAlert. silentMsg and
  /// msgLength go back to their defaults after each alert, so set them every time.
  /// </summary>
  public virtual void Update () {
		if (alertMsg.showAlert == true) {
			this.StartCoroutine_Auto(displayMessage(alertMsg.alertMessage, alertMsg.silentMsg, alertMsg.msgLength));
			alertMsg.showAlert = false;
			alertMsg.silentMsg = false;
			alertMsg.msgLength = 8.0f;
		}
	}

  /// <summary>
  /// A second alert within msgLength overwrites the label, and the box then closes on the second
  /// alert's timer, not the first's.
  /// </summary>
  public virtual System.Collections.IEnumerator displayMessage (string alertMessage, bool silentMsg, float msgLength) {
		int thisAlert = ++alertCount;
		//check for silentMsg
		if (silentMsg == false) {
			//play sound
			this.audio.PlayOneShot(this.alertSound);
		}
		//reverse tween
		(tween.GetComponent("TweenPosition") as TweenPosition).PlayReverse();
		alertLabel.GetComponent<UILabel>().text = alertMessage; 
		yield return new WaitForSeconds(msgLength);
		//replay tween, unless a newer alert is on screen
		if (thisAlert == alertCount) (tween.GetComponent("TweenPosition") as TweenPosition).PlayForward();
	}
}

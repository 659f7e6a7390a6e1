/*
 * Draws the inspector-set hudMessage in hudSkin as a screen label on every GUI pass.
 */
using UnityEngine;

[System.Serializable]
public class buildNotice : MonoBehaviour {

	public GUISkin hudSkin;
	[System.NonSerialized] public static bool showHUD;
	public string hudMessage;
	private GameObject camera1;

  public virtual void Start () {
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
	}

  public virtual void OnGUI () {
		GUI.skin = hudSkin;
		var pw = Screen.width / 2;
		var ph = Screen.height / 2;
		
		// Rect is 1% in from the top-left, 95% wide and 40% tall: on 1920x1080 that is (19.2,
		// 10.8, 1824, 432).
		GUI.Label(new Rect(Screen.width * 0.01f,Screen.height * 0.01f,Screen.width * 0.95f,Screen.height * 0.4f),hudMessage);
		
	}
}

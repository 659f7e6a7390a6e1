using UnityEngine;

/// <summary>
/// Text of the menu's entries, set by the level scripts. Nothing in the game reads them back yet.
/// </summary>
[System.Serializable]
public class defaultMenu : MonoBehaviour {

	[System.NonSerialized] public static string actionName;						//label of the menu's action entry ("Skip Intro" during the landing-site intro, then "Awaken")
	[System.NonSerialized] public static string restartLink;					//what the menu's restart entry leads to
}

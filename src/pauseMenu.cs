using UnityEngine;

/// <summary>
/// The pause menu. The "Pause" button opens it while pauseEnabled is set and closes it again; while it
/// is shown game time stops (Time.timeScale 0) and menuGUI is active, and gameButtons handles the menu
/// buttons. doHideMenu closes it and lets time run again.
/// </summary>
[System.Serializable]
public class pauseMenu : MonoBehaviour {

	[System.NonSerialized] public static bool pauseEnabled = true;				//the player may pause (not while dying or on the start-over screen)
	[System.NonSerialized] public static bool showMenu = false;				//the pause menu is shown

	public GameObject menuGUI;														//the menu shown while paused

  public virtual void Update () {
		if (Input.GetButtonDown("Pause")) {
			if (pauseMenu.showMenu) {
				doHideMenu();
			} else if (pauseMenu.pauseEnabled) {
				pauseMenu.showMenu = true;
				Time.timeScale = 0;
				menuGUI.SetActiveRecursively(true);
				Screen.lockCursor = false;
			}
		}
	}

  public virtual void doHideMenu () {
		pauseMenu.showMenu = false;
		Time.timeScale = 1;
		menuGUI.SetActiveRecursively(false);
		Screen.lockCursor = true;
	}
}

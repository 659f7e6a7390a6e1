using UnityEngine;

[System.Serializable]
public class userPrefs : MonoBehaviour {

	[System.NonSerialized] public static bool invertY;								//inverts the Y-axis
	[System.NonSerialized] public static bool camAutoCenter = true;					//enables or disables the auto-centering of the camera
	[System.NonSerialized] public static bool highQuality = true;
	[System.NonSerialized] public static string langChoice;							//sets the language
	[System.NonSerialized] public static bool brightenDark;							//raises the sun light values in dark areas
	[System.NonSerialized] public static bool isBright;								//whether the sun lights are currently raised

  public virtual void Start () {
		//load saved preferences
		this.LoadSavedPrefs();
	}

  public virtual void Update () {
	
	}

  /// <summary>
  /// Each setting is read only when its tag exists in lpPrefs.txt; otherwise the static default
  /// stays (camAutoCenter and highQuality true, the other flags false, langChoice null).
  /// </summary>
  public virtual void LoadSavedPrefs () {
		//load invert looking Y setting
		if (ES2.Exists("lpPrefs.txt?tag=invertY")) {
			invertY = ES2.Load<bool>("lpPrefs.txt?tag=invertY");
			// The options checkbox is set to match the loaded value, so this panel path must exist
			// when Start runs.
			var menuItem = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/invertLook");
			var tempCheck = (menuItem.GetComponent("UICheckbox") as UICheckbox);
			tempCheck.isChecked = invertY;
		}
		
		//load camera auto center setting
		if (ES2.Exists("lpPrefs.txt?tag=camAutoCenter")) {
			camAutoCenter = ES2.Load<bool>("lpPrefs.txt?tag=camAutoCenter");
			var menuItem = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/cameraAutoCenter");
			var tempCheck = (menuItem.GetComponent("UICheckbox") as UICheckbox);
			tempCheck.isChecked = camAutoCenter;
		}
		
		if (ES2.Exists("lpPrefs.txt?tag=highQuality")) {
			highQuality = ES2.Load<bool>("lpPrefs.txt?tag=highQuality");
			var menuItem = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/highQuality");
			var tempCheck = (menuItem.GetComponent("UICheckbox") as UICheckbox);
			tempCheck.isChecked = highQuality;
		}
		
		//load language choice
		if (ES2.Exists("lpPrefs.txt?tag=langChoice")) {
			langChoice = ES2.Load<string>("lpPrefs.txt?tag=langChoice");
			// A saved language is applied at once; with no saved tag the current language is left
			// as it is.
			Language.SwitchLanguage(langChoice);
		}
		
		//load brighten dark area setting
		if (ES2.Exists("lpPrefs.txt?tag=brightenDark")) {
			brightenDark = ES2.Load<bool>("lpPrefs.txt?tag=brightenDark");
			var menuItem = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/brightenDark");
			var tempCheck = (menuItem.GetComponent("UICheckbox") as UICheckbox);
			tempCheck.isChecked = brightenDark;
		}


	}
}

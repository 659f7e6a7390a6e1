using UnityEngine;

/// <summary>
/// The handheld (PDA). showPDA opens it unless disablePDA is set and hidePDA closes it; the "PDA"
/// button toggles it. Opening and closing switch the pdaGUI camera on and off, so the lists stay
/// active and can be filled and searched while the handheld is closed. The window methods show one
/// of the Doc, Log and Sci panels and deactivate the other two.
/// </summary>
[System.Serializable]
public class showHidePDA : MonoBehaviour {

	[System.NonSerialized] public static bool disablePDA = false;				//blocks the handheld (closing dialogue, credits, level intros)
	[System.NonSerialized] public static bool pdaIsOpen = false;				//the handheld is open

	public GameObject pdaCamera;													//the pdaGUI camera that draws the handheld
	public GameObject docPanel;														//the three windows
	public GameObject logPanel;
	public GameObject sciPanel;
	public GameObject docTable;														//the lists that logEntry and mainMenu fill
	public GameObject logTable;
	public GameObject sciTable;

  public virtual void Update () {
		if (Input.GetButtonDown("PDA")) {
			if (showHidePDA.pdaIsOpen) {
				hidePDA();
			} else {
				showPDA();
			}
		}
		// A handheld left open when it gets disabled is closed.
		if (showHidePDA.disablePDA && showHidePDA.pdaIsOpen) {
			hidePDA();
		}
	}

  public virtual void showPDA () {
		if (showHidePDA.disablePDA) {
			return;
		}
		pdaCamera.camera.enabled = true;
		showHidePDA.pdaIsOpen = true;
	}

  public virtual void hidePDA () {
		pdaCamera.camera.enabled = false;
		showHidePDA.pdaIsOpen = false;
	}

  public virtual void showDocWindow () {
		logPanel.SetActiveRecursively(false);
		sciPanel.SetActiveRecursively(false);
		docPanel.SetActiveRecursively(true);
	}

  public virtual void showLogWindow () {
		docPanel.SetActiveRecursively(false);
		sciPanel.SetActiveRecursively(false);
		logPanel.SetActiveRecursively(true);
	}

  public virtual void showSciWindow () {
		docPanel.SetActiveRecursively(false);
		logPanel.SetActiveRecursively(false);
		sciPanel.SetActiveRecursively(true);
	}
}

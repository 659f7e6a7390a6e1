/*
 * Handles clicks, hovers and checkbox changes for both menu and PDA buttons, and each instance
 * picks its action from its own GameObject name. Start caches masterController, its mainMenu and
 * pauseMenu components and the menu camera, then relabels the menu labels for the current
 * language. Main and pause menu clicks start chapters, resume, switch language, or save
 * preferences and stats with ES2 before quitting, while PDA clicks open its windows. Update stamps
 * vertical stick movement into lastJoyMove, which OnHover reads to snap the draggable panel onto a
 * hovered expand button. Options checkboxes write userPrefs statics, and brightenDark also shifts
 * the two sun lights.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class gameButtons : MonoBehaviour {

	GameObject masterC; //script holders
	mainMenu mainMenu;
	GameObject mainMenuGUI;	
	pauseMenu pauseMenu;
	
	/// <summary>
	/// Time of the last vertical stick input while the PDA is open; OnHover compares against it.
	/// </summary>
	float lastJoyMove;	
	GameObject player; //player reference
	
	/// <summary>
	/// Gathered once in Start and walked again by SetLabelText on every language change.
	/// </summary>
	UILabel[] textLabels;

	// Sun 1 & 2
	Light priSun;
	/// <summary>
	/// Filled by the brightenDark toggle and kept between toggles.
	/// </summary>
	Light secSun;

	public virtual IEnumerator Start() {	
		player = GameObject.Find("Player"); 						//store reference to player object 
		masterC = GameObject.Find("masterController");			//store reference to masterController
		this.mainMenu = ( masterC.GetComponent("mainMenu") as mainMenu );
		this.pauseMenu = ( masterC.GetComponent("pauseMenu") as pauseMenu );
		mainMenuGUI = GameObject.Find("mainMenuGUI/Camera");
		// Waits one frame, so the labels are gathered after the other objects' first-frame Start
		// calls have run.
		yield return 0;
		// GetComponentsInChildren skips inactive children by default, so only labels active at
		// this moment are collected.
		textLabels = GameObject.Find("masterController").transform.gameObject.GetComponentsInChildren<UILabel>();
		SetLabelText();
	}
	
	
	public virtual void Update() {
		//control the sub panel
		var ryJoy = Input.GetAxis("Right Vertical");
		// Right stick scrolls only the object named SubPanel and only while the PDA is open; the
		// axis is negated and scaled by frame time, so the scroll speed does not depend on frame
		// rate.
		if(ryJoy != 0 && showHidePDA.pdaIsOpen && this.gameObject.name == "SubPanel"){
			(this.transform.gameObject.GetComponent("UIDraggablePanel") as UIDraggablePanel).Scroll(-ryJoy*Time.deltaTime);			
		}
		var vertJoy = Input.GetAxis("Vertical");
		// Vertical stick movement with the PDA open opens OnHover's 0.1 s window.
		if(vertJoy != 0 && showHidePDA.pdaIsOpen){
			lastJoyMove = Time.time;
		}
	}
	
	
	//this is the main menu click handler 
	public virtual void OnClick() {
		//main menu and pause menu choices
		if (mainMenu.showMainMenu || pauseMenu.showMenu) {
			// Menu actions run only while the main or pause menu is shown, and each branch
			// compares this button's name, so one click triggers at most one of them.
			if (this.gameObject.name == "newGame") {
				// Coroutines run on the mainMenu component, so they belong to masterController's
				// object rather than to this button.
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.ShowChapters());
			}
			if (this.gameObject.name == "1") {
				// Chapter buttons are named by number; each passes its number and three bools
				// fixed for that chapter to startNewChapter, then deactivates the menu camera
				// hierarchy.
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(1,true,true,true));
				mainMenuGUI.SetActiveRecursively(false);
			}
			
			if (this.gameObject.name == "2") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(2,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "3") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(3,true,true,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "4") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(4,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "5") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(5,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "6") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(6,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "7") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(7,true,true,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "8") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(8,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "9") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(9,true,true,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "10") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(10,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "11") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(11,true,true,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "12") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(12,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "13") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(13,true,true,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "14") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(14,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "15") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(15,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "16") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(16,true,true,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "17") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(17,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "19") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(19,true,false,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "20") {
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.startNewChapter(20,true,true,false));
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "resumeGame") {
				// Resume loads the saved game through mainMenu and hides the menu camera the same
				// way.
				this.mainMenu.StartCoroutine_Auto(this.mainMenu.ResumeSavedGame());
				mainMenuGUI.SetActiveRecursively(false);
			}
			if (this.gameObject.name == "quit") {
				//save user prefs before quitting
				ES2.Save(userPrefs.invertY,"lpPrefs.txt?tag=invertY");
				// These tags match the ones userPrefs.LoadSavedPrefs reads, so the values come
				// back on the next start.
				ES2.Save(userPrefs.camAutoCenter,"lpPrefs.txt?tag=camAutoCenter");
				ES2.Save(userPrefs.highQuality,"lpPrefs.txt?tag=highQuality");
				// langChoice starts null and is set by the language buttons or LoadSavedPrefs;
				// while it is null no tag is written and any earlier saved choice stays.
				if (userPrefs.langChoice != null) {
					ES2.Save(userPrefs.langChoice,"lpPrefs.txt?tag=langChoice");
				}
				ES2.Save(userPrefs.brightenDark,"lpPrefs.txt?tag=brightenDark");
				
				//save the log tracker arrays
				var colLogsTemp = (logTracker.colLogs.ToBuiltin(typeof(string)) as string[]);
				// ToBuiltin turns the tracker's dynamic Arrays into typed string and int arrays
				// before ES2 writes them.
				ES2.Save(colLogsTemp,"lpSave.txt?tag=colLogs");
				var colChapTemp = (logTracker.colChap.ToBuiltin(typeof(int)) as int[]);
				ES2.Save(colChapTemp,"lpSave.txt?tag=colChap");
				var colTypeTemp = (logTracker.colType.ToBuiltin(typeof(int)) as int[]);
				ES2.Save(colTypeTemp,"lpSave.txt?tag=colType");
				Debug.Log("Saved these logs: " + logTracker.colLogs);
				
				Debug.Log("Selected Quit");
				
				// Save stat information
				ES2.Save(logTracker.noDeaths,"lpSave.txt?tag=noDeaths");
				// Death counters and play time go to lpSave.txt next to the logs, not to the
				// preferences file.
				ES2.Save(logTracker.deathByFire,"lpSave.txt?tag=deathByFire");
				ES2.Save(logTracker.deathByFall,"lpSave.txt?tag=deathByFall");
				ES2.Save(logTracker.deathByRock,"lpSave.txt?tag=deathByRock");
				ES2.Save(logTracker.deathByPike,"lpSave.txt?tag=deathByPike");
				ES2.Save(logTracker.deathByZombie,"lpSave.txt?tag=deathByZombie");
				ES2.Save(logTracker.deathFlower,"lpSave.txt?tag=deathFlower");
				ES2.Save(logTracker.deathByBomb,"lpSave.txt?tag=deathByBomb");
				ES2.Save(logTracker.deathByOxygen,"lpSave.txt?tag=deathByOxygen");
				ES2.Save(logTracker.timePlayed,"lpSave.txt?tag=timePlayed");
				
				// Quit comes last, after every save above has been issued.
				Application.Quit();
			}
		
			if (this.gameObject.name == "lastCheckpoint") {
				// The player is looked up again here, then the pause menu is hidden before
				// hitPoints is zeroed with silentDeath set.
				player = GameObject.Find("Player");
				pauseMenu.doHideMenu();
				(player.GetComponent("characterDamage") as characterDamage).hitPoints = 0;
				(player.GetComponent("characterDamage") as characterDamage).silentDeath = true;
			}
			if (this.gameObject.name == "EN") {
				// Each language button switches Language, stores the code in userPrefs.langChoice
				// so quitting saves it, then reapplies all menu labels.
				Language.SwitchLanguage("EN");
				userPrefs.langChoice = "EN";
				this.SetLabelText();
			}
			if (this.gameObject.name == "FR") {
				Language.SwitchLanguage("FR");
				userPrefs.langChoice = "FR";
				this.SetLabelText();
			}
			if (this.gameObject.name == "ES") {
				Language.SwitchLanguage("ES");
				userPrefs.langChoice = "ES";
				this.SetLabelText();
			}
			if (this.gameObject.name == "DE") {
				Language.SwitchLanguage("DE");
				userPrefs.langChoice = "DE";
				this.SetLabelText();
			}
			if (this.gameObject.name == "RU") {
				Language.SwitchLanguage("RU");
				userPrefs.langChoice = "RU";
				this.SetLabelText();
			}
		}
		//pda buttons
		if (showHidePDA.pdaIsOpen) {
			// PDA buttons are checked apart from the menu block, while showHidePDA.pdaIsOpen is
			// true; each opens one window through masterController's showHidePDA.
			if (this.gameObject.name == "DocButton") {
				( masterC.GetComponent("showHidePDA") as showHidePDA ).showDocWindow();
			}
			if (this.gameObject.name == "LogButton") {
				( masterC.GetComponent("showHidePDA") as showHidePDA ).showLogWindow();
			}
			if (this.gameObject.name == "SciButton") {
				( masterC.GetComponent("showHidePDA") as showHidePDA ).showSciWindow();
			}
		}
	}


	//this is the collapsable panel hover
	public virtual void OnHover() {
		// Acts only for ExpandBtn and only within 0.1 s of vertical stick input, so a stick-driven
		// hover moves the panel but a plain mouse hover does not.
		if (this.gameObject.name == "ExpandBtn" && Time.time < (lastJoyMove + 0.1f)) {
			//stop the panel from scrolling from a stray mouse drag
			float tempY = -this.transform.parent.transform.localPosition.y;
			// Three parents up is the panel that carries UIPanel and UIDraggablePanel.
			var tempV = this.transform.parent.parent.parent.transform.localPosition;
			var tempC = (this.transform.parent.parent.parent.transform.gameObject.GetComponent("UIPanel") as UIPanel).clipRange;
			tempV.y = tempY;
			this.transform.parent.parent.parent.transform.localPosition = tempV;
			// The clip is set after the position, and the scrollbars are refreshed last so they
			// reflect both.
			tempC.y = this.transform.parent.transform.localPosition.y;
			(this.transform.parent.parent.parent.transform.gameObject.GetComponent("UIPanel") as UIPanel).clipRange = tempC;
			(this.transform.parent.parent.parent.transform.gameObject.GetComponent("UIDraggablePanel") as UIDraggablePanel).UpdateScrollbars(true);
		}
	}
	
	
	//handler for checkbox and radio buttons (menu options)
	public virtual void OnActivate(bool boxChecked) {
		//options
		if (this.gameObject.name == "invertLook") {
			// Checkbox states go straight into userPrefs statics; the quit button writes them to
			// disk.
			userPrefs.invertY = boxChecked;
		}
		if (this.gameObject.name == "cameraAutoCenter") {
			userPrefs.camAutoCenter = boxChecked;
		}
		if (this.gameObject.name == "highQuality") {
			userPrefs.highQuality = boxChecked;
		}
		if (this.gameObject.name == "brightenDark") {
			userPrefs.brightenDark = boxChecked;
			// The suns are looked up on each toggle, and if one is not found, the reference from
			// an earlier toggle stays.
			if (GameObject.Find("/SunPrimaryDay")) {
				priSun = GameObject.Find("/SunPrimaryDay").light;
			}
			if (GameObject.Find("/SunSecondaryDay")) {
				secSun = GameObject.Find("/SunSecondaryDay").light;
			}
			// isBright limits the raise to one step: checking adds 0.1 to both suns once,
			// unchecking removes it once, and nothing changes while the primary sun is disabled.
			// With an intensity of 0.8, checking gives 0.9 and unchecking returns it to 0.8.
			if (userPrefs.brightenDark && priSun.light.enabled && !userPrefs.isBright) {
				priSun.light.intensity += 0.1f;
				secSun.light.intensity += 0.1f;
				userPrefs.isBright = true;
			} else if (!userPrefs.brightenDark && priSun.light.enabled && userPrefs.isBright) {
				priSun.light.intensity -= 0.1f;
				secSun.light.intensity -= 0.1f;
				userPrefs.isBright = false;
			}
		}
	}

	
	//wait a moment to give the game's UI time to calculate before you click
	public virtual IEnumerator MakeButtonActive() {
		yield return new WaitForSeconds(0.1f);
		print("button is active " + this.transform.gameObject.name);
		// Setting UICamera.selectedObject hands NGUI's selection to this button.
		UICamera.selectedObject = this.transform.gameObject;
	}


	//set the menu label texts for the current language
	public virtual void SetLabelText() {
		// Each label's key is its parent object's name in the menus section; a result of "empty"
		// leaves that label's text and collider untouched.
		int i = 0;
		for (int count = textLabels.Length; i < count; i++) {
			var tempString = Language.Get(textLabels[i].transform.parent.gameObject.name,"menus");
			if (tempString != "empty") {
				(textLabels[i].gameObject.GetComponent("UILabel") as UILabel).text = tempString;
				// Adds or refits the parent's widget collider, then raises the BoxCollider center
				// by 8 units, so a center y of 0 becomes 8.
				NGUITools.AddWidgetCollider(textLabels[i].transform.parent.gameObject);
				var bc = textLabels[i].transform.parent.gameObject.collider as BoxCollider;
				var tempCenter = bc.center;
				tempCenter.y = bc.center.y + 8;
				bc.center = tempCenter;
			}
		}
	}
}

// Shared set-up of the Menu tests: the game's statics at their start values, the menu booted as the start program boots it.
using UnityEngine;
using UnityScript.Lang;

public abstract class MenuTest : SceneTest
{
	protected MenuTest()
	{
		Language.SwitchLanguage("EN");
		userPrefs.invertY = userPrefs.brightenDark = userPrefs.isBright = false;
		userPrefs.camAutoCenter = userPrefs.highQuality = true;
		userPrefs.langChoice = null;
		logTracker.unlockedChaps = new Array();
		logTracker.colLogs = new Array(); logTracker.colChap = new Array(); logTracker.colType = new Array();
		logTracker.curChap = 0;
		logTracker.noDeaths = true;
		logTracker.deathByFire = logTracker.deathByOxygen = false;
		mainMenu.showMainMenu = mainMenu.levelStart = mainMenu.sceneStart = true;
		pauseMenu.showMenu = false;
		pauseMenu.pauseEnabled = true;
		showHidePDA.pdaIsOpen = showHidePDA.disablePDA = false;
		defaultMenu.actionName = null;
	}

	/// <summary>The menu scene as Program.RunCommands builds it, run past every Start and the one-frame waits.</summary>
	protected static mainMenu Boot()
	{
		Host.LevelLoaded = Scenes.BuildLevel;
		GameObject master = Scenes.BuildMenu();
		Host.Run(0.1f);
		return (mainMenu)master.GetComponent(typeof(mainMenu));
	}

	/// <summary>Boots the menu, clicks a chapter button and runs until its level is loaded and the PDA rebuilt.</summary>
	protected static void Play(string chapter)
	{
		Boot();
		Program.Click(chapter);
		Host.Run(5.2f);
	}

	protected static string Label(string path)
	{
		return ((UILabel)Scenes.MenuCamera.transform.Find(path).GetComponent(typeof(UILabel))).text;
	}

	protected static int[] Ints(Array a) { return (int[])a.ToBuiltin(typeof(int)); }
}

// Starting play from the menu: new game, the chapter list and chapter select, resume from the save.
using UnityEngine;
using UnityScript.Lang;
using Xunit;

public class MenuChapterTests : MenuTest
{
	/// <summary>
	/// Lists the child names of Scenes.Tables[table] in transform order, so the tests can see which
	/// log entries each table holds.
	/// </summary>
	static string[] Names(int table)
	{
		var names = new System.Collections.Generic.List<string>();
		foreach (Transform entry in Scenes.Tables[table].transform) names.Add(entry.name);
		return names.ToArray();
	}

	[Fact]
	public void NewGameLoadsTheLandingSiteWithTheIntroDocumentAndStartsTheIntro()
	{
		Boot();
		Assert.Null(GameObject.Find("resumeGame"));
		// A fresh boot has 21 unlockedChaps entries with index 1 set, and no resumeGame button.
		Assert.Equal(21, logTracker.unlockedChaps.length);
		Assert.Equal(1, logTracker.unlockedChaps[1]);
		Program.Click("1");
		Assert.True(mainMenu.levelStart && mainMenu.sceneStart);
		Assert.False(mainMenu.showMainMenu);
		Assert.Null(GameObject.Find("mainMenuGUI/Camera"));
		// At 1.1 s after the click the loading camera is on and its audio plays; the level is
		// loaded by 5.2 s in all.
		Host.Run(1.1f);
		Assert.True(mainMenu.LC.camera.enabled && mainMenu.LC.audio.isPlaying);
		Assert.Null(GameObject.Find("/FadeInOut"));

		Host.Run(4.1f);

		Assert.Equal("landingSite", Application.loadedLevelName);
		Assert.Equal(1, logTracker.curChap);
		// New game leaves only 900log in table 0 and a single collected log, pda_intro, for
		// chapter 1 with type 0; itemNo ends at 899.
		Assert.Equal(new[] { "900log" }, Names(0));
		Assert.Equal("Mission Briefing", Scenes.Tables[0].transform.Find("900log/Title").GetComponent<UILabel>().text);
		Assert.Equal(new object[] { "pda_intro" }, logTracker.colLogs.ToBuiltin(typeof(object)));
		Assert.Equal(new[] { 1 }, Ints(logTracker.colChap));
		Assert.Equal(new[] { 0 }, Ints(logTracker.colType));
		Assert.Equal(899, logTracker.itemNo);
		Assert.False(mainMenu.LC.camera.enabled);
		Assert.Equal("Skip Intro", defaultMenu.actionName);
	}

	[Fact]
	public void ChapterListShowsUnlockedChaptersAndChapterFourDropsItsLogsAndSpawnsUnderground()
	{
		// unlockedChaps is indexed by chapter number, so chapters 3 and 5 are locked, and the logs
		// x and y belong to chapter 4.
		ES2.Save(new[] { 0, 1, 1, 0, 1 }, "lpSave.txt?tag=unlockedChaps");
		ES2.Save(new[] { "a", "x", "y", "b", "c" }, "lpSave.txt?tag=colLogs");
		ES2.Save(new[] { 1, 4, 4, 2, 3 }, "lpSave.txt?tag=colChap");
		ES2.Save(new[] { 0, 1, 1, 2, 1 }, "lpSave.txt?tag=colType");
		mainMenu menu = Boot();

		Program.Click("newGame");
		Host.Step(0.02f);
		Assert.Equal(new[] { "Landing Site", "The Hills", "", "Underground", "" },
			new[] { Label("1/Label"), Label("2/LabelShadow"), Label("3/Label"), Label("4/Label"), Label("5/Label") });
		// Locked chapters show empty labels; chapBtnKeys starts at chapter 1, so [3] is chapter 4
		// and is on, while [2] is chapter 3 and is off.
		Assert.True(menu.chapBtnKeys[3].enabled);
		Assert.False(menu.chapBtnKeys[2].enabled);

		// Holding c, h and p in one frame fills in every chapter label, including 3 and 20; c is
		// then released.
		Host.SetKey("c", true); Host.SetKey("h", true); Host.SetKey("p", true);
		Host.Step(0.02f);
		Host.SetKey("c", false);
		Assert.Equal("Russian Town", Label("3/Label"));
		Assert.Equal(Language.Get("20"), Label("20/LabelShadow"));

		// Chapter 4 loads russianTown with levelStart on and sceneStart off.
		Program.Click("4");
		Host.Run(5.2f);

		Assert.Equal("russianTown", Application.loadedLevelName);
		Assert.True(mainMenu.levelStart);
		Assert.False(mainMenu.sceneStart);
		// The chapter 4 logs x and y are dropped, leaving a, b and c with their chapters and types
		// in order.
		Assert.Equal(new object[] { "a", "b", "c" }, logTracker.colLogs.ToBuiltin(typeof(object)));
		Assert.Equal(new[] { 1, 2, 3 }, Ints(logTracker.colChap));
		Assert.Equal(new[] { 0, 2, 1 }, Ints(logTracker.colType));
		// Each kept log lands in the table of its type, numbered downward from 900: a, type 0, is
		// 900log in table 0; b, type 2, is 899log in table 2; c, type 1, is 898log in table 1.
		Assert.Equal(new[] { "900log" }, Names(0));
		Assert.Equal(new[] { "899log" }, Names(2));
		Assert.Equal(new[] { "898log" }, Names(1));
		// The player starts at undergroundSpawnPoint, and two more seconds hand control back.
		Assert.Equal(GameObject.Find("undergroundSpawnPoint").transform.position, GameObject.Find("Player").transform.position);
		Host.Run(2f);
		Assert.True(GameObject.Find("MasterCameraRig").GetComponent<MasterCamera>().enabled);
		Assert.True(GameObject.Find("Player").GetComponent<LPThirdPersonController>().enabled);
	}

	[Fact]
	public void ResumeLoadsTheSavedChapterAndPutsPlayerAelitaAndEnvironmentBack()
	{
		// This save, for chapter 4, holds positions, an environment trigger to adjust and logs
		// whose chapters are 1, 4 and 5.
		ES2.Save(4, "lpSave.txt?tag=curChap");
		ES2.Save(new Vector3(5, 0, 7), "lpSave.txt?tag=playerPosition");
		ES2.Save(new Vector3(1, 2, 3), "lpSave.txt?tag=aelitaPosition");
		ES2.Save("defaultEnvironment", "lpSave.txt?tag=adjustEnvironment");
		ES2.Save(true, "lpSave.txt?tag=doAdjustEnv");
		ES2.Save(new[] { "a", "b", "c" }, "lpSave.txt?tag=colLogs");
		ES2.Save(new[] { 1, 4, 5 }, "lpSave.txt?tag=colChap");
		ES2.Save(new[] { 0, 1, 2 }, "lpSave.txt?tag=colType");
		Boot();
		Program.Click("quit"); // right after boot: the saved entries must stay
		Host.Reset();
		Boot();

		Program.Click("resumeGame");
		Host.Run(1.2f);

		Assert.Equal("russianTown", Application.loadedLevelName);
		Assert.Equal(4, logTracker.curChap);
		// Resume clears levelStart, sceneStart and showMainMenu.
		Assert.False(mainMenu.levelStart || mainMenu.sceneStart || mainMenu.showMainMenu);
		// Logs a and b are kept in tables 0 and 1, but c, the chapter 5 log, is dropped, so table
		// 2 stays empty.
		Assert.Equal(new[] { "900log" }, Names(0));
		Assert.Equal(new[] { "899log" }, Names(1));
		Assert.Empty(Names(2));
		Assert.Equal(new Vector3(5, 0, 7), GameObject.Find("/Player").transform.position);
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("/Aelita").transform.position);
		// The trigger named by adjustEnvironment is moved to the saved player position.
		Assert.Equal(new Vector3(5, 0, 7), GameObject.Find("triggers/defaultEnvironment").transform.position);
	}
}

// The menu scene itself: boot with saved prefs and progress, quit and persist, options and language.
using UnityEngine;
using UnityScript.Lang;
using Xunit;

public class MenuBootTests : MenuTest
{
	[Fact]
	public void BootLoadsPrefsStatsAndUnlocksAndShowsResume()
	{
		// Prefs and progress are saved in lpPrefs.txt and lpSave.txt under their tags before the
		// boot that must read them.
		ES2.Save(true, "lpPrefs.txt?tag=invertY");
		ES2.Save("DE", "lpPrefs.txt?tag=langChoice");
		ES2.Save(3, "lpSave.txt?tag=curChap");
		ES2.Save(new[] { 0, 1, 1, 1, 0 }, "lpSave.txt?tag=unlockedChaps");
		ES2.Save(true, "lpSave.txt?tag=deathByFire");

		// Boot must copy each saved value into the statics and the widgets, relabel the menu in
		// German and show resumeGame without lastCheckpoint.
		mainMenu menu = Boot();

		Assert.True(userPrefs.invertY);
		Assert.True(GameObject.Find("invertLook").GetComponent<UICheckbox>().isChecked);
		Assert.Equal("DE", userPrefs.langChoice);
		Assert.Equal("Neues Spiel", Label("Anchor/newGame/Label"));
		Assert.Equal(new[] { 0, 1, 1, 1, 0 }, Ints(logTracker.unlockedChaps));
		Assert.True(logTracker.deathByFire);
		Assert.NotNull(GameObject.Find("resumeGame"));
		Assert.Null(GameObject.Find("lastCheckpoint"));
		Assert.Same(menu.loadingCamera, mainMenu.LC);
		// Switches the language back to EN for whatever runs next.
		Language.SwitchLanguage("EN");
	}

	[Fact]
	public void QuitSavesPrefsLogsAndStatsThenQuits()
	{
		Boot();
		// Prefs and progress are changed after boot, so the quit must write these values and not
		// the saved ones.
		userPrefs.invertY = userPrefs.brightenDark = true;
		userPrefs.highQuality = false;
		logTracker.colLogs = new Array(new object[] { "pda_intro", "note" });
		logTracker.colChap = new Array(new object[] { 1, 3 });
		logTracker.colType = new Array(new object[] { 0, 2 });
		logTracker.noDeaths = false;
		logTracker.deathByOxygen = true;
		logTracker.timePlayed = 12.5f;

		Program.Click("quit");

		Assert.True(Host.QuitRequested);
		Assert.True(ES2.Load<bool>("lpPrefs.txt?tag=invertY"));
		// camAutoCenter is saved as true, its start value from MenuTest.
		Assert.True(ES2.Load<bool>("lpPrefs.txt?tag=camAutoCenter"));
		Assert.False(ES2.Load<bool>("lpPrefs.txt?tag=highQuality"));
		Assert.True(ES2.Load<bool>("lpPrefs.txt?tag=brightenDark"));
		// With langChoice null, no langChoice entry is written; after it is set to FR, the second
		// quit saves it.
		Assert.False(ES2.Exists("lpPrefs.txt?tag=langChoice"));
		Assert.Equal(new[] { "pda_intro", "note" }, ES2.LoadArray<string>("lpSave.txt?tag=colLogs"));
		Assert.Equal(new[] { 1, 3 }, ES2.LoadArray<int>("lpSave.txt?tag=colChap"));
		Assert.Equal(new[] { 0, 2 }, ES2.LoadArray<int>("lpSave.txt?tag=colType"));
		Assert.False(ES2.Load<bool>("lpSave.txt?tag=noDeaths"));
		Assert.True(ES2.Load<bool>("lpSave.txt?tag=deathByOxygen"));
		// deathByFire is saved as false, its start value.
		Assert.False(ES2.Load<bool>("lpSave.txt?tag=deathByFire"));
		Assert.Equal(12.5f, ES2.Load<float>("lpSave.txt?tag=timePlayed"));

		userPrefs.langChoice = "FR";
		Program.Click("quit");
		Assert.Equal("FR", ES2.Load<string>("lpPrefs.txt?tag=langChoice"));
	}

	[Fact]
	public void OptionsSetPrefsBrightenOnceAndLanguageRelabelsTheMenu()
	{
		Boot();
		Light sun = GameObject.Find("/SunPrimaryDay").light, sun2 = GameObject.Find("/SunSecondaryDay").light;

		// Each click toggles its box from the MenuTest start values.
		foreach (string box in new[] { "invertLook", "cameraAutoCenter", "highQuality", "brightenDark" }) Program.Click(box);
		Assert.True(userPrefs.invertY);
		Assert.False(userPrefs.camAutoCenter);
		Assert.False(userPrefs.highQuality);
		Assert.True(userPrefs.brightenDark);
		// Brightening sets the suns to 0.6 and 0.4; a repeated OnActivate true keeps 0.6, so
		// brightening applies once, and unchecking brings the primary sun to 0.5.
		Assert.Equal(0.6, sun.intensity, 3);
		Assert.Equal(0.4, sun2.intensity, 3);
		GameObject.Find("brightenDark").SendMessage("OnActivate", true);
		Assert.Equal(0.6, sun.intensity, 3);
		Program.Click("brightenDark");
		Assert.False(userPrefs.brightenDark);
		Assert.Equal(0.5, sun.intensity, 3);

		// Clicking FR sets langChoice and relabels the menu items in French.
		Program.Click("FR");
		Assert.Equal("FR", userPrefs.langChoice);
		Assert.Equal("Nouvelle partie", Label("Anchor/newGame/Label"));
		Assert.Equal("Journaux", GameObject.Find("LogButton/Label").GetComponent<UILabel>().text);
		Language.SwitchLanguage("EN");
	}
}

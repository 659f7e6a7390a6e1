// The end of the game: the closing dialogue and the end credits with achievements and the return to the start.
using UnityEngine;
using Xunit;

public class StoryEndingTests : SceneTest
{
	[Fact]
	public void ClosingDialoguePlaysAndLocksThePda()
	{
		// The PDA starts enabled, so the true reading after entry proves that the dialogue
		// disabled it.
		showHidePDA.disablePDA = false;
		closingDialogue dialogue = StoryScene.Build<closingDialogue>();
		StoryScene.Enter(dialogue);

		Assert.True(dialogue.audio.isPlaying);
		Assert.True(showHidePDA.disablePDA);
		// Sound and PDA lock happen on entry; the trigger collider goes only after one more 0.02 s
		// frame.
		Host.Step(0.02f);
		Assert.Null(dialogue.collider);
	}

	[Fact]
	public void EndCreditsUnlockAchievementsScrollChangeTheSkyAndReturnToTheStart()
	{
		// With no deaths and one hour (3600 s) of play, both achievements are expected to unlock
		// on entry.
		SteamworksInterface.Unlocked.Clear();
		logTracker.noDeaths = true;
		logTracker.timePlayed = 3600;
		showHidePDA.disablePDA = false;
		RenderSettings.fogDensity = 0;
		endCredits credits = StoryScene.Build<endCredits>();
		// The label needs a UILabel component so that its text can be read back.
		credits.creditsLabel.AddComponent(typeof(UILabel));
		// The sky, fog density and sun colour are set here, and after the scroll the test expects
		// the scene to show them; fog starts at 0 so the change is visible.
		credits.newSky = new Material();
		credits.fogDensity = 0.05f;
		credits.priSunColor = Color.red;
		Scenes.Suns();
		Scenes.Wake();
		// The black box is switched off after Wake, so its activation is seen.
		credits.blackBox.active = false;
		StoryScene.Enter(credits);

		Assert.Contains("survivalist", SteamworksInterface.Unlocked);
		Assert.Contains("rocketeer", SteamworksInterface.Unlocked);
		Assert.True(showHidePDA.disablePDA);
		// At 16 s the black box is up and the closing line is on the label.
		Host.Run(16f, 0.1f);
		Assert.True(credits.blackBox.active);
		Assert.Equal("Thank you for playing.", ((UILabel)credits.creditsLabel.GetComponent(typeof(UILabel))).text);
		float labelY = credits.creditsLabel.transform.position.y;
		// By 133 s the label has risen more than 25 units, the box is gone and the new fog, sky
		// and sun colour are in place.
		Host.Run(117f, 0.1f);
		Assert.True(credits.creditsLabel.transform.position.y > labelY + 25);
		Assert.False(credits.blackBox.active);
		Assert.Equal(0.05f, RenderSettings.fogDensity);
		Assert.Same(credits.newSky, RenderSettings.skybox);
		Assert.Equal(Color.red, GameObject.Find("SunPrimaryDay").light.color);
		// At 147.5 s no level has been loaded; by 148.5 s startOver is.
		Host.Run(14.5f, 0.1f);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(1f, 0.1f);
		Assert.Equal("startOver", Application.loadedLevelName);
	}

	[Fact]
	public void EndCreditsWithholdTheAchievementsAfterADeathOrFourHours()
	{
		SteamworksInterface.Unlocked.Clear();
		// A recorded death plus a saved play time of 4*60*60-5 = 14395 s, five seconds short of
		// 14400; the test then runs 6 s with a logTracker in the scene before entering, and
		// expects nothing unlocked.
		logTracker.noDeaths = false;
		ES2.Save(4 * 60 * 60 - 5f, "lpSave.txt?tag=timePlayed");
		endCredits credits = StoryScene.Build<endCredits>();
		Scenes.Root("tracker", typeof(logTracker));
		Scenes.Wake();
		Host.Run(6f);
		StoryScene.Enter(credits);

		Assert.Empty(SteamworksInterface.Unlocked);
		// The credits still start their sound when the achievements are withheld.
		Assert.True(credits.audio.isPlaying);
	}
}

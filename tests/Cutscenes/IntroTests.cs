// The level intro fly-in of cliffs, crater and deadForest, in the levels the start program builds.
using UnityEngine;
using Xunit;

public class CutsceneIntroTests : CutsceneTest
{
	[Theory]
	[InlineData("cliffs", 14, "hotspringsSpawnPoint")]
	[InlineData("cliffs", 15, "infernoSpawnPoint")]
	[InlineData("crater", 17, "ancientsSpawnPoint")]
	[InlineData("crater", 19, "abyssSpawnPoint")]
	[InlineData("deadForest", 12, "thePortalSpawnPoint")]
	public void FlyInStartsAtTheWaypointEasesTheVignetteAndHandsTheRigBack(string level, int chapter, string spawn)
	{
		// With sceneStart and levelStart set, the InlineData chapter decides which spawn point the
		// player must be at after the first step.
		mainMenu.sceneStart = true;
		mainMenu.levelStart = true;
		logTracker.curChap = chapter;
		showHidePDA.disablePDA = true;
		Scenes.BuildMenu();
		Scenes.BuildLevel(level);
		Scenes.Ground();
		Scenes.Wake();
		Vignetting vignette = Get<Vignetting>("MC.Camera");

		// One 0.02 s step runs the level start, so the player is already at the chapter's spawn,
		// the rig sits on cameraWaypoint0 and MasterCamera is off.
		Host.Step(0.02f);

		Assert.Equal(GameObject.Find(spawn).transform.position, Player.transform.position);
		Assert.Equal(GameObject.Find("cameraWaypoint0").transform.position, Rig.transform.position);
		Assert.False(Get<MasterCamera>("MasterCameraRig").enabled);
		RunTo(1f);
		// At 1 s only deadForest has eased the vignette below 4.4; by 2.5 s every level has.
		Assert.Equal(level == "deadForest", vignette.intensity < 4.4f);
		RunTo(2.5f);
		Assert.True(vignette.intensity < 4.4f);
		Assert.False(Get<MCScroll>("MasterCameraRig").enabled);
		// deadForest's fly-in runs until 24 s and the others until 6 s; by then the rig must be
		// within 0.01 of the player, both camera scripts must be back on and the PDA unblocked.
		RunTo(level == "deadForest" ? 24f : 6f);
		Assert.True(vignette.intensity >= 1.2f);
		Assert.True(Vector3.Distance(Player.transform.position, Rig.transform.position) < 0.01f);
		Assert.True(Get<MasterCamera>("MasterCameraRig").enabled && Get<MCScroll>("MasterCameraRig").enabled);
		Assert.False(showHidePDA.disablePDA);
		// Only the chapter 19 row checks that priSunDusk's light was switched off.
		if (chapter == 19) Assert.False(GameObject.Find("priSunDusk").light.enabled);
	}
}

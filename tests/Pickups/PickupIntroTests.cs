// The level start scripts' fly-in and hand-back, and the landing site's opening cutscene.
using UnityEngine;
using Xunit;

public class PickupIntroTests : PickupTest
{
	/// <summary>
	/// Path from the rig to the camera that carries DepthOfField34 and the intro's Camera.
	/// </summary>
	const string Cam = "MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera";

	/// <summary>
	/// Rows with a spawn check where the player is placed for that chapter, and rows with
	/// sceneStart true also check the fly-in start at cameraWaypoint0.
	/// </summary>
	[Theory]
	[InlineData("landingSite", 2, "hillsSpawnPoint", false)]
	[InlineData("russianTown", 4, "undergroundSpawnPoint", false)]
	[InlineData("nightfall", 10, "lastStandSpawnPoint", false)]
	[InlineData("greenland", 20, null, false)]
	[InlineData("russianTown", 3, null, true)]
	[InlineData("nightfall", 9, null, true)]
	[InlineData("greenland", 20, null, true)]
	public void LevelStartPlacesThePlayerFliesInAndHandsControlBack(string level, int chap, string spawn, bool sceneStart)
	{
		mainMenu.sceneStart = sceneStart;
		mainMenu.levelStart = true;
		logTracker.curChap = chap;
		showHidePDA.disablePDA = true;
		Scenes.BuildLevel(level);
		Ground();
		GameObject player = GameObject.Find("Player"), rig = GameObject.Find("MasterCameraRig");
		Vector3 waypoint = GameObject.Find("cameraWaypoint0").transform.position;
		LPThirdPersonController control = player.GetComponent<LPThirdPersonController>();
		// walkOnly is set to true so the hand-back can be seen clearing it.
		control.walkOnly = true;

		// Two steps let the level start place the player and the rig.
		Host.Step(0.02f);
		Host.Step(0.02f);
		if (spawn != null) Assert.True(Vector3.Distance(GameObject.Find(spawn).transform.position, player.transform.position) < 0.01f);
		if (sceneStart)
		{
			// With sceneStart, the rig is within 0.5 of cameraWaypoint0, MasterCamera is off and
			// walkOnly is still set.
			Assert.True(Vector3.Distance(waypoint, rig.transform.position) < 0.5f);
			Assert.False(rig.GetComponent<MasterCamera>().enabled);
			Assert.True(control.walkOnly);
		}

		// 25 s covers every row; by then both camera scripts are on, walkOnly and disablePDA are
		// cleared, depth of field is off and the rig is within 0.5 of the player.
		Host.Run(25f);
		Assert.True(rig.GetComponent<MasterCamera>().enabled);
		Assert.True(rig.GetComponent<MCScroll>().enabled);
		Assert.False(control.walkOnly);
		Assert.False(showHidePDA.disablePDA);
		Assert.False(rig.transform.Find(Cam).GetComponent<DepthOfField34>().enabled);
		Assert.True(Vector3.Distance(player.transform.position, rig.transform.position) < 0.5f);
		// Every level except landingSite must have removed BlackOut.
		if (level != "landingSite") Assert.Null(GameObject.Find("BlackOut"));
	}

	[Fact]
	public void LandingSiteIntroRunsItsStagesThenStartsTheFlyIn()
	{
		mainMenu.sceneStart = true;
		mainMenu.levelStart = true;
		mainMenu.manualLoadLocation = true;
		logTracker.curChap = 1;
		showHidePDA.disablePDA = true;
		Scenes.BuildLevel("landingSite");
		Ground();
		landingSiteStartScript intro = GameObject.Find("landingSiteStart").GetComponent<landingSiteStartScript>();
		// orangeSky gets a material so the skybox check can compare by reference, and the tweens
		// start inactive so each stage is seen switching its tween on.
		intro.orangeSky = new Material();
		foreach (GameObject tween in new[] { intro.laceTween, intro.stage2Tween, intro.davidTween, intro.lifelessPlanetTween }) tween.active = false;
		GameObject rig = GameObject.Find("MasterCameraRig");
		Camera camera1 = rig.transform.Find(Cam).GetComponent<Camera>();

		// The first frame turns on fog, sets the orange sky, offers Skip Intro and keeps
		// MasterCamera off.
		Host.Step(0.02f);
		Assert.True(RenderSettings.fog);
		Assert.Same(intro.orangeSky, RenderSettings.skybox);
		Assert.Equal("Skip Intro", defaultMenu.actionName);
		Assert.False(rig.GetComponent<MasterCamera>().enabled);
		// The runs add up to stage times: at 13 s the lace tween and the first subtitle; at 18 s
		// stage 2, with Earth lowered by more than 1; at 40 s the second subtitle; at 56 s the
		// lifeless planet; at 66 s field of view 50, with planetExo at its second waypoint; and at
		// 86 s the hand-back.
		Host.Run(13f);
		Assert.True(intro.laceTween.active);
		Assert.Equal(Language.Get("doesSoundSuspicious", "subtitles"), subtitlesMsg.subTitle);
		float earthY = intro.planetEarth.transform.position.y;
		Host.Run(5f);
		Assert.True(intro.stage2Tween.active);
		Assert.True(intro.planetEarth.transform.position.y < earthY - 1f);
		Host.Run(22f);
		Assert.Equal(Language.Get("whereAreWe", "subtitles"), subtitlesMsg.subTitle);
		Host.Run(16f);
		Assert.False(intro.stage2Tween.active);
		Assert.True(intro.lifelessPlanetTween.active);
		Host.Run(10f);
		Assert.Equal(50f, camera1.fieldOfView);
		AssertScreenUncovered();
		Assert.True(Vector3.Distance(intro.planetExo.transform.position, intro.planetExoWaypoint2.position) < 0.1f);
		Host.Run(20f);
		Assert.True(intro.davidTween.active);
		// At the end skipIntro is true, the action reads Awaken, MasterCamera is on, and walkOnly
		// and disablePDA are cleared.
		Assert.True(intro.skipIntro);
		Assert.Equal("Awaken", defaultMenu.actionName);
		Assert.True(rig.GetComponent<MasterCamera>().enabled);
		Assert.False(GameObject.Find("Player").GetComponent<LPThirdPersonController>().walkOnly);
		Assert.False(showHidePDA.disablePDA);
	}
}

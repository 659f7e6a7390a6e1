// The cutscenes with Aelita: human bait, saved from the vines, Aelita escapes.
using UnityEngine;
using Xunit;

/// <summary>
/// Tests for the three Aelita cutscenes, checked at fixed points in their timelines.
/// </summary>
public class StoryAelitaCutsceneTests : SceneTest
{
	/// <summary>
	/// The properties look the objects up on each use, because each test builds a new scene.
	/// </summary>
	static GameObject Rig { get { return GameObject.Find("/MasterCameraRig"); } }
	static GameObject Cam { get { return GameObject.Find("MC.Camera"); } }
	static LPThirdPersonController Controller { get { return (LPThirdPersonController)GameObject.Find("Player").GetComponent(typeof(LPThirdPersonController)); } }

	[Fact]
	public void HumanBaitShowsAelitaReachingOutThenRestoresTheRigWithItsPivotHeight()
	{
		cutsceneHumanBait bait = StoryScene.Build<cutsceneHumanBait>(true);
		Scenes.Wake();
		GameObject pivot = GameObject.Find("MC.LocationAdjustment");
		// The pivot is raised to 2 so the test can see the cutscene zero it and later restore it.
		pivot.transform.localPosition = new Vector3(0, 2, 0);
		StoryScene.Enter(bait);

		// At 0.6 s the player is frozen at the waypoint, the pivot height is 0 and Aelita reaches
		// out.
		Host.Run(0.6f);
		Assert.True(Controller.Frozen);
		Assert.Equal(0, pivot.transform.localPosition.y);
		Assert.Equal(bait.playerWaypoint.position, GameObject.Find("Player").transform.position);
		Assert.True(GameObject.Find("Aelita").animation.IsPlaying("AelitaReachingOut"));
		// By 6.6 s the rig is at cameraWaypoint4 with a field of view under 60.
		Host.Run(6f);
		Assert.Equal(bait.cameraWaypoint4.position, Rig.transform.position);
		Assert.True(Cam.camera.fieldOfView < 60);
		// By 10.6 s MasterCamera is back on, the field of view is 60 and the pivot is again at
		// height 2.
		Host.Run(4f);
		Assert.True(((MasterCamera)Rig.GetComponent(typeof(MasterCamera))).enabled);
		Assert.Equal(60, Cam.camera.fieldOfView);
		Assert.Equal(2, pivot.transform.localPosition.y);
		// By 17.2 s the player is free, the trigger collider is gone and Aelita is at the
		// overlook.
		Host.Run(6.6f);
		Assert.False(Controller.Frozen);
		Assert.Null(bait.collider);
		Assert.Equal(bait.AelitaLocationOverlook.position, GameObject.Find("Aelita").transform.position);
	}

	[Fact]
	public void SavedFromTheVinesFadesTheVinesAndLeavesAelitaAtTheEndWaypoint()
	{
		cutsceneSaved saved = StoryScene.Build<cutsceneSaved>(true);
		// A skinned vine renderer is added under the ensnaring vines so the blend fade can be
		// read.
		Renderer vine = (Renderer)Scenes.Add(saved.ensnaringVines.gameObject, "vine", typeof(SkinnedMeshRenderer)).GetComponent(typeof(Renderer));
		StoryScene.Enter(saved);

		// At 0.7 s the player is frozen at the vines in the reflective visor and the Ensnare
		// animation plays.
		Host.Run(0.7f);
		Assert.True(Controller.Frozen);
		Assert.False(saved.basicVisor.active);
		Assert.True(saved.reflectiveVisor.active);
		Assert.Equal(saved.ensnaringVines.position, GameObject.Find("Player").transform.position);
		Assert.True(saved.ensnaringVines.animation.IsPlaying("Ensnare"));
		// By 25.2 s the vine material's _Blend has reached 1.
		Host.Run(24.5f);
		Assert.Equal(1f, vine.material.GetFloat("_Blend"));
		// By 29.2 s control and the basic visor are back, Aelita is at the end waypoint and the
		// camera is restored.
		Host.Run(4f);
		Assert.False(Controller.Frozen);
		Assert.True(saved.basicVisor.active);
		Assert.False(saved.reflectiveVisor.active);
		Assert.Equal(saved.aelitaWaypointEnd.position, GameObject.Find("Aelita").transform.position);
		Assert.True(((MasterCamera)Rig.GetComponent(typeof(MasterCamera))).enabled);
		Assert.Null(saved.collider);
	}

	/// <summary>
	/// Without returnToMenu the cutscene loads nightfall, and with it, startOver.
	/// </summary>
	[Theory]
	[InlineData(false, "nightfall")]
	[InlineData(true, "startOver")]
	public void AelitaEscapesLeapsOffAndLoadsTheNextLevel(bool returnToMenu, string level)
	{
		cutsceneAelitaEscapes escapes = StoryScene.Build<cutsceneAelitaEscapes>(true);
		escapes.returnToMenu = returnToMenu;
		StoryScene.Enter(escapes);

		Host.Run(1.2f);
		Assert.True(Controller.Frozen);
		Assert.Equal(escapes.aelitaWaypoint.position, GameObject.Find("Aelita").transform.position);
		Assert.True(GameObject.Find("Aelita").animation.IsPlaying("AelitaLeapingOff"));
		// At 15.1 s the next level is not yet loaded. By 15.4 s it is.
		Host.Run(13.9f);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(0.3f);
		Assert.Equal(level, Application.loadedLevelName);
	}
}

// The scripted discoveries: root girl, skeleton and crew member, discover skeleton, strange discovery.
using UnityEngine;
using Xunit;

public class StoryDiscoveryCutsceneTests : SceneTest
{
	/// <summary>
	/// Looked up by absolute path on every read, so each assertion sees whatever rig the current
	/// scene holds rather than a cached object.
	/// </summary>
	static GameObject Rig { get { return GameObject.Find("/MasterCameraRig"); } }
	/// <summary>
	/// Finds the camera object by name on every read; the field of view and near clip plane it
	/// reports are what the cutscenes are expected to change and restore.
	/// </summary>
	static Camera Cam { get { return GameObject.Find("MC.Camera").camera; } }
	/// <summary>
	/// Cutscenes are expected to switch this component off while they run and back on when they
	/// hand control back.
	/// </summary>
	static bool RigEnabled { get { return ((MasterCamera)Rig.GetComponent(typeof(MasterCamera))).enabled; } }
	/// <summary>
	/// The tests read Frozen on this controller as "player input is locked by the cutscene".
	/// </summary>
	static LPThirdPersonController Controller { get { return (LPThirdPersonController)GameObject.Find("Player").GetComponent(typeof(LPThirdPersonController)); } }

	[Fact]
	public void RootGirlAssemblesRaisesDustAndHandsControlBack()
	{
		// The headlamp starts allowed, so the later false reading shows that the cutscene itself
		// withdrew it.
		inventory.headlampAllowed = true;
		cutsceneRootGirlTransform girl = StoryScene.Build<cutsceneRootGirlTransform>();
		GameObject rootGirl = Scenes.Root("rootGirl", typeof(Animation));
		// The dust starts quiet, so emit turning true later shows that the cutscene started it.
		ParticleEmitter dust = (ParticleEmitter)Scenes.Add(rootGirl, "DustParticles", typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter));
		dust.emit = false;
		StoryScene.Enter(girl);
		// The pivot position and near clip plane are captured before anything runs, so the end of
		// the test can check that both come back exactly.
		Transform pivot = Rig.transform.Find("MC.LocationAdjustment");
		Vector3 pivotAt = pivot.localPosition;
		float near = Cam.nearClipPlane;
		Host.Run(0.3f);
		// A second entry 0.3 s into the first run; the checks that follow still expect the one
		// sequence to reach its end, so a repeated trigger must not break it.
		StoryScene.Enter(girl); // stepping out and back in during the fade

		// At 0.6 s after the first entry the player is locked, the headlamp is withdrawn, the rig
		// is off and the girl is standing.
		Host.Run(0.3f);
		Assert.True(Controller.Frozen);
		Assert.False(inventory.headlampAllowed);
		Assert.False(RigEnabled);
		Assert.True(rootGirl.animation.IsPlaying("RootGirlStanding"));
		// At 4.6 s the sound and the assembly animation run, but the dust has not started yet.
		Host.Run(4f);
		Assert.True(girl.audio.isPlaying);
		Assert.True(rootGirl.animation.IsPlaying("RootGirlAssemble"));
		Assert.False(dust.emit);
		// By 10.1 s the dust is on.
		Host.Run(5.5f);
		Assert.True(dust.emit);
		// By 15.6 s control is back, the field of view reads 60, pivot and near clip match their
		// captured values, and the trigger collider is gone.
		Host.Run(5.5f);
		Assert.False(Controller.Frozen);
		Assert.True(inventory.headlampAllowed);
		Assert.True(RigEnabled);
		Assert.Equal(60, Cam.fieldOfView);
		Assert.Equal(pivotAt, pivot.localPosition);
		Assert.Equal(near, Cam.nearClipPlane);
		Assert.Null(girl.collider);
	}

	[Fact]
	public void SkeletonIntroRunsItsStagesAndLeavesTheLogAndTheLowOxygenWarning()
	{
		cutsceneSkeleton skeleton = StoryScene.Build<cutsceneSkeleton>();
		Scenes.Root("astronautTwo", typeof(Animation));
		dustDevilActions devil = (dustDevilActions)Scenes.Root("dustDevil", typeof(dustDevilActions), typeof(AudioSource)).GetComponent(typeof(dustDevilActions));
		// These three objects are switched off after Wake, so their being active at the end shows
		// that the cutscene enabled them.
		Scenes.Wake();
		foreach (GameObject go in new[] { skeleton.logFile, skeleton.exitMusic, skeleton.lowOxygen }) go.active = false;
		StoryScene.Enter(skeleton);

		// Times from entry: at 0.6 s the devil is killed, the player is locked and moved onto
		// playerWaypoint, and the field of view is 40.
		Host.Run(0.6f);
		Assert.True(devil.killDevil);
		Assert.True(Controller.Frozen);
		Assert.Equal(skeleton.playerWaypoint.position, GameObject.Find("Player").transform.position);
		Assert.Equal(40, Cam.fieldOfView);
		// At 12.6 s the field of view has narrowed to 20.
		Host.Run(12f);
		Assert.Equal(20, Cam.fieldOfView);
		// At 22.6 s the second astronaut plays its killed animation.
		Host.Run(10f);
		Assert.True(GameObject.Find("astronautTwo").animation.IsPlaying("lyingThenKilled"));
		// At 24.6 s the small dust emitter is on; at 26.2 s the field of view is 30 and the big
		// dust has started.
		Host.Run(2f);
		Assert.True(skeleton.DustParticles.particleEmitter.emit);
		Host.Run(1.6f);
		Assert.Equal(30, Cam.fieldOfView);
		Assert.True(skeleton.BigDustParticles2.particleEmitter.emit);
		// At 32.4 s control and the rig are back, the log, exit music and low-oxygen objects are
		// active, and the cutscene component has removed itself.
		Host.Run(6.2f);
		Assert.False(Controller.Frozen);
		Assert.True(RigEnabled);
		Assert.True(skeleton.logFile.active && skeleton.exitMusic.active && skeleton.lowOxygen.active);
		Assert.Null(skeleton.GetComponent(typeof(cutsceneSkeleton)));
	}

	[Fact]
	public void SaveTheCrewMemberShowsItsSubtitlesAndEndsAfter31Seconds()
	{
		cutsceneSaveTheCrewMember save = StoryScene.Build<cutsceneSaveTheCrewMember>();
		save.audio.clip = new AudioClip { name = "saveTheCrewMember" };
		Scenes.Root("astronautTwo", typeof(Animation));
		Scenes.Root("dustDevil", typeof(dustDevilActions));
		Scenes.Wake();
		foreach (GameObject go in new[] { save.logFile, save.exitMusic, save.lowOxygen }) go.active = false;
		StoryScene.Enter(save);

		// The first subtitle is read with no time run beyond the frame that Enter steps, so it
		// must appear on entry.
		Assert.Equal("Hold on, I have you!", subtitlesMsg.subTitle);
		Host.Run(4f);
		Assert.Equal("What happened here?", subtitlesMsg.subTitle);
		// Subtitle changes come at 4 s, 12.6 s, 22.1 s and 24.1 s after entry; the field of view
		// is 20 at 12.6 s and 60 at 22.1 s.
		Host.Run(8.6f);
		Assert.Equal("The others... gone.", subtitlesMsg.subTitle);
		Assert.Equal(20, Cam.fieldOfView);
		Host.Run(9.5f);
		Assert.Equal("It has my leg!", subtitlesMsg.subTitle);
		Assert.Equal(60, Cam.fieldOfView);
		Host.Run(2f);
		Assert.Equal("Help me!", subtitlesMsg.subTitle);
		Host.Run(2.5f);
		// At 26.6 s the subtitles are hidden; at 33.1 s the three objects are active and the
		// player is free; by 36.6 s the component is gone.
		Assert.False(subtitlesMsg.showSubtitle);
		Host.Run(6.5f);
		Assert.True(save.logFile.active && save.exitMusic.active && save.lowOxygen.active);
		Assert.False(Controller.Frozen);
		Host.Run(3.5f);
		Assert.Null(save.GetComponent(typeof(cutsceneSaveTheCrewMember)));
	}

	[Fact]
	public void DiscoverSkeletonFreezesThePlayerFor31SecondsThenHandsBack()
	{
		cutsceneDiscoverSkeleton discover = StoryScene.Build<cutsceneDiscoverSkeleton>();
		StoryScene.Enter(discover);

		// At 0.6 s the music plays, the player is locked and standing on playerWaypoint, and the
		// rig is off.
		Host.Run(0.6f);
		Assert.True(discover.cutsceneMusic.audio.isPlaying);
		Assert.True(Controller.Frozen);
		Assert.False(RigEnabled);
		Assert.Equal(discover.playerWaypoint.position, GameObject.Find("Player").transform.position);
		// Still locked at 31.4 s but free at 32.2 s, so the hand-back falls between those two
		// times after entry.
		Host.Run(30.8f);
		Assert.True(Controller.Frozen);
		Host.Run(0.8f);
		Assert.False(Controller.Frozen);
		Assert.True(RigEnabled);
		Assert.Null(discover.GetComponent(typeof(cutsceneDiscoverSkeleton)));
	}

	[Fact]
	public void StrangeDiscoveryOpensTheUpperAreaWithHeatHazeAndLoadsRussianTown()
	{
		// Heat haze starts off, so its turning on proves that the cutscene set it.
		MasterCamera.heatHaze = false;
		cutsceneStrangeDiscovery discovery = StoryScene.Build<cutsceneStrangeDiscovery>();
		StoryScene.Enter(discovery);

		// Checked right after entry: the upper area is still inactive, and by 0.6 s it is active.
		Assert.False(discovery.upperArea.active);
		Host.Run(0.6f);
		Assert.True(MasterCamera.heatHaze);
		Assert.True(discovery.upperArea.active);
		Assert.True(Controller.Frozen);
		Host.Run(7.4f);
		Assert.True(discovery.bookDust.particleSystem.isPlaying);
		// At 20.3 s the haze is on and no level has been loaded, since the name reads empty; by
		// 20.6 s the haze is off and russianTown is loaded.
		Host.Run(12.3f);
		Assert.True(MasterCamera.heatHaze);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(0.3f);
		Assert.False(MasterCamera.heatHaze);
		Assert.Equal("russianTown", Application.loadedLevelName);
	}
}

// Cutscenes with Aelita: Diabol is coming, do not follow, she can't breathe, top of the inferno.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the standard scene and a trigger for one cutscene, then fires it as the Player
/// and checks state at fixed game times. RunTo steps 0.02 s frames, so a check at 5 s lands on the
/// first frame at or after 5 s, and each pair of checks brackets the time window in which a change
/// must happen.
/// </summary>
public class CutsceneAelitaTests : CutsceneTest
{
	static MasterCamera Master { get { return Get<MasterCamera>("MasterCameraRig"); } }

	[Fact]
	public void DiabolWarningBurstsThePikesSendsAelitaRunningAndRestoresTheRig()
	{
		// Set to true first, so the false seen at 1 s shows the cutscene turned the headlamp off
		// and the true at 12.5 s shows it gave it back.
		inventory.headlampAllowed = true;
		GameObject aelita = Std();
		aelitaWarnsDiabolComing scene = Trigger<aelitaWarnsDiabolComing>();
		// Trigger fills only single Transform or GameObject fields, so the array of pikes is built
		// here, each one a root object with rootBlast.
		scene.rootBlastPikes = new[] { Scenes.Root("pike", typeof(rootBlast)).transform, Scenes.Root("pike", typeof(rootBlast)).transform };
		GameObject[] lights = { Scenes.Root("trackLight", typeof(Light)), Scenes.Root("trackLight", typeof(Light)) };
		// The test later expects both tagged lights to end at intensity 0.5.
		foreach (GameObject light in lights) light.tag = "trackGroup1";
		// Wake comes after every object is added, as Std requires, and one frame runs before the
		// player enters.
		Scenes.Wake();
		Host.Step(0.02f);

		Transform pivot = Rig.transform.Find("MC.LocationAdjustment");
		// Kept in pivotAt so that the check at 12.5 s proves the cutscene put the pivot back.
		Vector3 pivotAt = pivot.localPosition = new Vector3(0, 1.5f, 0);	// the rig's usual height offset
		// Saved for the same end check on the near clip plane.
		float near = Camera1.nearClipPlane;
		Enter(scene);
		// The second entry at 0.3 s must not change the outcome: the checks below expect the end
		// state of a single run.
		RunTo(0.3f);
		Enter(scene); // stepping out and back in during the fade

		RunTo(1f);
		Assert.True(Controller.Frozen && !Master.enabled && !inventory.headlampAllowed);
		// Trigger placed each waypoint at its own (10n, 0, 10), so matching positions show that
		// the cutscene moved both characters.
		Assert.Equal(scene.playerWaypoint.position, Player.transform.position);
		Assert.Equal(scene.aelitaWaypoint.position, aelita.transform.position);
		RunTo(5f);
		foreach (Transform pike in scene.rootBlastPikes) Assert.True(((rootBlast)pike.GetComponent(typeof(rootBlast))).activate);
		Assert.True(aelita.animation.IsPlaying("AelitaRunCycle"));
		// At 5 s the lights are not yet at 0.5, so their change falls between 5 s and 12.5 s.
		Assert.NotEqual(0.5f, lights[0].light.intensity);
		RunTo(12.5f);
		foreach (GameObject light in lights) Assert.Equal(0.5f, light.light.intensity);
		// For floats, the third argument of Assert.Equal is a count of decimal places: 330 is
		// checked to 2 places.
		Assert.Equal(330f, Rig.transform.localEulerAngles.y, 2);
		Assert.Equal(60f, Camera1.fieldOfView);
		Assert.Equal(pivotAt, pivot.localPosition);
		Assert.Equal(near, Camera1.nearClipPlane);
		Assert.True(Master.enabled && !Controller.Frozen && inventory.headlampAllowed);
		Assert.Equal(scene.aelitaWaypoint2.position, aelita.transform.position);
		Assert.True(scene.targetMusic.audio.isPlaying);
		// By the end, the trigger's BoxCollider is gone.
		Assert.Null(scene.collider);
	}

	[Fact]
	public void DoNotFollowCutsTheCameraThenAelitaWarnsRunsOffAndControlReturns()
	{
		GameObject aelita = Std();
		aelitaWarnsDoNotFollow scene = Trigger<aelitaWarnsDoNotFollow>();
		Scenes.Wake();
		Host.Step(0.02f);

		Enter(scene);

		RunTo(6.4f);
		Assert.True(Controller.Frozen && !Master.enabled);
		// The field of view is 50 at 6.4 s and 70 at 6.7 s, so the camera cut to cameraWaypoint2
		// falls inside that 0.3 s window.
		Assert.Equal(50f, Camera1.fieldOfView);
		RunTo(6.7f);
		Assert.Equal(70f, Camera1.fieldOfView);
		Assert.Equal(scene.cameraWaypoint2.position, Rig.transform.position);
		// The warning animation starts between 6.7 s and 7.7 s, and the music only after 7.7 s,
		// while the player stays frozen.
		Assert.False(aelita.animation.IsPlaying("AelitaStopFollowing1"));
		RunTo(7.7f);
		Assert.True(aelita.animation.IsPlaying("AelitaStopFollowing1"));
		Assert.False(scene.targetMusic.audio.isPlaying);
		RunTo(9.7f);
		Assert.True(scene.targetMusic.audio.isPlaying);
		Assert.True(Controller.Frozen);
		RunTo(12.7f);
		Assert.True(aelita.animation.IsPlaying("AelitaRunCycle"));
		Assert.True(Master.enabled && !Controller.Frozen);
		Assert.Equal(60f, Camera1.fieldOfView);
		Assert.Null(scene.collider);
	}

	[Fact]
	public void BreatheCutscenePutsAelitaInThePlayersArms()
	{
		// Starts false so that the true at 21 s shows the cutscene set it.
		inventory.carryAelita = false;
		GameObject aelita = Std();
		cutsceneBreathe scene = Trigger<cutsceneBreathe>();
		Scenes.Wake();
		Host.Step(0.02f);

		Enter(scene);

		RunTo(2f);
		Assert.True(Controller.Frozen && !Master.enabled);
		Assert.True(aelita.animation.IsPlaying("AelitaCantBreathe"));
		RunTo(7f);
		Assert.True(Player.animation.IsPlaying("KneelAndHelpAelita"));
		Assert.Equal(scene.playerWaypoint.position, Player.transform.position);
		RunTo(10.5f);
		Assert.Equal(30f, Camera1.fieldOfView);
		RunTo(21f);
		// Carried means parented to the spine_base bone at this local offset, the same pose the
		// inferno test sets up by hand.
		Assert.Same(Player.transform.Find("Armature_001/master/spine_base"), aelita.transform.parent);
		Assert.True(Vector3.Distance(new Vector3(0.7f, -0.16f, -0.04f), aelita.transform.localPosition) < 1e-4f);
		Assert.True(aelita.animation.IsPlaying("AelitaInArms"));
		Assert.True(inventory.carryAelita && !aelita.collider.enabled);
		Assert.True(Master.enabled && !Controller.Frozen);
		Assert.True(scene.targetMusic.audio.isPlaying);
		Assert.False(((AI)aelita.GetComponent(typeof(AI))).lookAtPlayer);
		AssertScreenUncovered();
	}

	[Fact]
	public void TopOfInfernoSetsAelitaDownSheWalksOnAndTheJetpackIsSpent()
	{
		// Alert cleared so that showAlert at 3.2 s can only come from this cutscene.
		inventory.carryAelita = true;
		alertMsg.showAlert = false;
		GameObject aelita = Std();
		cutSceneTopOfInferno scene = Trigger<cutSceneTopOfInferno>();
		// An AutoWayPoint on newWayPoint lets the test compare AI.curWayPoint with it and measure
		// Aelita's walk towards it.
		AutoWayPoint next = (AutoWayPoint)scene.newWayPoint.gameObject.AddComponent(typeof(AutoWayPoint));
		Scenes.Root("pathStart", typeof(AutoWayPoint)).transform.position = new Vector3(0, 0, -2);
		((AI)aelita.GetComponent(typeof(AI))).trackAutoLight = Scenes.Root("trackLight").transform;
		Scenes.Ground();
		Scenes.Wake();
		Host.Step(0.02f);
		aelita.transform.parent = Player.transform.Find("Armature_001/master/spine_base");
		aelita.transform.localPosition = new Vector3(0.7f, -0.16f, -0.04f);	// in the player's arms, 0.16 into the ground
		// The collider is off while she is carried, as the breathe cutscene leaves it, so the
		// check at 0.7 s shows the set-down turned it back on.
		aelita.collider.enabled = false;

		Enter(scene);

		RunTo(0.7f);
		Assert.False(inventory.carryAelita);
		Assert.Null(aelita.transform.parent);
		Assert.True(aelita.collider.enabled);
		Assert.Same(next, AI.curWayPoint);
		Assert.True(aelita.animation.IsPlaying("WalkCycle1"));
		Assert.True(Vector3.Distance(new Vector3(0.7f, -0.16f, -0.04f), aelita.transform.position) < 0.5f);
		float before = Vector3.Distance(aelita.transform.position, next.transform.position);
		RunTo(2.5f);
		// In the 1.8 s from 0.7 s to 2.5 s she must close at least 1 unit on the waypoint.
		Assert.True(Vector3.Distance(aelita.transform.position, next.transform.position) < before - 1f);
		// The jetpack is still usable at 2.5 s and spent by 3.2 s.
		Assert.True(Controller.canJet);
		RunTo(3.2f);
		Assert.False(Controller.canJet);
		// Unity's Instantiate gives a copy the name of its source plus "(Clone)", so this finds a
		// copy of the trackLight given to Aelita's AI.
		Assert.NotNull(GameObject.Find("trackLight(Clone)"));
		Assert.True(alertMsg.showAlert);
		Assert.Equal("Jetpack fuel depleted.", alertMsg.alertMessage);
	}
}

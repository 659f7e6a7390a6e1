// Cutscenes of the robot arm and the ring: the arm acquired, the ring powers up once arm mode is off.
using UnityEngine;
using Xunit;

/// <summary>
/// Both tests fire a cutscene, then check frozen control, the camera rig and inventory flags at
/// fixed game times; flags are preset to the opposite value so that each end check proves the
/// cutscene changed them.
/// </summary>
public class CutsceneArmTests : CutsceneTest
{
	static MasterCamera Master { get { return Get<MasterCamera>("MasterCameraRig"); } }

	[Fact]
	public void RobotArmCutsceneSwapsTheArmPropForThePlayersArm()
	{
		inventory.hasArm = false;
		alertMsg.showAlert = false;
		GameObject player = Scenes.BuildStd();
		// A disabled Renderer under robotArmAnimated, so the true at 6.2 s shows the cutscene
		// turned the player's arm model on.
		Renderer armModel = (Renderer)Scenes.Add(player.transform.Find("Armature_001/master/spine_base/robotArmAnimated").gameObject, "armMesh", typeof(Renderer)).GetComponent(typeof(Renderer));
		armModel.enabled = false;
		cutsceneRobotArm scene = Trigger<cutsceneRobotArm>();
		Scenes.Wake();
		Host.Step(0.02f);

		Enter(scene);

		RunTo(3f);
		Assert.True(Controller.Frozen && !Master.enabled);
		Assert.Equal(scene.playerWaypoint.position, Player.transform.position);
		Assert.NotNull(scene.robotArmObject);
		RunTo(6.2f);
		// Compared with == rather than Assert.Null, so UnityEngine.Object's equality operator
		// decides, which counts a destroyed object as null.
		Assert.True(scene.robotArmObject == null);
		Assert.Null(scene.collider);
		Assert.True(armModel.enabled && Master.enabled);
		Assert.Equal(60f, Camera1.fieldOfView);
		// hasArm is still false at 6.2 s and true by 8 s, after the rig has been restored.
		Assert.False(inventory.hasArm);
		RunTo(8f);
		Assert.True(inventory.hasArm && !Controller.Frozen);
		Assert.True(alertMsg.showAlert);
		Assert.Equal("Robot arm acquired.", alertMsg.alertMessage);
	}

	[Fact]
	public void RingPowerUpWaitsForArmModeToEndThenLightsTheRingAndRestoresTheRig()
	{
		robotArmControl.robotArmMode = true;
		inventory.canUseArm = true;
		inventory.disableArm = false;
		Scenes.BuildStd();
		cutsceneActivateRing scene = Trigger<cutsceneActivateRing>();
		GameObject ring = Scenes.Root("floatingRing2");
		scene.floatingRingSolveArea.parent = ring.transform;
		floatingRingAreaInferno area = (floatingRingAreaInferno)scene.floatingRingSolveArea.gameObject.AddComponent(typeof(floatingRingAreaInferno));
		GameObject stone = Scenes.Add(ring, "stone", typeof(Rigidbody));
		Scenes.Wake();
		Host.Step(0.02f);

		// While arm mode is on, 3 s pass with the rig still enabled, so the cutscene waits;
		// turning arm mode off lets it start.
		scene.ringActivated = true;
		Host.Run(3f);
		Assert.True(scene.ringActivated && Master.enabled);
		robotArmControl.robotArmMode = false;

		RunTo(5f);
		Assert.True(Controller.Frozen && !Master.enabled);
		Assert.Equal(scene.transform.position, Rig.transform.position);
		// The stone's Rigidbody is gone at 5 s and back by 12 s with gravity off.
		Assert.Null(stone.rigidbody);
		RunTo(6.5f);
		Assert.True(area.powerUpRing);
		RunTo(12f);
		Assert.False(area.powerUpRing);
		Assert.True(stone.rigidbody != null && !stone.rigidbody.useGravity);
		Assert.True(Master.enabled && !Controller.Frozen);
		// Checked to 2 decimal places, as in the Aelita test.
		Assert.Equal(199f, Rig.transform.localEulerAngles.y, 2);
		Assert.Equal(60f, Camera1.fieldOfView);
		Assert.True(scene.targetMusic.audio.isPlaying);
	}
}

// The third-person camera rig: distance, zoom and collision, orbit and follow, death tilt and respawn.
using UnityEngine;
using Xunit;

public class WorldCameraTests : SceneTest
{
	static Transform Pivot { get { return GameObject.Find("MC.RotationPoint").transform; } }
	/// <summary>
	/// Euler angles come back in 0–360, so values above 180 are mapped to negatives: 315 becomes
	/// −45.
	/// </summary>
	static float Pitch { get { float x = Pivot.localEulerAngles.x; return x > 180 ? x - 360 : x; } }

	[Fact]
	public void ScrollZoomAndAWallSetTheCameraDistance()
	{
		World.Std();
		Scenes.Wake();
		var mc = World.Get<MasterCamera>("MasterCameraRig");
		// Mask value 1 is layer 0 alone, the layer that the new wall below is created on.
		mc.collisionLayerMask = new LayerMask { value = 1 };
		Host.Step(0.02f);
		Host.SetAxis("Mouse ScrollWheel", -1);
		Host.Step(0.02f);
		// Scrolling −1 for one frame gives 5.5; scrolling +1 for 0.2 s gives 2.5; at 15, scrolling
		// −1 leaves it at 15.
		Assert.Equal(5.5f, mc.preferredDistance);
		Host.SetAxis("Mouse ScrollWheel", 1);
		Host.Run(0.2f);
		Assert.Equal(2.5f, mc.preferredDistance);
		mc.preferredDistance = 15;
		Host.SetAxis("Mouse ScrollWheel", -1);
		Host.Step(0.02f);
		Assert.Equal(15f, mc.preferredDistance);
		Host.SetAxis("Mouse ScrollWheel", 0);
		// From 15, each Zoom press steps the distance through 7.5, 3 and back to 15.
		foreach (float expected in new[] { 7.5f, 3f, 15f })
		{
			Host.PressButton("Zoom");
			Host.Step(0.02f);
			Assert.Equal(expected, mc.preferredDistance);
		}

		var wall = new GameObject("wall", typeof(BoxCollider));
		// The wall is 0.2 thick, centred at z −2.1, so its near face is at −2.1 + 0.1 = −2.0,
		// where the scroller is expected to stop.
		wall.transform.position = new Vector3(0, 0, -2.1f);
		((BoxCollider)wall.collider).size = new Vector3(2, 2, 0.2f);
		Host.Step(0.02f);
		Assert.Equal(-2f, GameObject.Find("MC.Scroller").transform.localPosition.z, 3);
	}

	[Fact]
	public void MouseTurnsThePivotTheRigFollowsThePlayerAndAutoCentresWhileRunning()
	{
		GameObject player = World.Std();
		Scenes.Wake();
		userPrefs.invertY = false;
		userPrefs.camAutoCenter = false;
		Host.Step(0.02f);
		Host.SetAxis("Mouse X", 1);
		Host.SetAxis("Mouse Y", 1);
		Host.Step(0.02f);
		// One frame of full mouse input turns the yaw to 15 and, with invertY off, the pitch to
		// −15.
		Assert.Equal(15f, Pivot.localEulerAngles.y, 3);
		Assert.Equal(-15f, Pitch, 3);
		// After the pivot and hRotation are zeroed, one more frame of the same input gives yaw 15
		// again.
		Pivot.localRotation = Quaternion.identity;	// as a cutscene hands the rig back
		World.Get<MasterCamera>("MasterCameraRig").hRotation = 0;
		Host.Step(0.02f);
		Assert.Equal(15f, Pivot.localEulerAngles.y, 3);
		Host.SetAxis("Mouse X", 0);
		Host.SetAxis("Mouse Y", 0);

		// The player jumps to x 10, and within 1 s the rig is expected to be at the player.
		player.transform.position = new Vector3(10, 0, 0);
		Host.Run(1f);
		World.Near(player.transform.position, GameObject.Find("MasterCameraRig").transform.position);

		Host.SetAxis("Horizontal", 1);
		Host.Run(0.3f);
		Assert.True(LPThirdPersonController.curSpeed > 0.3f);
		Assert.Equal(15f, Pivot.localEulerAngles.y, 3);
		// While running with auto-centre off the yaw stays 15; switching it on changes the yaw
		// within one frame.
		userPrefs.camAutoCenter = true;
		Host.Step(0.02f);
		Assert.NotEqual(15f, Pivot.localEulerAngles.y, 0);
	}

	[Fact]
	public void ADeadlyFallWhileCarryingAelitaThrowsHerRagdollAsGentlyAsThePlayers()
	{
		GameObject player = World.Std();
		GameObject aelita = Scenes.Root("Aelita");
		Scenes.Add(aelita, "Body", typeof(SkinnedMeshRenderer));
		Scenes.Add(aelita, "Eyes", typeof(SkinnedMeshRenderer));
		GameObject aelitaRagdoll = Scenes.Root("AelitaRagdoll");
		Scenes.Chain(aelitaRagdoll, "Armature_001/master/spine_base").AddComponent(typeof(Rigidbody));
		var damage = (characterDamage)player.GetComponent(typeof(characterDamage));
		damage.deadReplacementAelita = aelitaRagdoll.transform;
		Scenes.Wake();
		inventory.carryAelita = true;
		player.transform.position = new Vector3(0, 30, 0);
		// Starting 30 up, the loop steps at most 200 frames (4 s) and stops as soon as the player
		// is dead.
		for (int frame = 0; frame < 200 && !damage.isDead; frame++) Host.Step(0.02f);

		Assert.True(logTracker.deathByFall);
		Vector3 thrown = GameObject.Find("/PlayerRagdollFly(Clone)/Armature_001/master/spine_base").rigidbody.velocity;
		Assert.NotEqual(Vector3.zero, thrown);
		// Both ragdoll clones must carry the same non-zero velocity.
		Assert.Equal(thrown, GameObject.Find("/AelitaRagdoll(Clone)/Armature_001/master/spine_base").rigidbody.velocity);
	}

	[Fact]
	public void DeathDropsARagdollAndTiltsTheViewDownUntilTheRespawn()
	{
		GameObject player = World.Std();
		var lift = World.Script<movingPlatform>("lift");
		lift.gameObject.tag = "resetOnDeath";
		Scenes.Wake();
		userPrefs.invertY = false;
		Host.Step(0.02f);
		logTracker.noDeaths = true;
		var mc = World.Get<MasterCamera>("MasterCameraRig");
		var scroll = World.Get<MCScroll>("MasterCameraRig");
		// The lift is tagged resetOnDeath and moved to y 5 after Wake; after the respawn it is
		// expected back at the origin.
		lift.transform.position = new Vector3(0, 5, 0);
		Host.SetAxis("Mouse Y", 3);
		// A mouse Y of 3 for one frame gives −45 pitch, three times the −15 that 1 gives.
		Host.Step(0.02f);
		Assert.Equal(-45f, Pitch, 3);

		World.Get<characterDamage>("Player").hitPoints = 0;
		// Setting hit points to 0 disables the controller one frame later, and the camera scroll
		// targets the ragdoll clone.
		Host.Step(0.02f);
		Assert.False(World.Get<LPThirdPersonController>("Player").enabled);
		GameObject ragdoll = GameObject.Find("PlayerRagdollFly(Clone)");
		Assert.Same(ragdoll, scroll.targetMesh);
		Host.Run(2f);
		// The view rises from −45 to about −40 after 2 s and about −20 after 4 s; the death also
		// clears noDeaths.
		Assert.Equal(-40f, Pitch, 0);
		Host.Run(2f);
		Assert.Equal(-20f, Pitch, 0);
		Assert.False(logTracker.noDeaths);

		// At 5.2 s the ragdoll is gone, the player stands above ground at x 20, z 0, and the
		// distance and vertical minimum read 10 and −60.
		Host.Run(1.2f);
		Assert.True(ragdoll == null);
		Assert.Equal(new Vector3(20, 0, 0), new Vector3(player.transform.position.x, 0, player.transform.position.z));
		Assert.True(player.transform.position.y > 0);
		Assert.Equal(Vector3.zero, lift.transform.position);
		Assert.Equal(10f, mc.preferredDistance);
		Assert.Equal(-60f, mc.mouseVertical.minimum);
		float pitch = Pitch;
		Host.Run(1f);
		// The pitch stays still for a whole second after the respawn.
		Assert.Equal(pitch, Pitch);
		AssertScreenUncovered();
	}
}

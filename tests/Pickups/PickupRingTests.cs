// The ring power puzzle, the half-ring puzzles with their mover block, and the floating ring blasts.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests for the ring puzzles driven by the robot arm and for the floating ring blasts. Buttons are
/// laid out where ArmReach can steer the tip into them.
/// </summary>
public class PickupRingTests : PickupTest
{
	/// <summary>
	/// Adds to the panel the failure sound and the two lights, then one button for each value,
	/// placed by ButtonBox at x = 0.4i - 0.6. For four values that gives x -0.6, -0.2, 0.2 and 0.6.
	/// </summary>
	static ringPowerPuzzleButton[] Buttons(GameObject panel, params int[] values)
	{
		Obj("failureSound", panel, typeof(AudioSource));
		Add<Light>("greenLight", panel);
		Add<Light>("redLight", panel);
		ringPowerPuzzleButton[] buttons = new ringPowerPuzzleButton[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			buttons[i] = Add<ringPowerPuzzleButton>("ringPuzzleButton", panel);
			buttons[i].buttonValue = values[i];
			Obj("btnMesh", buttons[i].gameObject);
			ButtonBox(buttons[i].gameObject, i);
		}
		return buttons;
	}

	static GameObject Effect(string name) { return Add<ParticleSystem>(name).gameObject; }

	/// <summary>The player, with the arm, on the ground at the origin; the Arm button puts arm mode on.</summary>
	static void ArmPlayer()
	{
		inventory.hasArm = true;
		Scenes.BuildPlayer();
		Scenes.Wake();
		Ground();
		Press("Arm");
	}

	/// <summary>
	/// Steers the tip into the button's box, sends the button the tip's collider as a trigger
	/// enter, and lets one frame run.
	/// </summary>
	static void Hit(ringPowerPuzzleButton button)
	{
		Enter(button, ArmReach(button.collider));
		Host.Step(0.02f);
	}

	[Fact]
	public void TwoGlowRocksEnableThePanelAndTheExactCodeRaisesTheRing()
	{
		ArmPlayer();
		ringPowerPuzzle panel = Obj("panel", null, typeof(AudioSource), typeof(ringPowerPuzzle)).GetComponent<ringPowerPuzzle>();
		// The panel starts off and must be enabled by the two glow rock sockets.
		panel.ringEnabled = false;
		ringPowerPuzzleButton[] b = Buttons(panel.gameObject, 10, 8, 6, 5);
		panel.floatingRing = Obj("floatingRing", null, typeof(AudioSource), typeof(Animation));
		Obj("ringLoopSound", panel.floatingRing, typeof(AudioSource));
		panel.dustParticles = Effect("dust");
		panel.fallingDust = Effect("fallingDust");
		panel.energyRingParticles = Effect("energy");
		panel.powerBridgeParticles = Effect("bridgeGlow");
		panel.powerBridge = Touch("bridge").gameObject;
		panel.powerBridge.collider.enabled = false;
		panel.aelitaBridgeFlyingTrigger = Obj("flyingTrigger");
		ringGlowRockTrigger[] sockets = new ringGlowRockTrigger[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject stand = Obj("stand" + i);
			Emitter("powerParticles", stand);
			sockets[i] = Obj("socket", stand, typeof(AudioSource), typeof(ringGlowRockTrigger)).GetComponent<ringGlowRockTrigger>();
			sockets[i].panelToActivate = panel.gameObject;
		}
		// The same rock collider enters both sockets in turn. It is a trigger, so it does not
		// block the player.
		Collider rock = Touch("glowRock");
		rock.isTrigger = true;
		Host.Step(0.02f);
		Assert.False(panel.aelitaBridgeFlyingTrigger.active);

		Enter(sockets[0], rock);
		Host.Step(0.02f);
		// One filled socket is not enough to enable the panel.
		Assert.False(panel.ringEnabled);
		Enter(sockets[1], rock);
		Host.Step(0.02f);
		Assert.True(panel.ringEnabled);
		// Only the second socket's stand is checked: its powerParticles are expected to emit.
		Assert.True(sockets[1].transform.parent.Find("powerParticles").particleEmitter.emit);
		// The sequence 10, 8, 6 is rejected: codeNumber returns to 0, the failure sound plays and
		// the first button's mesh is back at z 0.
		Hit(b[0]); Hit(b[1]); Hit(b[2]);
		Assert.Equal(0, panel.codeNumber);
		Assert.True(panel.transform.Find("failureSound").audio.isPlaying);
		Assert.Equal(0f, b[0].transform.Find("btnMesh").localPosition.z);
		// The sequence 10, 8, 5 activates the ring and starts the energy particles.
		Hit(b[0]); Hit(b[1]); Hit(b[3]);
		Assert.True(panel.ringActivated);
		Assert.True(panel.energyRingParticles.particleSystem.isPlaying);
		Host.Run(1f);
		// One second after activation, with arm mode still on, the flying trigger is still
		// inactive.
		Assert.False(panel.aelitaBridgeFlyingTrigger.active);

		// After a second press of Arm, the flying trigger is active and the ring is floating up by
		// 2.1 s. The bridge collider waits until 14.1 s.
		Press("Arm");
		Host.Run(2.1f);
		Assert.True(panel.aelitaBridgeFlyingTrigger.active);
		Assert.True(panel.floatingRing.animation.IsPlaying("hugeRingFloatUp"));
		Assert.False(panel.powerBridge.collider.enabled);
		Host.Run(12f);
		Assert.True(panel.powerBridge.collider.enabled);
		Assert.True(panel.powerBridgeParticles.particleSystem.isPlaying);
		Assert.True(panel.floatingRing.transform.Find("ringLoopSound").audio.isPlaying);
	}

	/// <summary>
	/// The cases are the plain puzzle solved by buttons, the diabol puzzle active on start, and the
	/// plain puzzle active on start.
	/// </summary>
	[Theory]
	[InlineData(false, false)]
	[InlineData(true, true)]
	[InlineData(false, true)]
	public void HalfRingFloatsFreesThePiecesAndTheMovedBlockPowersTheBridge(bool diabol, bool onStart)
	{
		// The ring starts at y 5 and floats towards the waypoint at y 6.
		GameObject ring = Obj("halfRing", null, typeof(AudioSource), typeof(ParticleSystem));
		ring.transform.position = new Vector3(0, 5, 0);
		Obj("ringLoopSound", ring, typeof(AudioSource));
		GameObject panel = Obj("panel", ring, typeof(AudioSource), typeof(ParticleSystem));
		panel.transform.localPosition = Vector3.zero;
		ringPowerPuzzleButton[] b = Buttons(panel, 10, 8, 5);
		// The two puzzle types are set up through the same code. dynamic resolves each field by
		// name at run time, so a name missing from either type fails only when that line runs.
		dynamic puzzle = panel.AddComponent(diabol ? typeof(halfRingDiabolPowerPuzzle) : typeof(halfRingPowerPuzzle));
		puzzle.dustParticles = Effect("dust");
		puzzle.dustParticlesMirror = Effect("dustMirror");
		puzzle.freakyRingParticles = Effect("freaky").transform;
		puzzle.freakyRingParticlesMirror = Effect("freakyMirror").transform;
		puzzle.fallingDust = Effect("fallingDust");
		puzzle.powerBridgeParticles = Effect("bridgeGlow");
		Collider bridge = Touch("bridge");
		bridge.enabled = false;
		puzzle.powerBridge = bridge.gameObject;
		// Only the plain puzzle gets a flying trigger, and only its case checks it.
		if (!diabol) puzzle.aelitaBridgeFlyingTrigger = Obj("flyingTrigger");
		puzzle.ringFloatWaypoint = Obj("floatTo").transform;
		puzzle.ringFloatWaypoint.position = new Vector3(0, 6, 0);
		puzzle.ringLateralWaypoint = Obj("lateral").transform;
		puzzle.ringLateralWaypoint.position = new Vector3(10, 6, 0);
		puzzle.isMoveableRingSegment = true;
		Transform mirror = Obj("mirror").transform;
		puzzle.floatingRingMirror = mirror;
		GameObject lights = Obj("ringPuzzle");
		Light puzzleLight = Add<Light>("puzzleLight", lights);
		puzzleLight.enabled = false;
		puzzle.ringPuzzle = lights.transform;
		// The block starts at z -4 and switch2 sits at z 4. The mover stays disabled until the
		// float is over.
		GameObject block = Obj("ringPuzzleBlock", null, typeof(Rigidbody), typeof(AudioSource), typeof(ParticleSystem), typeof(halfRingMoverSwitch));
		block.transform.position = new Vector3(0, 0, -4);
		halfRingMoverSwitch mover = block.GetComponent<halfRingMoverSwitch>();
		mover.enabled = false;
		mover.floatingHalfRing = ring.transform;
		mover.floatingRingWaypoint1 = puzzle.ringFloatWaypoint;
		mover.floatingRingWaypoint2 = puzzle.ringLateralWaypoint;
		mover.switch2 = Obj("switch2").transform;
		mover.switch2.position = new Vector3(0, 0, 4);
		puzzle.ringPuzzleBlock = block.transform;
		GameObject block2 = Obj("ringPuzzleBlock2", null, typeof(Rigidbody), typeof(AudioSource));
		// Only the diabol puzzle is given the second block.
		if (diabol) puzzle.ringPuzzleBlock2 = block2.transform;
		GameObject pieces = Obj("pieces", null, typeof(AudioSource));
		Rigidbody piece = (Rigidbody)Obj("piece", pieces, typeof(Rigidbody), typeof(BoxCollider)).GetComponent(typeof(Rigidbody));
		piece.isKinematic = true;
		piece.collider.enabled = false;
		puzzle.ringPuzzlePieces = pieces.transform;
		puzzle.activateOnStart = onStart;
		Host.Step(0.02f);

		// When the puzzle is not active on start, the player enters 10, 8, 5 with the arm and then
		// presses Arm again.
		if (!onStart)
		{
			ArmPlayer();
			foreach (ringPowerPuzzleButton button in b) Hit(button);
			Press("Arm");
		}
		// The plain puzzle reports ringActivated in both of its cases, while the diabol puzzle
		// does not.
		Assert.Equal(!diabol, (bool)puzzle.ringActivated);
		Host.Run(3f);
		// After 3 s the ring is between y 5.5 and 6, with the mirror at the same height.
		Assert.InRange(ring.transform.position.y, 5.5f, 6f);
		Assert.Equal(ring.transform.position.y, mirror.position.y, 3);
		Assert.True(ring.transform.Find("ringLoopSound").audio.isPlaying);
		if (!diabol) Assert.True(((GameObject)puzzle.aelitaBridgeFlyingTrigger).active);
		// At 3 s the mover is still off and the pieces are held. By 7 s the mover and light are
		// on, the piece is physical with its collider on, and the pieces stand at y 0.7.
		Assert.True(mover.enabled == false && piece.isKinematic);
		Host.Run(4f);
		Assert.True(mover.enabled && puzzleLight.enabled);
		Assert.False(piece.isKinematic);
		Assert.True(piece.collider.enabled);
		Assert.Equal(0.7f, pieces.transform.position.y, 3);

		// At z 0 the block is halfway from z -4 to z 4, so the ring is expected halfway from (0,
		// 6, 0) to (10, 6, 0), at (5, 6, 0).
		block.transform.position = Vector3.zero;
		Host.Step(0.02f);
		Assert.True(Vector3.Distance(ring.transform.position, new Vector3(5, 6, 0)) < 0.01f);
		Assert.False(bridge.enabled);
		// On switch2, after two frames, the bridge collider is on and the block's rigidbody is
		// gone. The second block loses its rigidbody only in the diabol case.
		block.transform.position = mover.switch2.position;
		Host.Step(0.02f);
		Host.Step(0.02f);
		Assert.True(bridge.enabled);
		Assert.Null(block.rigidbody);
		Assert.Equal(diabol, block2.rigidbody == null);
		Assert.True(((GameObject)puzzle.powerBridgeParticles).particleSystem.isPlaying);
	}

	[Theory]
	[InlineData(typeof(floatingRingArea), "floatingRing")]
	[InlineData(typeof(floatingRingAreaInferno), "floatingRing2")]
	public void EightStonesInTheRingBlastTheWallThenTheGlowFades(Type area, string ringName)
	{
		// The camera sits at the end of the MasterCameraRig chain, with sun shafts off at
		// intensity 1 and a bloom effect.
		GameObject camera = Scenes.Chain(Obj("MasterCameraRig"), "MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		SunShafts shafts = (SunShafts)camera.AddComponent(typeof(SunShafts));
		shafts.enabled = false;
		shafts.sunShaftIntensity = 1;
		BloomAndLensFlares bloom = (BloomAndLensFlares)camera.AddComponent(typeof(BloomAndLensFlares));
		GameObject ring = Obj(ringName);
		Add<Light>("greenLight", ring);
		Light glow1 = Add<Light>("GlowLight1", ring), glow2 = Add<Light>("GlowLight2", ring);
		flickerLight flicker = (flickerLight)glow2.gameObject.AddComponent(typeof(flickerLight));
		ParticleEmitter burst = Emitter("ringBurstParticles", ring), power = Emitter("ringPowerParticles", ring);
		GameObject basin = Obj("basin");
		Component trigger = Obj("ringArea", basin, typeof(AudioSource), area).GetComponent(area);
		// The stones carry the floatingRing tag and the wall pieces carry blastGroup1.
		GameObject[] stones = new GameObject[8], wall = { Obj("wall0"), Obj("wall1") };
		for (int i = 0; i < 8; i++)
		{
			stones[i] = Obj("stone" + i, basin, typeof(BoxCollider), typeof(Rigidbody), typeof(AudioSource));
			stones[i].tag = "floatingRing";
		}
		foreach (GameObject piece in wall) piece.tag = "blastGroup1";
		Host.Step(0.02f);

		// Sun shafts stay off through the first seven stones, so only the eighth starts the blast.
		for (int i = 0; i < 8; i++)
		{
			Assert.False(shafts.enabled);
			Enter(trigger, stones[i].collider);
			Host.Step(0.02f);
		}
		// After the eighth stone the shafts and flicker are on, the sounds play and bloom is at 5.
		// The last stone has lost its rigidbody, and the wall has none yet.
		Assert.True(shafts.enabled && flicker.lightActive && trigger.audio.isPlaying && stones[7].audio.isPlaying);
		Assert.Equal(5f, bloom.bloomIntensity);
		Assert.Null(stones[7].rigidbody);
		Assert.Null(wall[0].rigidbody);
		// Within 4.45 s the wall pieces get rigidbodies and both ring emitters run.
		Host.Run(4.45f);
		Assert.True(wall[0].rigidbody != null && wall[1].rigidbody != null);
		Assert.True(burst.emit && power.emit);
		// After 8 more seconds the flicker is off and bloom is down to 1.5–1.6. The shafts and
		// glows are at or below 0, the wall's rigidbodies are gone and the trigger has removed
		// itself.
		Host.Run(8f);
		Assert.False(flicker.enabled);
		Assert.InRange(bloom.bloomIntensity, 1.5f, 1.6f);
		Assert.True(shafts.sunShaftIntensity <= 0 && glow1.intensity <= 0 && glow2.intensity <= 0);
		Assert.Null(wall[0].rigidbody);
		Assert.Null(trigger.GetComponent(area));
	}

	[Fact]
	public void PlayerAtTheRingBlastKnocksTheWallLoose()
	{
		ringBlast blast = Obj("blastTrigger", null, typeof(AudioSource), typeof(ringBlast)).GetComponent<ringBlast>();
		GameObject piece = Obj("wall");
		piece.tag = "blastGroup1";

		// The sound starts at once. The wall gets a rigidbody between 3.9 s and 4.1 s, loses it
		// again by 9.3 s, and the component removes itself.
		Enter(blast, Touch("Player"));
		Assert.True(blast.audio.isPlaying);
		Host.Run(3.9f);
		Assert.Null(piece.rigidbody);
		Host.Run(0.2f);
		Assert.NotNull(piece.rigidbody);
		Host.Run(5.2f);
		Assert.Null(piece.rigidbody);
		Assert.Null(blast.GetComponent<ringBlast>());
	}
}

// Machines worked by the player: the crane switch, the relic door puzzle, the robot arm's proximity lock and reach.
using UnityEngine;
using Xunit;

public class CutsceneMachineTests : CutsceneTest
{
	/// <summary>
	/// Both are set by BuildCrane; reach is the pickUpArea collider sent to the switch's
	/// OnTriggerEnter to put it within the player's reach.
	/// </summary>
	craneControl crane;
	Collider reach;

	/// <summary>
	/// Builds a lone switch and a pallet at y 484, and returns the pallet the crane is expected to
	/// move; powered becomes controlActive, and one step after Wake runs the Start methods.
	/// </summary>
	GameObject BuildCrane(bool powered)
	{
		crane = (craneControl)Scenes.Root("craneSwitch", typeof(AudioSource), typeof(craneControl)).GetComponent(typeof(craneControl));
		crane.controlActive = powered;
		// The lift test expects the first press to raise the pallet with liftUp set true.
		crane.liftUp = true;
		GameObject pallet = Scenes.Root("palette1");
		pallet.transform.position = new Vector3(0, 484, 0);
		reach = Scenes.Root("pickUpArea", typeof(BoxCollider)).collider;
		Scenes.Wake();
		Host.Step(0.02f);
		return pallet;
	}

	/// <summary>
	/// The 0.02 s step after the press lets the components read the button in that frame.
	/// </summary>
	static void Press(string button)
	{
		Host.PressButton(button);
		Host.Step(0.02f);
	}

	[Fact]
	public void CraneLiftsThePalletToItsTopThenLowersItAndStopsOnAPress()
	{
		Transform pallet = BuildCrane(true).transform;
		// Puts the switch within reach; the unpowered test shows that a press out of reach does
		// nothing.
		crane.gameObject.SendMessage("OnTriggerEnter", reach);

		Press("Interact");
		// One step gives 484.01 and one more second about 484.51, so the pallet rises about 0.5
		// per second; the 2 units up to 486.5 take about 4 s, and the pallet holds there after 5
		// s.
		Assert.Equal(484.01f, pallet.position.y, 3);
		Assert.True(crane.audio.isPlaying);
		Host.Run(1f);
		Assert.Equal(484.51f, pallet.position.y, 2);
		Host.Run(5f);
		Assert.Equal(486.5f, pallet.position.y);
		// The second press reverses the pallet, which is 0.5 lower at 486 a second later; the
		// third press halts it where it is.
		Press("Interact");
		Host.Run(1f);
		Assert.Equal(486f, pallet.position.y, 1);
		Press("Interact");
		float stopped = pallet.position.y;
		Host.Run(1f);
		Assert.Equal(stopped, pallet.position.y);
	}

	[Fact]
	public void UnpoweredCraneSwitchSaysSoOnlyWithinReach()
	{
		// alertMsg is static, so it is cleared first to keep an earlier alert from passing the
		// check.
		alertMsg.showAlert = false;
		Transform pallet = BuildCrane(false).transform;
		// Out of reach, the press shows no alert.
		Press("Interact");
		Assert.False(alertMsg.showAlert);

		crane.gameObject.SendMessage("OnTriggerEnter", reach);
		Press("Interact");

		Assert.True(alertMsg.showAlert);
		Assert.Equal("This switch has no power.", alertMsg.alertMessage);
		// The unpowered press leaves the pallet at its start height.
		Assert.Equal(484f, pallet.position.y);
	}

	/// <summary>
	/// Set by BuildDoor; the tests read codeNumber and doorOpen from it.
	/// </summary>
	doorRelicPuzzle puzzle;

	/// <summary>
	/// relicDoor → {doorRight → {puzzle → {doorPuzzleButton×n → doorBtnMesh, failureSound}, greenLight, redLight}, doorLeft, glowingRing},
	/// the buttons in front of the player, whose arm is out.
	/// </summary>
	doorRelicPuzzleButton[] BuildDoor(params int[] values)
	{
		inventory.hasArm = true;
		Scenes.BuildStd();
		Scenes.Ground();
		GameObject frame = Scenes.Root("relicDoor");
		GameObject right = Scenes.Add(frame, "doorRight", typeof(AudioSource));
		Scenes.Add(frame, "doorLeft");
		Scenes.Add(frame, "glowingRing", typeof(ParticleSystem));
		// Both lights start at intensity 0, so a positive intensity shows that the puzzle lit
		// them.
		Scenes.Add(right, "greenLight", typeof(Light)).light.intensity = 0;
		Scenes.Add(right, "redLight", typeof(Light)).light.intensity = 0;
		puzzle = (doorRelicPuzzle)Scenes.Add(right, "puzzle", typeof(AudioSource), typeof(doorRelicPuzzle)).GetComponent(typeof(doorRelicPuzzle));
		// newLevel is the level the right code loads; the open test expects crater.
		puzzle.newLevel = "crater";
		Scenes.Add(puzzle.gameObject, "failureSound", typeof(AudioSource));
		var buttons = new doorRelicPuzzleButton[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			GameObject button = Scenes.Add(puzzle.gameObject, "doorPuzzleButton", typeof(doorRelicPuzzleButton));
			Scenes.Add(button, "doorBtnMesh");
			ButtonBox(button, i);
			buttons[i] = (doorRelicPuzzleButton)button.GetComponent(typeof(doorRelicPuzzleButton));
			// Button i gets values[i], so pushing b[0], b[1] and b[2] enters 10, 8 and then the
			// third value.
			buttons[i].buttonValue = values[i];
		}
		// LC is set because the open test checks that this camera is enabled before the level
		// loads.
		mainMenu.LC = Scenes.Root("loadingCamera", typeof(Camera), typeof(Animation), typeof(AudioSource));
		Scenes.Wake();
		Press("Arm");
		return buttons;
	}

	/// <summary>
	/// Sends the arm's contact with the button's collider, then steps once so the push takes
	/// effect.
	/// </summary>
	static void Push(doorRelicPuzzleButton button)
	{
		button.gameObject.SendMessage("OnTriggerEnter", ArmReach(button.collider));
		Host.Step(0.02f);
	}

	[Fact]
	public void RightCodeOpensTheRelicDoorAndLoadsTheNextLevel()
	{
		doorRelicPuzzleButton[] b = BuildDoor(10, 8, 5);
		string loaded = null;
		// Captures the level name handed to the loader, so the test can check both when a level
		// loads and which one.
		Host.LevelLoaded = level => loaded = level;

		// The first push lights green; pushing the same button again still leaves codeNumber at
		// 10.
		Push(b[0]);
		Assert.True(GameObject.Find("greenLight").light.intensity > 0f);
		Push(b[0]);
		Assert.Equal(10, puzzle.codeNumber);
		Push(b[1]);
		Push(b[2]);
		// The door opens on the third push, so the load times below are measured from that moment.
		float opened = Time.time;

		Assert.True(puzzle.doorOpen);
		Assert.True(GameObject.Find("doorRight").audio.isPlaying);
		Host.Run(1f);
		Assert.True(GameObject.Find("doorRight").transform.localPosition.y > 0.09f);
		Assert.True(GameObject.Find("doorLeft").transform.localPosition.y < -0.09f);
		// At 13.4 s after opening, the loading camera is on but nothing has loaded; by 14.4 s
		// crater has loaded.
		RunTo(opened + 13.4f);
		Assert.Null(loaded);
		Assert.True(mainMenu.LC.camera.enabled);
		RunTo(opened + 14.4f);
		Assert.Equal("crater", loaded);
	}

	[Fact]
	public void WrongCodeFlashesRedAndResetsTheButtons()
	{
		// The third value, 6, makes the code wrong.
		doorRelicPuzzleButton[] b = BuildDoor(10, 8, 6);
		Push(b[0]);
		Push(b[1]);
		Push(b[2]);

		// A wrong code resets codeNumber to 0, plays failureSound, lights red and returns every
		// button mesh to x 0; the next push starts a new code at 10.
		Assert.Equal(0, puzzle.codeNumber);
		Assert.False(puzzle.doorOpen);
		Assert.True(GameObject.Find("failureSound").audio.isPlaying);
		Assert.True(GameObject.Find("redLight").light.intensity > 0f);
		foreach (doorRelicPuzzleButton button in b) Assert.Equal(0f, button.transform.Find("doorBtnMesh").localPosition.x);
		Push(b[0]);
		Assert.Equal(10, puzzle.codeNumber);
	}

	[Fact]
	public void ArmTouchingSomethingCannotDeployOrMoveAndTheTipStaysWithinReach()
	{
		// The arm statics start usable and not deployed.
		inventory.hasArm = true;
		inventory.canUseArm = true;
		inventory.disableArm = false;
		robotArmControl.robotArmMode = false;
		GameObject player = Scenes.BuildStd();
		GameObject arm = player.transform.Find("robotArm/robotArmTarget").gameObject;
		Collider wall = Scenes.Root("wall", typeof(BoxCollider)).collider;
		Scenes.Wake();
		Host.Step(0.02f);
		robotArmControl control = Get<robotArmControl>("/Player/robotArm");

		// Either a collision stay or a trigger stay sets tooClose, and the matching exit clears
		// it; while tooClose is set, the Arm press does not deploy the arm.
		arm.SendMessage("OnCollisionStay");
		Assert.True(control.tooClose);
		Press("Arm");
		Assert.False(robotArmControl.robotArmMode);
		arm.SendMessage("OnCollisionExit");
		Assert.False(control.tooClose);
		arm.SendMessage("OnTriggerStay", wall);
		Assert.True(control.tooClose);
		arm.SendMessage("OnTriggerExit", wall);
		// With the wall gone, the press deploys the arm and switches the rig's MCScroll to
		// first-person.
		Press("Arm");
		Assert.True(robotArmControl.robotArmMode);
		Assert.True(Get<MCScroll>("MasterCameraRig").activateFPS);

		// rest is the tip's local position before any move, and the reach checks measure from it.
		Vector3 rest = arm.transform.localPosition;
		Host.SetAxis("Horizontal", 1);
		Host.Run(2f);
		// Two seconds of full right input leave the tip exactly 1.5 from rest, so 1.5 is the cap
		// on its reach.
		Assert.Equal(1.5f, Vector3.Distance(rest, arm.transform.localPosition), 3);
		// While the tip touches the wall, half a second of left input leaves the distance at 1.5.
		arm.SendMessage("OnTriggerStay", wall);
		Host.SetAxis("Horizontal", -1);
		Host.Run(0.5f);
		Assert.Equal(1.5f, Vector3.Distance(rest, arm.transform.localPosition), 3);
		Host.SetAxis("Horizontal", 0);
		// Stowing the arm clears arm mode and first-person, and puts the tip back exactly at rest.
		Press("Arm");
		Assert.False(robotArmControl.robotArmMode || Get<MCScroll>("MasterCameraRig").activateFPS);
		Assert.True(arm.transform.localPosition == rest);
	}
}

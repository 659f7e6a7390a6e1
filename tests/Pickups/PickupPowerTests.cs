// The monolith socket and the rock slide it arms, the lift and its reset, doors and the underground power switch.
using UnityEngine;
using Xunit;

/// <summary>
/// Tests for the monolith socket, the rock slide, the lift, the doors and the underground power
/// box. Each test builds only the objects the component under test reaches and drives it with
/// trigger messages and button presses.
/// </summary>
public class PickupPowerTests : PickupTest
{
	/// <summary>A device the socket powers, kept disabled: only the flag that the socket sets is looked at.</summary>
	static T Device<T>(string name, GameObject parent = null) where T : MonoBehaviour
	{
		T device = Add<T>(name, parent);
		device.enabled = false;
		return device;
	}

	[Fact]
	public void GlowRockInTheSocketPowersTheFlaggedDevices()
	{
		// Arm mode is on so the gripper acts on the Interact press. The unlock list is cleared
		// because the socket is expected to add "ambidextrous" to it.
		robotArmControl.robotArmMode = true;
		SteamworksInterface.Unlocked.Clear();
		GameObject player = Scenes.BuildPlayer();
		Scenes.Wake();
		Ground();
		// The gripper sits on the pick-up area under robotArmTarget, the same transform that
		// ArmReach steers.
		gripItem arm = (gripItem)player.transform.Find("robotArm/robotArmTarget/armPickUpArea").GetComponent(typeof(gripItem));
		GameObject monolith = Obj("monolith", null, typeof(AudioSource));
		ParticleEmitter power = Emitter("powerParticles", monolith), power2 = Emitter("powerParticles2", monolith);
		power.gameObject.AddComponent(typeof(AudioSource));
		ParticleEmitter wire = Emitter("wire");
		// The socket holds no reference to this emitter, yet it is expected to emit, so the
		// wireSparks1 tag is the only link between them.
		wire.gameObject.tag = "wireSparks1";
		wire.gameObject.AddComponent(typeof(AudioSource));
		GameObject triggers = Obj("triggers");
		craneControl crane = Device<craneControl>("craneSwitch", triggers);
		Collider slide = Obj("RockSlide", triggers, typeof(BoxCollider)).collider;
		// The slide collider starts disabled, and the socket is expected to enable it together
		// with the crane and the lift.
		slide.enabled = false;
		monolithPowerUp socket = Add<monolithPowerUp>("socket", monolith);
		BoxCollider hole = (BoxCollider)socket.gameObject.AddComponent(typeof(BoxCollider));
		hole.isTrigger = true;
		// ArmReach stops once the tip lies within half the box size of the centre on every axis,
		// here 0.2 of (0.5, 0.2, 2).
		hole.size = new Vector3(0.4f, 0.4f, 0.4f);
		hole.transform.position = new Vector3(0.5f, 0.2f, 2);
		socket.enablePlatform = socket.enableDoor = socket.enableRing = true;
		movingPlatformSwitch lift = Device<movingPlatformSwitch>("liftSwitch");
		lift.controlActive = false;
		socket.platformSwitch = lift.gameObject;
		socket.doorButtons = Device<doorRelicPuzzle>("doorButtons").gameObject;
		socket.ringCutsceneWaypoint = Device<cutsceneActivateRing>("ringCutscene").gameObject;
		GameObject rock = Rock();
		Object.Destroy(rock.rigidbody);	// a rock with no rigidbody is gripped and dropped as it is
		Host.Run(2.1f);	// the rock starts floating within 2 s, and the gripper offers nothing in its first 0.5 s
		ArmReach(rock.collider);
		// ArmReach only returns the tip's collider, so the stay message that would hand the rock
		// to the gripper is sent by hand.
		arm.gameObject.SendMessage("OnTriggerStay", rock.collider);
		Press("Interact");
		// Gripping the rock stops it floating.
		Assert.False(rock.GetComponent<glowRocks>().floating);

		ArmReach(hole);
		// While the arm moves to the hole, the held rock stays exactly at the arm's position.
		Assert.True(rock.transform.position == arm.transform.position);
		// A single trigger enter from the rock is expected to switch on every flagged device, the
		// slide collider, the emitters and their sounds.
		Enter(socket, rock.collider);
		Assert.True(crane.controlActive && lift.controlActive && slide.enabled);
		Assert.True(socket.doorButtons.GetComponent<doorRelicPuzzle>().enableDoor);
		Assert.True(socket.ringCutsceneWaypoint.GetComponent<cutsceneActivateRing>().ringActivated);
		Assert.True(power.emit && power2.emit && wire.emit && wire.audio.isPlaying && power.audio.isPlaying);
		Assert.Equal(0.8f, monolith.audio.volume);
		// The socket forces the arm to drop the rock and removes the rock's Gripable tag, so it
		// cannot be picked up again.
		Assert.True(arm.forceDrop);
		Assert.Equal("Untagged", rock.tag);
		Assert.Contains("ambidextrous", SteamworksInterface.Unlocked);
		Host.Step(0.02f);
		// One frame later the socket has removed its own component, so later rocks trigger
		// nothing.
		Assert.Null(socket.GetComponent<monolithPowerUp>());
		Host.Run(0.5f);
		// Half a second after the drop, the rock floats again and the arm's forceDrop flag has
		// been cleared.
		Assert.True(rock.GetComponent<glowRocks>().floating && !arm.forceDrop);
	}

	[Fact]
	public void RockSlideKnocksTheRocksLooseThenOpensTheSpawnPointAndFuel()
	{
		rockSlideEvent slide = Add<rockSlideEvent>("RockSlide");
		GameObject rock1 = Obj("quakeRock", null, typeof(BoxCollider)), rock2 = Obj("quakeRock2", null, typeof(BoxCollider));
		slide.quakeRock = rock1;
		slide.quakeRock2 = rock2;
		slide.deathTrigger = Obj("deathTrigger");
		ParticleEmitter dust1 = Emitter("dust1"), dust2 = Emitter("dust2");
		slide.rockSlideDust1 = dust1.gameObject;
		slide.rockSlideDust2 = dust2.gameObject;
		slide.jpFuel = Touch("jpFuel").gameObject;
		slide.spawnpoint = Touch("spawnpoint").gameObject;
		// The fuel and spawn point colliders start off, and the slide is expected to switch them
		// on only at the end of its sequence.
		slide.jpFuel.collider.enabled = slide.spawnpoint.collider.enabled = false;
		// The player's entry drops the first rock and starts dust2 at once. The second rock and
		// dust1 are expected within 0.3 s.
		Enter(slide, Touch("Player"));
		Assert.NotNull(rock1.rigidbody);
		Assert.True(dust2.emit);
		Host.Run(0.3f);
		Assert.NotNull(rock2.rigidbody);
		Assert.True(dust1.emit);
		// After 3 more seconds all dust has stopped, the death trigger is gone, the pickups are
		// open and the component has removed itself.
		Host.Run(3f);
		Assert.False(dust1.emit || dust2.emit);
		Assert.Null(GameObject.Find("deathTrigger"));
		Assert.True(slide.jpFuel.collider.enabled && slide.spawnpoint.collider.enabled);
		Assert.Null(slide.GetComponent<rockSlideEvent>());
	}

	[Fact]
	public void LiftSwitchNeedsPowerCarriesThePlayerAndResetStopsIt()
	{
		// The alert flag is cleared so the message asserted below can only come from this lever.
		alertMsg.showAlert = false;
		GameObject player = Obj("Player", null, typeof(BoxCollider));
		// The lever reacts to the player's pickUpArea child collider, the one that faces objects
		// in front of the player.
		Collider facing = Obj("pickUpArea", player, typeof(BoxCollider)).collider;
		GameObject platform = Obj("platform");
		movingPlatform carrier = Add<movingPlatform>("carrier", platform);
		movingPlatformSwitch lever = Obj("lever", null, typeof(AudioSource), typeof(movingPlatformSwitch)).GetComponent<movingPlatformSwitch>();
		lever.platform = platform.transform;
		lever.waypoint1 = Obj("low").transform;
		lever.waypoint2 = Obj("high").transform;
		// waypoint1 stays at the origin and waypoint2 is 4 units above it, so the lift travels
		// from y 0 to y 4.
		lever.waypoint2.position = new Vector3(0, 4, 0);
		lever.controlActive = false;
		// liftUp is set so the first powered press sends the platform towards waypoint2.
		lever.liftUp = true;
		resetObjects reset = Add<resetObjects>("resetZone");
		reset.resetObjs = new[] { lever.gameObject, carrier.gameObject };
		Host.Step(0.02f);

		Enter(lever, facing);
		Press("Interact");
		// Unpowered, the lever shows the crane_switch alert and the platform stays at y 0.
		Assert.Equal(Language.Get("crane_switch", "alerts"), alertMsg.alertMessage);
		Assert.Equal(0f, platform.transform.position.y);
		Enter(carrier, player.collider);
		// The carrier makes the player its child, so the player rides the lift.
		Assert.Same(carrier.transform, player.transform.parent);
		lever.controlActive = true;
		Press("Interact");
		Host.Run(0.48f);
		// After 0.48 s the platform is near y 1, a quarter of the way to waypoint2, and the player
		// has risen by the same amount.
		Assert.InRange(platform.transform.position.y, 0.99f, 1.01f);
		Assert.Equal(platform.transform.position.y, player.transform.position.y, 3);
		Assert.True(lever.audio.isPlaying);

		Enter(reset, player.collider);
		// Entering the reset zone puts the carrier back at the origin. The platform then stays at
		// y 1 for 0.5 s, which shows the lift has stopped.
		Assert.True(carrier.transform.position == Vector3.zero);
		Host.Run(0.5f);
		Assert.InRange(platform.transform.position.y, 0.99f, 1.01f);
		// A fresh press restarts the lift. Within 2 s it reaches waypoint2 exactly, and the
		// lever's sound has stopped.
		Press("Interact");
		Host.Run(2f);
		Assert.True(platform.transform.position == lever.waypoint2.position);
		Assert.False(lever.audio.isPlaying);
	}

	[Fact]
	public void DoorsOpenOnlyWithBothCodePartsAndTheGateSwingsOpen()
	{
		Collider player = Touch("Player");
		openDoor door = Obj("doorTrigger", null, typeof(AudioSource), typeof(openDoor)).GetComponent<openDoor>();
		Animation doorAnim = Add<Animation>("door");
		door.doorToOpen = doorAnim.gameObject;
		openSwingingDoor gate = Obj("gate", null, typeof(Animation), typeof(openSwingingDoor)).GetComponent<openSwingingDoor>();
		Host.Step(0.02f);
		// One key part of the two the door needs.
		inventory.hasKey = 1;
		alertMsg.showAlert = false;

		// With one part the door only shows the two-part-code alert and does not animate.
		Enter(door, player);
		Assert.True(alertMsg.showAlert);
		Assert.Equal(Language.Get("door_locked_2partcode", "alerts"), alertMsg.alertMessage);
		Assert.False(doorAnim.isPlaying);
		// With both parts the door plays doorOpen at speed 0.25, uses up both parts so hasKey is
		// 0, and removes its component.
		inventory.hasKey = 2;
		Enter(door, player);
		// The gate needs no key part and opens on the player's entry alone.
		Enter(gate, player);
		Host.Step(0.02f);
		Assert.True(doorAnim.IsPlaying("doorOpen"));
		Assert.Equal(0.25f, doorAnim["doorOpen"].speed);
		Assert.True(door.audio.isPlaying);
		Assert.Equal(0, inventory.hasKey);
		Assert.Null(door.GetComponent<openDoor>());
		Assert.True(gate.animation.IsPlaying("gateSwingOpen"));
		Assert.Null(gate.GetComponent<openSwingingDoor>());
	}

	[Fact]
	public void UndergroundPowerSwitchLightsUpAndRaisesTheDoor()
	{
		undergroundPower power = Add<undergroundPower>("powerBox");
		power.light1 = Obj("light1", null, typeof(Light));
		power.doorswitch = Obj("doorswitch");
		power.loudspeaker = Obj("speaker", null, typeof(AudioSource));
		power.door = Obj("bigDoor", null, typeof(AudioSource));
		// The door starts at y 313.5 and is expected to have risen at least 0.25 by the end.
		power.door.transform.position = new Vector3(0, 313.5f, 0);
		Host.Step(0.02f);

		// Interact is pressed while the pickUpArea is inside the box's trigger.
		Enter(power, Touch("pickUpArea"));
		Press("Interact");
		// The light goes to 1.5 and the doorswitch object is destroyed in the same frame.
		Assert.Equal(1.5f, power.light1.light.intensity);
		Assert.Null(GameObject.Find("doorswitch"));
		// The steps follow a timeline: the loudspeaker sounds by 1 s and the door sound by 4.1 s.
		// By 5.6 s the door has risen, its sound has ended and the component has removed itself.
		Host.Run(1f);
		Assert.True(power.loudspeaker.audio.isPlaying);
		Host.Run(3.1f);
		Assert.True(power.door.audio.isPlaying);
		Host.Run(1.5f);
		Assert.True(power.door.transform.position.y >= 313.75f);
		Assert.False(power.door.audio.isPlaying);
		Assert.Null(power.GetComponent<undergroundPower>());
	}
}

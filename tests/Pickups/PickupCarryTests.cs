// Picking up and throwing by hand, gripping with the robot arm, pushing bodies and jamming the fan.
using System;
using UnityEngine;
using Xunit;

public class PickupCarryTests : PickupTest
{
	/// <summary>
	/// Set by BuildPlayer.
	/// </summary>
	GameObject player;

	void BuildPlayer(bool armMode)
	{
		// armMode decides whether the arm starts deployed.
		robotArmControl.robotArmMode = armMode;
		inventory.canUseArm = true;
		inventory.disableArm = false;
		player = Scenes.BuildPlayer();
		Scenes.Wake();
		Ground();
	}

	[Fact]
	public void HandPickupCarriesThrowsAndIsForcedToDrop()
	{
		BuildPlayer(false);
		pickUpObjects hands = (pickUpObjects)player.transform.Find("pickUpArea").gameObject.AddComponent(typeof(pickUpObjects));
		forceDropObject zone = Add<forceDropObject>("dropZone");
		GameObject rock = Rock();
		Transform hold = player.transform.Find("Armature_001/master/spine_base/holdPoint");
		// grab keeps the rock in the hand area's trigger and presses Interact in one go; the test
		// grabs twice.
		Action grab = () => { hands.gameObject.SendMessage("OnTriggerStay", rock.collider); Press("Interact"); };
		Host.Run(2.1f);

		grab();
		// On grab the rock loses its rigidbody and stops floating, while the player plays
		// PickUpAndHold1 with its controller off; 0.6 s later the rock is parented to holdPoint on
		// layer 15.
		Assert.Null(rock.rigidbody);
		Assert.False(rock.GetComponent<glowRocks>().floating);
		Assert.True(player.animation.IsPlaying("PickUpAndHold1"));
		Assert.False(player.GetComponent<LPThirdPersonController>().enabled);
		Host.Run(0.6f);
		Assert.Same(hold, rock.transform.parent);
		Assert.Equal(15, rock.layer);
		Host.Run(0.5f);
		// The second press throws: the rock is unparented on layer 1, and 0.3 s later it moves
		// faster than 3 along z with the controller back on.
		Press("Interact");
		Assert.Null(rock.transform.parent);
		Assert.Equal(1, rock.layer);
		Host.Run(0.3f);
		Assert.True(rock.rigidbody.velocity.z > 3f);
		Assert.True(player.GetComponent<LPThirdPersonController>().enabled);

		Host.Run(2f);
		grab();
		Host.Run(1.1f);
		// Entering the drop zone while holding forces a drop, and the rock's tag becomes Untagged.
		Enter(zone, player.collider);
		Host.Step(0.02f);
		Assert.False(hands.holdingSomething);
		Assert.Null(rock.transform.parent);
		Assert.Equal("Untagged", rock.tag);
	}

	[Fact]
	public void ArmGripCarriesARockAndReleasesItUpwards()
	{
		BuildPlayer(true);
		GameObject grip = player.transform.Find("robotArm/robotArmTarget/armPickUpArea").gameObject;
		GameObject rock = Rock();
		Host.Run(2.1f);

		// The rock is reported both to ArmReach and to the grip's trigger before the press.
		ArmReach(rock.collider);
		grip.SendMessage("OnTriggerStay", rock.collider);
		Press("Interact");
		// Gripped, the rock keeps its rigidbody but is frozen on every axis and sits on layer 15.
		Assert.Equal(RigidbodyConstraints.FreezeAll, rock.rigidbody.constraints);
		Assert.False(rock.GetComponent<glowRocks>().floating);
		Assert.Equal(15, rock.layer);
		Host.SetAxis("Horizontal", 1);
		Host.Run(0.5f);
		Host.SetAxis("Horizontal", 0);
		// Half a second of right input moves the grip past x 0.7, and the rock stays within 0.01
		// of it.
		Assert.True(grip.transform.position.x > 0.7f);
		Assert.True(Vector3.Distance(grip.transform.position, rock.transform.position) < 0.01f);
		Press("Interact");
		// Release unfreezes the rock with upward velocity and returns it to layer 1.
		Assert.Equal(RigidbodyConstraints.None, rock.rigidbody.constraints);
		Assert.True(rock.rigidbody.velocity.y > 0f);
		Assert.Equal(1, rock.layer);
	}

	/// <summary>
	/// Each row pairs a pusher component with the body layer it must push and the expected push
	/// power.
	/// </summary>
	[Theory]
	[InlineData(typeof(repelBeetles), 22, 15f)]
	[InlineData(typeof(makeArmPushStuff), 0, 2f)]
	public void ControllerHitPushesTheBodyAlongTheGround(Type pusher, int layer, float power)
	{
		CharacterController mover = (CharacterController)Obj("Player", null, typeof(CharacterController), pusher).GetComponent(typeof(CharacterController));
		GameObject body = Obj("beetle", null, typeof(BoxCollider), typeof(Rigidbody));
		body.layer = layer;
		body.transform.position = new Vector3(1.2f, 0, 0);

		mover.Move(new Vector3(0.3f, 0.3f, 0));

		// The expected velocity is power times √0.5, the x of the move (0.3, 0.3, 0) normalized,
		// with y dropped: 15 × 0.707 ≈ 10.61 for layer 22 and 2 × 0.707 ≈ 1.41 for layer 0.
		Assert.True(body.rigidbody.velocity == new Vector3(power * (float)Math.Sqrt(0.5), 0, 0));
	}

	[Fact]
	public void InteractShovesTheTouchedPushableTheWayThePlayerFaces()
	{
		BuildPlayer(false);
		GameObject area = player.transform.Find("pickUpArea").gameObject;
		area.AddComponent(typeof(makeCharPushStuff));
		// Touch makes a crate tagged Pushable, placed 3 ahead on z.
		Collider crate = Touch("crate", "Pushable");
		crate.gameObject.AddComponent(typeof(Rigidbody));
		crate.transform.position = new Vector3(0, 0, 3);
		Host.Step(0.02f);

		area.SendMessage("OnTriggerStay", crate);
		Press("Interact");

		// The shove sets the crate's velocity to exactly 2 along z.
		Assert.True(crate.attachedRigidbody.velocity == new Vector3(0, 0, 2));
	}

	[Fact]
	public void PushableInTheFanShutsItDown()
	{
		GameObject fan = Obj("fan", null, typeof(BoxCollider), typeof(AudioSource), typeof(fanSpinning));
		// The fan starts as a trigger and must turn solid once jammed.
		fan.collider.isTrigger = true;
		GameObject death = Obj("deathWall", fan), helper = Obj("helperWall", fan);
		fanSpinning spin = fan.GetComponent<fanSpinning>();
		spin.explosion = Obj("explosion").transform;
		ParticleEmitter blast = Emitter("blast", spin.explosion.gameObject);
		ParticleSystem sparks = Add<ParticleSystem>("sparks");
		// The sparks are started so the test can see the jam stop them.
		sparks.Play();
		spin.sparks = sparks.transform;
		spin.dangerLight = Obj("dangerLight", null, typeof(Light), typeof(flickerLight)).transform;
		Host.Step(0.02f);

		// A Pushable crate entering the fan jams it; within 0.4 s both walls are inactive, the
		// blast emits, the sparks stop, and the danger light is dark with its flicker off.
		Enter(spin, Touch("crate", "Pushable"));
		Host.Run(0.4f);
		Assert.False(fan.collider.isTrigger);
		Assert.False(death.active || helper.active);
		Assert.True(blast.emit);
		Assert.False(sparks.isPlaying);
		Assert.Equal(0f, spin.dangerLight.light.intensity);
		Assert.False(spin.dangerLight.GetComponent<flickerLight>().enabled);
		// fanSpeed is still between 300 and 399 at this point; 2.5 s later the fanSpinning
		// component is gone and the fan's audio is silent.
		Assert.InRange(spin.fanSpeed, 300f, 399f);
		Host.Run(2.5f);
		Assert.Null(fan.GetComponent<fanSpinning>());
		Assert.Equal(0f, fan.audio.volume);
	}
}

// Level events: the light flash, one-shot environment events, minerals and the arm grant.
using UnityEngine;
using Xunit;

public class WorldEventTests : SceneTest
{
	[Fact]
	public void LightFlashSendsAelitaOffThenFadesAndHandsBack()
	{
		World.Std();
		Light glow1 = Scenes.Root("GlowLight1", typeof(Light)).light;
		Scenes.Root("GlowLight2", typeof(Light), typeof(flickerLight));
		GameObject aelita = Scenes.Root("Aelita", typeof(CharacterController), typeof(Animation), typeof(AI));
		aelita.transform.position = new Vector3(0, 0, 5);
		var near = World.Script<AutoWayPoint>("near");
		// The first waypoint sits at Aelita's own position; the flash's new waypoint is 35 units
		// further along z.
		near.transform.position = aelita.transform.position;
		var flash = World.Script<flashSunShafts>("flash", typeof(AudioSource));
		flash.newWayPoint = World.Script<AutoWayPoint>("far");
		flash.newWayPoint.transform.position = new Vector3(0, 0, 40);
		World.Props(flash);
		Scenes.Wake();
		Host.Step(0.02f);
		var control = World.Get<LPThirdPersonController>("Player");
		var mc = World.Get<MasterCamera>("MasterCameraRig");
		var ai = (AI)aelita.GetComponent(typeof(AI));

		World.Enter(flash);
		Assert.True(control.Frozen);
		Assert.False(mc.enabled);
		// On entry the player is locked, the rig is off and the first glow light drops to 0.3.
		Assert.Equal(0.3f, glow1.intensity);
		// At 2.2 s she has stopped; by 2.4 s her waypoint is the far one and she walks again.
		Host.Run(2.2f);
		Assert.True(ai.stopped);
		Host.Run(0.2f);
		Assert.Same(flash.newWayPoint, AI.curWayPoint);
		Assert.False(ai.stopped);
		// By 7.4 s she is past z 7, the glow is 0, sun shafts are off, bloom reads 1.5, control is
		// back and the flash is destroyed.
		Host.Run(5f);
		Assert.True(aelita.transform.position.z > 7);
		Assert.Equal(0f, glow1.intensity);
		Assert.False(World.Get<SunShafts>(World.Camera).enabled);
		Assert.Equal(1.5f, World.Get<BloomAndLensFlares>(World.Camera).bloomIntensity);
		Assert.False(control.Frozen);
		Assert.True(mc.enabled);
		Assert.True(flash == null);
	}

	[Fact]
	public void TrapsFireWhenThePlayerWalksIn()
	{
		World.Std();
		var pillar = World.Script<pillarCollapse>("pillarTrigger", typeof(AudioSource));
		World.Props(pillar);
		pillar.pillar.gameObject.AddComponent(typeof(Animation));
		ParticleEmitter splash = World.Emitter(Scenes.Root("pillarSplash").transform);
		var touch = World.Script<moveOnTouch>("touch", typeof(BoxCollider), typeof(AudioSource));
		touch.collider.isTrigger = true;
		touch.transform.position = new Vector3(50, 0, 50);
		var girl = World.Script<rootGirlTrap>("rootGirl", typeof(BoxCollider), typeof(AudioSource), typeof(Animation));
		girl.collider.isTrigger = true;
		ParticleEmitter girlDust = World.Emitter(girl.transform, "DustParticles");
		Scenes.Wake();
		Host.Step(0.02f);
		GameObject touched = touch.gameObject, rootGirl = girl.gameObject;

		// All three traps are entered in the same frame, and their first effects are checked
		// without any time run.
		foreach (Component trap in new Component[] { pillar, touch, girl }) World.Enter(trap);
		Assert.True(pillar.pillar.animation.IsPlaying("columnCollapse"));
		Assert.True(pillar.audio.isPlaying);
		// The touched object stops being a trigger and gains a rigidbody.
		Assert.False(touched.collider.isTrigger);
		Assert.NotNull(touched.rigidbody);
		Assert.True(touched.audio.isPlaying);
		Assert.True(rootGirl.animation.IsPlaying("RootGirlAssembleFast"));
		// At 1.3 s the splash emits, the touch component and the root girl's collider are gone,
		// and her dust is still off; it starts by 3.9 s.
		Host.Run(1.3f);
		Assert.True(splash.emit);
		Assert.True(touch == null);
		Assert.True(rootGirl.collider == null);
		Assert.False(girlDust.emit);
		Host.Run(2.6f);
		Assert.True(girlDust.emit);
	}

	[Fact]
	public void TumblingRockSlowsThenSettlesAsAHarmlessStaticCollider()
	{
		var rock = World.Script<physicsActions>("rock", typeof(AudioSource));
		// A slow-down time of 1 s is used; the rock is expected to be still and static within 7 s.
		rock.slowDownTime = 1;
		var dust = (ParticleSystem)Scenes.Add(rock.gameObject, "rockDust", typeof(ParticleSystem)).GetComponent(typeof(ParticleSystem));
		var deadly = (rockDeath)Scenes.Add(rock.gameObject, "deathCollider", typeof(rockDeath)).GetComponent(typeof(rockDeath));
		Scenes.Wake();
		Host.Step(0.02f);

		rock.doTumble();
		// Tumbling sets the mass to 10 and starts the dust and sound.
		Assert.Equal(10f, rock.rigidbody.mass);
		Assert.True(dust.isPlaying && rock.audio.isPlaying);
		// After 5 s the dust and sound have stopped but the rigidbody remains; by 7 s it is
		// replaced by a MeshCollider and the death collider is inactive.
		Host.Run(5f);
		Assert.False(dust.isPlaying || rock.audio.isPlaying);
		Assert.NotNull(rock.rigidbody);
		Host.Run(2f);
		Assert.Null(rock.rigidbody);
		Assert.NotNull(rock.GetComponent(typeof(MeshCollider)));
		Assert.False(deadly.isActive);
	}

	[Fact]
	public void MineralChunksCountUpWithAnAlertAndHideTheirRock()
	{
		World.Std();
		GameObject rock = Scenes.Root("mineralRock", typeof(Renderer));
		var chunk = (mineral)Scenes.Add(rock, "chunk", typeof(mineral)).GetComponent(typeof(mineral));
		var chunk2 = (mineral)Scenes.Add(Scenes.Root("mineralRock2"), "chunk", typeof(mineral)).GetComponent(typeof(mineral));
		Scenes.Wake();
		// Set to 5 after Wake, yet the first pickup reads 1, so the count starts from 0 by the
		// time of the pickup.
		mineral.mineralsCollected = 5;
		alertMsg.showAlert = false;
		Language.SwitchLanguage("EN");
		Host.Step(0.02f);

		World.Enter(chunk);
		Assert.Equal(1, mineral.mineralsCollected);
		Assert.True(alertMsg.showAlert);
		Assert.Equal("Mineral collected (1/6)", alertMsg.alertMessage);
		// The pickup hides its parent rock's renderer at once, and the chunk is destroyed one
		// frame later.
		Assert.False(rock.renderer.enabled);
		Host.Step(0.02f);
		Assert.True(chunk == null);
		World.Enter(chunk2);
		Assert.Equal(2, mineral.mineralsCollected);
	}

	[Fact]
	public void ArmIsGrantedOnceArmModeIsOff()
	{
		GameObject player = World.Std();
		// The arm renderer sits under the player's robotArmAnimated bone and starts hidden.
		var arm = (Renderer)Scenes.Add(player.transform.Find("Armature_001/master/spine_base/robotArmAnimated").gameObject, "arm", typeof(Renderer)).GetComponent(typeof(Renderer));
		arm.enabled = false;
		var inv = World.Script<inventory>("inventory");
		Scenes.Wake();
		inventory.hasArm = false;
		inventory.canUseArm = true;
		robotArmControl.robotArmMode = true;
		inv.enableArm = true;
		Host.Step(0.02f);
		// With arm mode on, a frame passes and no arm is granted even though enableArm is set.
		Assert.False(inventory.hasArm);

		robotArmControl.robotArmMode = false;
		Host.Step(0.02f);
		// One frame after arm mode goes off, the arm is granted, enableArm is cleared and the
		// renderer is shown.
		Assert.True(inventory.hasArm);
		Assert.False(inv.enableArm);
		Assert.True(arm.enabled);
	}
}

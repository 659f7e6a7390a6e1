// Traps: the bomb that a target arms, the cliff rockslide and the abyss crumble that the player walks into.
using System.Reflection;
using UnityEngine;
using Xunit;

public class CutsceneTrapTests : CutsceneTest
{
	/// <summary>
	/// Set by BuildBomb and read by the bomb tests.
	/// </summary>
	GameObject bombObject, radius, target, sparks;

	/// <summary>STD plus a bomb (children bombBlast/sparks, redLight, redLightGlow, blastRadius) and a bombTarget crate with one plank.</summary>
	void BuildBomb()
	{
		logTracker.deathByBomb = false;
		inventory.carryAelita = false;
		Scenes.BuildStd();
		bombObject = Scenes.Root("bomb", typeof(Rigidbody), typeof(AudioSource), typeof(Renderer), typeof(BoxCollider), typeof(bomb));
		sparks = Scenes.Add(Scenes.Add(bombObject, "bombBlast"), "sparks", typeof(ParticleEmitter));
		sparks.particleEmitter.emit = false;
		Scenes.Add(bombObject, "redLight", typeof(Light)).light.enabled = false;
		Scenes.Add(bombObject, "redLightGlow", typeof(Light)).light.enabled = false;
		radius = Scenes.Add(bombObject, "blastRadius", typeof(BoxCollider), typeof(bombBlastRadius));
		target = Scenes.Root("crate", typeof(BoxCollider), typeof(Rigidbody));
		target.tag = "bombTarget";
		Scenes.Add(target, "plank");
		Scenes.Wake();
		Host.Step(0.02f);
		// The target entering the radius arms the bomb, and the player staying inside it is what
		// the kill test relies on.
		radius.SendMessage("OnTriggerEnter", target.collider);
		radius.SendMessage("OnTriggerStay", Player.collider);
		Host.Step(0.02f);
		// Armed means the bomb's sound is playing and redLight is on.
		Assert.True(bombObject.audio.isPlaying);
		Assert.True(GameObject.Find("bomb/redLight").light.enabled);
	}

	[Fact]
	public void BombArmedByATargetKillsThePlayerInsideAndScattersTheTarget()
	{
		BuildBomb();
		while (!logTracker.deathByBomb && Time.time < 11f) Host.Step(0.02f);

		// The loop ends when deathByBomb is set or at 11 s, and it must end between 10 and 10.1 s,
		// so the bomb goes off about 10 s after arming.
		characterDamage damage = Get<characterDamage>("Player");
		Assert.InRange(Time.time, 10f, 10.1f);
		Assert.Equal(0f, damage.hitPoints);
		// At the blast, hitPoints is 0, explosiveBlast is 10, the sparks emit and the bomb's
		// renderer is hidden; isDead shows only a step later.
		Assert.Equal(10f, damage.explosiveBlast);
		Assert.True(sparks.particleEmitter.emit);
		Assert.False(bombObject.renderer.enabled);
		Host.Step(0.02f);
		Assert.True(damage.isDead);
		// The crate loses its rigidbody while its plank gains one.
		Assert.Null(target.rigidbody);
		Assert.NotNull(target.transform.Find("plank").rigidbody);
	}

	[Fact]
	public void PlayerWhoLeftTheRadiusSurvivesTheBlast()
	{
		BuildBomb();
		// A player who leaves before the blast and waits past 10 s stays alive, and the plank
		// still gets a rigidbody, so the blast itself went off.
		radius.SendMessage("OnTriggerExit", Player.collider);
		Host.Run(10.5f);

		Assert.False(logTracker.deathByBomb);
		Assert.False(Get<characterDamage>("Player").isDead);
		Assert.NotNull(target.transform.Find("plank").rigidbody);
	}

	[Fact]
	public void RockslideRaisesTheBarrierThenDropsRockAndBoulderInDust()
	{
		Scenes.BuildStd();
		cliffRockslide slide = Trigger<cliffRockslide>();
		// The boulder gets an Animation and each dust object a ParticleSystem before Wake, so the
		// slide has them to play.
		slide.rockSlideBoulder.gameObject.AddComponent(typeof(Animation));
		foreach (Transform dust in new[] { slide.rockSlideDust1, slide.rockSlideDust2, slide.rockSlideDust3 }) dust.gameObject.AddComponent(typeof(ParticleSystem));
		Scenes.Wake();
		Host.Step(0.02f);
		// The barrier starts inactive and appears at once on entry, together with the sound.
		Assert.False(slide.barrierWall.gameObject.active);

		Enter(slide);

		Assert.True(slide.barrierWall.gameObject.active);
		Assert.True(slide.audio.isPlaying);
		// By 3.4 s the small rock has a falling rigidbody, the boulder plays boulderDrop1 and all
		// three dust systems play.
		RunTo(3.4f);
		Rigidbody rock = slide.rockSlideSmallRock.rigidbody;
		Assert.NotNull(rock);
		Assert.True(rock.velocity.y < 0f);
		Assert.True(slide.rockSlideBoulder.animation.IsPlaying("boulderDrop1"));
		foreach (Transform dust in new[] { slide.rockSlideDust1, slide.rockSlideDust2, slide.rockSlideDust3 }) Assert.True(dust.particleSystem.isPlaying);
	}

	[Fact]
	public void AbyssCrumbleDropsEveryRockOfTheGroupOnce()
	{
		// doShake is static, so it starts false to show that the crumble set it.
		cameraShake.doShake = false;
		Scenes.BuildStd();
		cutsceneAbyssCrumble crumble = Trigger<cutsceneAbyssCrumble>();
		crumble.dustParticles.AddComponent(typeof(ParticleSystem));
		// Two kinematic, gravity-free rocks under crumbleGroup, each of which the crumble must
		// free.
		for (int i = 0; i < 2; i++)
		{
			Rigidbody body = Scenes.Add(crumble.crumbleGroup.gameObject, "rock", typeof(Rigidbody)).rigidbody;
			body.isKinematic = true;
			body.useGravity = false;
		}
		enableCrumble floor = (enableCrumble)Scenes.Root("floor", typeof(Rigidbody)).AddComponent(typeof(enableCrumble));
		// Rigidbody's non-public sleeping field is read by reflection to see whether the floor's
		// body was woken.
		FieldInfo sleeping = typeof(Rigidbody).GetField("sleeping", BindingFlags.NonPublic | BindingFlags.Instance);
		Scenes.Wake();
		Host.Step(0.02f);
		Assert.True((bool)sleeping.GetValue(floor.rigidbody));

		Enter(crumble);

		Assert.False(crumble.collider.enabled);
		Assert.True(cameraShake.doShake);
		Assert.True(crumble.dustParticles.particleSystem.isPlaying);
		foreach (Transform rock in crumble.crumbleGroup)
			Assert.True(!rock.rigidbody.isKinematic && rock.rigidbody.useGravity);
		// Entering the floor wakes its body, which shows as sleeping turning false after a step.
		Enter(floor);
		Host.Step(0.02f);
		Assert.False((bool)sleeping.GetValue(floor.rigidbody));
	}
}

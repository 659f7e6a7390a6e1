// Events in the world: floating islands break up and reposition, the floating bed hides, the fall into the abyss.
using UnityEngine;
using Xunit;

public class StoryWorldEventTests : SceneTest
{
	[Fact]
	public void FloatingIslandsBreakUpToTheMusicThenReposition()
	{
		cutsceneFloatingIslands breakUp = StoryScene.Build<cutsceneFloatingIslands>();
		// The second trigger is built by hand and entered later, after the first has run.
		GameObject second = Scenes.Root("reposition", typeof(BoxCollider), typeof(AudioSource), typeof(cutsceneFloatingIslands2));
		ParticleEmitter dust = (ParticleEmitter)Scenes.Add(breakUp.islandDust.gameObject, "dust", typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter));
		dust.emit = false;
		playMusic music = (playMusic)breakUp.musicClip.AddComponent(typeof(playMusic));
		// The island carries the puzzleObj1 tag and starts at y 50; right after entry it reads y
		// 0, and by 1.1 s it has risen above 0.
		GameObject island = Scenes.Root("island", typeof(islandMovement));
		island.tag = "puzzleObj1";
		island.transform.position = new Vector3(0, 50, 0);
		islandMovement movement = (islandMovement)island.GetComponent(typeof(islandMovement));
		movement.startPoint = Scenes.Root("islandStart").transform;
		movement.secondPoint = Scenes.Root("islandSecond").transform;
		movement.secondPoint.position = new Vector3(80, 50, 0);
		// Shake starts off, so the true reading shows that entry set it.
		cameraShake.doShake = false;
		StoryScene.Enter(breakUp);

		Assert.True(breakUp.audio.isPlaying);
		Assert.True(cameraShake.doShake);
		Assert.True(dust.emit);
		Assert.Equal(0, island.transform.position.y);
		Host.Run(1.1f);
		Assert.True(music.audio.isPlaying);
		// Compared with == rather than Assert.Null, since Unity's overloaded == reports a
		// destroyed object as null while the C# reference still exists.
		Assert.True(breakUp.birdSounds == null);
		Assert.True(breakUp.fallingLeaves == null);
		Assert.True(island.transform.position.y > 0);
		Assert.Null(breakUp.collider);

		// The second trigger gets OnTriggerEnter directly, the same message that StoryScene.Enter
		// sends, but without another Wake.
		second.SendMessage("OnTriggerEnter", GameObject.Find("Player").collider);
		Vector3 before = island.transform.position;
		Host.Run(0.5f);
		Assert.True(second.audio.isPlaying);
		// The island moves toward secondPoint at x 80; within 0.5 s x has grown, and by 5.5 s it
		// is less than 0.1 away.
		Assert.True(island.transform.position.x > before.x);
		Assert.Null(second.collider);
		Host.Run(5f);
		Assert.True(Vector3.Distance(movement.secondPoint.position, island.transform.position) < 0.1f);
	}

	[Fact]
	public void HideBedRemovesTheBedAndThenItself()
	{
		cutsceneHideBed hide = StoryScene.Build<cutsceneHideBed>();
		Renderer bedMesh = (Renderer)Scenes.Add(hide.floatingBed.gameObject, "mesh", typeof(SkinnedMeshRenderer)).GetComponent(typeof(Renderer));
		StoryScene.Enter(hide);

		// The mesh is hidden on entry, the bed object is destroyed one frame later, and the
		// component removes itself by 0.52 s.
		Assert.False(bedMesh.enabled);
		Host.Step(0.02f);
		Assert.True(hide.floatingBed == null);
		Assert.NotNull(hide.GetComponent(typeof(cutsceneHideBed)));
		Host.Run(0.5f);
		Assert.Null(hide.GetComponent(typeof(cutsceneHideBed)));
	}

	[Fact]
	public void FallingIntoTheAbyssRevivesThePlayerAtTheWaypoint()
	{
		enterAbyss abyss = StoryScene.Build<enterAbyss>(true);
		// The trigger is parented to a ledge, so the test can watch a rigidbody being added to
		// that parent and later removed.
		abyss.transform.parent = Scenes.Root("ledge").transform;
		ParticleSystem mist = (ParticleSystem)Scenes.Add(abyss.revivingMist.gameObject, "mist", typeof(ParticleSystem)).GetComponent(typeof(ParticleSystem));
		StoryScene.Enter(abyss);
		characterDamage damage = (characterDamage)GameObject.Find("Player").GetComponent(typeof(characterDamage));

		// After one frame the death zone is destroyed, the trigger is disabled and the ledge has a
		// rigidbody.
		Host.Step(0.02f);
		Assert.True(abyss.deathZone == null);
		Assert.False(abyss.collider.enabled);
		Assert.NotNull(abyss.transform.parent.rigidbody);
		// By 5.22 s the mist plays, damage is off, both characters stand on their waypoints and
		// the ledge rigidbody is gone.
		Host.Run(5.2f);
		Assert.True(mist.isPlaying);
		Assert.False(damage.enabled);
		Assert.Equal(abyss.playerWaypoint.position, GameObject.Find("Player").transform.position);
		Assert.Equal(abyss.aelitaWaypoint.position, GameObject.Find("Aelita").transform.position);
		Assert.Null(abyss.transform.parent.rigidbody);
		// By 21.22 s damage and control are back, the player has stayed on the waypoint and the
		// component has removed itself.
		Host.Run(16f);
		Assert.True(damage.enabled);
		Assert.False(((LPThirdPersonController)GameObject.Find("Player").GetComponent(typeof(LPThirdPersonController))).Frozen);
		Assert.Equal(abyss.playerWaypoint.position, GameObject.Find("Player").transform.position);
		Assert.Null(abyss.GetComponent(typeof(enterAbyss)));
		AssertScreenUncovered();
	}
}

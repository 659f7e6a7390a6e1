// In-level transitions (underground, teleport, portal) and the terra-incognita cutscene.
using UnityEngine;
using Xunit;

public class WorldTransitionTests : SceneTest
{
	[Fact]
	public void UndergroundEntryExitAndTeleportMoveThePlayerAndRelight()
	{
		GameObject player = World.Std();
		var down = World.Script<enterUnderground>("down", typeof(AudioSource));
		var up = World.Script<exitUnderground>("up");
		var move = World.Script<movePlayerPosition>("move");
		// Props fills only Transform, GameObject and Light fields, so the sky material is set by
		// hand for the skybox check.
		down.pitchBlackSky = new Material();
		World.Props(down); World.Props(up); World.Props(move);
		// The dust emitter starts off so the check at 3.1 s shows the script turned it on.
		var dust = (ParticleEmitter)down.BigDustParticlesUnderground.gameObject.AddComponent(typeof(ParticleEmitter));
		dust.emit = false;
		Scenes.Wake();
		Host.Step(0.02f);
		var control = World.Get<LPThirdPersonController>("Player");

		// After 1.1 s the lighting has switched and the player is frozen at the waypoint; by 7.1 s
		// control returns and the trigger has destroyed itself.
		World.Enter(down);
		Host.Run(1.1f);
		Assert.Equal(0.025f, RenderSettings.fogDensity);
		Assert.Equal(Color.black, RenderSettings.ambientLight);
		Assert.Same(down.pitchBlackSky, RenderSettings.skybox);
		Assert.Equal(0.08f, down.priSun.intensity);
		Assert.True(control.Frozen);
		World.Near(down.playerWaypoint.position, player.transform.position);
		Host.Run(2f);
		Assert.True(dust.emit);
		Host.Run(4f);
		Assert.False(control.Frozen);
		// Unity's equality reports a destroyed object as null.
		Assert.True(down == null);

		World.Enter(up);
		Host.Run(1.1f);
		World.Near(up.newPlayerLocation.position, player.transform.position);
		Assert.Equal(0.004f, RenderSettings.fogDensity);
		Assert.Equal(0.65f, up.priSun.intensity);
		Assert.Equal(175f, World.Get<GlobalFog>(World.Camera).height);
		Assert.True(control.Frozen);
		Host.Run(4f);
		Assert.False(control.Frozen);
		Assert.True(up == null);

		World.Enter(move);
		Host.Run(1.1f);
		World.Near(move.newPlayerLocation.position, player.transform.position);
		Assert.True(control.Frozen);
		Host.Run(4f);
		Assert.False(control.Frozen);
		Assert.True(move == null);
		AssertScreenUncovered();
	}

	[Fact]
	public void PortalDropsThePlayerAtTheWaypointAndFadesTheMusicOnTheCamera()
	{
		GameObject player = World.Std();
		var portal = World.Script<enterPortal>("portal", typeof(BoxCollider));
		World.Props(portal);
		// targetMusic came from Props, so the AudioSource is added here.
		AudioSource music = (AudioSource)portal.targetMusic.gameObject.AddComponent(typeof(AudioSource));
		Scenes.Wake();
		Host.Step(0.02f);
		var damage = World.Get<characterDamage>("Player");

		World.Enter(portal);
		// The collider is off at once, before any step.
		Assert.False(portal.collider.enabled);
		Host.Run(2.1f);
		Assert.False(damage.enabled);
		World.Near(portal.playerWaypoint.position, player.transform.position);
		Host.Run(2f);
		// At 4.1 s the music is mid-fade.
		Assert.InRange(music.volume, 0.1f, 0.9f);
		Host.Run(4f);
		Assert.True(damage.enabled);
		Assert.False(World.Get<LPThirdPersonController>("Player").Frozen);
		// By 8.1 s the music object sits at the camera and is silent.
		World.Near(GameObject.Find(World.Camera).transform.position, music.transform.position);
		Assert.True(music.volume <= 0f);
		Host.Run(10f);
		Assert.True(portal == null);
		AssertScreenUncovered();

		// Controls work after the portal: walking plays the walk animation with the jet light off,
		// and one step after Jump the jet light and renderer are on.
		Host.SetAxis("Vertical", 0.3f);
		Host.Run(0.5f);
		Light jet = GameObject.Find("JetLight").light;
		Assert.True(player.animation.IsPlaying("SimpleWalk") && !jet.enabled);
		Host.PressButton("Jump");
		Host.Step(0.02f);
		Assert.True(jet.enabled && GameObject.Find("Jet1").renderer.enabled);
	}

	[Fact]
	public void TerraIncognitaRunsItsStagesAndHandsBackAtTheWaypoint()
	{
		GameObject player = World.Std();
		Scenes.Add(player, "gasses", typeof(ParticleEmitter));
		Scenes.Add(player, "breathingSound", typeof(AudioSource));
		var oxygen = (oxygenLevels)player.AddComponent(typeof(oxygenLevels));
		Scenes.Add(Scenes.Root("Aelita", typeof(Animation)), "breathingSound", typeof(AudioSource));
		var scene = World.Script<enterTerraIncognita>("terra", typeof(BoxCollider), typeof(AudioSource));
		scene.quickTest = true;
		var pike = World.Script<rootBlast>("pike");
		// One pike lets the check at 29.1 s see it activated.
		scene.rootBlastPikes = new[] { pike.transform };
		World.Props(scene);
		// The diabol needs an Animation for the diabolRise check.
		scene.diabol.AddComponent(typeof(Animation));
		ParticleEmitter diabolDust = World.Emitter(scene.diabolDust), caveDust = World.Emitter(scene.caveInDust);
		Scenes.Add(scene.caveInRocksGroup.gameObject, "rock", typeof(Rigidbody));
		Scenes.Wake();
		Host.Step(0.02f);

		World.Enter(scene);
		// Entering sets passOutTime to 200 before any step.
		Assert.Equal(200f, oxygen.passOutTime);
		// Stage checks fall at 3.1, 8.1, 29.1 and 42.1 s: gasses off at the diabol waypoint, then
		// diabol dust and rise, then pike and cave-in dust, then cleanup with control, camera and
		// the final waypoint restored.
		Host.Run(3.1f);
		Assert.False(GameObject.Find("/Player/gasses").particleEmitter.emit);
		World.Near(scene.playerWaypointDiabol.position, player.transform.position);
		Host.Run(5f);
		Assert.True(diabolDust.emit);
		Assert.True(scene.diabol.animation.IsPlaying("diabolRise"));
		Host.Run(21f);
		Assert.True(pike.activate);
		Assert.False(diabolDust.emit);
		Assert.True(caveDust.emit);
		Host.Run(13f);
		Assert.False(caveDust.emit);
		Assert.True(scene.caveInRocksGroup == null && scene.supplyModule == null);
		World.Near(scene.playerWaypoint.position, player.transform.position);
		Assert.False(World.Get<LPThirdPersonController>("Player").Frozen);
		Assert.True(World.Get<MasterCamera>("MasterCameraRig").enabled);
		Assert.True(scene == null);
	}
}

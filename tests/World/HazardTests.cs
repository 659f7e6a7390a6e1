// Hazards and respawning: low oxygen and respawn-point tracking.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test takes one 0.02 s step after Wake before it reads components, so the scripts' start-up
/// work has run.
/// </summary>
public class WorldHazardTests : SceneTest
{
	[Fact]
	public void LowOxygenKillsSilentlyThenRestartsUntilStopped()
	{
		GameObject player = World.Std();
		Scenes.Add(player, "gasses", typeof(ParticleEmitter));
		var breathing = (AudioSource)Scenes.Add(player, "breathingSound", typeof(AudioSource)).GetComponent(typeof(AudioSource));
		// Starting at zero volume makes the later 0.4 check show that the oxygen script itself
		// raised it.
		breathing.volume = 0;
		var oxygen = (oxygenLevels)player.AddComponent(typeof(oxygenLevels));
		Scenes.Wake();
		Host.Step(0.02f);
		// The static flag is cleared so that only this test's death can set it.
		logTracker.deathByOxygen = false;
		var damage = World.Get<characterDamage>("Player");
		var vignette = World.Get<Vignetting>(World.Camera);

		oxygen.lowOxStart = oxygen.lowOxActive = true;
		// Death must fall between 54.9 and 55.1 s after the start.
		Host.Run(54.9f);
		Assert.False(damage.isDead);
		Assert.True(breathing.isPlaying && breathing.volume >= 0.4f);
		Assert.InRange(vignette.intensity, 5.9f, 6.1f);
		Host.Run(0.2f);
		Assert.True(damage.isDead);
		Assert.True(logTracker.deathByOxygen);
		Assert.False(breathing.isPlaying);

		// The cycle has restarted by 30 s after death; after the stop, 57 s (longer than the 55 s
		// to death) must pass with the player alive.
		Host.Run(30f);
		Assert.False(damage.isDead);
		Assert.True(breathing.isPlaying);
		Assert.True(vignette.intensity > 5f);
		oxygen.lowOxStop = true;
		Host.Run(4f);
		Assert.False(breathing.isPlaying);
		Assert.True(vignette.intensity <= 1f);
		Host.Run(57f);
		Assert.False(damage.isDead);
	}

	[Fact]
	public void AStopAfterAnOxygenDeathCancelsTheRestartAndALaterStartDarkensAgain()
	{
		GameObject player = World.Std();
		ParticleEmitter gasses = World.Emitter(player.transform, "gasses");
		var breathing = (AudioSource)Scenes.Add(player, "breathingSound", typeof(AudioSource)).GetComponent(typeof(AudioSource));
		var oxygen = (oxygenLevels)player.AddComponent(typeof(oxygenLevels));
		Scenes.Wake();
		Host.Step(0.02f);
		var damage = World.Get<characterDamage>("Player");
		var vignette = World.Get<Vignetting>(World.Camera);

		foreach (float stopAfter in new[] { 2f, 10f })	// during the 5 s pause, then during the 20 s grace after it
		{
			oxygen.lowOxStart = oxygen.lowOxActive = true;
			Host.Run(15f);
			Assert.True(vignette.intensity > 4f);
			// 15 + 40.1 s passes the 55 s death point.
			Host.Run(40.1f);
			Assert.True(damage.isDead);
			// Stopping 2 or 10 s after death and running to 30 s in all reaches the point where
			// the first test saw the restart, which must not happen here.
			Host.Run(stopAfter);
			oxygen.lowOxStop = true;
			Host.Run(30f - stopAfter);
			Assert.False(breathing.isPlaying || gasses.emit);
			Assert.True(vignette.intensity <= 1f);
		}
	}

	[Fact]
	public void EnteringARespawnPointClaimsItAfterAMomentOnlyWhileAlive()
	{
		World.Std();
		var b = World.Script<respawnPoint>("pointB");
		Scenes.Wake();
		var a = World.Get<respawnPoint>("respawnPoint");
		// b's initial respawn points at a, so a rather than b is current after the first step.
		b.initialRespawn = a;
		Host.Step(0.02f);
		Assert.Same(a, respawnPoint.currentRespawn);

		World.Enter(b);
		// The claim lands between 0.2 and 0.4 s after entering.
		Host.Run(0.2f);
		Assert.Same(a, respawnPoint.currentRespawn);
		Host.Run(0.2f);
		Assert.Same(b, respawnPoint.currentRespawn);

		// With zero hit points and one step, entering a must leave b current.
		World.Get<characterDamage>("Player").hitPoints = 0;
		Host.Step(0.02f);
		World.Enter(a);
		Host.Run(0.4f);
		Assert.Same(b, respawnPoint.currentRespawn);
	}
}

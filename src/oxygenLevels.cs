/*
 * Runs a low-oxygen hazard driven by public flags that other code sets: lowOxStart begins it,
 * lowOxStop ends it and killNow kills at once. Update treats startDelay and passOutTime as
 * deadlines. After startDelay the vignette and noise grow, and after passOutTime the player is
 * killed through characterDamage. Coroutines fade a breathing sound in and out, and resetBreathing
 * tells a running fade to cut the sound instantly. After a death, resetOnDeath or resetNow
 * restarts the hazard with longer limits, and resetTimer brings the gas and breathing back once
 * the new grace period ends.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class oxygenLevels : MonoBehaviour {
	public bool lowOxStop;
	public bool lowOxActive;
	public bool lowOxStart;
	bool lowOxInactive;
	bool resettingNow;
	bool resetTimer;
	bool resetBreathing;
	GameObject camera1;
	GameObject player;
	GameObject gasses;
	float startDelay;
	[HideInInspector]
	public float passOutTime;
	float vignetteLevel;
	GameObject breathingSound;
	public AudioClip deathBreath;
	public bool killNow;

	public oxygenLevels () {
		vignetteLevel = 1;
	}

	public void Start () {
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		gasses = GameObject.Find("/Player/gasses");
		breathingSound = GameObject.Find("/Player/breathingSound");
	}

	public void Update () {
		// This is set by both restart paths and waits for the new startDelay before turning
		// particles and breathing back on.
		if (resetTimer) {
			if (!(Time.time <= startDelay)) {
				resetTimer = false;
				resetBreathing = false;
				gasses.particleEmitter.emit=true;
				StartCoroutine(startBreathing());
			}
		}
		if (lowOxStart) {
			lowOxStart = false;
			lowOxInactive = false;
			// Example: a start at time 100 gives effects from 110 and death after 155, provided
			// lowOxActive is set.
			startDelay = Time.time + 10.0f;
			passOutTime = startDelay + 45.0f;
			gasses.particleEmitter.emit=true;
			StartCoroutine(startBreathing());
		}
		// && binds tighter than ||, so killNow triggers whether or not lowOxActive is set.
		if (lowOxActive && Time.time > passOutTime || killNow) {
			killNow = false;
			// This is skipped when the player is already dead, so this kill runs once per life.
			if (!(player.GetComponent("characterDamage") as characterDamage).isDead) {
				(player.GetComponent("characterDamage") as characterDamage).silentDeath = true;
				(player.GetComponent("characterDamage") as characterDamage).justFall = true;
				(player.GetComponent("characterDamage") as characterDamage).hitPoints = 0;
				AudioSource.PlayClipAtPoint(deathBreath, transform.position, 0.7f);
				lowOxActive = false;
				resetBreathing = true;
				// resetBreathing makes any running fade coroutine stop the sound on its next
				// frame.
				StartCoroutine(resetOnDeath());
				logTracker.deathByOxygen = true;
			}
		}
		// This branch handles deaths from other causes while the hazard is active. resettingNow
		// limits resetNow to one call per death and is cleared once the player is alive again.
		if (lowOxActive && (player.GetComponent("characterDamage") as characterDamage).isDead && !resettingNow) {
			resetNow();
			resetBreathing = true;
			resettingNow = true;
		}
		else if (lowOxActive && !(player.GetComponent("characterDamage") as characterDamage).isDead && resettingNow) {
			resettingNow = false;
		}
		if (lowOxStop == true) {
			lowOxActive = false;
			lowOxStop = false;
			lowOxInactive = true;
			resetTimer = false;
			gasses.particleEmitter.emit=false;
			StartCoroutine(stopBreathing());
			(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1;
		}
		// The vignette climbs by 1 per second from 1 to about 6, which takes about five seconds,
		// and the grain rises from 1 to 2.5 along with it.
		if (!(Time.time <= startDelay) && lowOxActive) {
			if (!(vignetteLevel >= 6)) {
				vignetteLevel+= Time.deltaTime;
				(camera1.GetComponent("Vignetting") as Vignetting).intensity = vignetteLevel;
				(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1 + (vignetteLevel * 0.25f);
			}
		}
		if (lowOxInactive) {
			if (!(vignetteLevel <= 1)) {
				// The vignette falls twice as fast, from 6 to 1 in about 2.5 seconds.
				vignetteLevel-= 2.0f * Time.deltaTime;
				(camera1.GetComponent("Vignetting") as Vignetting).intensity = vignetteLevel;
			}
		}
	}

	/// <summary>
	/// After a 5 second pause the hazard restarts, unless it was stopped meanwhile, with longer
	/// limits: 20 seconds grace, then 65 more before death.
	/// </summary>
	public IEnumerator resetOnDeath () {
		// The breathing is cut at once here rather than faded out.
		breathingSound.audio.volume = 0.0f;
		breathingSound.audio.Stop();
		gasses.particleEmitter.emit=false;
		yield return new WaitForSeconds(5.0f);
		if (lowOxInactive) yield break;
		lowOxActive = true;
		lowOxStop = false;
		lowOxInactive = false;
		resetTimer = true;
		startDelay = Time.time + 20.0f;
		passOutTime = startDelay + 65.0f;
		vignetteLevel = 1;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = vignetteLevel;
		(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).staggering = false;
	}

	/// <summary>
	/// Does the same restart as resetOnDeath, but with no pause and no stop check. Update calls it
	/// when the player dies from something else.
	/// </summary>
	public void resetNow () {
		breathingSound.audio.volume = 0.0f;
		breathingSound.audio.Stop();
		gasses.particleEmitter.emit=false;
		lowOxActive = true;
		lowOxStop = false;
		lowOxInactive = false;
		resetTimer = true;
		startDelay = Time.time + 20.0f;
		passOutTime = startDelay + 65.0f;
		vignetteLevel = 1;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = vignetteLevel;
		(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).staggering = false;
	}

	public IEnumerator startBreathing () {
		breathingSound.audio.Play();
		// Volume rises by 0.02 per second, so going from 0 to 0.4 takes about 20 seconds.
		while (breathingSound.audio.volume < 0.4f) {
			breathingSound.audio.volume = breathingSound.audio.volume + 0.1f * (Time.deltaTime / 5);
			yield return null;
			// This is checked after each frame's wait. The flag is cleared only in Update when the
			// restart deadline passes.
			if (resetBreathing) {
				breathingSound.audio.volume = 0.0f;
				breathingSound.audio.Stop();
				yield break;
			}
		}
	}

	public IEnumerator stopBreathing () {
		// Volume falls by 0.1 per second until it reaches 0.05, and then the sound is silenced
		// completely.
		while (breathingSound.audio.volume > 0.05f) {
			breathingSound.audio.volume = breathingSound.audio.volume - 0.1f * Time.deltaTime;
			yield return null;
			if (resetBreathing) {
				breathingSound.audio.volume = 0.0f;
				breathingSound.audio.Stop();
				yield break;
			}
		}
		breathingSound.audio.volume = 0.0f;
		breathingSound.audio.Stop();
	}
}

/*
 * Runs the player's death-and-respawn cycle. Each frame, Update watches hit points and two
 * pending-death flags, then starts killPlayerFly or killPlayerSink. Those coroutines hide the
 * player, spawn a ragdoll copy posed by CopyTransformsRecurse, and point the camera rig at it.
 * Once isDead has lasted RespawnTime seconds, Update destroys the ragdolls by their clone names,
 * moves the player to respawnPoint.currentRespawn, re-enables and zeroes the controller, and sends
 * Reset to objects tagged resetOnDeath. Start must run first, because both paths use the objects
 * it looks up by name. State is shared through static flags on inventory, pauseMenu and
 * logTracker.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class characterDamage : MonoBehaviour
{
	/// <summary>
	/// Update treats any value that is not above zero (NaN included, since the test is negated) as
	/// death. It restores 100 in the same frame, so the death branch fires once per drop.
	/// </summary>
	[HideInInspector]
	public float hitPoints = 100f;

	/// <summary>
	/// Update and the camera lookups find the spawned copy by the name "PlayerRagdollFly(Clone)",
	/// so this prefab's name must match that, minus "(Clone)". The same rule holds for the sink and
	/// Aelita prefabs.
	/// </summary>
	public Transform deadReplacementAboveGround;

	public Transform deadReplacementThroughGround;

	public Transform deadReplacementAelita;

	/// <summary>
	/// Spawned only when fireDeath is set, and parented to a ragdoll spine so the flames follow the
	/// body.
	/// </summary>
	public Transform firePrefab;

	/// <summary>
	/// Set at the start of each death coroutine to the above-ground or through-ground prefab.
	/// </summary>
	private Transform deadReplacement;

	public AudioClip dieSound;

	/// <summary>
	/// Applies to one fly death only: killPlayerFly clears it whether or not the sound was
	/// suppressed.
	/// </summary>
	public bool silentDeath;

	/// <summary>
	/// One-shot: killPlayerFly clears it after use. killPlayerSink neither reads nor clears it.
	/// </summary>
	[HideInInspector]
	public bool fireDeath;

	private GameObject player;

	private GameObject visor;

	private GameObject playerHoldPoint;

	private GameObject pickUpArea;

	private GameObject mcCamera;

	private GameObject robotArm;

	private GameObject jetLight;

	private GameObject jet1;

	private GameObject jet2;

	private GameObject footsteps;

	private GameObject footstepsWalk;

	private GameObject bootDust;

	private GameObject landingDust;

	private GameObject armAnimated;

	/// <summary>
	/// Cached once in Start from the arm hierarchy. Deaths hide these renderers and respawn shows
	/// them, in both cases only when inventory.hasArm.
	/// </summary>
	private Renderer[] propRenderers;

	private Transform ragArmAnimated;

	private Renderer[] ragPropRenderers;

	/// <summary>
	/// Pending-death requests that Update consumes and clears in the frame it sees them.
	/// </summary>
	private bool dieAboveGround;

	private bool dieThroughGround;

	/// <summary>
	/// Switches the ragdoll push from 1000 to 300 times the controller velocity. It is cleared
	/// after each fly death.
	/// </summary>
	public bool justFall;

	/// <summary>
	/// A positive value replaces the velocity push with a blast push, worked through in
	/// killPlayerFly. Respawn resets it to zero.
	/// </summary>
	[HideInInspector]
	public float explosiveBlast;

	[NonSerialized]
	public static bool checkpointRestart = true;

	/// <summary>
	/// The death coroutines wait 70% of this (3.5 s) and then fade out over 30% (1.5 s). The fade
	/// ends as Update's timer reaches 5 s and respawns the player.
	/// </summary>
	private float RespawnTime = 5f;

	/// <summary>
	/// Counts seconds since death; it advances only while isDead and goes back to zero at respawn.
	/// </summary>
	private float RespawnTimeout;

	public bool isDead;

	private GameObject ragdoll;

	private GameObject aelitaRagdoll;

	private GameObject aelita;

	/// <summary>
	/// Filled on the first respawn only, so objects tagged resetOnDeath later are not in the list.
	/// </summary>
	private GameObject[] resetObjs;

	public virtual void Start()
	{
		// Paths that start with "/" match root objects only. Bare names such as "robotArm" match
		// the first active object with that name anywhere. Find skips inactive objects, so the arm
		// must be active when Start runs, or the next line's GetComponentsInChildren call fails.
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		aelita = GameObject.Find("/Aelita");
		playerHoldPoint = GameObject.Find("/Player/Armature_001/master/spine_base/holdPoint");
		pickUpArea = GameObject.Find("/Player/pickUpArea");
		robotArm = GameObject.Find("robotArm");
		jetLight = GameObject.Find("JetLight");
		jet1 = GameObject.Find("Jet1");
		jet2 = GameObject.Find("Jet2");
		footsteps = GameObject.Find("/Player/Footsteps");
		footstepsWalk = GameObject.Find("/Player/FootstepsWalk");
		bootDust = GameObject.Find("BootDust");
		landingDust = GameObject.Find("landingDust");
		armAnimated = GameObject.Find("/Player/Armature_001/master/spine_base/robotArmAnimated");
		propRenderers = armAnimated.GetComponentsInChildren<Renderer>();
	}

	public virtual void Update()
	{
		float health = hitPoints;
		// Restoring hitPoints right away keeps this branch from starting another coroutine on the
		// next frame.
		if (!(health > 0f))
		{
			hitPoints = 100f;
			StartCoroutine(killPlayerFly());
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).hardLanding = false;
			isDead = true;
		}
		if (dieAboveGround)
		{
			dieAboveGround = false;
			StartCoroutine(killPlayerFly());
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).hardLanding = false;
			isDead = true;
		}
		if (dieThroughGround)
		{
			dieThroughGround = false;
			StartCoroutine(killPlayerSink());
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).hardLanding = false;
			isDead = true;
		}
		// Respawn runs once the timer reaches RespawnTime; at 60 fps that is about 300 frames
		// after death. Before then, the else branch only advances the timer.
		if (isDead && !(RespawnTimeout < RespawnTime))
		{
			isDead = false;
			// Ragdolls are found by their instance names; the first match for each name is
			// destroyed.
			if (GameObject.Find("/PlayerRagdollFly(Clone)") != null)
			{
				ragdoll = GameObject.Find("/PlayerRagdollFly(Clone)");
				UnityEngine.Object.Destroy(ragdoll);
			}
			if (GameObject.Find("/PlayerRagdollSink(Clone)") != null)
			{
				ragdoll = GameObject.Find("/PlayerRagdollSink(Clone)");
				UnityEngine.Object.Destroy(ragdoll);
			}
			if (GameObject.Find("/AelitaRagdoll(Clone)") != null)
			{
				aelitaRagdoll = GameObject.Find("/AelitaRagdoll(Clone)");
				UnityEngine.Object.Destroy(aelitaRagdoll);
			}
			Vector3 position = respawnPoint.currentRespawn.transform.position;
			player.transform.position = position + Vector3.up;
			((SkinnedMeshRenderer)GameObject.Find("AstronautMesh").GetComponent(typeof(SkinnedMeshRenderer)))
				.enabled = true;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).enabled = true;
			if (inventory.carryAelita)
			{
				((SkinnedMeshRenderer)GameObject.Find("Body").GetComponent(typeof(SkinnedMeshRenderer)))
					.enabled = true;
				((SkinnedMeshRenderer)GameObject.Find("Eyes").GetComponent(typeof(SkinnedMeshRenderer)))
					.enabled = true;
			}
			if (inventory.hasArm)
			{
				int i = 0;
				Renderer[] renderers = propRenderers;
				int count = renderers.Length;
				while (i < count)
				{
					renderers[i].enabled = true;
					i++;
				}
			}
			// The death coroutines disabled this controller. It is enabled again here, before the
			// Move(Vector3.zero) call below refreshes collisionFlags.
			CharacterController characterController = (CharacterController)GetComponent(typeof(CharacterController));
			characterController.enabled = true;
			// Clears held input so that keys pressed during the death do not carry into the fresh
			// spawn.
			Input.ResetInputAxes();
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).moveSpeed = 0;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).verticalSpeed = 0f;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).inAirVelocity = Vector3.zero;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).isSliding = false;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).slideTimeout = 0;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).Frozen = false;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController)))._characterState = CharacterState.Idle;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).walkOnly = false;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).stumbleBackwards = false;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).walkTimeStart = Time.time;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).targetSpeed = 0;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).movement = Vector3.zero;
			((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).collisionFlags = characterController.Move(Vector3.zero);
			// Arm use comes back only if the arm is owned; the headlamp is allowed regardless.
			if (inventory.hasArm)
			{
				inventory.canUseArm = true;
				inventory.disableArm = false;
			}
			inventory.headlampAllowed = true;
			((MasterCamera)mcCamera.GetComponent(typeof(MasterCamera))).playerRespawned = true;
			((MCScroll)mcCamera.GetComponent(typeof(MCScroll))).playerRespawned = true;
			explosiveBlast = 0f;
			RespawnTimeout = 0f;
			// The null test goes through the Boo runtime equality helper; it is true only before
			// the first respawn.
			if (Boo.Lang.Runtime.RuntimeServices.op_Equality(resetObjs, null))
			{
				resetObjs = GameObject.FindGameObjectsWithTag("resetOnDeath");
			}
			int objectIndex = 0;
			GameObject[] objects = resetObjs;
			int objectCount = objects.Length;
			while (objectIndex < objectCount)
			{
				// DontRequireReceiver lets tagged objects that have no Reset method pass without
				// an error.
				objects[objectIndex].SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
				objectIndex++;
			}
			FadeInOrOut.FadeAndLoadLevel(true, new Color(0f, 0f, 0f), 1f, 1f);
			pauseMenu.pauseEnabled = true;
			// The achievement unlocks only when all eight logTracker death flags are set; it is
			// checked at each respawn.
			if (logTracker.deathByFire && logTracker.deathByFall && logTracker.deathByRock && logTracker.deathByPike && logTracker.deathByZombie && logTracker.deathFlower && logTracker.deathByBomb && logTracker.deathByOxygen)
			{
				SteamworksInterface.SetAchievementToUnlocked("lifelessAstronaut");
			}
		}
		else if (isDead)
		{
			// Still counting toward RespawnTime.
			RespawnTimeout += Time.deltaTime;
		}
	}

	/// <summary>
	/// Above-ground death: hides the player, pushes a ragdoll (and Aelita's if she is carried),
	/// tints the screen, then fades out. Update performs the actual respawn.
	/// </summary>
	public virtual IEnumerator killPlayerFly()
	{
		deadReplacement = deadReplacementAboveGround;
		// Pausing stays off until Update re-enables it at respawn.
		pauseMenu.pauseEnabled = false;
		((LPThirdPersonController)player.GetComponent(typeof(LPThirdPersonController))).enabled = false;
		((SkinnedMeshRenderer)GameObject.Find("AstronautMesh").GetComponent(typeof(SkinnedMeshRenderer))).enabled = false;
		// Find no longer returns a visor once it is deactivated, so this check guards the second
		// lookup.
		if (GameObject.Find("basicVisor"))
		{
			GameObject.Find("basicVisor").active = false;
		}
		if (GameObject.Find("reflectiveVisor"))
		{
			GameObject.Find("reflectiveVisor").active = false;
		}
		if (inventory.hasArm)
		{
			int i = 0;
			Renderer[] renderers = propRenderers;
			int count = renderers.Length;
			while (i < count)
			{
				renderers[i].enabled = false;
				i++;
			}
		}
		if (inventory.carryAelita)
		{
			((SkinnedMeshRenderer)GameObject.Find("Body").GetComponent(typeof(SkinnedMeshRenderer))).enabled =
				false;
			((SkinnedMeshRenderer)GameObject.Find("Eyes").GetComponent(typeof(SkinnedMeshRenderer))).enabled =
				false;
		}
		Input.ResetInputAxes();
		CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
		// Disabled before the ragdoll is spawned. The controller's velocity is still read below to
		// push the ragdoll.
		controller.enabled = false;
		// The held object is flagged only when it isn't Aelita; the sink path flags it regardless.
		if (playerHoldPoint.transform.childCount > 0 && !inventory.carryAelita)
		{
			((pickUpObjects)pickUpArea.GetComponent(typeof(pickUpObjects))).playerDead = true;
		}
		inventory.canUseArm = false;
		inventory.headlampAllowed = false;
		((Light)jetLight.GetComponent(typeof(Light))).enabled = false;
		((ParticleRenderer)jet1.GetComponent(typeof(ParticleRenderer))).enabled = false;
		((ParticleRenderer)jet2.GetComponent(typeof(ParticleRenderer))).enabled = false;
		bootDust.particleEmitter.emit = false;
		landingDust.particleEmitter.emit = false;
		transform.gameObject.animation.Play("Standing");
		footsteps.audio.Stop();
		footstepsWalk.audio.Stop();
		((LPThirdPersonController)transform.GetComponent(typeof(LPThirdPersonController)))
			.footstepsPlaying = "stopped";
		if (dieSound && !silentDeath)
		{
			playDeathSound();
		}
		silentDeath = false;
		if (deadReplacement)
		{
			Transform dead = (Transform)UnityEngine.Object.Instantiate(deadReplacement, transform.position,
				transform.rotation);
			// Copies the player's current pose onto the ragdoll so it starts in the same posture.
			CopyTransformsRecurse(transform, dead);
			GameObject deadSpine = GameObject.Find("/PlayerRagdollFly(Clone)/Armature_001/master/spine_base");
			// Force cases: with velocity (0,-10,0), a normal death pushes (0,-10000,0) and
			// justFall pushes (0,-3000,0). A negative explosiveBlast adds no force.
			if (!justFall && explosiveBlast == 0f)
			{
				deadSpine.rigidbody.AddForce(controller.velocity * 1000);
			}
			else if (justFall && explosiveBlast == 0f)
			{
				deadSpine.rigidbody.AddForce(controller.velocity * 300);
			}
			else if (!(explosiveBlast <= 0f))
			{
				// Example: velocity (0,-10,0) with explosiveBlast 2 gives a force of -v + 2000 per
				// axis, which is (2000, 2010, 2000).
				deadSpine.rigidbody.AddForce(0f - controller.velocity.x + 1000f * explosiveBlast, 0f - controller.velocity.y + 1000f * explosiveBlast, 0f - controller.velocity.z + 1000f * explosiveBlast);
			}
			// The ragdoll prefab must contain this path; otherwise ragArmAnimated is null and the
			// next line throws.
			ragArmAnimated = dead.Find("Armature_001/master/spine_base/robotArmAnimated");
			ragPropRenderers = ragArmAnimated.gameObject.GetComponentsInChildren<Renderer>();
			// Keeps the ragdoll's arm consistent with the player, hiding it when no arm is owned.
			if (!inventory.hasArm)
			{
				int j = 0;
				Renderer[] ragRenderers = ragPropRenderers;
				int ragCount = ragRenderers.Length;
				while (j < ragCount)
				{
					ragRenderers[j].enabled = false;
					j++;
				}
			}
			if (fireDeath && firePrefab)
			{
				Transform flames = (Transform)UnityEngine.Object.Instantiate(firePrefab, transform.position, transform.rotation);
				flames.parent = deadSpine.transform;
			}
		}
		// Aelita's ragdoll copies her own pose but is pushed with the player's controller
		// velocity, using the same three force cases.
		if (inventory.carryAelita && deadReplacementAelita)
		{
			Transform deadAelita = (Transform)UnityEngine.Object.Instantiate(deadReplacementAelita, aelita.transform.position,
				aelita.transform.rotation);
			CopyTransformsRecurse(aelita.transform, deadAelita);
			GameObject deadSpineAelita = GameObject.Find("/AelitaRagdoll(Clone)/Armature_001/master/spine_base");
			if (!justFall && explosiveBlast == 0f)
			{
				deadSpineAelita.rigidbody.AddForce(controller.velocity * 1000);
			}
			else if (justFall && explosiveBlast == 0f)
			{
				deadSpineAelita.rigidbody.AddForce(controller.velocity * 300);
			}
			else if (!(explosiveBlast <= 0f))
			{
				deadSpineAelita.rigidbody.AddForce(0f - controller.velocity.x + 1000f * explosiveBlast, 0f - controller.velocity.y + 1000f * explosiveBlast, 0f - controller.velocity.z + 1000f * explosiveBlast);
			}
			if (fireDeath && firePrefab)
			{
				Transform aelitaFlames = (Transform)UnityEngine.Object.Instantiate(firePrefab, transform.position, transform.rotation);
				aelitaFlames.parent = deadSpineAelita.transform;
			}
		}
		// justFall is cleared once both ragdolls have used it, so it holds for this death only.
		justFall = false;
		if (fireDeath)
		{
			fireDeath = false;
		}
		// A quick red-tinted fade marks the moment of death.
		FadeInOrOut.FadeAndLoadLevel(true, new Color(0.2f, 0f, 0f, 0.5f), 0.25f, 0f);
		((MasterCamera)mcCamera.GetComponent(typeof(MasterCamera))).playerDied = true;
		((MCScroll)mcCamera.GetComponent(typeof(MCScroll))).playerDied = true;
		((MasterCamera)mcCamera.GetComponent(typeof(MasterCamera))).ragdollBody =
			GameObject.Find("/PlayerRagdollFly(Clone)/Armature_001/master/spine_base");
		((MCScroll)mcCamera.GetComponent(typeof(MCScroll))).ragdollBodyMesh =
			GameObject.Find("/PlayerRagdollFly(Clone)");
		// After 3.5 s, a 1.5 s fade to black runs, timed to finish when Update respawns the
		// player.
		yield return new WaitForSeconds(RespawnTime * 0.7f);
		FadeInOrOut.FadeAndLoadLevel(false, new Color(0f, 0f, 0f), RespawnTime * 0.3f, 0f);
		// Set after the wait, so it takes effect only if the coroutine runs to completion.
		logTracker.noDeaths = false;
	}

	/// <summary>
	/// Through-ground death. It does the same teardown as killPlayerFly but has no death sound, no
	/// push force, no fire, no Aelita ragdoll and no red fade. It leaves justFall and
	/// explosiveBlast untouched.
	/// </summary>
	public virtual IEnumerator killPlayerSink()
	{
		deadReplacement = deadReplacementThroughGround;
		pauseMenu.pauseEnabled = false;
		((LPThirdPersonController)transform.GetComponent(typeof(LPThirdPersonController))).enabled = false;
		((SkinnedMeshRenderer)GameObject.Find("AstronautMesh").GetComponent(typeof(SkinnedMeshRenderer))).enabled = false;
		if (GameObject.Find("basicVisor"))
		{
			GameObject.Find("basicVisor").active = false;
		}
		if (GameObject.Find("reflectiveVisor"))
		{
			GameObject.Find("reflectiveVisor").active = false;
		}
		CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
		controller.enabled = false;
		if (inventory.hasArm)
		{
			int i = 0;
			Renderer[] renderers = propRenderers;
			int count = renderers.Length;
			while (i < count)
			{
				renderers[i].enabled = false;
				i++;
			}
		}
		// Unlike the fly path, any held object is flagged, including while carrying Aelita.
		if (playerHoldPoint.transform.childCount > 0)
		{
			((pickUpObjects)pickUpArea.GetComponent(typeof(pickUpObjects))).playerDead = true;
		}
		inventory.canUseArm = false;
		inventory.headlampAllowed = false;
		((Light)jetLight.GetComponent(typeof(Light))).enabled = false;
		((ParticleRenderer)jet1.GetComponent(typeof(ParticleRenderer))).enabled = false;
		((ParticleRenderer)jet2.GetComponent(typeof(ParticleRenderer))).enabled = false;
		bootDust.particleEmitter.emit = false;
		landingDust.particleEmitter.emit = false;
		transform.gameObject.animation.Play("Standing");
		footsteps.audio.Stop();
		footstepsWalk.audio.Stop();
		((LPThirdPersonController)transform.GetComponent(typeof(LPThirdPersonController)))
			.footstepsPlaying = "stopped";
		// The ragdoll is only posed, with no force added, so it settles under its own physics.
		if (deadReplacement)
		{
			Transform dead = (Transform)UnityEngine.Object.Instantiate(deadReplacement, transform.position,
				transform.rotation);
			CopyTransformsRecurse(transform, dead);
		}
		((MasterCamera)mcCamera.GetComponent(typeof(MasterCamera))).playerDied = true;
		((MCScroll)mcCamera.GetComponent(typeof(MCScroll))).playerDied = true;
		((MasterCamera)mcCamera.GetComponent(typeof(MasterCamera))).ragdollBody =
			GameObject.Find("/PlayerRagdollSink(Clone)/Armature_001/master/spine_base");
		((MCScroll)mcCamera.GetComponent(typeof(MCScroll))).ragdollBodyMesh =
			GameObject.Find("/PlayerRagdollSink(Clone)");
		yield return new WaitForSeconds(RespawnTime * 0.7f);
		FadeInOrOut.FadeAndLoadLevel(false, new Color(0f, 0f, 0f), RespawnTime * 0.3f, 0f);
		logTracker.noDeaths = false;
	}

	/// <summary>
	/// Walks the destination hierarchy and matches each child to the source child of the same name
	/// at the same level. It copies world position and rotation and then recurses. Destination
	/// children with no match keep their prefab pose, and scale is never copied.
	/// </summary>
	public static void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(dst);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			Transform child = current as Transform;
			UnityRuntimeServices.Update(enumerator, current);
			Transform srcChild = src.Find(child.name);
			if (srcChild)
			{
				CopyTransformsRecurse(srcChild, child);
			}
		}
	}

	/// <summary>
	/// PlayClipAtPoint plays from a temporary source at the player's position, so the sound is
	/// unaffected by the footstep sources stopped above.
	/// </summary>
	public virtual void playDeathSound()
	{
		AudioSource.PlayClipAtPoint(dieSound, transform.position, 1f);
	}
}

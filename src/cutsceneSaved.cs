/*
 * Plays a scripted rescue cutscene once, when the player walks into this object's trigger. The
 * startCutscene coroutine drives the timeline. It freezes the player, takes the camera rig away
 * from its follow components and cuts between fixed waypoints, advancing the shared stage value as
 * it goes. Each frame, LateUpdate reads stage to move or aim the camera for the current shot, and
 * reads fadeMaterials to blend the vine materials. At the end the coroutine restores the saved
 * camera settings, re-enables the follow components, removes this trigger's collider and the extra
 * dust emitters, and unfreezes the player.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneSaved : MonoBehaviour
{
	private GameObject player;
	
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	
	private float origNearClip;
	private Vector3 origLocationPoint;
	private GameObject aelita;

	public Transform targetMusic;
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform cameraWaypoint7;
	public Transform cameraWaypoint8;
	public Transform cameraWaypoint9;
	public Transform cameraWaypoint10;
	public Transform playerWaypoint;
	public Transform aelitaWaypoint;
	public Transform aelitaWaypointEnd;
	public Transform sun;
	public Transform ensnaringVines;
	public Transform dustParticles1;
	public Transform dustParticles2;
	public Transform dustParticles3;
	public Transform dustParticles4;
	public Transform dustParticles5;
	private float slewSpeed = 1f;

	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	
	/// <summary>
	/// Selects the camera behaviour in LateUpdate. Values 1 to 6 each have a branch. Values 0 and 7
	/// have none, so the camera stays wherever the coroutine last placed it. The field is a float,
	/// but it is only ever assigned whole numbers.
	/// </summary>
	private float stage = 0;
	
	private bool endingNow;
	
	private Transform lookTarget;

	public Transform newWayPoint;
	
	private bool fadeMaterials = false;
	private SkinnedMeshRenderer[] rootMeshes;
	/// <summary>
	/// Length in seconds of the vine material blend that LateUpdate runs.
	/// </summary>
	private float duration = 2.25f;
	private float lerp;
	private float startTime;
	
	public GameObject basicVisor;
	public GameObject reflectiveVisor;
	
	public void Start ()
	{
		// These lookups use absolute scene paths and run once. The coroutine relies on all of them
		// having been found.
		player = GameObject.Find ("/Player");
		mcCamera = GameObject.Find ("/MasterCameraRig");
		camera1 = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		
		aelita = GameObject.Find ("/Aelita");
		locationAdjustment = GameObject.Find ("MC.LocationAdjustment");
		// Sets the waypoint on the AI type itself, not on an instance, before the cutscene later
		// starts Aelita's Walk coroutine.
		AI.curWayPoint = newWayPoint.gameObject.GetComponent("AutoWayPoint") as AutoWayPoint;
		
		// Tilts the sun by -20 degrees around its own x axis, once at load.
		sun.Rotate(Vector3.right * -20f);
	}
	public void LateUpdate()
	{
		if (fadeMaterials)
		{
			// The renderers are fetched again on every frame of the fade. Worked example: 1.125 s
			// after startTime, with a duration of 2.25 s, the blend is 0.5. Mathf.Lerp clamps its
			// t, so from 2.25 s on the value is exactly 1. The equality test below depends on that
			// clamp to end the fade.
			rootMeshes = ensnaringVines.transform.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			lerp = Mathf.Lerp(0f, 1f, (Time.time - startTime) / duration);
			foreach (SkinnedMeshRenderer rootMesh in rootMeshes)
				rootMesh.gameObject.renderer.material.SetFloat("_Blend", lerp);
			if (lerp == 1f)
				fadeMaterials = false;
		}
		if (event1Active)
		{
			if (stage == 1)
			{
				// Slow downward pan at 0.2 units per second. The waypoint object itself is moved
				// and the camera copies its position, so the waypoint stays displaced after the
				// shot ends.
				cameraWaypoint3.transform.Translate(Vector3.up * Time.deltaTime * -0.2f);
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
			}
			if (stage == 2)
			{
				// Shake: each frame x and y shift by a random amount of up to 0.25 × deltaTime. At
				// 60 fps that is at most about 0.004 units per axis per frame. Each offset is
				// added to the current position, so the shake wanders until the coroutine cuts to
				// a new position.
				Vector3 shake = mcCamera.transform.position;
				shake.x += UnityEngine.Random.Range(-0.25f, 0.25f) * Time.deltaTime;
				mcCamera.transform.position = shake;
				shake = mcCamera.transform.position;
				shake.y += UnityEngine.Random.Range(-0.25f, 0.25f) * Time.deltaTime;
				mcCamera.transform.position = shake;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position);

			}
			// The same shake with a range five times smaller. The coroutine also reuses this stage
			// after stage 6.
			if (stage == 3)
			{
				Vector3 shake = mcCamera.transform.position;
				shake.x += UnityEngine.Random.Range(-0.05f, 0.05f) * Time.deltaTime;
				mcCamera.transform.position = shake;
				shake = mcCamera.transform.position;
				shake.y += UnityEngine.Random.Range(-0.05f, 0.05f) * Time.deltaTime;
				mcCamera.transform.position = shake;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position);

			}
			if (stage == 4)
			{
				// Dolly forward at 0.2 units per second along waypoint7's own forward axis. The
				// camera keeps the same aim, 0.25 units above waypoint5, that the coroutine set
				// when it cut to this shot.
				cameraWaypoint7.transform.Translate(Vector3.forward * Time.deltaTime * 0.2f);
				mcCamera.transform.position = cameraWaypoint7.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position + (Vector3.up * 0.25f));
			}
			if (stage == 5)
			{
				// The camera stays put and tracks Aelita as her AI walks her. It aims 1.55 units
				// above her origin and 0.06 units along world z.
				mcCamera.transform.LookAt(aelita.transform.position + (Vector3.up * 1.55f) + (Vector3.forward * 0.06f));

			}
			if (stage == 6)
			{
				// Slower dolly, at 0.1 units per second along waypoint8's forward axis, aimed at
				// waypoint9.
				cameraWaypoint8.transform.Translate(Vector3.forward * Time.deltaTime * 0.1f);
				mcCamera.transform.position = cameraWaypoint8.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint9.transform.position);
			}
		}
	}
	/// <summary>
	/// Any collider whose object is named "Player" starts the cutscene; event1Enabled is cleared
	/// before the first wait, so a second entry cannot start a second coroutine.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name == "Player" && event1Enabled == true)

		{
			StartCoroutine(startCutscene());
			
		}
	}
	public IEnumerator startCutscene ()
	{
		
		

		// Cleared before the first yield, so trigger events during the waits cannot restart the
		// sequence.
		event1Enabled = false;
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0f);
		// This wait lasts 0.1 s longer than the 0.5 s passed to the fade call, so the setup below
		// runs after that fade has had its full time.
		yield return new WaitForSeconds (0.6f);
		
		event1Active = true;
		event1Time = Time.time;
		
		basicVisor.active = false;
		reflectiveVisor.active = true;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;

		GameObject.Find("BootDust").particleEmitter.emit = false;
		player.transform.rotation = Quaternion.Euler(0,270,0);
		player.transform.position = ensnaringVines.transform.position;
		// ClampForever holds the last frame of each clip, so the player stays in the ensnared pose
		// until another clip is played.
		ensnaringVines.animation["Ensnare"].wrapMode = WrapMode.ClampForever;
		ensnaringVines.animation["Ensnare"].speed = 1.3f;
		ensnaringVines.animation.Play("Ensnare");
		player.animation["Ensnared"].wrapMode = WrapMode.ClampForever;
		player.animation["Ensnared"].speed = 1.3f;
		player.animation.Play("Ensnared");
		
		aelita.transform.position = aelitaWaypoint.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0,90,0);
		
		// The original local position and near clip plane are saved here and put back at the end
		// of the sequence. The near clip of 0.1 lets close-up waypoints show nearby geometry.
		origLocationPoint = locationAdjustment.transform.localPosition;
		locationAdjustment.transform.localPosition = new Vector3(locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z);
		
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = 0.1f;
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		// With the rotation point and the scroller zeroed, the camera sits at the rig's origin.
		// Setting mcCamera's position then places the view exactly on each waypoint.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0);
		
		
		mcCamera.transform.position = cameraWaypoint.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		
		dustParticles1.particleSystem.Play();

		// Any leftover root object named FadeInOut is removed before the next fade call. The same
		// pattern repeats before each fade below that follows a completed one.
		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0f);
		yield return new WaitForSeconds (0.5f);
		
		// Plays this object's AudioSource only if it has one.
		if (audio)
			audio.Play();
		
		yield return new WaitForSeconds (1.5f);

		mcCamera.transform.position = cameraWaypoint3.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
		
		// From here LateUpdate animates every frame, because event1Active was set above.
		stage = 1;
		
		yield return new WaitForSeconds (1.75f);

		dustParticles2.particleSystem.Play();
		dustParticles4.particleSystem.Play();

		yield return new WaitForSeconds (0.5f);
		
		dustParticles3.particleSystem.Play();
		dustParticles5.particleSystem.Play();

		
		mcCamera.transform.position = cameraWaypoint4.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
		
		stage = 2;
		
		yield return new WaitForSeconds (1.2f);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.1f, 0f);

		yield return new WaitForSeconds (1.5f);

		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0f);
		
		mcCamera.transform.position = cameraWaypoint6.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
		
		stage = 3;
		
		yield return new WaitForSeconds (2.5f);
		
		mcCamera.transform.position = cameraWaypoint7.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position + (Vector3.up * 0.25f));
		camera1.camera.fieldOfView = 25f;
		
		stage = 4;
		
		yield return new WaitForSeconds (2.2f);
		
		(aelita.GetComponent("AI") as AI).StartCoroutine((aelita.GetComponent("AI") as AI).Walk());

		// Starts Aelita's Walk coroutine on her AI component, then waits 0.1 s so she has begun
		// moving before the camera tracks her.
		yield return new WaitForSeconds (0.1f);

		mcCamera.transform.position = cameraWaypoint5.transform.position;
		mcCamera.transform.LookAt(aelita.transform.position + (Vector3.up * 1.55f));
		camera1.camera.fieldOfView = 20f;
		
		stage = 5;

		yield return new WaitForSeconds (1.4f);

		// The field of view narrows from 20 to 10, then 5, then 2.5, zooming in on her. Repeated
		// short fades with white at 0.2 alpha play between the steps.
		camera1.camera.fieldOfView = 10f;

		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);

		yield return new WaitForSeconds (0.1f);

		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);

		yield return new WaitForSeconds (0.1f);
		yield return new WaitForSeconds (0.5f);

		camera1.camera.fieldOfView = 5f;
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);

		yield return new WaitForSeconds (0.1f);

		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);

		yield return new WaitForSeconds (0.1f);
		yield return new WaitForSeconds (0.4f);
		
		camera1.camera.fieldOfView = 2.5f;
		
		dustParticles2.particleSystem.Play();

		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);

		yield return new WaitForSeconds (0.3f);
		
		FadeInOrOut.FadeAndLoadLevel(false, new Color(1f, 1f, 1f, 0.2f), 0.2f, 0f);

		yield return new WaitForSeconds (0.2f);

		// Aelita is moved onto the vines. Her AI is stopped before the rescue animation plays, so
		// walking does not move her off that spot.
		aelita.transform.position = ensnaringVines.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0,270,0);
		
		(aelita.GetComponent("AI") as AI).stopped = true;
		aelita.animation["AelitaSavingAstronaut"].wrapMode = WrapMode.ClampForever;
		aelita.animation.Play("AelitaSavingAstronaut");

		yield return new WaitForSeconds (0.3f);

		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 1f, 0f);
		
		mcCamera.transform.position = cameraWaypoint8.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint9.transform.position);
		camera1.camera.fieldOfView = 60;
		
		stage = 6;
		
		yield return new WaitForSeconds (3);
		
		mcCamera.transform.position = cameraWaypoint6.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
		
		// Returns to the gentle stage 3 shake from waypoint6 while the vines are still visible.
		stage = 3;
		
		yield return new WaitForSeconds (3);
		
		// startTime must be set before fadeMaterials is turned on, so the first blended frame
		// starts from 0.
		startTime = Time.time;
		fadeMaterials = true;
		
		yield return new WaitForSeconds (2);

		dustParticles2.particleSystem.Play();
		dustParticles3.particleSystem.Play();
		dustParticles4.particleSystem.Play();
		dustParticles5.particleSystem.Play();

		yield return new WaitForSeconds (0.6f);
		
		dustParticles2.particleSystem.Stop();
		dustParticles3.particleSystem.Stop();
		dustParticles4.particleSystem.Stop();
		dustParticles5.particleSystem.Stop();
		
		mcCamera.transform.position = cameraWaypoint10.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint9.transform.position);
		
		player.animation["AstronautVinesDropped"].wrapMode = WrapMode.ClampForever;
		player.animation["AstronautVinesDropped"].speed = 0.9f;
		player.animation.Play("AstronautVinesDropped");
		
		// Stage 7 has no branch in LateUpdate, so this closing shot stays still.
		stage = 7;
		
		camera1.camera.fieldOfView = 40;
		
		yield return new WaitForSeconds (1);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1f, 0f);
		
		yield return new WaitForSeconds (2);
		
		camera1.camera.fieldOfView = 60;
		
		// Clearing event1Active first stops LateUpdate from moving the camera while the rig is
		// rebuilt below.
		event1Active = false;
		aelita.transform.position = aelitaWaypointEnd.transform.position;
		(aelita.GetComponent("AI") as AI).Stand();
		
		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		// Puts the rig on the player with a yaw of 270, the same yaw given to the player at the
		// start. The scroller is then set back to a z of -5, not to the value it had before.
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0, 270f, 0f);
		camera1.camera.fieldOfView = 60;
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8f;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		basicVisor.active = true;
		reflectiveVisor.active = false;
		
		// Removing this collider means the trigger cannot fire again. Dust emitters 2 to 5 are
		// destroyed, but dustParticles1 is kept.
		Destroy(collider);
		Destroy(dustParticles2.gameObject);
		Destroy(dustParticles3.gameObject);
		Destroy(dustParticles4.gameObject);
		Destroy(dustParticles5.gameObject);
		
		player.animation.Play("Standing");
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0f);
		
		yield return new WaitForSeconds (1.5f);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		// The player is unfrozen only after the 1.5 s fade back from black has finished. Their
		// move direction is pointed along the facing they were given.
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.5f, 0f);
		
		// A final 5 s wait, with nothing after it, before the coroutine ends.
		yield return new WaitForSeconds (5);

	}
}

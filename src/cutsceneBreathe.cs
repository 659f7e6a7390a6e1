/*
 * Plays a scripted cutscene when the player enters this trigger. startCutscene is a coroutine that
 * freezes the player, takes over the camera rig, plays both characters' animations on a fixed
 * timetable, then parents Aelita to the player's spine bone and restores the camera. While
 * event1Active is set, LateUpdate places the rig on a waypoint chosen by stage and aims it at
 * cameraWaypoint6, so the coroutine switches shots only by changing stage. The near clip plane and
 * the location offset are saved before being changed and put back at the end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneBreathe : MonoBehaviour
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
	public Transform playerWaypoint;
	public Transform aelitaWaypoint;
	private float slewSpeed = 1.0f;
	private float event1Time;
	private bool event1Active = false;
	private bool event1Enabled = true;
	
	/// <summary>
	/// It is only ever set to whole numbers, so the exact float comparisons in LateUpdate match.
	/// Stage 0 is a drifting first shot, 1 and 2 are fixed shots, and 3 is a drifting final shot.
	/// </summary>
	private float stage = 0.0f;
	
	private bool endingNow = false;
	
	private Transform lookTarget;
	
	// Use this for initialization
	public virtual void  Start()
	{
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		
		aelita = GameObject.Find("/Aelita");
		
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
	}
	
	/// <summary>
	/// Runs after every Update, so the placement set here is the one the frame renders with.
	/// </summary>
	public virtual void  LateUpdate()
	{
		if (event1Active == true) {
			if (stage == 0.0f) {
				// This moves the waypoint object itself, so it keeps the position it reaches. Each
				// frame it covers 0.2*deltaTime of the remaining gap, about 0.33% at 60 fps.
				cameraWaypoint.transform.position = Vector3.Slerp(cameraWaypoint.transform.position, cameraWaypoint6.transform.position, Time.deltaTime * 0.2f);
				mcCamera.transform.position = cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
			
			if (stage == 1.0f) {
				mcCamera.transform.position = cameraWaypoint2.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
			
			if (stage == 2.0f) {
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
			
			if (stage == 3.0f) {
				// Uses the same drift for the last shot at 0.33*deltaTime of the gap, and also
				// moves cameraWaypoint4 for good.
				cameraWaypoint4.transform.position = Vector3.Slerp(cameraWaypoint4.transform.position, cameraWaypoint5.transform.position, Time.deltaTime * 0.33f);
				mcCamera.transform.position = cameraWaypoint4.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
		}
	}

	
	public virtual void  OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
			StartCoroutine(startCutscene());
	}
	
	/// <summary>
	/// Counting its waits, the timeline lasts about 20.7 s: a 0.5 s fade out, 0.5 s, 5.2 s for
	/// Aelita's animation, 0.5 s for the kneel, shots of 3, 2, 2 and 5 s, a 0.5 s fade, one fixed
	/// step and a final 1.5 s fade in.
	/// </summary>
	public virtual IEnumerator  startCutscene()
	{
		// Sets the static AI.stopRotating flag, which nothing here clears.
		AI.stopRotating = true;
		audio.Play();
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0.0f);
		yield return new WaitForSeconds(0.5f);
		event1Active = true;
		event1Enabled = false;
		event1Time = Time.time;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		
		player.animation.Play("Standing");
		
		// Stops BootDust from emitting; it is not turned back on here.
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		aelita.transform.position = aelitaWaypoint.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0.0f, 120.0f, 0.0f);
		
		// The location offset's height is zeroed for the cutscene, and the saved value is restored
		// once it ends.
		origLocationPoint = locationAdjustment.transform.localPosition;
		locationAdjustment.transform.localPosition = new Vector3(locationAdjustment.transform.localPosition.x, 0.0f, locationAdjustment.transform.localPosition.z);
		
		// Saved so the end of the coroutine can restore it. A near plane of 0.1 renders geometry
		// as close as 0.1 units to the camera in the close shots.
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = 0.1f;
		
		mcCamera.transform.position = cameraWaypoint.transform.position;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		
		// Resets the rig's rotation point and the scroller depth so the shot follows the rig
		// transform that LateUpdate sets. The scroller goes back to z -5 at the end.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0.0f);
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0.0f);
		
		yield return new WaitForSeconds(0.5f);
		
		// ClampForever holds the last frame after the clip ends, and speed 1.5 plays the clip in
		// two thirds of its length.
		aelita.animation["AelitaCantBreathe"].wrapMode = WrapMode.ClampForever;
		aelita.animation["AelitaCantBreathe"].speed = 1.5f;
		aelita.animation.CrossFade("AelitaCantBreathe");
		
		yield return new WaitForSeconds(5.2f);
		
		player.animation["KneelAndHelpAelita"].wrapMode = WrapMode.ClampForever;
		player.animation["KneelAndHelpAelita"].speed = 1.5f;
		player.animation.Play("KneelAndHelpAelita");
		yield return new WaitForSeconds(0.5f);
		
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0.0f, 31.0f, 0.0f);
		
		// Each stage change is a shot cut: waypoint2, then waypoint3 at a 30 degree field of view,
		// then back to waypoint2 at 60 degrees, then the drifting waypoint4 shot.
		stage = 1;
		yield return new WaitForSeconds (3.0f);
		stage = 2;
		camera1.camera.fieldOfView = 30.0f;
		yield return new WaitForSeconds (2.0f);
		stage = 1;
		camera1.camera.fieldOfView = 60.0f;
		yield return new WaitForSeconds (2.0f);
		stage = 3;
		yield return new WaitForSeconds (5.0f);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0.0f);
		yield return new WaitForSeconds(0.5f);
		
		camera1.camera.fieldOfView = 60.0f;
		
		// Clearing the flag stops LateUpdate from moving the rig before it is set up for gameplay.
		event1Active = false;
		
		(aelita.GetComponent(typeof(Collider)) as Collider).enabled = false;
		
		aelita.transform.position = player.transform.position;
		// Aelita is placed at the player and parented to the spine bone, so she follows the
		// player's animation.
		aelita.transform.parent = player.transform.Find("Armature_001/master/spine_base");
		
		// The local offset and angles are applied after the next physics step.
		yield return new WaitForFixedUpdate();
		
		aelita.transform.localPosition = new Vector3(0.7f, -0.16f, -0.04f);
		aelita.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 270.0f);
		
		aelita.animation.Play("AelitaInArms");
		
		inventory.carryAelita = true;
		
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0.0f, 199.0f, 0.0f);
		camera1.camera.fieldOfView = 60.0f;
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5.0f);
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0.0f;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8.0f;
		
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		// Removing this trigger collider keeps the cutscene from starting again.
		Destroy(collider);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		
		// Removes any leftover FadeInOut object before the fade in starts.
		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0.0f);
		
		yield return new WaitForSeconds(1.5f);
		
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1.0f, 1.0f, 1.0f, 0.2f), 0.5f, 0.0f);
		
		// The music switches only if targetMusic is assigned, and that object must have a
		// playMusic component.
		if (targetMusic)
			(targetMusic.GetComponent("playMusic") as playMusic).playFromRemote = true;
	}
}

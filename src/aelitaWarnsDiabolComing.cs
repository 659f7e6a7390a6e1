/*
 * Plays a one-time cutscene when the player enters this object's trigger. The aelitaWarning
 * coroutine owns the timing. It fades out, freezes the player, snaps the player and Aelita to
 * waypoints, detaches the camera rig from its follow scripts and then advances stage through timed
 * waits. LateUpdate reads stage every frame while event1Active is set, and zooms, moves and aims
 * the rig along the camera waypoints. At the end the coroutine restores the saved camera offsets,
 * re-enables the follow scripts, unfreezes the player and destroys the trigger collider.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class aelitaWarnsDiabolComing : MonoBehaviour {
	
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	/// <summary>
	/// Saved just before the cutscene overrides them, and written back when it ends.
	/// </summary>
	private float origNearClip;
	private Vector3 origLocationPoint;
	private GameObject aelita;
	private float slewSpeed = 1f;
	public Transform targetMusic; 		// if music this must be on trigger box that causes this event to fire
	public AudioClip diabolSound;
	
	/// <summary>
	/// cameraWaypoint4 serves as the moving look target and cameraWaypoint2 as the moving camera
	/// carrier; LateUpdate repositions both scene objects, so they do not stay where they were
	/// placed.
	/// </summary>
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform playerWaypoint;
	public Transform aelitaWaypoint;
	public Transform aelitaWaypoint2;
	
	public Transform[] rootBlastPikes;

	private float event1Time;		// the time we started the event
	private bool event1Active = false;
	private bool event1Enabled = true;
	/// <summary>
	/// Only the exact values 0, 1, 1.5, 2 and 3 are ever assigned, which lets LateUpdate compare
	/// with ==.
	/// </summary>
	private float stage = 0f;
	private bool endingNow = false;
	private Transform lookTarget;
	
	/// <summary>
	/// Lights tagged trackGroup1 are set to intensity 0.5 once the cutscene ends.
	/// </summary>
	private GameObject[] newFootprintLights;
	
	public void  Start (){
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = GameObject.Find("/Aelita");
		// Looked up without a leading slash, so it matches an object of this name anywhere in the
		// hierarchy rather than only at the root.
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		
		newFootprintLights = GameObject.FindGameObjectsWithTag("trackGroup1");
	}
	
	public void LateUpdate(){
		if(event1Active){
		
			// Stage 0 covers the first stretch after activation: one frame plus 1.5 s plus 0.3 s,
			// about 1.8 s. At 2 degrees per second the view narrows by roughly 3.6 degrees.
			if(stage == 0f){
				camera1.camera.fieldOfView -= 2*Time.deltaTime;
				mcCamera.transform.LookAt(cameraWaypoint4.transform.position);
			}
			if(stage == 1f){
				// Each frame closes a deltaTime*3 fraction of the remaining gap (about 5% at 60
				// fps), so the target eases toward cameraWaypoint5 without exactly reaching it
				// during the 0.4 s of stage 1.
				cameraWaypoint4.transform.position = Vector3.Lerp(cameraWaypoint4.transform.position, cameraWaypoint5.transform.position, Time.deltaTime * 3);
				mcCamera.transform.LookAt(cameraWaypoint4.transform.position);
			}
			if(stage == 1.5f){
				// Drifts the look target backwards along its own local forward axis at 0.5 units
				// per second for the 0.9 s stage 1.5 lasts (0.4 + 0.5).
				cameraWaypoint4.transform.Translate(Vector3.forward*Time.deltaTime*-0.5f);
				mcCamera.transform.LookAt(cameraWaypoint4.transform.position);
			}
			if(stage == 2f){
				// MoveTowards travels at a constant 2 units per second and stops exactly on
				// cameraWaypoint. The rig is then copied to the carrier's position.
				cameraWaypoint2.transform.position = Vector3.MoveTowards(cameraWaypoint2.transform.position, cameraWaypoint.transform.position, Time.deltaTime*2f);
				mcCamera.transform.position = cameraWaypoint2.transform.position;
				cameraWaypoint4.transform.position = Vector3.Lerp(cameraWaypoint4.transform.position, cameraWaypoint3.transform.position, Time.deltaTime * 1f);
				mcCamera.transform.LookAt(cameraWaypoint4.transform.position);
			}
			if(stage == 3f){
				// Stage 3 lasts until event1Active is cleared: 3.5 + 1.5 + 0.5 = 5.5 s, narrowing
				// the view by about 38 degrees at 7 per second before it is reset to 60.
				camera1.camera.fieldOfView -= 7*Time.deltaTime;
				cameraWaypoint2.transform.position = Vector3.MoveTowards(cameraWaypoint2.transform.position, cameraWaypoint6.transform.position, Time.deltaTime*8f);
				mcCamera.transform.position = cameraWaypoint2.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint3.transform.position);
			}
		}
	}
	
	
	public void  OnTriggerEnter ( Collider other  ){
		// Matches the colliding object's name exactly; any other object entering the trigger is
		// ignored.
		if(other.gameObject.name == "Player" && event1Enabled){
			StartCoroutine(aelitaWarning());
		}
	}
	
	public IEnumerator aelitaWarning () {
		// Cleared before the first yield, so entering the trigger again during the fade cannot
		// start another run.
		event1Enabled=false;
		// The 0.5 s wait equals the duration passed here, so the snaps that follow happen after
		// this fade has run.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		
		yield return new WaitForSeconds (0.5f);
		
		event1Active=true;	
		event1Time = Time.time;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit=false;
		inventory.headlampAllowed=false;
		aelita.transform.position=aelitaWaypoint.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0,145,0);
		
		player.transform.position=playerWaypoint.transform.position;
		player.transform.rotation=Quaternion.Euler(0,105,0);
		
		// The rig's local offset is saved before its y is zeroed, and restored at the end.
		origLocationPoint=locationAdjustment.transform.localPosition;
		locationAdjustment.transform.localPosition = new Vector3(locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z);
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane=0.1f;
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled=false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled=false;
		// The rig starts at cameraWaypoint2, which LateUpdate later moves and follows.
		mcCamera.transform.position=cameraWaypoint2.transform.position;
		rotationObject.transform.localRotation=Quaternion.Euler(Vector3.zero);
		// Scroller z is set to 0 for the cutscene and set to -5 afterwards, not to a saved value.
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0);
		
		// Waits one frame before clearing any leftover /FadeInOut object and starting the 1.5 s
		// fade in.
		yield return null;
		
		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		yield return new WaitForSeconds (1.5f);
		
		audio.Play();
		yield return new WaitForSeconds (0.3f);
		
		stage=1;
		yield return new WaitForSeconds (0.4f);
		stage=1.5f;
		yield return new WaitForSeconds (0.4f);
		
		// The clip plays at this trigger's position, not at the camera or Aelita.
		AudioSource.PlayClipAtPoint(diabolSound, transform.position);
		yield return new WaitForSeconds (0.5f);
		
		stage=2;
		// The same static shake is used twice: 8 s here and 2 s near the end.
		cameraShake.shakeDuration=8f;
		cameraShake.doShake = true;
		
		// Every rootBlastPikes entry must carry a rootBlast component; each is activated in the
		// same frame.
		for(int i=0; i<rootBlastPikes.Length; i++){
			(rootBlastPikes[i].GetComponent("rootBlast") as rootBlast).activate = true;
		}
		
		yield return new WaitForSeconds (0.1f);
		
		(aelita.GetComponent("AI") as AI).StartCoroutine((aelita.GetComponent("AI") as AI).Run());
		yield return new WaitForSeconds (1f);
		
		stage=3;
		yield return new WaitForSeconds (3.5f);
		
		cameraShake.shakeDuration=2f;
		cameraShake.doShake = true;
		
		yield return new WaitForSeconds (1.5f);

		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds (0.5f);
		
		for(int i=0; i<newFootprintLights.Length; i++) {
			newFootprintLights[i].light.intensity=0.5f;
		}
		
		// Cleared before the rig is snapped back, so LateUpdate stops overwriting the camera from
		// the next frame on.
		event1Active=false;
		
		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		// Puts the rig on the player with a fixed yaw of 330 degrees, then restores the field of
		// view, near clip and offsets.
		mcCamera.transform.position=player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0,330,0);
		camera1.camera.fieldOfView=60f;
		locationAdjustment.transform.localPosition=origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled=true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation=0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled=true;
		// Re-allowed here, matching the earlier point where it was disallowed.
		inventory.headlampAllowed=true;
		aelita.transform.position=aelitaWaypoint2.transform.position;
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		// targetMusic is optional; when set, its playMusic component is flagged to play.
		if(targetMusic) (targetMusic.GetComponent("playMusic") as playMusic).playFromRemote = true;
		
		// Waits 1.6 s, slightly longer than the 1.5 s fade in, before returning control to the
		// player.
		yield return new WaitForSeconds (1.6f);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f,1f,1f,0.2f), 0.5f, 0);
		
		// Removes the trigger collider so OnTriggerEnter cannot fire again, in addition to
		// event1Enabled already being false.
		Destroy(this.collider);
		
	}

	
}

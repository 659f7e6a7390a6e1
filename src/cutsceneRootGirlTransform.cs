/*
 * Plays a one-time cutscene of the rootGirl assembling when the player enters this trigger. The
 * rootGirlTransform coroutine fades out, freezes the player and parks the camera rig at
 * cameraWaypoint with its follow scripts disabled. It then triggers rootGirl animations and
 * advances stage at timed intervals. While event1Active is set, LateUpdate aims the rig at a point
 * camElevation above rootGirl and changes the field of view, or lowers the aim point, according to
 * stage. The ending restores the camera, hands control back to the player and destroys the trigger
 * collider.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneRootGirlTransform : MonoBehaviour {
	
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	/// <summary>
	/// Saved just before the cutscene overrides them, and restored when it ends.
	/// </summary>
	private float origNearClip;
	private Vector3 origLocationPoint;
	private GameObject rootGirl;
	private GameObject dustParticles;
	private float slewSpeed = 1f;
	public Transform targetMusic;
	
	public Transform cameraWaypoint;
	public Transform playerWaypoint;
	
	private float event1Time;		// the time we started the event
	private bool event1Active = false;
	private bool event1Enabled = true;
	private float stage = 0f;
	private bool endingNow = false;
	private Transform lookTarget;
	
	/// <summary>
	/// Height above rootGirl's pivot that the camera aims at; stage 3 lowers it.
	/// </summary>
	private float camElevation = 1.5f;
	
	public void  Start (){
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		rootGirl = GameObject.Find("/rootGirl");
		dustParticles = GameObject.Find("/rootGirl/DustParticles");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		// The assemble clip plays at 1.1× speed, and the two idle clips loop until another clip
		// replaces them.
		rootGirl.gameObject.animation["RootGirlAssemble"].speed = 1.1f;
		rootGirl.gameObject.animation["RootGirlComeSlowly"].wrapMode = WrapMode.Loop;
		rootGirl.gameObject.animation["RootGirlStanding"].wrapMode = WrapMode.Loop;
	}
	
	public void LateUpdate(){
		if(event1Active){
		
			// Stage 0 lasts from activation until stage 1: one frame plus 2 + 1.6 + 0.8 s, about
			// 4.4 s, narrowing the view by roughly 17.6 degrees at 4 per second.
			if(stage == 0f){
				camera1.camera.fieldOfView -= 4*Time.deltaTime;
				mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x, rootGirl.transform.position.y+camElevation, rootGirl.transform.position.z));
			}
			if(stage == 1f){
				// A fast widen: 90 degrees per second for the 0.15 s of stage 1, about 13.5
				// degrees.
				camera1.camera.fieldOfView += 90*Time.deltaTime;
				mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x, rootGirl.transform.position.y+camElevation, rootGirl.transform.position.z));
			}
			if(stage == 2f){
				// A slow widen of 1 degree per second across the 4.85 s of stage 2.
				camera1.camera.fieldOfView += 1*Time.deltaTime;
				mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x, rootGirl.transform.position.y+camElevation, rootGirl.transform.position.z));
			}
			if(stage == 3f){
				// Over the 0.2 s of stage 3 the aim point drops about 0.9 units, from 1.5 to
				// roughly 0.6 above the pivot.
				camElevation -= 4.5f*Time.deltaTime;
				mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x, rootGirl.transform.position.y+camElevation, rootGirl.transform.position.z));
			}
			if(stage == 4f){
				// Stage 4 runs 3 + 0.5 s until event1Active is cleared, widening the view about 7
				// degrees.
				camera1.camera.fieldOfView += 2*Time.deltaTime;
				mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x, rootGirl.transform.position.y+camElevation, rootGirl.transform.position.z));
			}
		}
			
	}
	
	
	public void  OnTriggerEnter ( Collider other  ){
		// Only an object named exactly "Player" starts the cutscene.
		if(other.gameObject.name == "Player" && event1Enabled){
			StartCoroutine(rootGirlTransform());
		}
	}
	
	public IEnumerator rootGirlTransform () {
		// Cleared before the first yield, so entering the trigger again during the fade cannot
		// start another run.
		event1Enabled=false;
		// The coroutine waits the same 0.5 s passed here before moving the camera and player.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		
		yield return new WaitForSeconds (0.5f);
		
		event1Active=true;	
		event1Time = Time.time;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit=false;
		inventory.headlampAllowed=false;
		
		// The rig's local offset is saved before its y is zeroed, and written back at the end.
		origLocationPoint=locationAdjustment.transform.localPosition;
		locationAdjustment.transform.localPosition = new Vector3(locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z);
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane=0.1f;
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled=false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled=false;
		// The rig stays at cameraWaypoint for the whole cutscene; only its aim and field of view
		// change.
		mcCamera.transform.position=cameraWaypoint.transform.position;
		rotationObject.transform.localRotation=Quaternion.Euler(Vector3.zero);
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0);
		
		// Crossfades rootGirl to its looping standing clip while the screen is dark.
		rootGirl.gameObject.animation.CrossFade("RootGirlStanding");
		yield return null;
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		yield return new WaitForSeconds (2);
		
		audio.Play();
		yield return new WaitForSeconds (1.6f);
		
		// Starts the assemble animation 1.6 s after this object's audio begins.
		rootGirl.gameObject.animation.Play("RootGirlAssemble");
		yield return new WaitForSeconds (0.8f);
		
		stage=1;
		yield return new WaitForSeconds (0.15f);
		stage=2;
		yield return new WaitForSeconds (4.85f);
		
		// Dust emission is switched on as stage 3 lowers the camera aim.
		dustParticles.particleEmitter.emit=true;
		stage=3;
		yield return new WaitForSeconds (0.2f);
		
		stage=4;
		yield return new WaitForSeconds (3f);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds (0.5f);
		
		// Cleared first so LateUpdate stops steering the rig before it is snapped back to the
		// player.
		event1Active=false;
		
		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		mcCamera.transform.position=player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0,330,0);
		camera1.camera.fieldOfView=60f;
		locationAdjustment.transform.localPosition=origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		// Scroller z returns to -5, not to the value it had before the cutscene.
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled=true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation=0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled=true;
		inventory.headlampAllowed=true;
		
		// One frame passes between restoring the camera and starting the 1.5 s fade in.
		yield return null;
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		yield return new WaitForSeconds (1.6f);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f,1f,1f,0.2f), 0.5f, 0);
		
		// Removing the trigger collider prevents any further OnTriggerEnter calls.
		Destroy(this.collider);
		
	}

	
}

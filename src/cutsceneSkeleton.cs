/*
 * Runs a scripted camera cutscene the first time an object named "Player" enters this trigger
 * while event1Enabled is true. The startEvent1 coroutine freezes the player, fades, disables the
 * rig's MasterCamera and MCScroll components and poses both characters, then sets event1Active and
 * the start time. From then on, LateUpdate moves the rig through stages 0 to 5. Each stage sets
 * the camera every frame, and each transition fires once when a fixed number of seconds has passed
 * since event1Time. After 31 seconds endEvent1 fades again, hands the rig back to MasterCamera and
 * destroys this component.
 */
using UnityEngine;
using System.Collections;

public class cutsceneSkeleton : MonoBehaviour {
	//this object calls event1 when player enters trigger box
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject player;
	private GameObject astronautTwo;
	private GameObject robotArm;
	private GameObject dustDevil;
	public GameObject lowOxygen;
	public GameObject exitMusic;
	
	/// <summary>
	/// The stages move these waypoints in the scene, and the moves persist, so each later stage
	/// starts from wherever an earlier one left them.
	/// </summary>
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	
	
	public Transform playerWaypoint;
	
	public Transform DustParticles;
	public Transform BigDustParticles;
	public Transform BigDustParticles2;
	
	public GameObject logFile;
	
	public AudioClip dragUnderSound;
	
	public GameObject cutsceneMusic;
	
	private float slewSpeed = 1.0f;
	/// <summary>
	/// Time.time taken after the opening fade-out wait; every stage threshold in LateUpdate is
	/// measured from it.
	/// </summary>
	private float event1Time;
	private bool event1Active; // whether event is running or not
	private bool event1Enabled = true; // allows event to be retriggered if player re-enters trigger
	private int stage;
	
	private Vector3 lookTarget;
	private bool endingNow;
	/// <summary>
	/// Base position recorded when a shake starts; each sample is this base plus a fresh random
	/// offset, so the target jitters around one point instead of wandering.
	/// </summary>
	private float camPosx, camPosy, camPosz;
	public float lastShakeTime;
	
	/// <summary>
	/// Looks up rig parts and characters by absolute hierarchy path; startEvent1 and LateUpdate use
	/// these directly, so they must exist before the trigger fires.
	/// </summary>
	void Start() {
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		player = GameObject.Find("/Player");
		astronautTwo = GameObject.Find("/astronautTwo");
		robotArm = GameObject.Find("/Player/robotArm");
		dustDevil = GameObject.Find("/dustDevil");
	}
	
	/// <summary>
	/// Stage blocks run in sequence, so on the frame a threshold passes, the new stage's per-frame
	/// block runs right after its transition, and a long frame crossing several thresholds advances
	/// several stages at once. !(Time.time &lt;= event1Time + N) holds only once strictly more than
	/// N seconds have elapsed.
	/// </summary>
	void LateUpdate() {
		if(event1Active==true){ //here's what has to be done for the duration of ongoing event
			if(stage==0){
				// Drifts the first waypoint along z at 0.1 units per second, about 1.2 units over
				// stage 0's 12 seconds; stage 4 later offsets from this drifted spot.
				var wpPos = cameraWaypoint.transform.position;
				wpPos.z = cameraWaypoint.transform.position.z + 0.1f*Time.deltaTime;
				cameraWaypoint.transform.position = wpPos;
				mcCamera.transform.position=cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint2);
			}
			if(!(Time.time <= event1Time + 12) && stage == 0){
				mcCamera.transform.position = cameraWaypoint5.transform.position;
				camera1.camera.fieldOfView = 20;
				stage = 1;
			}
			if(stage==1){
				mcCamera.transform.position=cameraWaypoint5.transform.position;
				// Random walk of the look target: each axis moves up to ±0.2 × deltaTime per
				// frame, about ±0.0033 at 60 fps, and offsets accumulate because the position is
				// never reset.
				var lookPos = cameraWaypoint6.transform.position;
				lookPos.x = cameraWaypoint6.transform.position.x + Random.Range(-0.2f,0.2f)*Time.deltaTime;
				cameraWaypoint6.transform.position = lookPos;
				
				lookPos = cameraWaypoint6.transform.position;
				lookPos.y = cameraWaypoint6.transform.position.y + Random.Range(-0.2f,0.2f)*Time.deltaTime;
				cameraWaypoint6.transform.position = lookPos;
				
				lookPos = cameraWaypoint6.transform.position;
				lookPos.z = cameraWaypoint6.transform.position.z + Random.Range(-0.2f,0.2f)*Time.deltaTime;
				cameraWaypoint6.transform.position = lookPos;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
			
			
			if(!(Time.time <= event1Time + 22) && stage == 1){
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				camera1.camera.fieldOfView = 60;
				
				// ClampForever holds the final pose once the clip ends; CrossFade blends in from
				// the looping poses started in startEvent1.
				astronautTwo.animation["lyingThenKilled"].wrapMode = WrapMode.ClampForever;
				astronautTwo.animation["lyingThenKilled"].speed = 1.25f;
				astronautTwo.animation.CrossFade("lyingThenKilled");
				
				player.animation["KneelReactToDanger"].wrapMode = WrapMode.ClampForever;
				player.animation["KneelReactToDanger"].speed = 1.25f;
				player.animation.CrossFade("KneelReactToDanger");
				
				AudioSource.PlayClipAtPoint(dragUnderSound, cameraWaypoint3.transform.position, 1.0f);
				stage = 2;
			}
			if(stage==2){
				mcCamera.transform.position=cameraWaypoint3.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint4);
			}
			
			
			if(!(Time.time <= event1Time + 24) && stage == 2){
				DustParticles.particleEmitter.emit = true;
				camPosx=cameraWaypoint4.transform.position.x;
				camPosy=cameraWaypoint4.transform.position.y;
				camPosz=cameraWaypoint4.transform.position.z;
				stage = 3;
			}
			if(stage==3){
				mcCamera.transform.position=cameraWaypoint3.transform.position;
				// The throttle resamples only after more than 0.04 s, so the jitter rate does not
				// follow frame rate. lastShakeTime is also the throttle for stage 4.
				if(!(Time.time <=lastShakeTime + 0.04f)){
					var shakePos = cameraWaypoint4.transform.position;
					shakePos.x = camPosx + Random.Range(-0.1f,0.1f);
					cameraWaypoint4.transform.position = shakePos;
				
					shakePos = cameraWaypoint4.transform.position;
					shakePos.y = camPosy + Random.Range(-0.1f,0.1f);
					cameraWaypoint4.transform.position = shakePos;
				
					shakePos = cameraWaypoint4.transform.position;
					shakePos.z = camPosz + Random.Range(-0.1f,0.1f);
					cameraWaypoint4.transform.position = shakePos;
					lastShakeTime=Time.time;
				}
				mcCamera.transform.LookAt(cameraWaypoint4);
			}
			

			
			// Fires once after 25 s. It turns off the effects that startEvent1 enabled and drops
			// bloom from 3.0 to 1.5. It also starts both big dust emitters, the second through
			// fastDust.
			if(!(Time.time <= event1Time + 25) && stage == 3){
				(camera1.GetComponent("SunShafts") as Behaviour).enabled=false;
				(camera1.GetComponent("BloomAndLensFlares") as BloomAndLensFlares).bloomIntensity=1.5f;
				(camera1.GetComponent("SSAOEffect") as Behaviour).enabled=false;
				camera1.camera.depthTextureMode = DepthTextureMode.Depth;
				camera1.camera.fieldOfView = 30;
				
				BigDustParticles.particleEmitter.emit = true;
				StartCoroutine(fastDust());
				
				// Moves the first waypoint 0.3 back on z and 0.2 down from its drifted position
				// and places the camera there once; stage 4 only re-aims, so the camera stays put.
				var wpPos = cameraWaypoint.transform.position;
				wpPos.z = cameraWaypoint.transform.position.z - 0.3f;
				cameraWaypoint.transform.position = wpPos;
				
				wpPos = cameraWaypoint.transform.position;
				wpPos.y = cameraWaypoint.transform.position.y - 0.2f;
				cameraWaypoint.transform.position = wpPos;
				
				mcCamera.transform.position = cameraWaypoint.transform.position;
				
				camPosx=cameraWaypoint2.transform.position.x;
				camPosy=cameraWaypoint2.transform.position.y;
				camPosz=cameraWaypoint2.transform.position.z;
				stage = 4;
			}
			if(stage==4){
				if(!(Time.time <=lastShakeTime + 0.03f)){
					var shakePos = cameraWaypoint2.transform.position;
					shakePos.x = camPosx + Random.Range(-0.3f,0.3f);
					cameraWaypoint2.transform.position = shakePos;
				
					shakePos = cameraWaypoint2.transform.position;
					shakePos.y = camPosy + Random.Range(-0.3f,0.3f);
					cameraWaypoint2.transform.position = shakePos;
				
					shakePos = cameraWaypoint2.transform.position;
					shakePos.z = camPosz + Random.Range(-0.3f,0.3f);
					cameraWaypoint2.transform.position = shakePos;
					lastShakeTime=Time.time;
				}
				mcCamera.transform.LookAt(cameraWaypoint2);
			}
			
			
			// Waypoint 4 is shifted from its last shaken position, since stage 3 never restores
			// its base.
			if(!(Time.time <= event1Time + 27) && stage == 4){
				camera1.camera.fieldOfView = 60;
				
				var wp3Pos = cameraWaypoint3.transform.position;
				wp3Pos.y = cameraWaypoint3.transform.position.y + 2;
				cameraWaypoint3.transform.position = wp3Pos;
				
				wp3Pos = cameraWaypoint3.transform.position;
				wp3Pos.z = cameraWaypoint3.transform.position.z - 1.5f;
				cameraWaypoint3.transform.position = wp3Pos;
				
				var wp4Pos = cameraWaypoint4.transform.position;
				wp4Pos.z = cameraWaypoint4.transform.position.z - 1.5f;
				cameraWaypoint4.transform.position = wp4Pos;
				
				wp3Pos = cameraWaypoint3.transform.position;
				wp3Pos.x = cameraWaypoint3.transform.position.x + 1;
				cameraWaypoint3.transform.position = wp3Pos;
				
				wp4Pos = cameraWaypoint4.transform.position;
				wp4Pos.x = cameraWaypoint4.transform.position.x + 1;
				cameraWaypoint4.transform.position = wp4Pos;

				stage = 5;
			}
			
			if(stage==5){
				// Raises the camera 0.7 units per second from the shifted waypoint 3, about 2.8
				// units before the end at 31 s.
				var wp3Pos = cameraWaypoint3.transform.position;
				wp3Pos.y = cameraWaypoint3.transform.position.y + 0.7f*Time.deltaTime;
				cameraWaypoint3.transform.position = wp3Pos;
				mcCamera.transform.position=cameraWaypoint3.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint4);
			}
			

			
			
			// endingNow keeps a new endEvent1 from starting every frame while its fade waits;
			// stage 5 motion continues until that coroutine clears event1Active.
			if(!(Time.time <= event1Time + 31) && endingNow == false) StartCoroutine(endEvent1());
		}
	}
		
	/// <summary>
	/// event1Enabled is cleared before the first yield, so re-entering the trigger during the fade
	/// starts nothing new. event1Active and event1Time are set only after the 0.5 s wait, so the
	/// stage clock starts with the fade-in.
	/// </summary>
	public IEnumerator startEvent1(){ // called after player enters trigger
		(dustDevil.GetComponent("dustDevilActions") as dustDevilActions).killDevil=true;
		audio.Play();
		cutsceneMusic.audio.Play();
		event1Enabled = false;

		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=true;
		player.animation.Play("Standing");
		
		GameObject.Find ("BootDust").particleEmitter.emit = false;
		
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f,0);
		yield return new WaitForSeconds(0.5f);
		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f,0);
		
		event1Active = true;
		event1Time = Time.time;
		(camera1.GetComponent("SunShafts") as Behaviour).enabled=true;
		(camera1.GetComponent("SSAOEffect") as Behaviour).enabled=true;
		(camera1.GetComponent("BloomAndLensFlares") as BloomAndLensFlares).bloomIntensity=3.0f;
		
		(mcCamera.GetComponent("MasterCamera") as Behaviour).enabled=false;
		(mcCamera.GetComponent("MCScroll") as Behaviour).enabled=false;
		
		// With MasterCamera and MCScroll disabled, the rig is set to the first waypoint, with its
		// rotation point zeroed and the scroller at local z -5.
		mcCamera.transform.position=cameraWaypoint.transform.position;
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		var scrollerPos = scroller.transform.localPosition;
		scrollerPos.z=-5;
		scroller.transform.localPosition = scrollerPos;
		
		player.transform.position=playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0, 78, 0);
		
		player.animation["KneelAndHelp"].wrapMode = WrapMode.ClampForever;
		player.animation["KneelAndHelp"].speed = 1.25f;
		player.animation.Play("KneelAndHelp");
		
		astronautTwo.animation["lyingInPain"].wrapMode = WrapMode.ClampForever;
		astronautTwo.animation["lyingInPain"].speed = 1.25f;
		astronautTwo.animation.Play("lyingInPain");
		
		camera1.camera.fieldOfView = 40;
		
	}
	
	/// <summary>
	/// Sets endingNow first so LateUpdate does not start this again. After the fade-out wait, it
	/// clears Frozen and gives the player a forward move direction. It moves the rig onto the
	/// player, keeping only yaw, and re-enables MasterCamera with hRotation 0, vRotation taken from
	/// the rotation point's pitch and distance 8. Destroy(this) removes only this component.
	/// </summary>
	public IEnumerator endEvent1(){
		endingNow = true;

		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f,0);
		yield return new WaitForSeconds(0.5f);
		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f,0);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen=false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0.0f);
		var scrollerPos = scroller.transform.localPosition;
		scrollerPos.z = -5;
		scroller.transform.localPosition = scrollerPos;
		
		(mcCamera.GetComponent("MasterCamera") as Behaviour).enabled=true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8.0f;
		(mcCamera.GetComponent("MCScroll") as Behaviour).enabled=true;
		
		logFile.SetActiveRecursively(true);
		exitMusic.active=true;
		lowOxygen.active=true;
		
		event1Active = false;
		Destroy(this);
		
	}
		

	
	
	/// <summary>
	/// Matches by name, so only an object named exactly "Player" starts the cutscene.
	/// </summary>
	public void OnTriggerEnter (Collider other){
		if (other.gameObject.name == "Player" && event1Enabled == true) StartCoroutine(startEvent1());
	}
	
	/// <summary>
	/// Turns on the second big dust emitter 0.6 s after the first.
	/// </summary>
	public IEnumerator fastDust(){
		yield return new WaitForSeconds(0.6f);
		BigDustParticles2.particleEmitter.emit = true;
	}
}

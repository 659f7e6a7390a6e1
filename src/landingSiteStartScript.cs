/*
 * Runs the opening of the landing-site level. Start plays the intro cutscene when
 * mainMenu.sceneStart is set and skipIntro is false; otherwise it calls startEvent1 directly.
 * IntroCutscene places the camera for each timed shot and sets `stage` and `introSceneActive`,
 * which Update reads to shake the camera and move the planets each frame; at its end it calls
 * startEvent1. startEvent1 sets event1Active and event1Time, after which Update lowers the camera
 * while aiming it at the player, ramps depth of field and vignetting, then slews the rig onto the
 * player and re-enables the camera scripts and menu state.
 */
using UnityEngine;
using System.Collections;

public partial class landingSiteStartScript : MonoBehaviour
{
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject player;
	private GameObject robotArm;
	private Light priSun;
	private Light secSun;
	private GameObject waypoint;
	
	private object origWalkSpeed;
	private object origTrotSpeed;
	private object origRunSpeed;
	private object origRotateSpeed;
	private object origWalkMaxAnimationSpeed;
	private object origTrotMaxAnimationSpeed;
	private object origRunMaxAnimationSpeed;
	private object origJetState;
	
	public Texture2D theTexture;
	
	/// <summary>
	/// Both inspector values are overwritten in Start: slewSpeed to 3 and event1Timeout to 4.
	/// </summary>
	public float slewSpeed = 3;
	public float event1Timeout = 20;
	private float event1Time;
	/// <summary>
	/// Starts at 0, so the stage-0 shake applies once introSceneActive turns true, even before
	/// IntroCutscene assigns stage.
	/// </summary>
	private int stage;
	
	private bool event1Active;
	private bool event1Enabled = true;
	private bool startScene;
	
	public Transform hillsSpawnPoint;
	
	public bool invertMouse = true;
	public bool skipIntro = false;
	
	public Material blueSky;
	public Material starSky;
	public Material orangeSky;
	
	public GameObject planetEarth;
	public GameObject planetExo;
	
	public Transform planetEarthWaypoint1;
	public Transform planetExoWaypoint1;
	public Transform planetExoWaypoint2;
	
	public Transform earthClouds;
	public Transform exoClouds;
	public Transform spaceParticles;

	private bool introSceneActive;
	
	public GameObject laceTween;
	public GameObject stage2Tween;
	public GameObject davidTween;
	public GameObject lifelessPlanetTween;
	
	public GameObject warningLight;
	public GameObject redSleepLight;
	
	public void Start ()
	 {
	 
		Screen.lockCursor = false;
	
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		robotArm = GameObject.Find("/Player/robotArm");
		waypoint = GameObject.Find("/cameraWaypoint0");
		
		priSun = GameObject.Find("/SunPrimaryDay").light;
		secSun = GameObject.Find("/SunSecondaryDay").light;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = false;
		
		// The rig scripts are disabled only on a fresh scene start; Update re-enables them once
		// the camera reaches the player.
		if (mainMenu.sceneStart == true) {
			(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
			(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		}
		
		// On a level start in chapter 2, the player spawns at the hills point instead of their
		// scene position.
		if (mainMenu.levelStart == true) {
			if (logTracker.curChap == 2) {
				player.transform.position = hillsSpawnPoint.position;
			}
		}
		
		inventory.hasArm = false;
		
		event1Timeout = 4;
		slewSpeed = 3;
		
		Screen.lockCursor = true;

		// With sceneStart false, or skipIntro set, the intro is skipped and event 1 begins at
		// once.
		if (mainMenu.sceneStart == true && skipIntro == false) {
			StartCoroutine(IntroCutscene());
		} else {
			startEvent1();
		}

	 }
	 
	 public void Update ()
	 {
	 
	 	if (event1Active == true) {
	 		// For the first event1Timeout seconds (4 after Start), the rig keeps aiming at the
	 		// player and sinks 1 unit per second, about 4 units in total.
	 		if (Time.time < event1Time + event1Timeout) {
				mcCamera.transform.LookAt(player.transform.position);

				Vector3 newCameraPosition = mcCamera.transform.position;
				newCameraPosition.y = mcCamera.transform.position.y - 1 * Time.deltaTime;
				mcCamera.transform.position = newCameraPosition;
			}
			
			// After 40% of the timeout (1.6 s when it is 4), the focus widens and moves out.
			// Vignetting falls 1 per second from the 4.5 set in startEvent1 and stops near 1.25
			// after about 3.25 s. Because the test comes before the subtraction, it can end
			// slightly below 1.25.
			if (Time.time > event1Time + event1Timeout * 0.4f) {
			
			    (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize = (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize + 5 * Time.deltaTime;
			    (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint = (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint + 2 * Time.deltaTime;
			
				if ((camera1.GetComponent("Vignetting") as Vignetting).intensity > 1.25f) {
					(camera1.GetComponent("Vignetting") as Vignetting).intensity = (camera1.GetComponent("Vignetting") as Vignetting).intensity - 1 * Time.deltaTime;
				}
				
			}
				
				
			// Once the timeout passes, the rig eases toward the player, covering about slewSpeed
			// times the remaining distance per second. Within 4 units it snaps onto the player
			// instead.
			if (Time.time > event1Time + event1Timeout) {
				if (Vector3.Distance(mcCamera.transform.position, player.transform.position) > 4) {
					mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);
					
					Vector3 targetAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					// Eases pitch and roll toward zero while keeping the current yaw.
					mcCamera.transform.localEulerAngles = Vector3.Lerp (mcCamera.transform.localEulerAngles, targetAngles, Time.deltaTime * slewSpeed);
				} else {
			    	(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = false;
			    	(camera1.GetComponent("Vignetting") as Vignetting).intensity = 1;
			    	
					// The snap runs once, because event1Active is cleared below. It restores the
					// normal rig scripts and unlocks running.
					mcCamera.transform.position = player.transform.position;
					mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					
					(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
					(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
					
					(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
					
					// Fades in from a faint white tint over 0.5 s.
					FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.5f, 0.0f);
					
					event1Active = false;

				}
			}
					 
		}
		
		if (introSceneActive == true) {
			// Each shake branch nudges the rig by a random amount scaled by deltaTime, and the
			// offsets accumulate. Stage 2 has no branch, so the camera holds still then.
			if (stage == 0) {
				Vector3 shakePosition = mcCamera.transform.position;
				shakePosition.z = shakePosition.z + Random.Range(-0.2f, 0.2f) * Time.deltaTime;
				shakePosition.y = shakePosition.y + Random.Range(-0.2f, 0.2f) * Time.deltaTime;
				mcCamera.transform.position = shakePosition;
			}
			
			if (stage == 1) {
				// Lowers Earth by 2 units per second during stage 1.
				planetEarth.transform.Translate(Vector3.down * Time.deltaTime * 2);
				
				Vector3 shakePosition = mcCamera.transform.position;
				shakePosition.z = shakePosition.z + Random.Range(-0.1f, 0.1f) * Time.deltaTime;
				shakePosition.y = shakePosition.y + Random.Range(-0.1f, 0.1f) * Time.deltaTime;
				mcCamera.transform.position = shakePosition;
			}
			
			if (stage == 3) {
				// Eases the second planet toward its second waypoint, about 3 times the remaining
				// distance per second.
				planetExo.transform.position = Vector3.Lerp(planetExo.transform.position, planetExoWaypoint2.transform.position, Time.deltaTime * 3);
				
				Vector3 shakePosition = mcCamera.transform.position;
				shakePosition.z = shakePosition.z + Random.Range(-0.05f, 0.05f) * Time.deltaTime;
				shakePosition.y = shakePosition.y + Random.Range(-0.05f, 0.05f) * Time.deltaTime;
				mcCamera.transform.position = shakePosition;
			}
			
			if (stage == 4) {
				Vector3 shakePosition = mcCamera.transform.position;
				shakePosition.z = shakePosition.z + Random.Range(-0.2f, 0.2f) * Time.deltaTime;
				shakePosition.y = shakePosition.y + Random.Range(-0.2f, 0.2f) * Time.deltaTime;
				mcCamera.transform.position = shakePosition;
			}
		}
	 }
	 
	 public void startEvent1 () {
	 
	 	event1Active = true;
	 	event1Time = Time.time;
	 	event1Enabled = false;

		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = true;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = true;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = 4.5f;
		
	 	// On a fresh scene start the rig begins at the /cameraWaypoint0 position, looking at the
	 	// player.
	 	if (mainMenu.sceneStart == true) {
		 	mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
		 
			mcCamera.transform.LookAt(player.transform.position);
		} else {
			// A zero timeout makes Update skip the descent and begin the slew to the player on the
			// next frame. The field keeps this value afterwards.
			event1Timeout = 0;
		}
		
		// Clears any leftover fade object before starting the 1 s fade-in from black.
		if (GameObject.Find("/FadeInOut")) {
	  		Destroy (GameObject.Find("/FadeInOut"));
	  	}

		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.0f, 0.0f);
		
		showHidePDA.disablePDA = false;

	 }
	 
	 public IEnumerator IntroCutscene () {
	 
	    introSceneActive = true;
	 	
	 	// The menu action reads "Skip Intro" during the cutscene and "Awaken" after it.
	 	defaultMenu.actionName = "Skip Intro";
	 	defaultMenu.restartLink = "land.index";
	 
	    float time = Time.time;
	    
	    planetExo.transform.position = planetExoWaypoint1.transform.position;
	    planetEarth.transform.position = planetEarthWaypoint1.transform.position;

		// Each shot places the rig at fixed world coordinates and aims it at a fixed point.
		mcCamera.transform.position = new Vector3(13.23623f, 389.9459f, 1420.497f);
		mcCamera.transform.LookAt(new Vector3(-0.3862112f, -0.003045769f, -0.9226314f));
		camera1.camera.farClipPlane = 2000;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		MasterCamera.heatHaze = false;
		
		RenderSettings.fog = true;
		RenderSettings.fogDensity = 0.0025f;
		// Colour components given on a 0–255 scale are divided by 255 into Color's 0–1 range.
		RenderSettings.fogColor = new Color(255f/255f, 229f/255f, 142f/255f);
		
      	RenderSettings.skybox = orangeSky;
      	// DontRequireReceiver means no error is raised if nothing on the camera handles this
      	// message.
      	camera1.SendMessage("disableStarSkyboxes", SendMessageOptions.DontRequireReceiver);
		
		if (GameObject.Find("/FadeInOut")) {
	  		Destroy (GameObject.Find("/FadeInOut"));
	  	}
	  	FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2.0f, 0.0f);

		yield return new WaitForSeconds(10);
		
		
		mcCamera.audio.Play();
		// Only 0.5 s of the 2 s fade-out elapses before the cut, so the next shot begins from a
		// partly darkened screen.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 2, 0.0f);	

		yield return new WaitForSeconds(0.5f);
		
		mcCamera.transform.position = new Vector3(11.35516f, 389.9143f, 1400.63f);
		mcCamera.transform.LookAt(new Vector3(-0.392449f, 0.01835406f, -0.9194468f));
		
		if (GameObject.Find("/FadeInOut")) {
	  		Destroy (GameObject.Find("/FadeInOut"));
	  	}
	  	FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0.0f);
		stage = 0;

		yield return new WaitForSeconds(2);
		
		laceTween.active = true;
		
		triggerMcDialog("doesSoundSuspicious");
		yield return new WaitForSeconds(3);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0.0f);
		yield return new WaitForSeconds(1.50f);

		
		mcCamera.transform.position = new Vector3(13.13625f, 390.0299f, 1418.689f);
		mcCamera.transform.LookAt(new Vector3(-0.3741399f, -0.003824021f, -0.9273718f));
		
		if (GameObject.Find("/FadeInOut")) {
	  		Destroy (GameObject.Find("/FadeInOut"));
	  	}
	  	FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0.0f);

		stage = 1;
	  	triggerMcDialog("theMonitorIsGoingNuts");
		stage2Tween.active = true;
		yield return new WaitForSeconds(5.5f);
		
		if (GameObject.Find("/FadeInOut")) {
	  		Destroy (GameObject.Find("/FadeInOut"));
	  	}
	  	// A 20 s fade-out that is cut after 17 s, while the screen is mostly dark.
	  	FadeInOrOut.FadeAndLoadLevel(false, Color.black, 20, 0.0f);

		yield return new WaitForSeconds(17);
		
		mcCamera.transform.position = new Vector3(-10.37695f, 389.5498f, 1356.071f);
		mcCamera.transform.LookAt(new Vector3(-0.4946741f, -0.0202266f, -0.8688909f));
		// This dialog line plays only when mainMenu.manualLoadLocation is set.
		if (mainMenu.manualLoadLocation == true) {
			triggerMcDialog("whereAreWe");
		}
		yield return new WaitForSeconds(1.3f);
		
		triggerMcDialog("crashesNextToABase");
		yield return new WaitForSeconds(3.5f);
		
		
		
		stage = 2;
		yield return new WaitForSeconds(9);
		
		// Stage 3 moves the second planet toward its second waypoint and softens the shake to
		// ±0.05.
		stage = 3;
		stage2Tween.active = false;
		yield return new WaitForSeconds(1.8f);
		lifelessPlanetTween.active = true;
		triggerMcDialog("c'monScreenWakeUp");
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0.0f);
		// These two waits hold the shot for 9.8 s in total.
		yield return new WaitForSeconds(1);	
		yield return new WaitForSeconds(8.8f);
		
		if (GameObject.Find("/FadeInOut")) {
	  		Destroy (GameObject.Find("/FadeInOut"));
	  	}
	  	FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0.0f);
		yield return new WaitForSeconds(0.5f);
		
		stage = 4;
		camera1.camera.fieldOfView = 50;
		mcCamera.transform.position = new Vector3(16.37157f, 390.0118f, 1419.983f);
		mcCamera.transform.LookAt(new Vector3(-0.3679785f, 0.007581626f, -0.929713f));
	
		// Polls every 0.1 s for the rig's horizontal distance from (5, 1443), copying the camera's
		// own Y so height is ignored. The int cast truncates, so the test passes at 13 or more.
		// From the stage-4 start position the distance is about 25.7, truncated to 25, so the loop
		// ends after its first wait.
		bool yesReached = false;
		while (yesReached == false) {
			int newDistToBars = (int)Vector3.Distance(mcCamera.transform.position, new Vector3(5, mcCamera.transform.position.y, 1443));
			yield return new WaitForSeconds(0.1f);
			if (newDistToBars > 12.5f) {
				yesReached = true;
				// A 0.1 s fade-out marks the end of the shot.
				FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.1f, 0.0f);
			}	
		}

	 	if (GameObject.Find("/FadeInOut")) {
	  		Destroy (GameObject.Find("/FadeInOut"));
	  	}	
	  	FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0.0f);
		
	  	davidTween.active = true;
	  	
	  	triggerMcDialog("davidGoodToo");
		
		yield return new WaitForSeconds(3);
		if (GameObject.Find("/FadeInOut")) {
	  		Destroy (GameObject.Find("/FadeInOut"));
	  	}	
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 3, 0.0f);

		yield return new WaitForSeconds(3);
		
		// Stops the shakes and hands the rig back to its scripts before event 1 begins.
		introSceneActive = false;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		// Marks the intro as skipped, so a later Start on this component goes straight to event 1.
		skipIntro = true;
	  	// If mainMenu.sceneStart is still set, startEvent1 moves the rig to the waypoint and runs
	  	// the descent.
	  	startEvent1();
	  	
	  	defaultMenu.actionName = "Awaken";
		defaultMenu.restartLink = "land.index";

	 }
}

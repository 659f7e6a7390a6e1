/*
 * Plays a one-shot cutscene when an object named "Player" enters this trigger, then loads the
 * "russianTown" level. The startCutscene coroutine runs the timed shots: it fades between them,
 * moves the player and the camera rig to waypoints, switches animations, changes camera effects
 * and sets `stage`. LateUpdate reads `stage` and `event1Active` to apply per-frame motion for
 * stages 0, 2, 4 and 6. Start must run first, because it resolves the rig objects by hierarchy
 * path and hides upperArea until the cutscene shows it.
 */
using UnityEngine;
using System.Collections;

public class cutsceneStrangeDiscovery : MonoBehaviour
{
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	
	/// <summary>
	/// Found by bare name rather than full path, so it resolves to whichever object named
	/// "MC.LocationAdjustment" Find returns first.
	/// </summary>
	private GameObject locationAdjustment;
 	private float origNearClip;
	private Vector3 origLocationPoint;
	 
	private GameObject aelita;
	
	public Color fogColor;
	
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform cameraWaypoint7;
	public Transform cameraWaypoint8;
	
	public Transform playerWaypoint;
	public Transform playerWaypoint2;
	public Transform playerWaypoint3;
	public Transform playerWaypoint4;
	
	public GameObject book;
	public GameObject bookDust;
	public GameObject bookDustBg;
	
	public GameObject upperArea;
		
	private float slewSpeed = 1;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	/// <summary>
	/// A float compared with exact whole numbers; this works because startCutscene only assigns
	/// whole values. It reads 0 by default, so the stage-0 branch runs as soon as event1Active
	/// turns true.
	/// </summary>
	private float stage;
	
	private bool endingNow;

	public GameObject basicVisor;
	public GameObject reflectiveVisor;
	
	public void Start ()
	 {
		// GameObject.Find returns null for a missing path, so a renamed rig node surfaces later as
		// a null dereference in LateUpdate or startCutscene.
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		// Kept inactive until startCutscene reactivates it under the fade.
		upperArea.SetActiveRecursively(false);
	}
	
	public void LateUpdate()
	{
		// Stays true from just after the first fade-out until just before the next level loads.
		if (event1Active == true) {
			
			if (stage == 0) {
				CharacterController controller = player.GetComponent(typeof(CharacterController)) as CharacterController;
				Vector3 forward = player.transform.TransformDirection(Vector3.forward);
				// SimpleMove takes a speed in units per second and adds gravity, so the player
				// walks 1.5 units/s along their own facing while the rig aims 5 units above them.
				controller.SimpleMove(forward * 1.5f);
				mcCamera.transform.LookAt(new Vector3(player.transform.position.x, player.transform.position.y + 5, player.transform.position.z));
			}
			
			// Pulls the focal point in by 7 units per second; stage 2 lasts 1 second, so the value
			// set to 10 ends near 3.
			if (stage == 2) {
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint = (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint - 7 * Time.deltaTime;
			}
			
			if (stage == 4) {
				// Zooms in by 5 degrees per second from the 60 set at the cut. Stage 4 lasts about
				// 3.9 s (0.1 + 0.3 + 3.5), so the FOV reaches about 40.5 before stage 5 sets it to
				// 40.
				camera1.camera.fieldOfView = camera1.camera.fieldOfView - 5 * Time.deltaTime;
			}
			
			if (stage == 6) {
				// Lerp with deltaTime scaling closes about 30% of the remaining distance per
				// second, easing rather than arriving at a fixed time.
				mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, cameraWaypoint6.transform.position, Time.deltaTime * 0.3f);
				// Moves the waypoint7 scene object itself toward waypoint8 at 20% per second, so
				// the look target drifts while the rig glides.
				cameraWaypoint7.transform.position = Vector3.Lerp(cameraWaypoint7.transform.position, cameraWaypoint8.transform.position, Time.deltaTime * 0.2f);
				mcCamera.transform.LookAt(cameraWaypoint7.transform.position);
			}
		}
		
		
	}
	
	/// <summary>
	/// The comparison is by exact object name, so only an object named "Player" starts the
	/// cutscene.
	/// </summary>
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player") {
			StartCoroutine(startCutscene());
		}
	}
	
	public IEnumerator startCutscene () 
	 {
	  
	  // Removes this trigger's collider so re-entering cannot start a second coroutine.
	  Destroy(collider);
	  
	  // The wait matches the 0.5 s fade, so every following setup step happens behind a black
	  // screen.
	  FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
	  yield return new WaitForSeconds(0.5f);
	  
	  event1Active = true;
	  event1Enabled = false;
	  event1Time = Time.time;
	  
	  (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
	  
	  player.animation["SimpleWalk"].speed = 0.5f;
	  player.animation.Play("SimpleWalk");
	  
	  GameObject.Find("BootDust").particleEmitter.emit = false;
	  
	  player.transform.position = playerWaypoint.transform.position;
	  player.transform.rotation = Quaternion.Euler(0, 23, 0);
	  
	  // Zeroes only the local Y of the location adjustment, keeping X and Z.
	  origLocationPoint = locationAdjustment.transform.localPosition;
	  Vector3 newLocationPoint = locationAdjustment.transform.localPosition;
	  newLocationPoint.y = 0;
	  locationAdjustment.transform.localPosition = newLocationPoint;
	  
	  origNearClip = camera1.camera.nearClipPlane;
	  camera1.camera.nearClipPlane = 0.1f;
	  
	  (mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
	  (mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
	  mcCamera.transform.position = cameraWaypoint.transform.position;
	  // Zeroing the rotation point and the scroller's Z makes the LookAt calls on the rig aim the
	  // child camera directly.
	  rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
	  Vector3 newScrollerPoint = scroller.transform.localPosition;
	  newScrollerPoint.z = 0;
	  scroller.transform.localPosition = newScrollerPoint;
	  
	  (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint = 5;
	  (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize = 80;
	  (camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = true;
	  
	  (camera1.GetComponent("Vignetting") as Vignetting).intensity = 3;
	  MasterCamera.heatHaze = true;
	  
	  upperArea.SetActiveRecursively(true);
	  
	  // Destroys any leftover /FadeInOut object before starting the fade-in.
	  if (GameObject.Find("/FadeInOut")) {
	  	Destroy (GameObject.Find("/FadeInOut"));
	  }
	  
	  // The fade-in takes 1.5 s but audio starts after 0.5 s, while the screen is still partly
	  // dark.
	  FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
	  yield return new WaitForSeconds(0.5f);
	  audio.Play();
	  yield return new WaitForSeconds(3);
	  
	  // Stage 1 has no LateUpdate branch, so this shot is static.
	  stage = 1;
	  
	  
	  player.transform.position = playerWaypoint3.transform.position;
	  player.transform.rotation = Quaternion.Euler(0, 8, 0);
	  
	  player.animation.Play("Walking_Up_Hill");
	  
	  mcCamera.transform.position = cameraWaypoint2.transform.position;
	  // A very narrow field of view gives a telephoto framing of the player on the hill.
	  camera1.camera.fieldOfView = 8;
	  mcCamera.transform.LookAt(new Vector3(player.transform.position.x, player.transform.position.y + 1.8f, player.transform.position.z));
	  
	  (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint = 10;
	  (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize = 0;
	  
		basicVisor.active = false;
		reflectiveVisor.active = true;
	  
	  yield return new WaitForSeconds(1.5f);
	  
	  stage = 2;
	  
	  yield return new WaitForSeconds(1);
	  
	  stage = 3;
	  
	  yield return new WaitForSeconds(1);
	  
	  FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.3f, 0);
	  yield return new WaitForSeconds(0.3f);
	  
	  // Set before the cut so the stage-4 zoom starts from the 60 assigned just below.
	  stage = 4;

	  camera1.camera.fieldOfView = 60;
	  
	  (camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = false;
	  mcCamera.transform.position = cameraWaypoint3.transform.position;
	  Vector3 newBookPosition = book.transform.position;
	  // Forces the book's height to a fixed value while keeping its X and Z.
	  newBookPosition.y = 390.0242f;
	  book.transform.position = newBookPosition;
	  mcCamera.transform.LookAt(book.transform.position);
	  
	  (bookDust.GetComponent("ParticleSystem") as ParticleSystem).Play();
	  (bookDustBg.GetComponent("ParticleSystem") as ParticleSystem).Play();

	  
	  yield return new WaitForSeconds(0.1f);
	  
	  if (GameObject.Find("/FadeInOut")) {
	  	Destroy (GameObject.Find("/FadeInOut"));
	  }
	  
	  FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.3f, 0);
	  yield return new WaitForSeconds(0.3f);
	  
	  yield return new WaitForSeconds(3.5f);
	  
	  stage = 5;
	  
	  camera1.camera.fieldOfView = 40;	  
	  
	  player.transform.position = playerWaypoint4.transform.position;
	  mcCamera.transform.position = cameraWaypoint4.transform.position;
	  mcCamera.transform.LookAt(new Vector3(player.transform.position.x, player.transform.position.y + 8, player.transform.position.z));
	  
	  player.animation["LookingUp"].wrapMode = WrapMode.ClampForever;
	  player.animation.Play("LookingUp");
	  
	  yield return new WaitForSeconds(0.8f);
	  
	  // Ends the stage-4 zoom and starts the stage-6 glide toward waypoint6.
	  stage = 6;
	  
	  RenderSettings.fogDensity = 0.002f;
	  RenderSettings.fogColor = fogColor;
	  
	  camera1.camera.fieldOfView = 60;
	  
	  mcCamera.transform.position = cameraWaypoint5.transform.position;
	  mcCamera.transform.LookAt(cameraWaypoint7.transform.position);
	  
	  camera1.camera.farClipPlane = 2000;
	  
	  yield return new WaitForSeconds(5);
	  
	  FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);
	  yield return new WaitForSeconds(3);
	  
	  // heatHaze is static, so it is cleared before the level load to keep it from carrying into
	  // the next level.
	  MasterCamera.heatHaze = false;
	  event1Active = false;
	  Application.LoadLevel("russianTown");
	  
	 }

}

/*
 * Plays a one-time fall-and-revive cutscene, started either from Start when goAtLevelBegin is set
 * or when an object named "Player" enters this trigger. The goAbyss coroutine freezes the player,
 * drops the parent object with physics, takes over the camera rig, fades to white, moves the
 * player, Aelita and diabol into place with their animations, fades back in, then fades to black,
 * restores the camera and returns control. Update reads the shared stage field that the coroutine
 * sets: stage 1 keeps the rig facing the player, and stage 2 drifts the camera back along
 * cameraWaypoint. Start must run before either path, because it looks up the scene objects both of
 * them use.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class enterAbyss : MonoBehaviour {
 public Light priSunDusk;
 public Light secSunDusk;
 /// <summary>
 /// When true, Start launches the sequence at once without waiting for the trigger.
 /// </summary>
 public bool goAtLevelBegin;
 /// <summary>
 /// When false, the player keeps the spot where they fell instead of being placed at
 /// playerWaypoint.
 /// </summary>
 public bool moveToStart = true;
 private GameObject player;
 private GameObject mcCamera;
 private GameObject camera1;
 private GameObject rotationObject;
 private GameObject scroller;
 private GameObject locationAdjustment;
 /// <summary>
 /// Saved by goAbyss before it overrides the camera, and written back once the sequence ends.
 /// </summary>
 private float origNearClip;
 private Vector3 origLocationPoint;
 private GameObject aelita;
 public GameObject diabol;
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
 public Transform deathZone;
 public Transform revivingMist;
 private float slewSpeed = 1;
 private float event1Time;
 private bool event1Active = false;
 private bool event1Enabled = true;
 /// <summary>
 /// Moves through 0, 1, 2 and 3 as goAbyss runs; Update acts only on 1 and 2. The exact float
 /// comparisons work because only whole numbers are ever assigned.
 /// </summary>
 private float stage = 0;
 private bool endingNow = false;
 private Transform lookTarget;
 
 public virtual void  Start (){
  player = GameObject.Find("/Player");
  mcCamera = GameObject.Find("/MasterCameraRig");
  // These full paths must match the scene hierarchy exactly; if a lookup finds nothing, the field
  // stays null and the first use in goAbyss or Update throws.
  camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
  rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
  scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
  aelita = GameObject.Find("/Aelita");
  // A bare name rather than a root path, so this matches the first object with that name found
  // anywhere in the scene.
  locationAdjustment = GameObject.Find("MC.LocationAdjustment");
  
  if (goAtLevelBegin) StartCoroutine (goAbyss());
 }
 
 public virtual void  Update (){
  if (stage == 1)
   mcCamera.transform.LookAt(player.transform.position);
  if (stage == 2)
  {
   // Y is forced to zero every frame so the rig's vertical offset cannot creep back while the
   // camera follows the waypoint.
   locationAdjustment.transform.localPosition = new Vector3(locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z);
   // The waypoint moves in its own local space at 0.3 units per second, so during the 10-second
   // hold it backs away about 3 units.
   cameraWaypoint.transform.Translate(Vector3.back * Time.deltaTime * 0.3f);
   mcCamera.transform.position = cameraWaypoint.transform.position;
   mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
 }
}
 
 public virtual void  OnTriggerEnter ( Collider  other  ){
  if (other.gameObject.name == "Player"){
   // Disabling the trigger keeps a second entry from starting another overlapping goAbyss.
   transform.gameObject.collider.enabled = false;
   StartCoroutine (goAbyss ());
  }
 }
 
 public virtual IEnumerator  goAbyss (){
  
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
  player.animation.CrossFade("AstronautFallingLoop");
  
  // The death zone goes first, so the player falling through it is not killed during the scene.
  Destroy(deathZone.gameObject);
  
  // The parent gets a rigidbody that is pushed down, pushed back and spun; it is destroyed again
  // just before stage 2.
  transform.parent.transform.gameObject.AddComponent(typeof(Rigidbody));
  transform.parent.transform.gameObject.rigidbody.AddForce(Vector3.down * 1500);
  transform.parent.transform.gameObject.rigidbody.AddForce(Vector3.back * 500);
  transform.parent.transform.gameObject.rigidbody.AddTorque(100, 100, 100);
  
  // Captured before the next line zeroes Y, so the later restore puts back the true offset.
  origLocationPoint = locationAdjustment.transform.localPosition;
  
  locationAdjustment.transform.localPosition = new Vector3(locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z);
  origNearClip = camera1.camera.nearClipPlane;
  camera1.camera.nearClipPlane = 0.1f;
  
  (mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
  (mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
  
  // Clearing the rig's rotation and the scroller's depth puts the camera on the rig pivot while
  // LookAt steers it.
  rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
  scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0);
  
  
  // Wait 2 seconds, then fade to white.
  stage = 1;
  yield return new WaitForSeconds(2);
  // Matching the existing comment, false with white fades the screen out to white over 2 seconds.
  FadeInOrOut.FadeAndLoadLevel(false, Color.white, 2, 0);
  
  Component[] particleEmitters = null;
  // Searches all children, including nested ones, and starts every ParticleSystem found.
  particleEmitters = revivingMist.gameObject.GetComponentsInChildren(typeof(ParticleSystem));
  foreach (Component ps in particleEmitters)
   (ps.gameObject.GetComponent ("ParticleSystem") as ParticleSystem).Play();

  // Wait 2 seconds more.
  yield return new WaitForSeconds(2);
  
  // Start Music.
  
    audio.Play();
   
  yield return new WaitForSeconds(1);
  
  
  
   CharacterController controller = (player.gameObject.GetComponent(typeof(CharacterController)) as CharacterController);

  // A zero move after the fall, before the controller fields below are reset.
  controller.SimpleMove(Vector3.zero);

  // Waits a frame, then clears all input axes, so keys still held down do not carry into the
  // frozen state.
  yield return null;
  Input.ResetInputAxes();
  
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).slideTimeout = 0;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController)._characterState = CharacterState.Idle;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).stumbleBackwards = false;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).walkTimeStart = Time.time;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).targetSpeed = 0;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).movement = Vector3.zero;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).collisionFlags = controller.Move(Vector3.zero);
  
  (player.GetComponent ("characterDamage") as characterDamage).enabled = false;
  
  // Move player to waypoint
  yield return null;
  // The frame yields around the teleport separate moving the player from resetting their rotation.
  if (moveToStart)
   player.transform.position = playerWaypoint.transform.position;
  yield return null;
  player.transform.rotation = Quaternion.Euler(0, 0, 0);
  
  
  // Move Aelita to waypoint
  aelita.transform.position = aelitaWaypoint.transform.position;
  // Turns Aelita to a yaw of 27.5 degrees around the vertical axis.
  aelita.transform.rotation = Quaternion.Euler(0, 27.5f, 0);
  
  // Speed 0.1 plays the crouch at one tenth of normal pace.
  aelita.animation["AelitaCrouching"].speed = 0.1f;
  aelita.animation.Play("AelitaCrouching");
  
  diabol.animation["diabolReaching"].speed = 1;
  // PingPong plays the reach forward and then backward in a loop.
  diabol.animation["diabolReaching"].wrapMode = WrapMode.PingPong;
  diabol.animation.Play("diabolReaching");
  
  mcCamera.transform.position = cameraWaypoint.transform.position;
  
  // ClampForever holds the last frame when the clip ends.
  player.animation["AstronautRevived"].wrapMode = WrapMode.ClampForever;
  player.animation["AstronautRevived"].speed = 1;
  player.animation.Play("AstronautRevived");
  
  // Wait for screen to stop rendering (we did all that stuff behind the scenes).
  Destroy(transform.parent.transform.gameObject.rigidbody);
  
  // Setting stage 2 before the fade-in lets Update place the camera before the scene becomes
  // visible.
  stage = 2;
  
  yield return null;
  

  FadeInOrOut.FadeAndLoadLevel(true, Color.white, 1.5f, 0);
  
  // Wait 10 seconds
  yield return new WaitForSeconds(10);
  
  // Fade to black.
  FadeInOrOut.FadeAndLoadLevel(false, Color.black, 2, 0);
  // Waits 3 seconds against the 2-second fade, so the screen is fully black before the camera is
  // reset.
  yield return new WaitForSeconds(3);
  
  // Stage 3 matches neither case in Update, so Update stops moving the camera.
  stage = 3;
  
  // Reset camera position.
  mcCamera.transform.position = player.transform.position;
  // Faces the rig to a yaw of 199 degrees and restores a 60-degree field of view.
  mcCamera.transform.localEulerAngles = new Vector3(0, 199, 0);
  camera1.camera.fieldOfView = 60;
  locationAdjustment.transform.localPosition = origLocationPoint;
  camera1.camera.nearClipPlane = origNearClip;
  
  
  (mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
  (mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
  (mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
  (mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
  (mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
  
  // Fade back in.
  FadeInOrOut.FadeAndLoadLevel(true, Color.black, 3, 0);
  
  // Let player get back to control.
  yield return new WaitForSeconds(3);

  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).deathFall = false;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).deathSmack = false;
  
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
  
  // One frame passes between clearing the movement values and unfreezing the player.
  yield return null;
  
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
  (player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);

  (player.GetComponent ("characterDamage") as characterDamage).enabled = true;
  
  // Removes only this component, so the sequence cannot run again; the trigger collider stays
  // disabled.
  Destroy(this);

 }
}

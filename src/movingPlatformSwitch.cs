/*
 * Lets the player toggle a platform between two waypoints by pressing Interact while the
 * pickUpArea trigger is inside this switch. Update handles the press and moves the platform at 2 ×
 * liftSpeed units per second: toward waypoint2 when liftUp is set, or toward waypoint1 otherwise.
 * On arrival it stops and flips direction, and it fades the lift audio in and out. Objects in
 * objectsToEnable start inactive and are switched on by a press while controlActive is set.
 */
using UnityEngine;

[System.Serializable]
public class movingPlatformSwitch : MonoBehaviour
 {

 
 //the platform is moved at a constant rate of translating towards the waypoints.
 	public Transform platform;
	public Transform waypoint1;
	public Transform waypoint2;
	public bool controlActive = true;
	private bool moving;
 	public bool liftUp;
 	public float liftSpeed = 1f;
	private bool soundOn = false;
	private bool playerFacingSwitch;
	public AudioClip powerDownSound;
	public float maxLiftVolume = 0.3f;
	public bool oneWayOnly;
	private bool controlDisabled;
	public Transform[] objectsToEnable;

public void Start () {
	if (objectsToEnable != null) {
		foreach (Transform present in objectsToEnable) {
			present.gameObject.SetActiveRecursively(false);
		}

	}
}
 
 public void Update () {
	if (playerFacingSwitch && Input.GetButtonDown("Interact") && !controlDisabled) {
		if (controlActive) 
		{
		 	// A press while moving flips the direction, then the toggle below stops the platform,
		 	// so the next press heads back.
		 	if (moving == true) {
		  		liftUp = !liftUp;
	  		}
			moving = !moving;
			if (moving == false) {
				soundOn = false;
				if (powerDownSound) AudioSource.PlayClipAtPoint(powerDownSound, transform.position, 0.5f);
			} else soundOn = true;
			//raise the drawbridge regardless
			if (oneWayOnly) {
				// oneWayOnly overrides the toggle, so every press moves toward waypoint2.
				liftUp = true;
				moving = true;
				soundOn = true;
			}
			//for the lab power switch, turn on the computer bank
			if (objectsToEnable != null) {
				foreach (Transform present in objectsToEnable) {
					present.gameObject.SetActiveRecursively(true);
				}
				
			}
		} else {
			alertMsg.alertMessage = Language.Get("crane_switch", "alerts"); 
			alertMsg.showAlert = true;
		}
	}
 		if (moving) {
 			if (liftUp) platform.position = Vector3.MoveTowards(platform.position, waypoint2.position, 2 * Time.deltaTime * liftSpeed );
			else platform.position = Vector3.MoveTowards(platform.position, waypoint1.position, 2 * Time.deltaTime * liftSpeed );
				// Exact equality works because MoveTowards returns the target itself once it is
				// within one step.
				if (platform.position == waypoint2.position || platform.position == waypoint1.position) {
		  	moving = !moving;
		  	liftUp = !liftUp;
		  	soundOn = false;
		  	if (powerDownSound) AudioSource.PlayClipAtPoint(powerDownSound, transform.position, 0.3f);
			}
		}

            //fade in the audio clip
	if (soundOn && !audio.isPlaying) audio.Play();
	if (soundOn && audio.volume < maxLiftVolume) audio.volume += 2 * Time.deltaTime;
	if (!soundOn && audio.volume > 0)	audio.volume -= 2 * Time.deltaTime;
	else if (!soundOn) audio.Stop();
 }
 
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "pickUpArea")
		playerFacingSwitch = true;
	}

	public void OnTriggerExit (Collider other) {
	
		if (other.gameObject.name == "pickUpArea")
		playerFacingSwitch = false;
	}
	
	public void Reset () {
			moving = false;
  		liftUp = true;
  		soundOn = false;
	}
}

using UnityEngine;

[System.Serializable]
public class openDoor : MonoBehaviour
 {

 //when player hits trigger the door animates open, plays audio over it's position, and
 //kills its self with honor. Door should be set as humanly-unreachable after this script.
 

 public GameObject doorToOpen;
    private GameObject player;
    public AudioClip doorLockedClip;
    private float lastPlayTime;
    private float audioTimeout = 60f;

	public void Start () {
    	player = GameObject.Find("/Player");
    }


    /// <summary>
    /// The player name test guards only the if/else that follows. The door opens only when hasKey
    /// equals 2.
    /// </summary>
    public void OnTriggerEnter (Collider other) {
	if (other.gameObject.name == "Player")

	if (inventory.hasKey != 2) {
	//failure - wrong code
        alertMsg.alertMessage = Language.Get("door_locked_2partcode", "alerts");
        alertMsg.showAlert = true;
	
		// Rate-limits the locked sound to once per 60 s; the alert still shows on every entry.
		if (Time.time > lastPlayTime + audioTimeout) {
        	AudioSource.PlayClipAtPoint(doorLockedClip, transform.position, 0.5f);
        	lastPlayTime = Time.time;
        }
        
       	}
       	else { //open for success!
       		doorToOpen.animation["doorOpen"].speed = 0.25f;
       		doorToOpen.animation.Play("doorOpen");
       		audio.Play(); 	
       		// Spends the code and removes this script, so the door opens only once.
       		inventory.hasKey = 0;
       		
       		Destroy (this, 0);
		}
		
	}
}

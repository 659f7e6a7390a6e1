/*
 * Runs a powered door switch. While pickUpArea overlaps the trigger, pressing Interact starts
 * activateObjects once. That lights the lamp, removes the switch, plays the loudspeaker and then
 * sets the door rising. Update lifts the door 0.2 units per second until it reaches height 313.75,
 * then removes this component and stops the door sound.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class undergroundPower : MonoBehaviour
{		
	//Player
	private GameObject player;
		
	//Light
	public GameObject light1;
	//Doorswitch
	public GameObject doorswitch;
	//Door model
	public GameObject door;
	//loudspeaker
	public GameObject loudspeaker;
		
	//Light
	public AudioClip lightSwitchSound;
		
	//Spawner active?
	private bool raiseDoor;
		
	//Door event started?
	private bool event1Enabled = true;
		
	//Player is facing switch
	private bool playerFacingSwitch;
		
	public void Start (){
		player = GameObject.Find("/Player");
	}
		
	public void Update (){
			
		// event1Enabled is cleared right after the coroutine starts, so later presses do nothing.
		if (playerFacingSwitch == true && Input.GetButtonDown ("Interact") == true && event1Enabled == true){
			StartCoroutine(activateObjects());
				
			event1Enabled = false;
			}
			
		if (raiseDoor == true){
			if(door.transform.position.y >= 313.75f){
				// Destroy takes effect at the end of the frame, so the next line still runs.
				Destroy(this);
				door.audio.Stop();
			}
			else{
				Vector3 pos = door.transform.position;
				door.transform.position=new Vector3(pos.x,(door.transform.position.y) + 0.2f * Time.deltaTime,pos.z);
			}
		}
	}
		
	public IEnumerator activateObjects(){
		light1.light.intensity = 1.5f;
		AudioSource.PlayClipAtPoint(lightSwitchSound, transform.position);
		Destroy(doorswitch);
		yield return new WaitForSeconds(1);
		loudspeaker.audio.Play();
		yield return new WaitForSeconds(3);
		door.audio.Play();
		raiseDoor = true;
			
	}
		
		
	public void OnTriggerEnter(Collider other) {
		if ((other.gameObject.name)=="pickUpArea")
		{
			playerFacingSwitch = true;
		}
			
	}
		
		
	public void OnTriggerExit(Collider other) {
		if ((other.gameObject.name)=="pickUpArea")
		{
			playerFacingSwitch = false;
		}
			
	}
		
}

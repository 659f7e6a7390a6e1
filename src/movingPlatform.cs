using UnityEngine;

[System.Serializable]
public class movingPlatform : MonoBehaviour
 {

 
 //This script needs to be attached to an empty gameobject that has a trigger-enabled collider parented to the platform.
 //The player trigger-enters the trigger then you parent the player to the empty gameobject for the duration of the trigger
 //to make him stay on the platform while being lifted.
 //make sure to constrain the gameobject so it can't rotate and for it to only move in the Vertical axis
 
 
	private GameObject player;
	private Vector3 origLocation;
	public void Start () {
		player = GameObject.Find("/Player");
		origLocation = transform.position;
	}


 public void Update () {

 }
 
	/// <summary>
	/// Parenting carries the player and any loose gripable object along as the platform moves; only
	/// the player is unparented on exit.
	/// </summary>
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player") {
			player.transform.parent = transform;
		}
		//if there's a gripable object take it too
		if (other.gameObject.tag == "Gripable" && other.transform.parent == null) {
			other.transform.parent = transform;
		}
	}
	public void OnTriggerExit (Collider other) {
		if (other.gameObject.name == "Player") {
			player.transform.parent = null;
		}
	}
	
	/// <summary>
	/// Called by resetObjects through SendMessage; restores only the position recorded in Start.
	/// </summary>
	public void Reset () {
		transform.position = origLocation;
	}
}

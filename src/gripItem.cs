using UnityEngine;

[System.Serializable]
public class gripItem : MonoBehaviour {
//script for controlling the arm from the 1st perspective

    private GameObject player;
    private GameObject holdPoint;
    private GameObject robotArm;
    private bool holdingSomething;
    private Collider availableObject;
    private float dropTime;
    private float dropTimeout = 0.5F;
    private float pickUpTime;
    private float pickUpTimeout = 0.5F;
    private GameObject heldObject;
    public bool forceDrop;

public void Start () {
    player = GameObject.Find("/Player");
    holdPoint = GameObject.Find("/Player/robotArm/robotArmTarget/armPickUpArea");
     robotArm = GameObject.Find("/Player/robotArm");
 }


/// <summary>
/// Objects are offered only in arm mode, when nothing is held, and 0.5 s after a drop, so a drop
/// press does not grab again at once.
/// </summary>
public void OnTriggerStay(Collider other) {
//while object stays in trigger area store that object as available to pick up
    if (other.gameObject.tag =="Gripable" && !holdingSomething && robotArmControl.robotArmMode && Time.time > dropTime + dropTimeout)
    availableObject = other;
}

public void OnTriggerExit (Collider other) {
//when moving away clear out object just in case
 availableObject = null;
}

public void Update () {

 
 // Freezing the rigidbody before parenting keeps physics from fighting the per-frame snap to
 // holdPoint. This is also why floating on a glow rock is turned off.
 if (!holdingSomething && robotArmControl.robotArmMode && availableObject != null && Input.GetButtonDown("Interact")) {
   			holdingSomething = true;
   			heldObject = availableObject.gameObject;
   			if (heldObject.rigidbody) heldObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
   			if (availableObject.gameObject.GetComponent("glowRocks")) (availableObject.gameObject.GetComponent("glowRocks") as glowRocks).floating = false;
			parentObject (availableObject);
  			pickUpTime = Time.time; 
  			}
  			
  //the player has pressed interact while holding the object
    if (holdingSomething) {
      // The held object is moved to holdPoint every frame instead of being parented.
      heldObject.gameObject.transform.position = holdPoint.transform.position;
        // The 0.5 s pickUpTimeout stops the same interact press that grabbed the object from
        // dropping it at once.
        if (Time.time > pickUpTime + pickUpTimeout && (Input.GetButtonDown("Interact") || Input.GetButtonDown("Arm") || forceDrop)) {
            defaultLayer (heldObject);
            if (heldObject.gameObject.rigidbody && !forceDrop) {
             heldObject.rigidbody.constraints = RigidbodyConstraints.None;
             heldObject.rigidbody.AddForce (0, 10, 0);
            		 
            } else if (!heldObject.gameObject.rigidbody && !forceDrop) {
            heldObject.AddComponent(typeof(Rigidbody));
            heldObject.rigidbody.constraints = RigidbodyConstraints.None;
            heldObject.rigidbody.AddForce (0, 10, 0);
            }
            // A forced drop leaves the object frozen where it is, with no upward push. A glow rock
            // goes back to floating.
            if (forceDrop) { //this is for hitting the eject button - just drop whatever is there and maybe it will land back in the crater.
            if (heldObject.rigidbody) heldObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            availableObject = null;
            if (heldObject.gameObject.GetComponent("glowRocks")) (heldObject.gameObject.GetComponent("glowRocks") as glowRocks).floating = true;
            }
            

            dropTime = Time.time;
            forceDrop = false; //reset just in case
 			holdingSomething = false;
  
        }
    }
}

/// <summary>
/// Layer 15 is used while the object is carried, and defaultLayer sets layer 1 again on drop.
/// </summary>
public void parentObject (object availableObject) {
	 //make the object carried

     ((Component)availableObject).gameObject.layer = 15; //this would be set automatically if the mesh for the object was set as a model so could be removed in future, but it behaves much better for collisions and triggers this way
}

public void defaultLayer (object heldObject) {
	((GameObject)heldObject).layer = 1;
}



}

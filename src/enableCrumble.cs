using UnityEngine;

[System.Serializable]
public class enableCrumble : MonoBehaviour
 {




    private bool enableGravity;
    private bool disableGravity;
    
//this script needs to be attached to a trigger zone as an event to instantiate it
//make sure it's attached to something with a Gravity-enabled, trigger-enabled collider.
//it only does it all once

public void Start () {
	// The body sleeps until enableGravity is set; setting disableGravity removes the rigidbody for
	// good.
	rigidbody.Sleep();
}

public void Update () {

    if (enableGravity == true) {
		rigidbody.WakeUp();
		enableGravity = false;	
	}
	
	if (disableGravity == true) {
		Destroy (transform.rigidbody);
		disableGravity = false;
	}
}

public void OnTriggerEnter (Collider other) {
	if (other.gameObject.name == "Player") {
		enableGravity = true;
	}
}
}

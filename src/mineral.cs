using UnityEngine;

/// <summary>
/// Mineral pickup. It counts collected chunks in a static counter shared by every instance.
/// </summary>
public class mineral : MonoBehaviour
{
	public static int mineralsCollected = 0;
	public int mineralsTotal = 6;

	// Start is called just before any of the Update methods is called the first time. 	
	public void Start () {
		// The static value outlives scene loads, so each instance resets it at Start. This clears
		// any count from earlier play.
		mineralsCollected = 0;
	}

	// per chunk of minerals
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name== "Player"){
			//alert thing
			mineralsCollected++;	
			alertMsg.alertMessage = Language.Get("mineral", "alerts") + " (" + mineralsCollected + "/" + mineralsTotal + ")";
			alertMsg.showAlert = true;

			// Hides the parent's mesh and leaves the object in place.
			if (gameObject.transform.parent.gameObject.renderer) {
				gameObject.transform.parent.gameObject.renderer.enabled = false;
			}
			
			// Removing the component stops a second trigger from counting the same chunk twice.
			Destroy(this);
		}
	}
}

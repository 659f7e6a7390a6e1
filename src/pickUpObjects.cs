/*
 * Lets the player pick up a Gripable object with Interact while robot arm mode is off, carry it at
 * a hold point, and drop or throw it. Trigger stay offers a candidate only when nothing is held
 * and the drop cooldown has passed. Update then picks the candidate up, removes its rigidbody and
 * starts parentObject, which attaches the object after a delay and re-enables the controller. An
 * object is held for at least pickUpTimeout. After that, Interact, Arm, forceDrop or playerDead
 * releases it and gives back a rigidbody with a forward push.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class pickUpObjects : MonoBehaviour {
	GameObject player;
	GameObject holdPoint;
	GameObject robotArm;
	[HideInInspector]
	public bool holdingSomething;
	Collider availableObject;
	float dropTime;
	float dropTimeout;
	float pickUpTime;
	float pickUpTimeout;
	[HideInInspector]
	public GameObject heldObject;
	[HideInInspector]
	public bool forceDrop;
	public bool playerDead;

	public pickUpObjects () {
		dropTimeout = 2.0f;
		pickUpTimeout = 1.0f;
	}

	public void Start () {
		player = GameObject.Find("/Player");
		holdPoint = GameObject.Find("/Player/Armature_001/master/spine_base/holdPoint");
		robotArm = GameObject.Find("/Player/robotArm");
	}

	public virtual void OnTriggerStay(Collider other) {
		if (other.gameObject.tag == "Gripable") {
			if (!holdingSomething) {
				// robotArmMode is read by name at runtime from the robotArmControl component on
				// robotArm.
				if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(robotArm.GetComponent("robotArmControl"), "robotArmMode"))) {
					// With dropTimeout 2, an object dropped at time 10 is offered again only after
					// time 12.
					if (!(Time.time <= dropTime + dropTimeout)) {
						availableObject = other;
					}
				}
			}
		}
	}

	public virtual void OnTriggerExit(Collider other) {
		// Any exit clears the candidate, even when a different collider leaves.
		availableObject = null;
	}

	public void Update () {
		if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(robotArm.GetComponent("robotArmControl"), "robotArmMode"))) {
			if (!holdingSomething) {
				if (availableObject != null) {
					if (Input.GetButtonDown("Interact")) {
						holdingSomething = true;
						heldObject = availableObject.gameObject;
						// Removing the rigidbody keeps physics from moving the object while it is
						// parented to the hold point.
						if (availableObject.gameObject.rigidbody)
							UnityEngine.Object.Destroy(availableObject.gameObject.rigidbody);
						if (availableObject.gameObject.GetComponent("glowRocks")) {
							RuntimeServices.SetProperty(availableObject.gameObject.GetComponent("glowRocks"), "floating", false);
						}
						StartCoroutine(parentObject(availableObject));
						player.animation.Play("PickUpAndHold1");
						RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "holdObject", true);
						// The controller stays off during the grab, and parentObject turns it back
						// on about 1.4 seconds later (0.6 + 0.8).
						RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "enabled", false);
						GameObject.Find("Footsteps").audio.Stop();
						GameObject.Find("FootstepsWalk").audio.Stop();
						pickUpTime = Time.time;
					}
				}
			}
		}
		if (holdingSomething) {
			// The timeout keeps the press that picked the object up, and any press within the next
			// second, from dropping it.
			if (!(Time.time <= pickUpTime + pickUpTimeout)) {
				if (playerDead == true) {
					forceDrop = true;
				}
				if (Input.GetButtonDown("Interact") || Input.GetButtonDown("Arm") || forceDrop) {
					heldObject.transform.parent=null;
					// This undoes the layer 15 assigned in parentObject.
					heldObject.layer = 1;
					// The throw runs only when a rigidbody has to be added, which is the usual
					// case because pick-up removed it.
					if (!heldObject.gameObject.rigidbody) {
						heldObject.AddComponent(typeof(Rigidbody));
						heldObject.rigidbody.mass = 1;
						heldObject.transform.rotation = player.transform.rotation;
						StartCoroutine(throwAfterDelay());
					}
					RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "holdObject", false);
					dropTime = Time.time;
					availableObject = null;
					holdingSomething = false;
					forceDrop = false;
					playerDead = false;
				}
			}
		}
	}

	/// <summary>
	/// Takes an object and casts it back to a Collider. After 0.6 seconds the object is parented
	/// and snapped to the hold point.
	/// </summary>
	public IEnumerator parentObject (object AvailableObject) {
		Collider pickedObject = AvailableObject as Collider;
		yield return new WaitForSeconds(0.6f);
		pickedObject.gameObject.layer=15;
		pickedObject.gameObject.transform.parent=holdPoint.transform;
		pickedObject.gameObject.transform.position = holdPoint.transform.position;
		yield return new WaitForSeconds(0.8f);
		RuntimeServices.SetProperty(player.GetComponent("LPThirdPersonController"), "enabled", true);
	}

	public IEnumerator throwAfterDelay () {
		yield return new WaitForSeconds(0.2f);
		// The two pushes add up to a force of 170 along the object's forward, which was just set
		// to the player's facing.
		heldObject.rigidbody.AddForce((heldObject.transform.TransformDirection(Vector3.forward) * 120));
		heldObject.rigidbody.AddForce((heldObject.transform.TransformDirection(Vector3.forward) * 50));
	}
}

/*
 * Forces the player to drop a held object on entering this trigger. It sets
 * pickUpObjects.forceDrop, which that component's Update acts on once its pick-up timeout has
 * passed, and it also untags the held object.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class forceDropObject : MonoBehaviour {
	GameObject playerPickUpArea;

	public void Start () {
		playerPickUpArea = GameObject.Find("/Player/pickUpArea");
	}

	public void Update () {
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Player") {
			if ((playerPickUpArea.GetComponent("pickUpObjects") as pickUpObjects).holdingSomething) {
				(playerPickUpArea.GetComponent("pickUpObjects") as pickUpObjects).forceDrop = true;
				(playerPickUpArea.GetComponent("pickUpObjects") as pickUpObjects).heldObject.gameObject.tag = "Untagged";
			}
		}
	}
}

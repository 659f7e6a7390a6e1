/*
 * Lets the player push a nearby Pushable or floatingRing rigidbody by pressing Interact. The push
 * sets the body's velocity to the controller's move direction times pushPower. Trigger stay
 * records the body and exit clears it. Entering a pushableZone plays its hint particles, at most
 * once every ten seconds.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class makeCharPushStuff : MonoBehaviour {
	public float pushPower;
	Rigidbody body;
	GameObject player;
	float lastGuiHint;

	public makeCharPushStuff () {
		pushPower = 2.0f;
	}

	public void Start () {
		player = GameObject.Find("/Player");
	}

	public void Update () {
		if (body != null) {
			if (Input.GetButtonDown("Interact")) {
				Vector3 direction = (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection;
				// The velocity is replaced, not added to: a direction of length 1 with pushPower 2
				// gives a speed of 2.
				body.velocity = direction * pushPower;
			}
		}
	}

	public virtual void OnTriggerStay(Collider other) {
		if (other.gameObject.tag == "Pushable" || other.gameObject.tag == "floatingRing") {
			body = other.collider.attachedRigidbody;
		}
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "pushableZone") {
			// lastGuiHint starts at 0, so no hint plays until game time passes 10 seconds.
			if (!(Time.time <= lastGuiHint + 10)) {
				(other.transform.Find("pushableIcon").GetComponent("ParticleSystem") as ParticleSystem).Play();
				lastGuiHint = Time.time;
			}
		}
	}

	public virtual void OnTriggerExit(Collider other) {
		if (body != null) {
			if (other.gameObject.name == body.gameObject.name && body.transform.Find("pushableIcon")) {
				(body.transform.Find("pushableIcon").GetComponent("ParticleSystem") as ParticleSystem).Stop();
			}
		}
		// This is cleared on any exit, including colliders that are not the body.
		body = null;
	}
}

/*
 * When the character controller hits a non-kinematic rigidbody on layer 22, sets that body's
 * velocity to the controller's horizontal move direction times 15 and turns it to face the way it
 * moves.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class repelBeetles : MonoBehaviour {
	float pushPower;

	public repelBeetles () {
		pushPower = 15.0f;
	}

	public virtual void OnControllerColliderHit(ControllerColliderHit hit) {
		if (hit.gameObject.layer != 22) {
		}
		else {
			Rigidbody body = hit.collider.attachedRigidbody;
			if (body == null || body.isKinematic) {	
			}
			else {
				// Dropping y keeps the push level.
				Vector3 moveDir = new Vector3(hit.moveDirection.x, 0f, hit.moveDirection.z);
				body.velocity = moveDir * pushPower;
				hit.transform.LookAt((hit.transform.position) + body.velocity);
			}
		}
	}
}

/*
 * Teleports the player to newPlayerLocation, hidden behind fades, when the object named Player
 * enters this trigger. The coroutine fades to black over one second, then moves, freezes and idles
 * the player. It waits, fades back in, unfreezes the player facing forward, and finally destroys
 * this component.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class movePlayerPosition : MonoBehaviour {
	GameObject player;
	GameObject camera1;
	public Transform newPlayerLocation;

	public void Start () {
		player = GameObject.Find("/Player");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
	}

	public void Update () {
	}

	public IEnumerator movePlayer () {
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1.0f, 0);
		yield return new WaitForSeconds(1.0f);
		// With no target set, the player stays where it is, but the fade and freeze still run.
		if (newPlayerLocation) {
			player.transform.position = newPlayerLocation.position;
			player.transform.rotation = newPlayerLocation.rotation;
		}
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit=false;
		yield return new WaitForSeconds(2);
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2.0f, 0);
		yield return new WaitForSeconds(2.0f);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.5f, 0);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		// Only this component is removed, not its GameObject, once the sequence of about five
		// seconds ends.
		UnityEngine.Object.Destroy(this);
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Player") {
			StartCoroutine(movePlayer());
		}
	}
}

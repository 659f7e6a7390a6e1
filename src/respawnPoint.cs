/*
 * Tracks the active respawn point in a shared static. Start sets it to initialRespawn, and when
 * Player enters another point, that point becomes current after 0.3 seconds if the player is still
 * alive.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class respawnPoint : MonoBehaviour {
	public respawnPoint initialRespawn;
	GameObject player;
	[System.NonSerialized]
	static public respawnPoint currentRespawn;

	public void Start () {
		// Every instance runs this, and each one assigns its own initialRespawn.
		currentRespawn = initialRespawn;
		player = GameObject.Find("/Player");
	}

	public IEnumerator OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player") {
			if (currentRespawn != this) {
				yield return new WaitForSeconds(0.3f);
				if (!(player.GetComponent("characterDamage") as characterDamage).isDead) {
					currentRespawn = this;
				}
			}
		}
	}

	public IEnumerator getInitial () {
		yield return new WaitForSeconds(1);
	}
}

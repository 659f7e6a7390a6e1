/*
 * When the object named Player enters this trigger, it shakes the camera for 3 seconds, plays the
 * attached sound and dust particles, and lets every child of crumbleGroup fall under physics.
 */
using UnityEngine;

[System.Serializable]
public class cutsceneAbyssCrumble : MonoBehaviour
{
	public Transform crumbleGroup;
	public GameObject dustParticles;
	
	public virtual void  Start()
	{
	}
	
	public virtual void  Update()
	{
	}
	
	public virtual void  OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player") {
			// Disabling the collider makes the crumble happen only once.
			gameObject.collider.enabled = false;
			CrumbleRocks();
		}
	}
	
	
	public virtual void  CrumbleRocks()
	{
		cameraShake.shakeDuration = 3;
		cameraShake.doShake = true;
		audio.Play();
		
		dustParticles.GetComponent<ParticleSystem>().Play();
		
		for (int i = 0; i < crumbleGroup.transform.childCount; i++) {
			Transform child = crumbleGroup.transform.GetChild(i);
			// Each child needs a Rigidbody; turning off kinematic mode hands it to the physics
			// engine.
			child.gameObject.rigidbody.useGravity = true;
			child.gameObject.rigidbody.isKinematic = false;
		}
	}
}

/*
 * A one-shot trigger that, when the player enters, plays its sound, shakes the camera for 1 second
 * and calls FloatAway2 on every island tagged puzzleObj1 that was found at Start.
 */
using UnityEngine;

[System.Serializable]
public class cutsceneFloatingIslands2 : MonoBehaviour
{
	private GameObject[] islands;
	
	public virtual void  Start()
	{
		islands = GameObject.FindGameObjectsWithTag("puzzleObj1");
	}
	
	public virtual void  Update()
	{
	}
	
	public virtual void  OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player") {
			RepositionIslands();
		}
	}
	
	
	public virtual void  RepositionIslands()
	{
		// Destroying the collider keeps this trigger from firing again.
		Destroy(collider);
		audio.Play();
		cameraShake.shakeDuration = 1;
		cameraShake.doShake = true;
		
		foreach (GameObject island in islands) {
			(island.GetComponent("islandMovement") as islandMovement).FloatAway2();
		}
	}
}

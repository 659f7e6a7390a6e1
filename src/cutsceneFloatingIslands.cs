/*
 * When the player enters the trigger, it removes the trigger, plays its sound, removes the bird
 * sounds, starts the dust emitters and shakes the camera briefly. One second later it shakes
 * again, starts the music, sends every island tagged puzzleObj1 away through
 * islandMovement.FloatAway and removes the falling leaves.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneFloatingIslands : MonoBehaviour
{
	private GameObject[] islands;
	public Transform islandDust;
	public GameObject musicClip;
	public GameObject birdSounds;
	public Transform fallingLeaves;
	
	public virtual void  Start()
	{
		// Collected once at Start, so objects tagged later are left out; each one needs an
		// islandMovement component.
		islands = GameObject.FindGameObjectsWithTag("puzzleObj1");
		
	}
	
	public virtual void  Update()
	{
	}
	
	public virtual void  OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player") {
			StartCoroutine(BreakUpIslands());
		}
	}
	
	public virtual IEnumerator  BreakUpIslands()
	{
		// Destroying the collider first makes the sequence run only once.
		Destroy(collider);
		audio.Play();
		
		Destroy(birdSounds);
		
		cameraShake.shakeDuration = 0.75f;
		cameraShake.doShake = true;
		Component[] particleEmitters = null;
		particleEmitters = islandDust.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		foreach (Component particleEmitter in particleEmitters)
			particleEmitter.gameObject.particleEmitter.emit = true;
		
		yield return new WaitForSeconds(1);
		
		cameraShake.shakeDuration = 1.5f;
		cameraShake.doShake = true;
		
		(musicClip.GetComponent("playMusic") as playMusic).playFromRemote = true;
		
		foreach (GameObject island in islands) {
			(island.GetComponent("islandMovement") as islandMovement).FloatAway();
		}
		
		Destroy(fallingLeaves.gameObject);
	}
}

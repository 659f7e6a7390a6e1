using UnityEngine;
using System.Collections;

[System.Serializable]
public class glowRocks : MonoBehaviour
 {
// reset the object if it's no longer in the ground (this lets you frisbee it if desired)
// if the ground the object was sitting on breaks then the object falls to the new laws of physics and it's gravity
// I would disable physics completely, but then you couldn't frisbbe it
// So, eigther way I'll hit it with a constraint to prevent off-planing.

	private GameObject player;
	public bool floating;
	private bool goingUp = true;
    private float verticalFloat = 0;
    public float staggerStart;
    private Vector3 origPosition;
    private float lastUsed;


	public void Start () {
    	player = GameObject.Find("/Player");
    	StartCoroutine(FloatVertical ());
    	origPosition = transform.position;
    }
    
	/// <summary>
	/// Each frame moves a step of at most 0.003, and the step changes by 0.0001 per frame, so the
	/// rock bobs without drifting.
	/// </summary>
	public void Update () {
	
		if (floating && Time.time > staggerStart) {
				transform.Rotate (0, Time.deltaTime * 12, 0);
				if (goingUp) 
				{
  						if (verticalFloat < 0.003f) verticalFloat += 0.0001f; else goingUp = false;
				}
				else 	{
  						if (verticalFloat > -0.003f ) verticalFloat -= 0.0001f; else goingUp = true;
				}
				Vector3 position = transform.position;
				position.y += verticalFloat;
				transform.position = position;
		}
		
		// If the rock stays more than 20 units away and below home for over 45 s, it is sent back.
		if (gameObject.tag != "Untagged" && transform.parent == null) {
			//this object is not being held or otherwise attached to the player's arm
			if (Vector3.Distance(transform.position, origPosition) > 20 && transform.position.y < origPosition.y) {
			lastUsed +=Time.deltaTime;
				if (lastUsed > 45) StartCoroutine(Relocate());
			}
			else lastUsed = 0;
		}
		
	}
	/// <summary>
	/// Freezing the body before the teleport stops physics from throwing the rock off its spot;
	/// floating restarts the bobbing.
	/// </summary>
	public IEnumerator Relocate () {
			//this object has been frisbeed or dropped too far away

			
			if (!gameObject.rigidbody) gameObject.AddComponent(typeof(Rigidbody));
			gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			yield return null;
			transform.position = origPosition; //reset onto the ground
			floating = true; //do the stagger reset thing for immersion
	}
	
	/// <summary>
	/// The random 0–2 s delay staggers the start so rocks do not bob in sync.
	/// </summary>
	public IEnumerator FloatVertical () {
	yield return new WaitForSeconds(Random.Range(0f, 2f));
    floating = true;
    }
}

/*
 * Runs a one-shot rockslide when an object named Player enters this trigger. Start hides the
 * barrier wall and records the small rock's starting pose. OnTriggerEnter starts doRockslide once
 * and clears event1Enabled so later entries are ignored. doRockslide plays the sound and raises
 * the barrier, then over about three seconds drops the small rock under physics, plays the boulder
 * animation and fires the three dust effects in turn. reactivate puts the rock back at its
 * recorded pose and re-arms the trigger.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cliffRockslide : MonoBehaviour
{
	public Transform rockSlideBoulder;
	public Transform rockSlideSmallRock;
	public Transform rockSlideDust1;
	public Transform rockSlideDust2;
	public Transform rockSlideDust3;
	public Transform barrierWall;
	
	Vector3 origPosition;
	Quaternion origRotation;
	
	[HideInInspector()]
	public bool event1Enabled = true;
	
	public virtual void Start ()
	{
		if (barrierWall)
		{
			barrierWall.gameObject.active = false;
		}
		if (rockSlideSmallRock)
		{
			// The pose is saved here so reactivate can restore the rock after physics has moved
			// it.
			origPosition = rockSlideSmallRock.transform.position;
			origRotation = rockSlideSmallRock.transform.rotation;
		}
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void OnTriggerEnter ( Collider other  )
	{
		// The match is on the GameObject name, so only an object named exactly Player starts the
		// slide.
		if (other.gameObject.name == "Player" && event1Enabled)
		{
			StartCoroutine(doRockslide());
			event1Enabled = false;
		}
	}
	
	public virtual IEnumerator doRockslide ()
	{
		audio.Play();
		if (barrierWall)
		{
			barrierWall.gameObject.active = true;
		}
		yield return new WaitForSeconds (2.25f);
		rockSlideDust1.particleSystem.Play();
		// The rock has no Rigidbody until this point, so it stays fixed until the slide begins.
		// Adding one hands it to physics with light drag.
		rockSlideSmallRock.gameObject.AddComponent(typeof(Rigidbody));
		rockSlideSmallRock.gameObject.rigidbody.drag = 0.3f;
		yield return new WaitForSeconds (0.05f);
		// A force of -600 on y pushes the rock downward on top of gravity. It is applied one short
		// wait after the Rigidbody is added.
		rockSlideSmallRock.gameObject.rigidbody.AddForce(0, -600, 0);
		yield return new WaitForSeconds (0.05f);
		if (rockSlideBoulder)
		{
			rockSlideBoulder.animation.Play("boulderDrop1");
		}
		yield return new WaitForSeconds (0.7f);
		rockSlideDust2.particleSystem.Play();
		yield return new WaitForSeconds (0.2f);
		rockSlideDust3.particleSystem.Play();
		
		// Eight seconds after the last dust effect, the Rigidbody is removed only if the rock is
		// still moving faster than 1 unit per second. A rock at rest keeps its Rigidbody.
		yield return new WaitForSeconds (8);
		if (rockSlideSmallRock.gameObject.rigidbody)
		{
			if (rockSlideSmallRock.gameObject.rigidbody.velocity.magnitude > 1)
			{
				Destroy(rockSlideSmallRock.gameObject.rigidbody);
			}
		}
	}
	
	public virtual void reactivate ()
	{
		Destroy(rockSlideSmallRock.gameObject.rigidbody);
		// The position and rotation come from Start. Without restoring them, a second slide would
		// begin from wherever the rock landed.
		rockSlideSmallRock.transform.position = origPosition;
		rockSlideSmallRock.transform.rotation = origRotation;
		event1Enabled = true;
	}
}

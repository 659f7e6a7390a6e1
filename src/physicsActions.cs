/*
 * doTumble lets a rock fall under physics with dust and sound. After slowDownTime seconds, Update
 * raises the drag at an increasing rate until the rock settles. Past drag 1 the dust and sound
 * stop; past drag 2 the rigidbody is replaced by a mesh collider and the rockDeath child is
 * deactivated. The resetPosition coroutine waits 5 s, then restores the original pose and tumble
 * state.
 */
using UnityEngine;
using System.Collections;

public class physicsActions : MonoBehaviour
{
	public float slowDownTime;
	public float stopTime;
	float startTime;
	bool tumbling;
	int stage;
	float dragSpeed = 0.1f;
	Vector3 origPosition;
	Quaternion origRotation;

	public void  Start()
	{
		origPosition = transform.position;
		origRotation = transform.rotation;
	}
    
	public void  Update()
	{
		// A slowDownTime of 0 disables settling entirely.
		if (tumbling && slowDownTime > 0 && Time.time > (startTime + slowDownTime))
		{
			transform.gameObject.rigidbody.drag += dragSpeed * Time.deltaTime;
			// The drag's growth rate itself grows, so drag ≈ 0.2 + 0.1t + 0.05t². That reaches 1
			// after about 3.1 s and 2 after about 5.1 s of slowing.
			dragSpeed += 0.1f * Time.deltaTime;
			// stage makes the dust and sound stop only once.
			if (transform.gameObject.rigidbody.drag > 1 && stage == 0)
			{
				transform.Find("rockDust").particleSystem.Stop();
				audio.Stop();
				stage = 1;
			}
			if (transform.gameObject.rigidbody.drag > 2)
			{
                Transform deathCollider = transform.Find("deathCollider");
                (deathCollider.gameObject.GetComponent("rockDeath") as rockDeath).isActive = false;
				Destroy(transform.gameObject.rigidbody);
				transform.gameObject.AddComponent(typeof(MeshCollider));
				tumbling = false;
			}
		}
	}
	
	public virtual void  doTumble() 
	{
		transform.gameObject.AddComponent(typeof(Rigidbody));
		transform.gameObject.rigidbody.mass = 10;
        transform.gameObject.rigidbody.drag = 0.2f;
        transform.Find("rockDust").particleSystem.Play();
        audio.Play();
		startTime = Time.time;
		tumbling = true;
	}

	public virtual IEnumerator resetPosition() 
	{
		transform.Find("rockDust").particleSystem.Stop();
		yield return new WaitForSeconds(5); 
		// Resetting stage and dragSpeed makes the next doTumble repeat the same slowdown curve.
		startTime = 0;
		tumbling = false;
		stage = 0;
		dragSpeed = 0.1f;
		if (transform.gameObject.rigidbody)
        	Destroy(transform.gameObject.rigidbody);
		Destroy(transform.gameObject.collider);
        audio.Stop();
		transform.position = origPosition;
		transform.rotation = origRotation;
        Transform deathCollider = transform.Find("deathCollider");
        (deathCollider.gameObject.GetComponent("rockDeath") as rockDeath).isActive = true;
	}
}

/*
 * When the object named "Player" first enters this trigger, plays this object's audio and after 4
 * s gives each object tagged blastGroup1, 0.1 s apart, a Rigidbody of mass 5 with force and
 * torque. Five seconds after the last, those Rigidbodies are removed and the component destroys
 * itself.
 */
using System;
public class ringBlast : UnityEngine.MonoBehaviour
{
	public bool eventActive;
	public virtual void Start()
	{
	}
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.name == "Player" && !eventActive)
		{
			eventActive = true;
			StartCoroutine(blastWall());
		}
	}
	public virtual System.Collections.IEnumerator blastWall()
	{
		audio.Play();
		yield return new UnityEngine.WaitForSeconds(4.0f);
		UnityEngine.GameObject[] blastObjects = UnityEngine.GameObject.FindGameObjectsWithTag("blastGroup1");
		for (int i = 0; i < blastObjects.Length; ++i)
		{
			blastObjects[i].AddComponent(typeof(UnityEngine.Rigidbody));
			blastObjects[i].rigidbody.mass = 5;
			blastObjects[i].rigidbody.AddForce(0, 0, -4500);
			blastObjects[i].rigidbody.AddTorque(1000, 500, -1000);
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}
		yield return new UnityEngine.WaitForSeconds(5.0f);
		for (int j = 0; j < blastObjects.Length; ++j)
		{
			// Removing the Rigidbody ends physics for each piece where it came to rest.
			UnityEngine.Object.Destroy(blastObjects[j].GetComponent(typeof(UnityEngine.Rigidbody)));
		}
		UnityEngine.Object.Destroy(this);
	}
}

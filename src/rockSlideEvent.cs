/*
 * When the object named "Player" first enters this trigger, knocks two rocks loose a quarter
 * second apart by giving each a Rigidbody with force and torque, and runs two dust emitters for 2
 * s. A second later each rock's collider is swapped for a BoxCollider, deathTrigger is destroyed,
 * the spawnpoint and jpFuel colliders are enabled, and the component destroys itself.
 */
using System;
public class rockSlideEvent : UnityEngine.MonoBehaviour
{
	public bool eventActive;
	public UnityEngine.GameObject quakeRock;
	public UnityEngine.GameObject quakeRock2;
	public UnityEngine.GameObject deathTrigger;
	public UnityEngine.GameObject rockSlideDust1;
	public UnityEngine.GameObject rockSlideDust2;
	public UnityEngine.GameObject jpFuel;
	public UnityEngine.GameObject spawnpoint;
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.name == "Player" && !eventActive)
		{
			// Set before the coroutine starts so repeated entries are ignored.
			eventActive = true;
			StartCoroutine(rockSlide());
		}
	}
	public virtual System.Collections.IEnumerator rockSlide()
	{
		quakeRock.AddComponent(typeof(UnityEngine.Rigidbody));
		quakeRock.rigidbody.mass = 10;
		quakeRock.rigidbody.AddForce(2000, 1000, 2000);
		quakeRock.rigidbody.AddTorque(1000, 500, -1000);
		rockSlideDust2.particleEmitter.emit = true;
		yield return new UnityEngine.WaitForSeconds(0.25f);
		quakeRock2.AddComponent(typeof(UnityEngine.Rigidbody));
		quakeRock2.rigidbody.mass = 10;
		quakeRock2.rigidbody.AddForce(3000, 1000, 3000);
		quakeRock2.rigidbody.AddTorque(1000, 500, -1000);
		rockSlideDust1.particleEmitter.emit = true;
		yield return new UnityEngine.WaitForSeconds(2.0f);
		rockSlideDust1.particleEmitter.emit = false;
		rockSlideDust2.particleEmitter.emit = false;
		yield return new UnityEngine.WaitForSeconds(1.0f);
		// Destroy takes effect at the end of the frame, so each rock briefly has both its old
		// collider and the new BoxCollider.
		UnityEngine.Object.Destroy(quakeRock.gameObject.collider);
		quakeRock.gameObject.AddComponent(typeof(UnityEngine.BoxCollider));
		UnityEngine.Object.Destroy(quakeRock2.gameObject.collider);
		quakeRock2.gameObject.AddComponent(typeof(UnityEngine.BoxCollider));
		UnityEngine.Object.Destroy(deathTrigger);
		spawnpoint.collider.enabled = true;
		jpFuel.collider.enabled = true;
		UnityEngine.Object.Destroy(this);
	}
}

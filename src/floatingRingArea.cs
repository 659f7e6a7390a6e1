/*
 * Counts floatingRing-tagged objects inside this trigger and, when exactly eight are in, runs a
 * one-time blast sequence. The trigger callbacks keep ringTotal, and each entry starts a green
 * light pulse that Update drives. Update launches blastWall once, which raises the camera effects,
 * knocks the blastGroup1 objects loose, fires the ring particles and removes this component. Six
 * seconds after the start, Update eases the effects back down.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class floatingRingArea : MonoBehaviour
{
	private GameObject camera1;
	private GameObject greenLight;
	private GameObject glowLight1;
	private GameObject glowLight2;
	private GameObject ringBurst;
	private GameObject ringPower;
	private int ringTotal;
	private bool fadeIn;
	private bool fadeOut;
	private float event1Timeout = 6f;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	private bool sunShaftsActive = true;

	public virtual void  Start ()
	{
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		greenLight = GameObject.Find("/floatingRing/greenLight");
		glowLight1 = GameObject.Find("/floatingRing/GlowLight1");
		glowLight2 = GameObject.Find("/floatingRing/GlowLight2");
		ringBurst = GameObject.Find("/floatingRing/ringBurstParticles");
		ringPower = GameObject.Find("/floatingRing/ringPowerParticles");
	}

	public virtual void  Update ()
	{
		// Exact match: a ninth ring makes the count 9, and the check waits for one to leave.
		// event1Enabled clears after the fade-down, so the blast runs once.
		if (ringTotal == 8 && !event1Active && event1Enabled)
		{
			event1Active = true;
			event1Time = Time.time;
			StartCoroutine(blastWall());
		}
		// Intensity climbs 2 per second until it reaches 2, then fadeOut lowers it to 0, so a
		// pulse from 0 lasts about one second each way.
		if (fadeIn && greenLight.light.intensity < 2f)
		{
			greenLight.light.intensity += Time.deltaTime * 2f;
		}
		else if (fadeIn && greenLight.light.intensity >= 2f)
		{
			fadeIn = false;
			fadeOut = true;
		}
		if (fadeOut && greenLight.light.intensity > 0)
		{
			greenLight.light.intensity -= Time.deltaTime * 2f;
		}
		else if (fadeOut && greenLight.light.intensity <= 0)
		{
			fadeOut = false;
		}
		if (event1Active && Time.time > event1Time + event1Timeout)
		{
			glowLight2.GetComponent<flickerLight>().enabled = false;
			// The flag is cleared, then set again while any value is still above its target, each
			// dropping 1 per second; bloom from 5 to 1.5 takes 3.5 s.
			if (sunShaftsActive)
			{
				sunShaftsActive = false;
				if (camera1.GetComponent<SunShafts>().sunShaftIntensity > 0)
				{
					camera1.GetComponent<SunShafts>().sunShaftIntensity -= Time.deltaTime;
					sunShaftsActive = true;
				}
				if (camera1.GetComponent<BloomAndLensFlares>().bloomIntensity > 1.5f)
				{
					camera1.GetComponent<BloomAndLensFlares>().bloomIntensity -= Time.deltaTime;
					sunShaftsActive = true;
				}
				if (glowLight1.light.intensity > 0)
				{
					glowLight1.light.intensity -= Time.deltaTime;
					sunShaftsActive = true;
				}
				if (glowLight2.light.intensity > 0)
				{
					glowLight2.light.intensity -= Time.deltaTime;
					sunShaftsActive = true;
				}
			}
			else
			{
				// Runs on the first frame with nothing left to lower: snaps each value to its
				// exact target, since the ramps overshoot, and ends the event.
				camera1.GetComponent<SunShafts>().sunShaftIntensity = 0;
				camera1.GetComponent<BloomAndLensFlares>().bloomIntensity = 1.5f;
				glowLight1.light.intensity = 0;
				glowLight2.light.intensity = 0;
				event1Active = false;
				event1Enabled = false;
			}
		}
	}

	public virtual void  OnTriggerEnter ( Collider other   )
	{
		if (other.gameObject.tag == "floatingRing")
		{
			ringTotal++;
			other.gameObject.audio.Play();
			fadeIn = true;
			Destroy(other.gameObject.rigidbody);
		}
	}

	public virtual void  OnTriggerExit ( Collider other   )
	{
		if (other.gameObject.tag == "floatingRing")
		{
			ringTotal--;
		}
	}

	public virtual IEnumerator  blastWall ()
	{
		audio.Play();
		camera1.GetComponent<SunShafts>().enabled = true;
		camera1.GetComponent<BloomAndLensFlares>().bloomIntensity = 5f;
		glowLight1.GetComponent<Light>().intensity = 0.3f;
		glowLight2.GetComponent<flickerLight>().lightActive = true;
		yield return new WaitForSeconds(4.25f);
		FadeInOrOut.FadeAndLoadLevel(true , new Color(1, 1, 1, 0.8f) , 0.35f , 0f);
		// With no pulse running, Update leaves the green light held at 2.
		greenLight.light.intensity = 2;
		GameObject[] blastObjects = GameObject.FindGameObjectsWithTag("blastGroup1");
		foreach (GameObject x in blastObjects)
		{
			x.AddComponent(typeof( Rigidbody ));
			x.rigidbody.mass = 5;
			x.rigidbody.AddForce(0, 0, -4500);
			x.rigidbody.AddTorque(1000, 500, -1000);
			// Objects launch 0.1 s apart, so n tagged objects delay the particles by n times 0.1
			// s.
			yield return new WaitForSeconds(0.1f);
		}
		ringBurst.particleEmitter.emit = true;
		ringPower.particleEmitter.emit = true;
		yield return new WaitForSeconds(5f);
		foreach (GameObject x in blastObjects)
		{
			Destroy((Rigidbody)x.GetComponent( typeof( Rigidbody )));
		}
		Destroy(this);
	}
}

/*
 * Counts eight rings, pulses the green light and runs the one-time blast as in floatingRingArea,
 * but for the floatingRing2 objects, and also controls the stones under this object's parent.
 * Start turns off the parent's child particle emitters, lists each child rigidbody's transform in
 * ringStones and starts DeactivateRingPieces. That coroutine records the stones' starting
 * positions in the same order and, three seconds later, removes their rigidbodies.
 * ActivateRingPieces sets powerUpRing for three seconds so Update draws each stone back to its
 * recorded position, then gives the stones floating rigidbodies.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class floatingRingAreaInferno : MonoBehaviour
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
	private Component[] tileParticles;
	private Component[] ringPieces;
	[HideInInspector]
	public bool powerUpRing;
	/// <summary>
	/// ringStones and ringLocations are parallel: entry i of each comes from the same ringPieces
	/// element, which Update relies on when pairing them.
	/// </summary>
	private UnityScript.Lang.Array ringStones = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array ringLocations = new UnityScript.Lang.Array();

	public virtual void  Start ()
	{
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		greenLight = GameObject.Find("/floatingRing2/greenLight");
		glowLight1 = GameObject.Find("/floatingRing2/GlowLight1");
		glowLight2 = GameObject.Find("/floatingRing2/GlowLight2");
		ringBurst = GameObject.Find("/floatingRing2/ringBurstParticles");
		ringPower = GameObject.Find("/floatingRing2/ringPowerParticles");
		// Covers every ParticleEmitter below the parent, not just this object's own.
		tileParticles = transform.parent.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		foreach (Component x in tileParticles)
		{
			x.gameObject.particleEmitter.emit = false;
		}
		ringPieces = transform.parent.gameObject.GetComponentsInChildren(typeof(Rigidbody));
		foreach (Component x in ringPieces)
		{
			ringStones.Push(x.gameObject.transform);
		}
		StartCoroutine(DeactivateRingPieces());
	}

	public virtual void  Update ()
	{
		if (powerUpRing)
		{
			int i = 0;
			// Each frame moves a stone by the fraction Time.deltaTime of its remaining gap, so at
			// 60 frames per second it covers about 1/60 of the gap per frame and slows as it
			// nears.
			foreach (Transform x in ringStones)
			{
				x.position = Vector3.Lerp(x.gameObject.transform.position, (Vector3)ringLocations[i], Time.deltaTime);
				i++;
			}
		}
		// Exactly eight inside starts the blast; event1Enabled is cleared once the fade-down ends,
		// so it does not repeat.
		if (ringTotal == 8 && !event1Active && event1Enabled)
		{
			event1Active = true;
			event1Time = Time.time;
			StartCoroutine(blastWall());
		}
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
			// Each ramp drops 1 per second and keeps the flag set while any value is still above
			// its target; bloom from 5 to 1.5 takes 3.5 s.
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
				// Snaps values to their exact targets, because the ramps can pass them by up to
				// one frame's step.
				camera1.GetComponent<SunShafts>().sunShaftIntensity = 0;
				camera1.GetComponent<BloomAndLensFlares>().bloomIntensity = 1.5f;
				glowLight1.light.intensity = 0;
				glowLight2.light.intensity = 0;
				event1Active = false;
				event1Enabled = false;
			}
		}
	}

	/// <summary>
	/// Entering stones are counted as in floatingRingArea, so the eighth starts the blast. Removing
	/// the rigidbody pins the stone where it entered; a trigger exit can still reduce the count.
	/// </summary>
	public virtual void  OnTriggerEnter ( Collider other  ) 
	{
		if (other.gameObject.tag == "floatingRing")
		{
			ringTotal++;
			other.gameObject.audio.Play();
			fadeIn = true;
			Destroy(other.gameObject.rigidbody);
		}
	}

	public virtual void  OnTriggerExit ( Collider other  ) 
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
		greenLight.light.intensity = 2;
		GameObject[] blastObjects = GameObject.FindGameObjectsWithTag("blastGroup1");
		foreach (GameObject x in blastObjects)
		{
			x.AddComponent(typeof( Rigidbody ));
			x.rigidbody.mass = 5;
			x.rigidbody.AddForce(0, 0, -4500);
			x.rigidbody.AddTorque(1000, 500, -1000);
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

	public virtual IEnumerator  DeactivateRingPieces () 
	{
		int i = 0;
		foreach (Component x in ringPieces)
		{
			// Runs synchronously inside StartCoroutine from Start, so these are the stones'
			// positions at Start, before any physics step.
			ringLocations.Push(x.gameObject.transform.position);
			i++;
		}
		// Stones keep physics for three seconds and are then pinned where they came to rest.
		yield return new WaitForSeconds(3f);
		foreach (Component x in ringPieces)
		{
			Destroy(x.gameObject.rigidbody);
		}
	}

	public virtual IEnumerator  ActivateRingPieces ()
	{
		yield return new WaitForSeconds(1f);
		// During these three seconds Update pulls the stones toward their Start positions; the
		// lerp only approaches them, so they may not fully arrive.
		powerUpRing = true;
		yield return new WaitForSeconds(3f);
		powerUpRing = false;
		foreach (Transform child in ringStones)
		{
			// New rigidbodies ignore gravity, damp with drag 1, and are frozen in height and
			// rotation, so stones can only move in x and z.
			child.gameObject.AddComponent(typeof( Rigidbody ));
			child.gameObject.rigidbody.useGravity = false;
			child.gameObject.rigidbody.drag = 1;
			child.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
	}
}

/*
 * Dims two scene lights while the object named Player is inside this trigger, and brings them back
 * after it leaves. Start caches each light's starting intensity. The trigger callbacks flip two
 * flags that exclude each other, and Update moves each intensity by 0.1 per second toward half of
 * its cached value or back to the full value.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class AdjustLighting : MonoBehaviour {
	GameObject sun1;
	GameObject sun2;
	bool dimLights;
	bool restoreLights;
	float origSun1Int;
	float origSun2Int;

	public void Start () {
		sun1 = GameObject.Find("/SunPrimaryDay");
		sun2 = GameObject.Find("/SunSecondaryDay");
		// These values are read once, so both objects must exist with a Light when the scene
		// starts, or this line throws.
		origSun1Int = (sun1.GetComponent(typeof(Light)) as Light).intensity;
		origSun2Int = (sun2.GetComponent(typeof(Light)) as Light).intensity;	
	}

	public void Update () {
		if (dimLights) {
			// Dimming stops at or below half. From 1.0 it takes about 5 seconds to reach 0.5, and
			// the last frame can go a little under.
			if (!((sun1.GetComponent(typeof(Light)) as Light).intensity <= origSun1Int/2)) {
				(sun1.GetComponent(typeof(Light)) as Light).intensity = (sun1.GetComponent(typeof(Light)) as Light).intensity - 0.1f * Time.deltaTime;
			}
			if (!((sun2.GetComponent(typeof(Light)) as Light).intensity <= origSun2Int/2)) {
				(sun2.GetComponent(typeof(Light)) as Light).intensity = (sun2.GetComponent(typeof(Light)) as Light).intensity - 0.1f * Time.deltaTime;
			}
		}
		if (restoreLights) {
			// Like dimming, there is no clamp, so the restored value can end slightly above the
			// original.
			if (!((sun1.GetComponent(typeof(Light)) as Light).intensity >= origSun1Int)) {
				(sun1.GetComponent(typeof(Light)) as Light).intensity = (sun1.GetComponent(typeof(Light)) as Light).intensity + 0.1f * Time.deltaTime;
			}
			if (!((sun2.GetComponent(typeof(Light)) as Light).intensity >= origSun2Int)) {
				(sun2.GetComponent(typeof(Light)) as Light).intensity = (sun2.GetComponent(typeof(Light)) as Light).intensity + 0.1f * Time.deltaTime;
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Player") {
			// Clearing the other flag keeps dimming and restoring from running in the same frame.
			dimLights = true;
			restoreLights = false;
		}	
	}

	public virtual void OnTriggerExit(Collider other) {
		if (other.gameObject.name == "Player") {
			restoreLights = true;
			dimLights = false;
		}		
	}
}

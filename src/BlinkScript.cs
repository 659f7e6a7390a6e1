/*
 * Repeatedly flashes the scene light named "strobeLight" together with this object's material
 * colour. Start finds the light and launches one endless coroutine that yields between state
 * changes. Each cycle is off for timeOff seconds, then on for timeOn, and when doubleBlink is set
 * it adds a second off/on pulse of timeOn each.
 */
using UnityEngine;
using System.Collections;

public class BlinkScript : MonoBehaviour
{
	public float timeOff = 2.0f;
	public float timeOn = 0.25f;
	public Color offColor = new Color(0, 0, 0, 0.5f);
	public Color onColor = new Color(256, 256, 256, 1.0f);
	public bool doubleBlink;
	GameObject strobe;

	public void  Start()
	{
		strobe = GameObject.Find("strobeLight");
		StartCoroutine(doFlashing());
	}
	
	public virtual IEnumerator doFlashing() 
	{
		while (true)
		{
			(strobe.GetComponent(typeof(Light)) as Light).enabled = false;
			renderer.material.SetColor("_Color", offColor);				
			yield return new WaitForSeconds(timeOff);  
			(strobe.GetComponent(typeof(Light)) as Light).enabled = true;
			renderer.material.SetColor("_Color", onColor);
			yield return new WaitForSeconds(timeOn);  
			// With doubleBlink a full cycle lasts timeOff + 3 × timeOn, which is 2 + 0.75 = 2.75 s
			// with the defaults.
			if (doubleBlink)
			{
				(strobe.GetComponent(typeof(Light)) as Light).enabled = false;
				renderer.material.SetColor("_Color", offColor);				
				yield return new WaitForSeconds(timeOn);  
				(strobe.GetComponent(typeof(Light)) as Light).enabled = true;
				renderer.material.SetColor("_Color", onColor);
				yield return new WaitForSeconds(timeOn);  
			}
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// While lightActive, the Light on this object gets a new random intensity every frame. When
/// inactive (or disabled) the intensity is left as the callers last set it.
/// </summary>
[System.Serializable]
public class flickerLight : MonoBehaviour
{
	public bool lightActive;
	private float minIntensity = 0.1f;
	private float maxIntensity = 0.5f;

	public virtual void Update ()
	{
		if (lightActive)
		{
			light.intensity = Random.Range(minIntensity, maxIntensity);
		}
	}
}

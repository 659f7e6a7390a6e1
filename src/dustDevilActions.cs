using UnityEngine;
using System.Collections;

/// <summary>
/// The dust devil on /dustDevil. Setting killDevil ends it: its dust emitters stop and its sound
/// stops, so the whirl dies out. killDevil stays set.
/// </summary>
[System.Serializable]
public class dustDevilActions : MonoBehaviour
{
	public bool killDevil;

	public virtual void Update ()
	{
		if (killDevil)
		{
			foreach (Component dust in gameObject.GetComponentsInChildren(typeof(ParticleEmitter)))
			{
				dust.gameObject.particleEmitter.emit = false;
			}
			if (audio)
			{
				audio.Stop();
			}
			// Disabling the component makes this run only once.
			enabled = false;
		}
	}
}

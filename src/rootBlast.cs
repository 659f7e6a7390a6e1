using UnityEngine;
using System.Collections;

/// <summary>
/// A root pike that erupts once when a cutscene sets activate: it plays its animation and its
/// particle system, where it has them. activate stays set.
/// </summary>
[System.Serializable]
public class rootBlast : MonoBehaviour
{
	public bool activate;

	public virtual void Update ()
	{
		if (activate)
		{
			if (animation)
			{
				animation.Play();
			}
			if (particleSystem)
			{
				particleSystem.Play();
			}
			// Disabling the component keeps the eruption from starting again on the next frame.
			enabled = false;
		}
	}
}

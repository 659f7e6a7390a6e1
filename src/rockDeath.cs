using UnityEngine;
using System.Collections;

/// <summary>
/// The deadly trigger (deathCollider) of a tumbling rock: while isActive, a Player touching it is
/// killed through characterDamage and the death is logged as a rock death. physicsActions clears
/// isActive once the rock has settled and sets it again when the rock is reset.
/// </summary>
[System.Serializable]
public class rockDeath : MonoBehaviour
{
	public bool isActive = true;

	public virtual void OnTriggerEnter (Collider other)
	{
		if (isActive && other.gameObject.name == "Player")
		{
			(other.gameObject.GetComponent("characterDamage") as characterDamage).hitPoints = 0;
			logTracker.deathByRock = true;
		}
	}
}

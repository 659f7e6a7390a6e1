using UnityEngine;

[System.Serializable]
public class resetObjects : MonoBehaviour {
//this script when attached to a trigger zone parented to the player will intitiate the reset function in all the other gameobject's scripts that it's attached to.
//you need all the objects to be attached to an array - and the objects need to have a reset function in their scripts

public GameObject[] resetObjs; //array

	/// <summary>
	/// Every entry in resetObjs must be assigned; a null entry throws. Objects without a Reset
	/// method are skipped.
	/// </summary>
	public void OnTriggerEnter (Collider other) {

		if (other.gameObject.name == "Player") {
			if (resetObjs != null) {
				foreach (GameObject current in resetObjs) {
					current.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}

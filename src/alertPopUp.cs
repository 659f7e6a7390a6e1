/*
 * Posts a localized alert from the "alerts" section through alertMsg's static fields when the
 * player enters, then destroys this component so it fires once.
 */
using UnityEngine;

[System.Serializable]
public class alertPopUp : MonoBehaviour {

	public string alertText;

  public virtual void Start () {
	
	}

  public virtual void Update () {
	
	}

  public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player") {
			alertMsg.alertMessage = Language.Get(alertText,"alerts");
			alertMsg.showAlert = true;
			Destroy(this);
		}
	}
}

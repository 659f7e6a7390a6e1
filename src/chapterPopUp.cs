/*
 * Posts a localized chapter title from the "alerts" section through chapterMsg's static fields
 * when the player enters, then destroys this component.
 */
using UnityEngine;

[System.Serializable]
public class chapterPopUp : MonoBehaviour {

	public string chapterText;

  public virtual void Start () {
	
	}

  public virtual void Update () {
	
	}

  public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player") {
			chapterMsg.chapterTitle = Language.Get(chapterText,"alerts");
			chapterMsg.showChapter = true;
			Destroy(this);
		}
	}
}

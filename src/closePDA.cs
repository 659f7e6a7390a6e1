/*
 * Clicking this object calls hidePDA on the showHidePDA component of masterController, which Start
 * finds by name.
 */
using UnityEngine;

[System.Serializable]
public class closePDA : MonoBehaviour {

	public GameObject masterC;

  public virtual void Start () {
		masterC = GameObject.Find("masterController");
	}

  public virtual void Update () {
	
	}

  public virtual void OnClick () {
		( masterC.GetComponent("showHidePDA") as showHidePDA ).hidePDA();
	}
}

/*
 * When the robot arm target touches the button, it passes its value to the doorRelicPuzzle on its
 * parent and moves its mesh to show the pressed state.
 */
using UnityEngine;

public class doorRelicPuzzleButton : MonoBehaviour
{
	public int buttonValue;
	bool buttonDown;
	UnityEngine.Transform doorRight;
	UnityEngine.Transform doorLeft;
	/// <summary>
	/// Saved in Start so that ResetButton can restore the mesh after a press.
	/// </summary>
	float origPositionX;
	

	// Start is called just before any of the Update methods is called the first time. 	
	void Start () {
		doorRight = transform.parent;
		origPositionX = transform.Find("doorBtnMesh").localPosition.x;
	}
	
	void Update () {
	}
	
	void OnTriggerEnter(Collider other) {
		// A press counts only while the parent door is closed and enabled, and only once until
		// ResetButton clears buttonDown. The parent handles it in its next Update.
		if (!(transform.parent.GetComponent("doorRelicPuzzle") as doorRelicPuzzle).doorOpen && other.gameObject.name == "robotArmTarget" && !buttonDown && (transform.parent.GetComponent("doorRelicPuzzle") as doorRelicPuzzle).doorEnabled ) {			
			(transform.parent.GetComponent("doorRelicPuzzle") as doorRelicPuzzle).buttonValue = buttonValue;
			(transform.parent.GetComponent("doorRelicPuzzle") as doorRelicPuzzle).buttonPressed = true;
			
			DepressButton();			
		}
	}
	
	public void DepressButton () {
		Vector3 btnPosition = transform.Find("doorBtnMesh").localPosition;
		// Moves the mesh 0.2 units along local x, for example from 0.5 to 0.7.
		btnPosition.x = btnPosition.x + 0.2f;
		transform.Find("doorBtnMesh").localPosition = btnPosition;		
		buttonDown = true;
	}
	
	public void ResetButton () {
		Vector3 btnPosition = transform.Find("doorBtnMesh").localPosition;
		btnPosition.x = origPositionX;
		transform.Find("doorBtnMesh").localPosition = btnPosition;
		buttonDown = false;
	}
}

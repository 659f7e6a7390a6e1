/*
 * Sets tooClose on the arm's robotArmControl while any trigger or collision stays, and clears it
 * on exit; the arm is found once in Start.
 */
using UnityEngine;

[System.Serializable]
public class deployCollider : MonoBehaviour {
//this script goes in the robot arm to override lock the arm's movements

    private GameObject robotArm;

public void Start () {
	 robotArm = GameObject.Find("/Player/robotArm");
}

public void Update () {


}


public void OnTriggerStay(Collider other) {

 (robotArm.GetComponent("robotArmControl") as robotArmControl).tooClose = true;

}

/// <summary>
/// Any exit clears the flag, though a remaining contact's next stay sets it again.
/// </summary>
public void OnTriggerExit (Collider other) {

 (robotArm.GetComponent("robotArmControl") as robotArmControl).tooClose = false;

}

public void OnCollisionStay() {

 (robotArm.GetComponent("robotArmControl") as robotArmControl).tooClose = true;

}
public void OnCollisionExit() {

 (robotArm.GetComponent("robotArmControl") as robotArmControl).tooClose = false;

}
}

/*
 * Keeps player inventory and ability flags as statics that other scripts read and write, and Start
 * resets most of them. Update completes an arm grant: when enableArm is set and arm mode is off,
 * it clears the request, sets hasArm and shows the arm model.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class inventory : MonoBehaviour {
	static public int hasKey;
	static public bool hasArm;
	public bool enableArm;
	[HideInInspector]
	static public bool canUseArm = true;
	[System.NonSerialized]
	[HideInInspector]
	static public bool disableArm;
	[System.NonSerialized]
	[HideInInspector]
	static public bool enableHeadlamp;
	[System.NonSerialized]
	[HideInInspector]
	static public bool disableHeadlamp;
	[HideInInspector]
	static public bool headlampAllowed = true;
	static public bool carryAelita;
	GameObject robotArm;

	public void Start () {
		robotArm = GameObject.Find("/Player/robotArm");

		// hasArm, canUseArm and headlampAllowed are not reset here, so as statics they keep their
		// values when a scene reloads.
		hasKey = 0;
		disableArm = false;
		enableHeadlamp = false;
		disableHeadlamp = false;
		carryAelita = false;
	}

	public void Update () {
		if (enableArm) {
			if (!robotArmControl.robotArmMode) {
				enableArm = false;
				hasArm = true;
				(robotArm.GetComponent("robotArmControl") as robotArmControl).ShowArmModel();
			}
		}
	}
}

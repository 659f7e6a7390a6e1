using UnityEngine;

/// <summary>
/// On /Player/robotArm. The "Arm" button deploys the arm (arm mode) and stows it again. The arm
/// deploys only when the player has it (inventory.hasArm), may use it (inventory.canUseArm, not
/// inventory.disableArm) and it is not tooClose to something; losing the use of it (death) stows it.
/// While robotArmMode is set the arm's gripper (gripItem) works and the player neither walks nor
/// picks things up by hand.
/// </summary>
[System.Serializable]
public class robotArmControl : MonoBehaviour {

	[System.NonSerialized] public static bool robotArmMode = false;			//true while the player works the arm
	public bool tooClose;															//set by deployCollider while the arm touches something

  public virtual void Update () {
		if (Input.GetButtonDown("Arm")) {
			if (robotArmControl.robotArmMode) {
				robotArmControl.robotArmMode = false;
			} else if (inventory.hasArm && inventory.canUseArm && !inventory.disableArm && !tooClose) {
				robotArmControl.robotArmMode = true;
			}
		}
		if (robotArmControl.robotArmMode && (!inventory.canUseArm || inventory.disableArm)) {
			robotArmControl.robotArmMode = false;
		}
	}

	/// <summary>
	/// Shows the arm model on the player's back (the renderers under robotArmAnimated).
	/// </summary>
  public virtual void ShowArmModel () {
		foreach (Renderer armRenderer in GameObject.Find("/Player/Armature_001/master/spine_base/robotArmAnimated").GetComponentsInChildren<Renderer>()) {
			armRenderer.enabled = true;
		}
	}

	public virtual void Main () {
	
	}
}

using UnityEngine;

/// <summary>
/// On /Player/robotArm. The "Arm" button deploys the arm (arm mode) and stows it again. The arm
/// deploys only when the player has it (inventory.hasArm), may use it (inventory.canUseArm, not
/// inventory.disableArm) and it is not tooClose to something; losing the use of it (death) stows it.
/// While robotArmMode is set the arm's gripper (gripItem) works and the player neither walks nor
/// picks things up by hand; the camera goes first-person (MCScroll.activateFPS) and the input moves
/// the arm's tip, robotArmTarget, through its CharacterController within reach of its resting
/// place: Horizontal sideways, Vertical forwards and back, Mouse Y and Right Vertical up and down
/// (the way they pitch the view). The tip stays put while tooClose and goes back to rest when
/// arm mode ends.
/// </summary>
[System.Serializable]
public class robotArmControl : MonoBehaviour {

	[System.NonSerialized] public static bool robotArmMode = false;			//true while the player works the arm
	public bool tooClose;															//set by deployCollider while the arm touches something
	public float reach = 1.5f;														//how far the tip moves from its resting place
	public float armSpeed = 1.5f;													//how fast the input moves the tip

	private Transform tip;
	private Vector3 restPosition;
	private MCScroll scroll;

  public virtual void Start () {
		tip = transform.Find("robotArmTarget");
		restPosition = tip.localPosition;
		GameObject rig = GameObject.Find("/MasterCameraRig");
		if (rig) {
			scroll = rig.GetComponent(typeof(MCScroll)) as MCScroll;
		}
	}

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
		if (robotArmControl.robotArmMode && !tooClose) {
			Vector3 input = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Mouse Y") - Input.GetAxis("Right Vertical"), Input.GetAxis("Vertical"));
			Vector3 offset = tip.localPosition + input * (armSpeed * Time.deltaTime) - restPosition;
			if (offset.magnitude > reach) {
				offset = offset.normalized * reach;
			}
			(tip.GetComponent(typeof(CharacterController)) as CharacterController).Move(transform.TransformDirection(restPosition + offset - tip.localPosition));
		} else if (!robotArmControl.robotArmMode) {
			tip.localPosition = restPosition;
		}
		if (scroll) {
			scroll.activateFPS = robotArmControl.robotArmMode;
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
}

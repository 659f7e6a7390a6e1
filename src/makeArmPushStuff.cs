using UnityEngine;

[System.Serializable]
public class makeArmPushStuff : MonoBehaviour {
//allows robotarm to push stuff around. wheelchaiar model needs to be set to Models for this.

	public float pushPower = 2.0f;

	public void OnControllerColliderHit (ControllerColliderHit hit){
		Rigidbody body = hit.collider.attachedRigidbody;

	// Bodies with no rigidbody and kinematic bodies are skipped. The vertical part of the push is
	// removed so the arm only shoves objects sideways.
	if (body == null || body.isKinematic) return;

        Vector3 bodyPower = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
       	body.velocity = bodyPower * pushPower;

}
}

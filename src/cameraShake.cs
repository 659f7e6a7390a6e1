using UnityEngine;

/// <summary>
/// Sits on the rig's camera (MC.Camera). Other scripts set shakeDuration and then doShake; the camera
/// then jitters about its resting local position for shakeDuration seconds and settles back. A new
/// request during a shake restarts the timer.
/// </summary>
[System.Serializable]
public class cameraShake : MonoBehaviour {

	[System.NonSerialized] public static bool doShake = false;					//requests a shake; cleared once taken
	[System.NonSerialized] public static float shakeDuration = 1.0f;			//how long the shake lasts

	public float shakeAmount = 0.1f;												//largest offset from the resting position
	private Vector3 restPosition;
	private float shakeEnd;
	private bool shaking;

  public virtual void LateUpdate () {
		if (cameraShake.doShake == true) {
			if (!shaking) {
				restPosition = transform.localPosition;
			}
			shaking = true;
			shakeEnd = Time.time + cameraShake.shakeDuration;
			cameraShake.doShake = false;
		}
		if (shaking) {
			if (Time.time < shakeEnd) {
				transform.localPosition = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
			} else {
				transform.localPosition = restPosition;
				shaking = false;
			}
		}
	}
}

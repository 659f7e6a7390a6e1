using UnityEngine;

/// <summary>
/// Sets a light to full when the player enters, then fades it.
/// </summary>
public class MonolithDeathLight : MonoBehaviour
{
	private bool doFade;
	private GameObject player;
	public UnityEngine.Transform blastLight;
	
	// Start is called just before any of the Update methods is called the first time. 
	void Start () {
		player = GameObject.Find("/Player");
	}
	
	// Update is called once per frame 
	void Update () {
		// Intensity drops by 5 per second, so it goes from 5 to 0 in about one second. doFade is
		// never cleared, so it keeps subtracting every frame after that.
		if (doFade) blastLight.light.intensity = blastLight.light.intensity - Time.deltaTime * 5;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player") {
			blastLight.light.intensity = 5f;
			doFade = true;
		}
	}
}

using UnityEngine;

/// <summary>
/// Full-screen colour fade. FadeAndLoadLevel returns at once; it makes a new root object named
/// FadeInOut whose component moves alpha over fadeLength seconds, after waiting fadeDelay seconds.
/// A fade in (true) goes from the colour to clear and then removes its object; a fade out (false) goes
/// from clear to the colour and stays until a caller destroys /FadeInOut or a new fade replaces it: one
/// overlay stands at a time, so fades never stack. Nothing is drawn: alpha
/// (0 clear, 1 fadeColor at its own alpha) is the overlay's strength.
/// </summary>
[System.Serializable]
public class FadeInOrOut : MonoBehaviour {

	public bool fadeIn;																//true fades in (colour to clear), false fades out
	public Color fadeColor;															//the overlay's colour
	public float fadeLength;														//seconds the fade takes
	public float fadeDelay;															//seconds before the fade starts
	public float alpha;																//current strength of the overlay
	private float elapsed;
	private static FadeInOrOut current;												//the overlay standing now

	public static void FadeAndLoadLevel (bool fadeIn, Color color, float fadeLength, float fadeDelay) {
		if (current) {
			Destroy(current.gameObject);
		}
		GameObject fadeObject = new GameObject("FadeInOut");
		FadeInOrOut fade = fadeObject.AddComponent(typeof(FadeInOrOut)) as FadeInOrOut;
		fade.fadeIn = fadeIn;
		fade.fadeColor = color;
		fade.fadeLength = fadeLength;
		fade.fadeDelay = fadeDelay;
		fade.alpha = fade.fadeIn ? 1 : 0;
		current = fade;
	}

  public virtual void Update () {
		elapsed += Time.deltaTime;
		float t = 1;
		if (fadeLength > 0) {
			t = Mathf.Clamp01((elapsed - fadeDelay) / fadeLength);
		}
		alpha = fadeIn ? 1 - t : t;
		if (fadeIn && t >= 1) {
			Destroy(gameObject);
		}
	}
}

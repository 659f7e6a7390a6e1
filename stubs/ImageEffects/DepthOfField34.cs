// Stand-in of the engine's standard image effects: depth of field, holding the settings the game sets (nothing is drawn).
using UnityEngine;

public class DepthOfField34 : PostEffectsBase
{
	public bool simpleTweakMode;
	public float focalPoint;
	public float focalSize;
	public Transform objectFocus;
	public float foregroundBlurExtrude;
}

// Stand-in of the engine's standard image effects: height fog, holding the settings the game sets (nothing is drawn).
using UnityEngine;

public class GlobalFog : PostEffectsBase
{
	public float startDistance;
	public float globalDensity;
	public float heightScale;
	public float height;
	public Color globalFogColor;
}

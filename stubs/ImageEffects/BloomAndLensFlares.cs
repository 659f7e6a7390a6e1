// Stand-in of the engine's standard image effects: bloom, holding the settings the game sets (nothing is drawn).
public class BloomAndLensFlares : PostEffectsBase
{
	public float bloomIntensity;
}

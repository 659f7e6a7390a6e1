// Stand-in of the engine's standard image effects: vignetting, holding the settings the game sets (nothing is drawn).
public class Vignetting : PostEffectsBase
{
	public float intensity;
}

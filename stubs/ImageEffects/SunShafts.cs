// Stand-in of the engine's standard image effects: sun shafts, holding the settings the game sets (nothing is drawn).
public class SunShafts : PostEffectsBase
{
	public float sunShaftIntensity;
}

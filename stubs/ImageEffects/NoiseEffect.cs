// Stand-in of the engine's standard image effects: film grain noise, holding the settings the game sets (nothing is drawn).
using UnityEngine;

public class NoiseEffect : MonoBehaviour
{
	public float grainSize;
}

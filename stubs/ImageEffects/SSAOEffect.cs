// Stand-in of the engine's standard image effects: screen-space ambient occlusion, only switched on and off by the game (nothing is drawn).
using UnityEngine;

public class SSAOEffect : MonoBehaviour
{
}

// Stand-in of the engine's standard image effects: the base class of the camera post effects (nothing is drawn).
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
}

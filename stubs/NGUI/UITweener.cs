// Stand-in of the NGUI UI library: the base of its tweens, played towards their end (forward) or their start (reverse).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public abstract void PlayForward();

	public abstract void PlayReverse();
}

// Stand-in of the NGUI UI library: a tween that moves its transform's localPosition between from and to over duration seconds of game time.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	// 0 = at from, 1 = at to. A tween rests at its end (as after its first forward play), so the
	// first PlayReverse moves from to back to from.
	private float factor = 1f;
	private float direction;

	public override void PlayForward()
	{
		direction = 1f;
		enabled = true;
	}

	public override void PlayReverse()
	{
		direction = -1f;
		enabled = true;
	}

	void Update()
	{
		if (direction == 0f)
			return;
		factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
		transform.localPosition = Vector3.Lerp(from, to, factor);
		if (factor == (direction > 0f ? 1f : 0f))
			direction = 0f;
	}
}

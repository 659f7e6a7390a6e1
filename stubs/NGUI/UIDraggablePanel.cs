// Stand-in of the NGUI UI library: a scrollable panel that moves its transform when scrolled and can go back to where it started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	private bool hasStart;
	private Vector3 startPosition;

	void Start()
	{
		RememberStart();
	}

	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = startPosition;
	}

	public void Scroll(float delta)
	{
		RememberStart();
		Vector3 position = transform.localPosition;
		position.y += delta;
		transform.localPosition = position;
	}

	// There are no scroll bars in the stand-in to bring in line with the panel.
	public void UpdateScrollbars(bool recalculateBounds)
	{
	}

	private void RememberStart()
	{
		if (hasStart)
			return;
		startPosition = transform.localPosition;
		hasStart = true;
	}
}

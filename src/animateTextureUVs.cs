/*
 * Scrolls the material's main texture offset over time: horizontally by default, or vertically
 * when flipDirection is set.
 */
using UnityEngine;

public class animateTextureUVs : MonoBehaviour
{
	public float scrollSpeed = 0.5f;
	public bool flipDirection;

	public void  Update() 
	{
		// The offset grows with time, so at 0.5 per second it reaches 5 after 10 s.
		float offset = Time.time * scrollSpeed;
		if (flipDirection == false)
			renderer.material.mainTextureOffset = new Vector2(offset, 0);
		else
			renderer.material.mainTextureOffset = new Vector2(0, offset);
	}
}

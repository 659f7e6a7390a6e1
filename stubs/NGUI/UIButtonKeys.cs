// Stand-in of the NGUI UI library: keyboard/joystick navigation links between buttons.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour
{
	public UIButtonKeys selectOnDown;
	public UIButtonKeys selectOnUp;
}

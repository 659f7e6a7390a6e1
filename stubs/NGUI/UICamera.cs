// Stand-in of the NGUI UI library: the UI event camera, which keeps the object selected for keyboard/joystick input.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject { get; set; }
}

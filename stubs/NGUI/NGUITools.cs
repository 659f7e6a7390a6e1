// Stand-in of the NGUI UI library: its helper that gives a widget's object a box collider.
using UnityEngine;

public static class NGUITools
{
	// Adds a BoxCollider or returns the one there, fitted to the widget's bounds: without drawn
	// geometry here those are centred on the object.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent(typeof(BoxCollider)) as BoxCollider;
		if (box == null)
			box = (BoxCollider)go.AddComponent(typeof(BoxCollider));
		box.center = Vector3.zero;
		return box;
	}
}

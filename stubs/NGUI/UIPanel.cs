// Stand-in of the NGUI UI library: a panel that keeps its clipping rectangle (centre x, y, size x, y).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
}

// Stand-in of the NGUI UI library: the base class of its drawn widgets (nothing is drawn here).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

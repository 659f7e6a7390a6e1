// Stand-in of the NGUI UI library: a checkbox that sends OnActivate(bool) to its own object when its state changes.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	private bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
				return;
			mChecked = value;
			gameObject.SendMessage("OnActivate", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	// A click toggles the checkbox.
	void OnClick() { isChecked = !isChecked; }
}

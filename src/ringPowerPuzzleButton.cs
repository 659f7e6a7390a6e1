/*
 * A puzzle button that reacts when "robotArmTarget" enters its trigger. It reports to the parent's
 * halfRingPowerPuzzle if present, otherwise to ringPowerPuzzle. It acts only while that puzzle is
 * enabled and unsolved and the button is not already down. It then passes its value, sets
 * buttonPressed and sinks its btnMesh child; ResetButton raises it again.
 */
using UnityEngine;

public class ringPowerPuzzleButton : MonoBehaviour
{
    public int buttonValue;
    bool buttonDown;
    float origPositionZ;
    
    public void  Start()
    {
        // The original depth is stored so ResetButton returns the mesh exactly, however many times
        // it was sunk.
        origPositionZ = transform.Find("btnMesh").localPosition.z;
    }
    
    public void  Update()
    {
    }
    
	public void  OnTriggerEnter(Collider other) 
    {
        if ((transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle) != null)
        {
            if (!(transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle).ringActivated && other.gameObject.name == "robotArmTarget" && !buttonDown && (transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle).ringEnabled)
            {
                (transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle).buttonValue = buttonValue;
                (transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle).buttonPressed = true;
                DepressButton();
            }
        }
        else
        {
            if (!(transform.parent.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).ringActivated && other.gameObject.name == "robotArmTarget" && !buttonDown && (transform.parent.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).ringEnabled)
            {
                (transform.parent.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).buttonValue = buttonValue;
                (transform.parent.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).buttonPressed = true;
                DepressButton();
            }
        }
    }
    
	public virtual void  DepressButton() 
    {
		 Transform btnMeshTransform = transform.Find("btnMesh");
		 Vector3 position = btnMeshTransform.localPosition;
		 // Each call sinks the mesh 0.1 further. The buttonDown guard in OnTriggerEnter keeps one
		 // press from being counted or sunk twice until ResetButton clears it.
		 position.z = btnMeshTransform.localPosition.z - 0.1f;
		 btnMeshTransform.localPosition = position;
         buttonDown = true; 
    }
    
	public virtual void  ResetButton() 
    { 
		 Transform btnMeshTransform = transform.Find("btnMesh");
		 Vector3 position = btnMeshTransform.localPosition;
		 position.z = origPositionZ;
		 btnMeshTransform.localPosition = position;  
         buttonDown = false;
    }
}

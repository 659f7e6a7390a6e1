using UnityEngine;

public class bigDoorControl : MonoBehaviour
{
    [HideInInspector]
    public bool hasPower;

    public void  Start()
    {
    }
    
	/// <summary>
	/// Only shows the no-power alert when the player walks in while the door has no power.
	/// </summary>
	public void  OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.name == "Player" && !hasPower)
        {
            alertMsg.alertMessage = Language.Get("door_no_power", "alerts");
            alertMsg.showAlert = true;
        }
    }
}

/*
 * Plays gateSwingOpen when Player enters, then destroys this component so it runs once.
 */
using UnityEngine;

[System.Serializable]
public class openSwingingDoor : MonoBehaviour
 {

 
     public void OnTriggerEnter (Collider other) {

     if (other.gameObject.name == "Player") {
     transform.gameObject.animation.Play("gateSwingOpen");
     Destroy (this, 0);
     }
    }
 
}

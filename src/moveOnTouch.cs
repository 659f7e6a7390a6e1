/*
 * When the player enters its trigger, the object becomes solid and gains a rigidbody so physics
 * takes over. It then plays its sound and removes this component so this happens only once.
 */
using UnityEngine;

public class moveOnTouch : MonoBehaviour
{
 	public void  Start()
    {
	}
  
    public void  Update()
    {
    }
    
    public void  OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.name == "Player")
        {
          	gameObject.collider.isTrigger = false;
           	gameObject.AddComponent(typeof(Rigidbody));
            audio.Play();
            Destroy(this);
        }
    }
}

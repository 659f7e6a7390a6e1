/*
 * A trigger volume under a bomb that reports the player's presence to the parent bomb and
 * remembers any collider tagged "bombTarget". Once the bomb sets blastObjects, the next physics
 * step removes the target's rigidbody and gives each of its children a rigidbody with a fixed
 * impulse and spin. blastedObjects makes this happen once.
 */
using UnityEngine;

public class bombBlastRadius : MonoBehaviour
{
    [HideInInspector]
    public bool blastObjects;
    bool blastedObjects;
    [HideInInspector]
    public Collider blastTarget;

    public void  Start()
    {
    }
    
	public void  FixedUpdate()
    {
        // If the target left before detonation the request is dropped, so a target entering later
        // is not blasted.
        if (blastObjects && blastTarget == null)
            blastObjects = false;
        if (blastObjects && !blastedObjects && blastTarget != null)
        {
            Destroy(blastTarget.gameObject.rigidbody);
            DoBlast();
            blastedObjects = true;
        }
    }
    
	public void  OnTriggerStay(Collider other) 
    {
        if (other.gameObject.name == "Player")
            (transform.parent.GetComponent("bomb") as bomb).playerInBlast = true;
    }
    
	public void  OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.tag == "bombTarget")
        {
            // Only the most recently entered target is kept.
            blastTarget = other;
            print("bomb target entered " + Time.time);
        }
    }
    
	public void  OnTriggerExit(Collider other) 
    {
        if (other.gameObject.name == "Player")
            (transform.parent.GetComponent("bomb") as bomb).playerInBlast = false;
        if (other.gameObject.tag == "bombTarget")
        {
            blastTarget = null;
            print("bomb target exited " + Time.time);
        }
    }
    
	public virtual void  DoBlast() 
    {
	    for (int i=0;i<blastTarget.transform.childCount;i++)
	    {
	        Transform child = blastTarget.transform.GetChild(i);
	        child.gameObject.AddComponent(typeof(Rigidbody));
	        child.gameObject.rigidbody.mass = 1.5f;
	        child.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
	        // Every child gets the same impulse at mass 1.5, so its velocity changes by about (-4,
	        // 4.33, 2.67).
	        child.gameObject.rigidbody.AddForce(-6 * 1, 6.5f * 1, 4 * 1, ForceMode.Impulse);
	        child.gameObject.rigidbody.AddTorque(8 * 1, 8 * 1, 15 * 1, ForceMode.Impulse);
	    }
    }
}

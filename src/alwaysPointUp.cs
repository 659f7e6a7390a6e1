/*
 * Each frame resets the object's up axis to world up, so it stays upright whatever rotation it
 * inherits.
 */
using UnityEngine;

public class alwaysPointUp : MonoBehaviour
{
    	public void  Start()
    {
    }
    
    	public void  Update () 
    {
        transform.up = Vector3.up;
    }
}

/*
 * Places a floating half ring between two waypoints according to how far this object is from
 * switch2, compared with the distance recorded at Start.
 */
using UnityEngine;

[System.Serializable]
public class halfRingMoverSwitch : MonoBehaviour {

	public UnityEngine.Transform floatingHalfRing;
	
	public UnityEngine.Transform floatingRingWaypoint1;
	public UnityEngine.Transform floatingRingWaypoint2;
	
	public UnityEngine.Transform switch2;
	
	float totalDistance;
	
	// Use this for initialization
	public virtual void  Start (){
	totalDistance = Vector3.Distance( this.transform.position, switch2.transform.position );
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	float distance = Vector3.Distance( this.transform.position, switch2.transform.position );
		

	// At the start the ratio is 1, putting the ring at waypoint1; halfway to switch2 puts it
	// midway, and at switch2 it sits at waypoint2.
	float percentage = (distance / totalDistance);
		

	
	floatingHalfRing.transform.position = Vector3.Lerp (floatingRingWaypoint2.transform.position, floatingRingWaypoint1.transform.position, percentage);
		
	}
}

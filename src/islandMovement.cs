/*
 * Places the object at startPoint (if set). After FloatAway it eases back to where it sat in the
 * scene, and after FloatAway2 it heads toward secondPoint.
 */
using UnityEngine;

[System.Serializable]
public class islandMovement : MonoBehaviour
{
	public Transform startPoint;
	public Transform secondPoint;
	private Vector3 endPoint;
	private bool floating = false;
	private bool floating2 = false;
	
	public void Start ()
	{
		endPoint = this.transform.position;
		if(startPoint) this.transform.position = startPoint.position;
	}	

	public void Update ()
	{
		// Moves about 0.8% of the remaining distance per frame at 60 fps.
		if(floating) this.transform.position = Vector3.Slerp(this.transform.position, endPoint, Time.deltaTime*0.5f);
		// FloatAway2 ends the first pull, so only one pull applies at a time.
		if(floating2 && secondPoint) this.transform.position = Vector3.Slerp(this.transform.position, secondPoint.position, Time.deltaTime*2);
	}
	
	public void FloatAway ()
	{
		floating = true;
	}
	
	public void FloatAway2 ()
	{
		floating = false;
		floating2 = true;
	}
}

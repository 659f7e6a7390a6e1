using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A waypoint of the companion's path. Every waypoint registers itself on Awake so FindClosest can
/// search them all; at Start, connected lists the neighbours AI.PickNextWaypoint chooses from: the
/// other waypoints in sight, with no solid collider in between.
/// </summary>
[System.Serializable]
public class AutoWayPoint : MonoBehaviour
{
	private static List<AutoWayPoint> waypoints = new List<AutoWayPoint>();
	public UnityScript.Lang.Array connected = new UnityScript.Lang.Array();
	public bool visited;
	public bool stopHere;
	public bool standPose;
	public bool kneelPose;

	public virtual void Awake ()
	{
		waypoints.Add(this);
	}

	public virtual void Start ()
	{
		foreach (AutoWayPoint other in waypoints)
		{
			if (other == null || other == this)
			{
				continue;
			}
			Vector3 toOther = other.transform.position - transform.position;
			if (!Physics.Raycast(transform.position, toOther, toOther.magnitude, -1))
			{
				connected.Push(other);
			}
		}
	}

	public static AutoWayPoint FindClosest (Vector3 pos)
	{
		// Waypoints of a level that has been left are destroyed and compare equal to null.
		waypoints.RemoveAll(w => w == null);
		AutoWayPoint closest = null;
		float closestDistance = 100000f;
		foreach (AutoWayPoint cur in waypoints)
		{
			float distance = Vector3.Distance(cur.transform.position, pos);
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closest = cur;
			}
		}
		return closest;
	}
}

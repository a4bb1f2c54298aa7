using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stop on the AI route: an arriving panda is sent to one of its waypoints, and when it comes
/// back it is sent on to the next hub.
/// </summary>
public class WayPointHub : MonoBehaviour {

	public List<WayPoint> wayPoints = new List<WayPoint>();
	public WayPointHub nextHub;

	public void PandaEnter(AIPanda p){
		WayPoint w = wayPoints[Random.Range(0, wayPoints.Count)];
		p.wayPointMove = true;
		p.nextPoint = w.gameObject;
		p.Move(w.transform.position);
	}

	public void PandaNextHub(AIPanda p){
		p.nextPoint = nextHub.gameObject;
		p.Move(nextHub.transform.position);
	}
}

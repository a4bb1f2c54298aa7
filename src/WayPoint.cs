using UnityEngine;

/// <summary>
/// A side stop of one hub: an arriving panda is sent back to that hub.
/// </summary>
public class WayPoint : MonoBehaviour {

	public WayPointHub hub;

	public void PandaEnter(AIPanda p){
		p.wayPointMove = false;
		p.nextPoint = hub.gameObject;
		p.Move(hub.transform.position);
	}
}

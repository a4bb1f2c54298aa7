/*
 * A checkpoint trigger: when a Player-tagged collider enters, it reports pointType and bonus to
 * GamePlay and spawns a cross effect.
 */
using UnityEngine;

public class RacePoints : MonoBehaviour {

	public GameObject part_raceCross;
	public enum PointType {start, point, end};
	public PointType pointType = PointType.point;
	public int bonus = 5;

	void OnTriggerEnter (Collider c){
		if(c.tag == "Player"){
			GameObject.Find("GUI_Camera").GetComponent<GamePlay>().PassedPoint(pointType, bonus);
			Instantiate(part_raceCross, c.transform.position, transform.rotation);
			// Deactivating stops any later trigger from this point.
			gameObject.SetActive(false);
		}
	}
}

/*
 * Moves the object in a straight line at speed units per second, from start to end after MoveToo
 * or from end to start after MoveBack.
 */
using UnityEngine;

public class SmoothMove : MonoBehaviour {

	public float speed = 1f;
	public Transform start;
	public Transform end;
	Transform p1;
	Transform p2;
	float smooth;
	float startTime;
	float journeyLength;
	bool lerp;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		if(lerp){
			float distCovered = (Time.time - startTime) * speed;
			float fracJourney = distCovered / journeyLength;
			// Lerp clamps fractions above 1, so the object rests at p2; a distance of 4 at speed 2
			// arrives after 2 seconds.
			transform.position = Vector3.Lerp(p1.position, p2.position, fracJourney);
		}
	}

	public void MoveToo(){
		p1 = start;
		p2 = end;
		startTime = Time.time;
		journeyLength = Vector3.Distance(p1.position, p2.position);
		lerp = true;
	}

	public void MoveBack(){
		p1 = end;
		p2 = start;
		startTime = Time.time;
		journeyLength = Vector3.Distance(p1.position, p2.position);
		lerp = true;
	}
}

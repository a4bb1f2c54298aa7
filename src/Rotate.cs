/*
 * Spins the object at speed degrees per second about a chosen axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	public float speed;
	public enum rotDirection{x,y,z};
	public rotDirection rotDir = rotDirection.y;
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Within FixedUpdate, Time.deltaTime gives the fixed timestep.
	/// </summary>
	void FixedUpdate () {
		if(rotDir == rotDirection.y){
			transform.Rotate(speed * Vector3.up * Time.deltaTime);
		} else if(rotDir == rotDirection.x){
			// The x option spins about Vector3.forward, and z about Vector3.left.
			transform.Rotate(speed * Vector3.forward * Time.deltaTime);
		} else {
			transform.Rotate(speed * Vector3.left * Time.deltaTime);
		}
	}
}

using UnityEngine;

/// SwarmCenter
/// Rotates the object around its vertical axis.
public class SwarmCenter : MonoBehaviour {
	public float speed; 
	/// Start
	/// Gives the object a random starting rotation around the vertical axis.
	void Start () {
	    transform.Rotate(new Vector3( 0, Random.Range(0f, 360f), 0 ));
	}
	
	/// Update
	/// Rotates the object by speed degrees per second.
	void Update () {
	    // Scaled by deltaTime so speed is degrees per second; a negative value spins the other
	    // way.
	    transform.Rotate(new Vector3( 0, speed * Time.deltaTime, 0 ));
	}
	
}

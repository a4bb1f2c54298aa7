using UnityEngine;

/// Groundrotate
/// Rotates the ground around the world up axis.
public class GroundRotate : MonoBehaviour {
	
 	private Transform localTransform;
	
/// Start
/// Sets local transform value
	  void Start () 
	  {
        localTransform = transform;
	  }

/// Update
/// Rotates the object around the vector 3 (5f * Vector3.up * Time.deltaTime).
      void Update () 
      {
       // Space.World turns about world up even if the ground is tilted; 5 degrees per second.
       localTransform.Rotate(5f * Vector3.up * Time.deltaTime,Space.World);
      }
}

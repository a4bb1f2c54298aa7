using UnityEngine;

/// FXBlock
/// Holds a list of particle prefabs.
public class FXBlock : MonoBehaviour {
	
	/* particlePrefabs:
	 * Particle prefabs assigned in the inspector.
	 */
	public GameObject[] particlePrefabs;
}

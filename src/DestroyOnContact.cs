/*
 * Destroys its own game object when a collider tagged "Player" enters its trigger.
 */
using UnityEngine;

public class DestroyOnContact : MonoBehaviour {

	void OnTriggerEnter(Collider c){
		if (c.gameObject.tag == "Player") {
			Destroy(gameObject);
		}
	}
}

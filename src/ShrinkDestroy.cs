/*
 * After Srink is called, shrinks the object a little every frame and destroys it once its x scale
 * reaches zero.
 */
using UnityEngine;

public class ShrinkDestroy : MonoBehaviour {

	public bool shrink;
	float speed = 7f;

	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

		if(shrink){
			float s = speed * Time.deltaTime;
			transform.localScale = transform.localScale - new Vector3(s,s,s);
			if(transform.localScale.x <= 0){
				Destroy(gameObject);
			}
		}
	}

	public void Srink(){
		shrink = true;
	}
}

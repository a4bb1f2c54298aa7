/*
 * Moves the object up and down in a cosine rhythm, or yaws it when multi is set, starting from a
 * random phase.
 */
using UnityEngine;

public class Bob : MonoBehaviour 
{
	private float timerCos;
	public bool multi;
	public float bobMulti = 2;
	public float bobDis = 0.005f;

	void Start () 
	{
		timerCos += Random.Range(0.001f,2.001f);
	}
	
	void FixedUpdate () 
	{
		if(!multi)
		{
			timerCos += Time.deltaTime;
			transform.Translate(new Vector3(0,Mathf.Cos(timerCos*bobMulti)*bobDis,0));
		}else{
			transform.Rotate(new Vector3(0,Mathf.Cos(timerCos*bobMulti)*bobDis,0));
		}
	}
}

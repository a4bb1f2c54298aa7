/*
 * Fades two renderers as the main camera approaches this object. Beyond startDis they keep the
 * alphas captured at Start, between hideDis and startDis they scale linearly, and inside hideDis
 * they are fully transparent.
 */
using UnityEngine;

public class Transition : MonoBehaviour {

	public Transform playerCam;
	public Transform dark;
	public Transform light;
	public float startDis = 10;
	public float hideDis = 3;
	public float darkStart = 1;
	public float lightStart = 1;

	// Use this for initialization
	void Start () {
		// The material's starting alpha replaces any inspector value.
		darkStart = dark.GetComponent<Renderer>().material.color.a;
		lightStart =light.GetComponent<Renderer>().material.color.a;
		playerCam = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		Color newDarkColor = dark.GetComponent<Renderer>().material.color;
		Color newLightColor = light.GetComponent<Renderer>().material.color;
		float dis = Vector3.Distance (transform.position, playerCam.transform.position);
		if (startDis > dis)
		{
			if (hideDis < dis)
			{
				// With the default distances of 10 and 3, a distance of 6.5 gives (6.5 - 3) / 7 =
				// 0.5 of the starting alpha.
				newDarkColor.a = ((dis - hideDis) / (startDis - hideDis)) * darkStart;
				newLightColor.a = ((dis - hideDis) / (startDis - hideDis)) * lightStart;
			}
			else
			{
				newDarkColor.a = 0;
				newLightColor.a = 0;
			}
		}
		else
		{
			newDarkColor.a = darkStart;
			newLightColor.a = lightStart;
		}
		dark.GetComponent<Renderer>().material.color = newDarkColor;
		light.GetComponent<Renderer>().material.color = newLightColor;
	}
}

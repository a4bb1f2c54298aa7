/*
 * Each physics step moves the camera toward camPoint by speed times the frame delta and keeps it
 * aimed at camFocus.
 */
using UnityEngine;

public class PlaneCamera : MonoBehaviour
{
    public Transform camPoint, camFocus;
    public float speed =5f;

	void Start ()
	{
	
	}

    void FixedUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, camPoint.position, speed*Time.deltaTime);
        transform.LookAt(camFocus);

    }
}

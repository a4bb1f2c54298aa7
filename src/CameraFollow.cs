/*
 * Keeps the camera a set distance behind and above target, easing toward the target's yaw and
 * height and always facing it. Setting rotating pauses all following.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public bool rotating;

	public GameObject tint;
	
	void LateUpdate() 
	{
		if (!target)
		{
			return;
		}
		if(!rotating)
		{
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;

			// Each frame closes a share of the gap: with rotationDamping 3 and 0.02 s frames, that
			// is 6 percent of the remaining angle.
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

			transform.position = target.position;
			// The camera is placed distance units back along the eased yaw, then its height is
			// replaced by the eased height.
			transform.position -= currentRotation * Vector3.forward * distance;

			Vector3 position = transform.position;
			position.y = currentHeight;
			transform.position = position;

			transform.LookAt (target);
		}
	}
}

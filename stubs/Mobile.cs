// Stand-in for Unity's two mobile input scripts (Joystick, CameraRelativeControl) and for the
// ScratchCardAsset package that three scripts name but do not use.
using UnityEngine;

/// <summary>A round area of the screen; position is a touch's offset from its centre over its
/// radius, zero with no touch inside.</summary>
public class Joystick : MonoBehaviour
{
	public Vector2 center;
	public float radius = 80;
	public Vector2 position;

	void Update()
	{
		position = Vector2.zero;
		foreach (Touch t in Input.touches)
			if ((t.position - center).magnitude <= radius) position = (t.position - center) / radius;
	}
}

/// <summary>While canMove, moves its object's CharacterController by its stick and W/A/S/D,
/// relative to the way its camera faces.</summary>
public class CameraRelativeControl : MonoBehaviour
{
	public Joystick moveJoystick;
	public Transform cameraTransform;
	public float speed = 5;
	public bool canMove = true;

	void Update()
	{
		CharacterController body = GetComponent<CharacterController>();
		if (!canMove || !body.enabled) return;
		Vector2 m = moveJoystick != null ? moveJoystick.position : Vector2.zero;
		if (Input.GetKey(KeyCode.W)) m.y = 1;
		if (Input.GetKey(KeyCode.S)) m.y = -1;
		if (Input.GetKey(KeyCode.A)) m.x = -1;
		if (Input.GetKey(KeyCode.D)) m.x = 1;
		Vector3 f = cameraTransform.forward;
		f.y = 0;
		f = f.normalized;
		Vector3 move = new Vector3(f.z, 0, -f.x) * m.x + f * m.y;
		if (move.sqrMagnitude > 1) move.Normalize();
		body.Move(move * speed * Time.deltaTime);
	}
}

namespace ScratchCardAsset
{
	public class ScratchCard { }
}

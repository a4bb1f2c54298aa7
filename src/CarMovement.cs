/*
 * Steers the car with physics each step from the on-screen stick or W, A and D, adding force along
 * its local x axis and yawing it. Start saves its pose and then switches the object off until the
 * car area enables it.
 */
using UnityEngine;

public class CarMovement : MonoBehaviour 
{
	public Joystick moveStick; 
	public float speed = 5; 
	public float turnSpeed = 5;
	private Vector3 startPos;
	private LayerMask l = 38932;

	private float moveSpeed;

	private Vector3 startRot;

	public CharaterController theBear;

	public ParticleSystem wake;

	void Start() 
	{ 
		l = ~l;
		startPos = transform.position;
		startRot = transform.eulerAngles;
		gameObject.SetActive(false);
	} 
	
	void FixedUpdate() 
	{ 
		moveSpeed = 0;
		Vector2 pos = moveStick.position;
		// With speed 5 and a 0.02 s step, a full stick gives a force of 0.1. Holding W sets that
		// same full value regardless of the stick.
		moveSpeed = pos.y * speed * Time.deltaTime;
		if(Input.GetKey("w"))
		{
			moveSpeed = speed * Time.deltaTime;
		}
		if(Input.GetKey("a"))
		{
			pos.x = -1;
		}
		if(Input.GetKey("d"))
		{
			pos.x = 1;
		}



		 // Particles emit only while moving forward; zero or reverse input turns them off.
		 if (moveSpeed > 0)
	        {
	            wake.enableEmission = true;
	        }
	        else
	        {
	             wake.enableEmission = false;
	        }
		// forward movement
		GetComponent<Rigidbody>().AddRelativeForce(new Vector3(moveSpeed, 0, 0)); 
		//Turn Ship
		transform.Rotate(new Vector3(0, turnSpeed * Time.deltaTime * pos.x, 0)); 
		// The x rotation is cleared after each turn, and the y and z angles are left as they are.
		Vector3 euler = transform.eulerAngles;
		euler.x = 0;
		transform.eulerAngles = euler;
	} 

	void OnTriggerEnter(Collider c)
	{
		if(c.tag == "PickUp")
		{
			PickUp p = c.gameObject.GetComponent<PickUp>();
			// The pickup is credited to theBear, which the car area sets when the player gets in.
			p.PickedUp();
			theBear.PickedUp(p.pickUpType);
		}
	}
}

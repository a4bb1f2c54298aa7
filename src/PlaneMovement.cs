/*
 * Flies a plane forward along its local x axis every physics step unless the bear's game is
 * paused. It steers from a joystick or the WASD keys and clamps its height to maxHeight. A
 * downward ray three units long slows the plane near the ground in proportion to its height. Fast
 * collisions, or any collision with ground below, call Crash, which restores the pose captured in
 * Start and blocks further crashes for three seconds. Pickups touched in flight are passed on to
 * the bear's controller.
 */
using UnityEngine;
using System.Collections;

public class PlaneMovement : MonoBehaviour
{
    public Transform prop;
    public Joystick moveStick;
    Vector3 startPos;
    public float speed = 5f, turnSpeed = 5f;
    float moveSpeed;
    /// <summary>
    /// Start inverts this value, so the raycasts hit every layer except the ones set here.
    /// </summary>
    LayerMask l = 38932;
    bool canCrash = true;
    public float maxHeight = 45f;
    Vector3 startRot;
    public CharaterController theBear;

	void Start ()
	{
       //invert the layermask
        l = ~l;
        startPos = transform.position;
        startRot = transform.eulerAngles;
        // The pose is recorded before the object deactivates itself, so the plane must start
        // active in the scene; StartPlane turns it back on.
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        // theBear is read on every step, so it must be set before the plane is active; PlaneArea
        // assigns it when the bear enters.
        if (!theBear.gp.paused)
        {
            // moveSpeed is a field so that OnCollisionEnter can judge the impact from the last
            // step. Within 3 units of ground the step scales with height: at 1.5 units it is half
            // of speed*deltaTime.
            moveSpeed = 0;
            RaycastHit hit;
            //if there's ground below.
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 3f, l))
            {
                //get the distance to the ground
                moveSpeed = speed * ((Vector3.Distance(hit.point, transform.position) / 3f)) * Time.deltaTime;
            }
            else
            {
                moveSpeed = speed * Time.deltaTime;
            }
            // The propeller turns a fixed 72 degrees per physics step, whatever the frame delta.
            prop.Rotate( new Vector3(72,0,0) );
            //go forward
            transform.Translate(new Vector3(moveSpeed, 0, 0));
            //get the stick pos
            Vector2 pos = moveStick.position;
            //replace stick with keys if inputting these
            if (Input.GetKey(KeyCode.W))
            {
                // Keys override the stick one axis at a time; if opposite keys are held together,
                // S and D win because they are checked later.
                pos.y = 1;
            }
            if (Input.GetKey(KeyCode.A))
            {
                pos.x = -1;
            }
            if (Input.GetKey(KeyCode.S))
            {
                pos.y = -1;
            }
            if (Input.GetKey(KeyCode.D))
            {
                pos.x = 1;
            }
            //rotate the plane
            transform.Rotate(new Vector3(0, turnSpeed * Time.deltaTime * pos.x, turnSpeed * Time.deltaTime * -pos.y));
            // Zeroing x after rotating removes roll about the forward x axis, leaving only yaw and
            // pitch.
            Vector3 r = transform.eulerAngles;
            r.x = 0;
            transform.eulerAngles = r;
            // The clamp applies after moving, e.g. a plane that reaches y 46 with maxHeight 45 is
            // set back to 45.
            if (transform.position.y > maxHeight)
            {
                Vector3 p = transform.position;
                p.y = maxHeight;
                transform.position = p;
            }
        }
    }

    public void Crash()
    {
        if (canCrash )
        {
            transform.position = startPos; transform.eulerAngles = startRot;
            // Run on the bear, which stays active, so that ending the flight does not halt the cooldown.
            theBear.StartCoroutine(CrashDelay());
        }
    }

    IEnumerator CrashDelay()
    {
        // While this is false, Crash does nothing.
        canCrash = false;
        yield return new WaitForSeconds(3f);
        canCrash = true;
    }

    void OnCollisionEnter()
    {
        // Impacts faster than 0.05 per step always crash; slower contacts crash only if ground
        // lies within 3 units below.
        if (moveSpeed > 0.05f)
        {
            Crash();
        }
        else
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 3f, l))
            {
                Crash();
            }
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "PickUp")
        {
            PickUp p = c.gameObject.GetComponent<PickUp>();
            //call the pickup/trigger
            p.PickedUp();
            // The pickup handles itself first, and then its pickUpType goes to the bear.
            theBear.PickedUp(p.pickUpType);
        }
    }
}

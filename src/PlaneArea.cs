/*
 * A trigger zone that swaps a static dummy plane for a flyable one. When a Player-tagged object
 * with a CharaterController enters while canUse is true, the zone passes itself to that
 * controller's EnterPlane coroutine. It also records which object stands for the bear. StartPlane
 * activates the plane, its camera and the return point and resets the plane through Crash.
 * EndButton runs ExitPlane and reopens the zone after five seconds, while EndPlane puts the dummy
 * back.
 */
using UnityEngine;

public class PlaneArea : MonoBehaviour
{
    public CharaterController bearCont;
    public GameObject bear, planeBackButton;
    public GameObject plane, dummy, planeCam, planeStick, returnPoint;
    public bool canUse = true;

	void Start ()
	{
	
	}

    public void StartPlane()
    {
        KongregateController.instance.FoundPlane();
        // Only CanUse sets this back to true, so the zone cannot be entered again during a flight
        // or the five-second wait after EndButton.
        canUse = false;
        dummy.SetActive(false);
        plane.SetActive(true);
        planeCam.SetActive(true);
        // Moves the plane to the pose it recorded in Start, unless its three-second crash cooldown
        // is still running.
        plane.GetComponent<PlaneMovement>().Crash();
        returnPoint.SetActive(true);
    }

    public void EndButton()
    {
        StartCoroutine(bearCont.ExitPlane(this));
        Invoke("CanUse", 5f);
    }

    void CanUse()
    {
        canUse = true;
    }

    public void EndPlane()
    {
        dummy.SetActive(true);
        plane.SetActive(false);
        planeCam.SetActive(false);
        planeStick.SetActive(false);
        returnPoint.SetActive(false);
    }

    void OnTriggerEnter(Collider c)
    {
        //if bear enters area turn off dummy and enable plane
        if (c.gameObject.tag == "Player" )
        {
            if (c.GetComponent<CharaterController>() != null && canUse)
            {
                bearCont = c.GetComponent<CharaterController>();
                StartCoroutine(bearCont.EnterPlane(this));
                // With touch movement the collider's own object is the bear; otherwise the
                // controller's playerObj is used.
                if (bearCont.touchMove)
                {
                    bear = c.gameObject;
                }
                else
                {
                    bear = bearCont.playerObj;
                }
                plane.GetComponent<PlaneMovement>().theBear = bearCont;
            }
        }

        // A Plane-tagged collider entering the zone ends the flight in the same way as the button.
        if (c.gameObject.tag == "Plane" )
            EndButton();
    }
}

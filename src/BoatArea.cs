/*
 * Hands the player over to a boat: a Player-tagged collider entering while canUse is set starts
 * the character's EnterBoat coroutine, passing this area so it can be called back, and EndButton
 * or a Boat-tagged collider starts ExitBoat. StartBoat and EndBoat swap the static dummy for the
 * driveable object and its camera, and back again.
 */
using UnityEngine;

public class BoatArea : MonoBehaviour 
{
	public CharaterController bearCont;
	public GameObject bear;
	public GameObject plane;

	public GameObject dummy;
	public GameObject planeCam;
	public GameObject planeStick;

	public bool canUse = true;

	public GameObject returnPoint;

	void Start()
	{
	}

	public void StartBoat()
	{
		KongregateController.instance.FoundBoat();
		canUse = false;
		dummy.SetActive(false);
		plane.SetActive(true);
		planeCam.SetActive(true);
		returnPoint.SetActive(true);
	}

	public void EndButton()
	{
		StartCoroutine(bearCont.ExitBoat(this));
		// CanUse is called by name after 5 seconds, so the area refuses re-entry until then.
		Invoke("CanUse",5);
	}

	void CanUse()
	{
		canUse = true;
	}

	public void EndBoat()
	{
		dummy.SetActive(true);
		plane.SetActive(false);
		planeCam.SetActive(false);
		planeStick.SetActive(false);
		returnPoint.SetActive(false);
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.tag == "Player")
		{
			if(c.GetComponent<CharaterController>() != null && canUse)
			{
				bearCont = c.GetComponent<CharaterController>();
				StartCoroutine(bearCont.EnterBoat(this));
				if(bearCont.touchMove)
				{
					bear = c.gameObject;
				}else{
					bear = bearCont.playerObj;
				}
				plane.GetComponent<BoatMovement>().theBear= bearCont;
			}
		}else if(c.gameObject.tag == "Boat")
		{
			EndButton();
		}
	}
}

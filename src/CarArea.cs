/*
 * Puts the player into a car: a Player-tagged collider entering while canUse is set starts the
 * character's EnterCar coroutine, passing this area, and EndButton or a Car-tagged collider starts
 * ExitCar. StartBoat and EndBoat swap the static dummy for the driveable object and its camera,
 * and back again.
 */
using UnityEngine;

public class CarArea : MonoBehaviour 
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
		KongregateController.instance.FoundCar();
		canUse = false;
		dummy.SetActive(false);
		plane.SetActive(true);
		planeCam.SetActive(true);
		returnPoint.SetActive(true);
	}

	public void EndButton()
	{
		StartCoroutine(bearCont.ExitCar(this));
		// CanUse is invoked by name after 5 seconds, keeping the area closed to re-entry until
		// then.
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
				StartCoroutine(bearCont.EnterCar(this));
				if(bearCont.touchMove)
				{
					bear = c.gameObject;
				}else{
					bear = bearCont.playerObj;
				}
				plane.GetComponent<CarMovement>().theBear= bearCont;
			}
		}else if(c.gameObject.tag == "Car")
		{
			EndButton();
		}
	}
}

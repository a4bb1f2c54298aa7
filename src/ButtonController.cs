/*
 * Casts a ray up to 100 units from this camera for each touch and mouse click. Button-tagged hits
 * are marked as hovered and are pressed when a touch ends or the mouse goes down.
 * HoldButton-tagged hits get Holding called every frame they are touched. After each press, input
 * is ignored for 0.15 seconds by TouchPause, which also runs once at start.
 */
using UnityEngine;
using System.Collections;

public class ButtonController : MonoBehaviour 
{
	public GameObject touchEffect;
	public float dTime;
	public GameObject bTouched;
	public bool canTouch; 

	private	bool moved;
	private Vector3 tPoint;
	private Buttons lButton;

	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(TouchPause());
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		Ray r = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		if(canTouch)
		{
			RaycastHit hit;
			if(Input.touchCount > 0)
			{
				for(int i = 0; i <Input.touchCount; i++)
				{
					r = GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(i).position);
					if (Physics.Raycast(r, out hit, 100))
					{
						if(hit.transform.gameObject.tag == "Button")
						{
							if(hit.transform.gameObject.GetComponent<Buttons>() != null)
							{
								// Buttons clears bHover in its own FixedUpdate, so hover holds
								// only while this raycast keeps setting it.
								hit.transform.gameObject.GetComponent<Buttons>().bHover = true;
							}
							if(Input.touchCount > 0)
							{
								if(Input.GetTouch(i).phase == TouchPhase.Began)
								{
									moved = false;
									tPoint = hit.point;
									if(hit.transform.gameObject.GetComponent<Buttons>() != null)			
									{
										lButton= hit.transform.gameObject.GetComponent<Buttons>();
									}
								}else if (Input.GetTouch(i).phase == TouchPhase.Moved)
								{
								}else if (Input.GetTouch(i).phase == TouchPhase.Ended)
								{
										if(hit.transform.gameObject.GetComponent<Buttons>() != null)
										{
											hit.transform.gameObject.GetComponent<Buttons>().Pressed();
										}
										// Touches stay locked until TouchPause sets canTouch
										// again, so one tap cannot press twice across frames.
										canTouch =false;
										StartCoroutine(TouchPause());
								}else{
									lButton= hit.transform.gameObject.GetComponent<Buttons>();
								}
							}else{

								if(hit.transform.gameObject.GetComponent<Buttons>() != null)
								{
									hit.transform.gameObject.GetComponent<Buttons>().Pressed();
								}
							}
						}else{
							// A touch over anything other than a Button removes the hover from the
							// last recorded button.
							if(lButton!= null)
							{
								lButton.bHover = false;
							}
						}
						if(hit.transform.gameObject.tag == "HoldButton")
						{
							if(hit.transform.gameObject.GetComponent<HoldButton>()!= null)
							{
								hit.transform.gameObject.GetComponent<HoldButton>().Holding();
							}
						}
					}

				}
			}
			if(Input.GetKeyDown(KeyCode.Mouse0))
			{

				r = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(r, out hit, 100))
				{
					if(hit.transform.gameObject.tag == "Button")
					{
						hit.transform.gameObject.GetComponent<Buttons>().Pressed();
						canTouch = false;
						StartCoroutine(TouchPause());
					}
				}
			}
		}
	}
	
	IEnumerator  TouchPause()
	{
		yield return new WaitForSeconds(0.15f);
		canTouch = true;
	}
}

/*
 * Copies the controller singleton's returnedString into theText every physics step once the
 * singleton exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class CallBackText : MonoBehaviour 
{
	public Text theText;

	void FixedUpdate()
	{
		if(KongregateController.instance != null)
		{
			theText.text = KongregateController.instance.returnedString;
		}
	}
}

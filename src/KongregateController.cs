/*
 * Keeps a single instance alive across scene loads and connects it to the Kongregate web API. Init
 * asks the page's JavaScript to load that API and report back to OnKongregateAPILoaded, which
 * stores the user's id, name and token. The other public methods submit named stats through
 * Application.ExternalCall.
 */
using UnityEngine;
using System;

public class KongregateController : MonoBehaviour {

	public static KongregateController instance;

	bool isKongregate = false;
	
	int userId = 0;
	string username = "Guest";
	string gameAuthToken = string.Empty;

	public string returnedString = "nothing";

	void Awake() 
	{
		// If another instance already exists, this copy, such as one from reloading its scene,
		// destroys itself so the first instance keeps receiving callbacks.
		if(instance != null) {
			Destroy(gameObject);	
		}
		else {
			instance = this;
			DontDestroyOnLoad(gameObject);		
		}
	}

	void Start()
	{
		Init();
	}

	public void Init()
	{
		// Runs only when the page defines kongregateUnitySupport; the arguments name the receiving
		// GameObject, KongregateObject, and the callback method to invoke.
		Application.ExternalEval(
			"if(typeof(kongregateUnitySupport) != 'undefined')" +
			"{" +
			" kongregateUnitySupport.initAPI('KongregateObject', 'OnKongregateAPILoaded');" +
			"};"
		);
	}

	public void FoodCollected(int amount)
	{
		Debug.Log ("Food Stat Sent");
		Application.ExternalCall("kongregate.stats.submit", "Food Collected", amount);
	}

	public void FoundSlide()
	{
		Application.ExternalCall("kongregate.stats.submit", "Find The Slide", 1);
	}

	public void FoundTrain()
	{
		Application.ExternalCall("kongregate.stats.submit", "Find The Train", 1);
	}

	public void FoundPlane()
	{
		Application.ExternalCall ("kongregate.stats.submit", "Find The Plane", 1);
	}

	public void FoundBoat()
	{
		Application.ExternalCall ("kongregate.stats.submit", "Find The Boat", 1);
	}

	public void FoundCar()
	{
		Application.ExternalCall ("kongregate.stats.submit", "Find The Car", 1);
	}

	void OnKongregateAPILoaded(string userInfoString)
	{
		isKongregate = true;

		// Expects at least three '|'-separated fields: user id, username and auth token; int.Parse
		// throws if the first field is not an integer.
		string[] parameters = userInfoString.Split( '|' );
		userId = int.Parse( parameters[0] );
		username = parameters[1];
		gameAuthToken = parameters[2];
		returnedString = "returned = " + userId.ToString() + " | " + username + " | " + gameAuthToken;
	}


}

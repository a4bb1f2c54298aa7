/*
 * Runs a timed splash on one object's material alpha. Start applies the inspector alpha, Update
 * fades it up once the timer passes one second and down after four, and from six seconds it writes
 * a stored level value and loads the loading scene.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

	public GameObject name;
	public float alpha;
	public bool fadeIn;
	public bool fadeOut;
	public float timer;

	// Use this for initialization
	void Start () {
		var color = name.GetComponent<Renderer>().material.color;
		color.a = alpha;
		name.GetComponent<Renderer>().material.color = color;
	}
	
	// Update is called once per frame
	void Update () {
		if (fadeIn)
		{
			var color = name.GetComponent<Renderer>().material.color;
			// At 0.75 per second, a fade from 0 to 1 takes about 1.33 seconds.
			alpha += Time.deltaTime * .75f;
			color.a = alpha;
			if (alpha >= 1)
			{
				fadeIn = false;
				alpha = 1;
			}
			name.GetComponent<Renderer>().material.color = color;
		}
		else if (fadeOut)
		{
			var color = name.GetComponent<Renderer>().material.color;
			alpha -= Time.deltaTime * .75f;
			color.a = alpha;
			if (alpha <= 0)
			{
				fadeOut = false;
				alpha = 0;
			}
			name.GetComponent<Renderer>().material.color = color;
		}
		timer += Time.deltaTime;
		// Each flag is only raised inside a short window, but once raised the fade keeps running
		// until alpha reaches its bound.
		if (timer > 1f && timer < 1.2f)
		fadeIn = true;
		else if (timer > 4 && timer < 4.2f)
		fadeOut = true;
		else if (timer > 6 && timer < 8f)
		{
			SecurePlayerPrefs.SetString("Level_To_Load", "0", Something.instance.something);
			Application.LoadLevel ("LoadingScreen");
		}
	}
}

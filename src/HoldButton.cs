/*
 * Each Holding call moves the panda forward and shows the hold texture for 0.25 s; FixedUpdate
 * counts that timer down and then restores the normal texture.
 */
using UnityEngine;

public class HoldButton : MonoBehaviour {

	private float timer;

	private CharaterController panda;

	public Texture hold;

	public Texture norm;

	void Start()
	{
		panda = GameObject.Find ("Panda_prefab").GetComponent<CharaterController>();

	}

	void FixedUpdate()
	{
		timer -= Time.deltaTime;
		if (timer <= 0) 
		{
			GetComponent<Renderer>().material.mainTexture = norm;
		}
	}

	public void Holding()
	{
		timer = 0.25f;
		panda.Forward ();
		GetComponent<Renderer>().material.mainTexture = hold;
	}
}

/*
 * Plays a sound and particle effect and spawns foodItem at foodPoint the first time a Ball-tagged
 * collider enters this trigger.
 */
using UnityEngine;

public class BallTarget : MonoBehaviour 
{
	public GameObject foodItem;
	public ParticleSystem particle;
	public AudioClip sound;
	public Transform foodPoint;
	private bool once;

	void OnTriggerEnter(Collider c)
	{
		if(c.transform.tag == "Ball" && !once)
		{
			FoodExplosion();
		}
	}

	void FoodExplosion()
	{
		GetComponent<AudioSource>().PlayOneShot(sound);
		particle.Play();
		Instantiate(foodItem, foodPoint.position, foodPoint.rotation);
		once = true;
	}
}

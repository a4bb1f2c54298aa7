/*
 * A collectible that, on its first pickup, reports its type to GamePlay on GUI_Camera, shrinks its
 * item and shadow, plays particles and destroys itself after destroyTimer seconds.
 */
using UnityEngine;
using System.Collections;

public class PickUp : MonoBehaviour {

	public enum type {melon, carrot, pumpkin};
	public type pickUpType = type.melon;
	public GameObject item;
	public GameObject shadow;
	public ParticleSystem part;
	public GamePlay gp;
	public bool pickedUp;
	public float destroyTimer = 0.2f;
	public int soundOn = 1;

	void Start(){
		soundOn = PlayerPrefs.GetInt("Sound");
		gp = GameObject.Find("GUI_Camera").GetComponent("GamePlay") as GamePlay;
	}

	public void PickedUp(){
		// The pickedUp flag makes later calls do nothing, so GamePlay counts each pickup once.
		if(!pickedUp){
			pickedUp = true;
			gp.PickedUp(pickUpType);
			item.GetComponent<ShrinkDestroy>().Srink();
			shadow.GetComponent<ShrinkDestroy>().Srink();
			StartCoroutine(DestroyPickUp());
			part.Play ();
		}
	}

	IEnumerator DestroyPickUp(){
		yield return new WaitForSeconds(destroyTimer);
		Destroy(gameObject);
	}
}

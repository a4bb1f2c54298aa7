/*
 * Drives a day clock for collection rounds: once play starts, a clock hand turns half a circle
 * over dayLength seconds of unpaused time, after which it calls GamePlay.GameOver once.
 */
using UnityEngine;

public class LevelTimer : MonoBehaviour {
	public float dayLength = 120;
	public float dayTimer = 120f;

	public float ambMin = 0.1f;
	public float ambMax = 0.8f;
	public float lightMin = 0.03f;
	public float lightMax = 0.2f;

	public float skyMin = 0.01f;
	public float skyMax = 0.5f;

	public float starMin = 0.01f;
	public float starMax = 0.5f;

	private float noon = 10f;
	private float curAmb;

	public bool afternoon;

	public Light sun;
	public GameObject clockHand;
	public float handRot;
	public Material skyBox;

	private GamePlay gp;

	public GameObject sky;

	// Use this for initialization
	void Start () {
		dayTimer = 0f;
		curAmb = ambMin;
		// Halfway point of the day, e.g. 60 s for a 120 s day.
		noon = dayLength * 0.5f;

		// Degrees per second so the hand sweeps 180 degrees in one day, e.g. 1.5 for a 120 s day.
		handRot = 180f / dayLength;
		gp = gameObject.GetComponent<GamePlay>();
		sky = GameObject.Find ("Sky");
	}
	
	void FixedUpdate () {
		if (gp.gameStarted) {
			// from 0 to dayLength
			if (dayTimer < dayLength) {
				// Time and the hand stop while paused; once the day is over, the gameOver check
				// makes the end call happen only once.
				if (!gp.paused) {
					clockHand.transform.Rotate (Vector3.forward * handRot * Time.deltaTime);
					dayTimer += Time.deltaTime;
				}
			} else if (!gp.gameOver) {
				gp.GameOver ();
			}
		}
	}
}

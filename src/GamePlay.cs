/*
 * Runs one round of a food-gathering game in one of three modes (collect, race or tag), chosen
 * from a stored preference, and ends it with an animated tally that adds the round's food to the
 * saved running total. Start reads the mode and launches the StartGame coroutine, which configures
 * the scene for that mode, fades in from black and only then sets gameStarted. Pickups and
 * checkpoints call PickedUp and PassedPoint, FixedUpdate advances the race or tag clock, and
 * RaceOver or GameOver (the latter also called by LevelTimer) freezes everyone and starts
 * UpdateTots. Digits are drawn by swapping textures from numsText, whose index equals the digit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GamePlay : MonoBehaviour {
	public enum GameType{collection, race, tag};
	public GameType gameType;
	public enum LevelType{dirt, snow};
	public LevelType levelType;

	public GameObject collectionHUD;
	public GameObject raceHUD;
	public GameObject tagHUD;

	public GameObject lSide;

	public List<Texture> numsText = new List<Texture>();
	public List<GameObject> melonNums = new List<GameObject>();
	public List<GameObject> carrotNums = new List<GameObject>();
	public List<GameObject> pumpkinNums = new List<GameObject>();

	public int melonGot;
	public int carrotGot;
	public int pumpkinGot;
	/// <summary>
	/// Food earned in the current round; pickups and end-of-round bonuses add to it, and UpdateTots
	/// counts it back down to zero on screen.
	/// </summary>
	public int totalFruit;
	/// <summary>
	/// Saved lifetime food total, read in Awake and written back once per round in UpdateTots.
	/// </summary>
	public int playersTotal;

	public bool gameStarted;
	public bool paused;
	public bool gameOver;

	public GameObject pauseScreen;
	public GameObject pauseWords;
	public GameObject endGameWords;

	public CharaterController bear;
	public List<AIPanda> ai_bears = new List<AIPanda>();

	public GameObject endGameTotals;
	public bool updateTot;
	public int totNeeded;
	public int tot;

	public List<GameObject> totals = new List<GameObject>();
	public List<GameObject> pandaFood = new List<GameObject>();

	private bool fadeIn;
	private bool fadeOut;
	public Texture fText;
	public float alphaFadeValueScreen = 1f;

	public ParticleSystem part_Start;
	public ParticleSystem part_carrots;

	public AudioClip sound_carrots;

	public bool raceStarted;
	public float raceTimer;

	public List<RacePoints> racePoints = new List<RacePoints>();
	/// <summary>
	/// Index of the checkpoint the player must reach next; it also indexes racePoints in
	/// CyclePoints.
	/// </summary>
	public int curRacePoint;

	public GameObject raceTimesMinOne;
	public GameObject raceTimesMinTen;
	public GameObject raceTimesSecOne;
	public GameObject raceTimesSecTen;

	public List<GameObject> racePointsTotatls = new List<GameObject>();
	public List<GameObject> racePointsCurrents = new List<GameObject>();

	public GameObject endRaceWordsWon;
	public GameObject endRaceWordsLost;

	public GameObject it;
	public float tagTimer;

	public GameObject tagTimesMinOne;
	public GameObject tagTimesMinTen;
	public GameObject tagTimesSecOne;
	public GameObject tagTimesSecTen;

	public GameObject touchPanda;
	public GameObject stickPanda;

	public GameObject blockers;

	public GameObject clock;
	public Renderer blackSquare;
	private float blackFadeAmt;

	void Awake(){
		GetComponent<AudioSource>().volume = 0.4f;

		// Touch mode keeps the touch controls and also removes the blockers object; any other
		// stored value uses the stick controls.
		if (PlayerPrefs.GetString ("Control_Mode") == "touch") {
			touchPanda.SetActive (true);
			Destroy (stickPanda);
			Destroy (blockers);
		}
		else {
			stickPanda.SetActive (true);
			Destroy (touchPanda);
		}

		// The saved total is stored as a string, so it is parsed back into an int here.
		playersTotal = int.Parse(SecurePlayerPrefs.GetString ("Total_Food",Something.instance.something));
	}

	// Use this for initialization
	void Start () {
		// Find what the game type is. Collection of a set number of fruits or races to points
		string tSt = PlayerPrefs.GetString ("Game_Mode");
		// An unrecognised or missing mode leaves gameType at its inspector value.
		switch (tSt) {
		case ("Collect"):
			gameType = GameType.collection;
			break;
		case ("Race"):
			gameType = GameType.race;
			break;
		case ("Tag"):
			gameType = GameType.tag;
			break;
		}

		SetGUI ();

		// Changing the number sprites to the right amount
		ChangeNumbers (melonNums, totalFruit,false);
		endGameTotals.SetActive (false);
		endGameWords.SetActive (false);

		// Starting to setup for the game
		StartCoroutine (StartGame ());
		// Draws the starting race time before the race begins, so the clock shows the full
		// allowance.
		UpdateTimer ();
	}

	IEnumerator StartGame(){
		yield return new WaitForSeconds (1f);
		// Mode setup runs one second in, after Start has set gameType; SetForGameType destroys
		// objects that other modes don't use.
		SetForGameType ();
		yield return new WaitForSeconds (3f);
		StartCoroutine (FadeBlackOut ());
		yield return new WaitForSeconds (0.5f);
		part_Start.Play ();
		yield return new WaitForSeconds (2f);

		// Play begins about 6.5 seconds after StartGame starts (1 + 3 + 0.5 + 2); until then
		// FixedUpdate and LevelTimer do nothing.
		gameStarted = true;
		bear.StartMove ();
		if (gameType == GameType.tag) {
			// In tag the player starts as the one who is it, and each AI bear is told to start
			// tagging.
			it = bear.gameObject;
			bear.it = true;
			for (int i = 0; i < ai_bears.Count; i++) {
				ai_bears [i].StartTag ();
			}
		}
	}

	void FixedUpdate(){
		// This updates in tile for the totals when you reach the end of the game
		if (updateTot == true) {
			// Steps the on-screen total toward totNeeded once per physics tick while updateTot is
			// set.
			AddTot ();
		}

		if (!gameOver) {
			// The Race game timer
			if (gameType == GameType.race) {
				// The race clock counts down only after the start checkpoint is passed; reaching
				// zero ends the race as a loss.
				if (raceStarted == true && !paused) {
					raceTimer -= Time.deltaTime;
					UpdateTimer ();
					if (raceTimer <= 0) {
						raceStarted = false;
						RaceOver (false);
					}
				}
					
				// The Tag game time
			} else if (gameType == GameType.tag) {
				// Tag time builds only while the player is not it, and it is later converted into
				// bonus food.
				if (gameStarted && !bear.it && !paused) {
					tagTimer += Time.deltaTime;
					UpdateTagTimer ();
				}
			}
		}
	}

	/*	Passed Point 
	 * 	Description: A check point is the way to earn more time and you get these by passing through checkpoints throughout the level.
	 */
	public void PassedPoint (RacePoints.PointType pt, int t){
		// The start point begins the race, point types add t seconds to the clock, and the end
		// point wins it; each passed point advances curRacePoint and shows the next one.
		if (pt == RacePoints.PointType.start) {
			raceStarted = true;
			curRacePoint += 1;
			CyclePoints ();
			ChangeNumbers (racePointsCurrents, curRacePoint, false);
		} else if (pt == RacePoints.PointType.end) {
			curRacePoint += 1;
			ChangeNumbers (racePointsCurrents, curRacePoint, false);
			raceStarted = false;
			RaceOver (true);
		} else if (pt == RacePoints.PointType.point) {
			raceTimer += t;
			curRacePoint += 1;
			CyclePoints ();
			ChangeNumbers (racePointsCurrents, curRacePoint, false);
		}
	}

	private void CyclePoints(){
		// Hides the point just passed and shows racePoints[curRacePoint]; at index 0 there is no
		// previous point to hide.
		if (curRacePoint != 0) {
			racePoints [curRacePoint - 1].gameObject.SetActive (false);
		}
		racePoints [curRacePoint].gameObject.SetActive (true);
	}

	/* 	Pause Function
	 * 	Description: Stops the game and puts a pauase screen up. Game can also be un paused on the pause screen
	 */
	public void Pause(){
		// Toggles pause for the player, AI bears and pause screen, and does nothing once the round
		// has ended.
		if (!gameOver) {
			if (paused) {
				paused = false;
				pauseScreen.GetComponent<SmoothMove> ().MoveBack ();
				bear.UnPaused ();
				for (int i = 0; i < ai_bears.Count; i++) {
					ai_bears [i].UnPauseBear ();
				}
			} else {
				paused = true;
				pauseScreen.GetComponent<SmoothMove> ().MoveToo ();
				bear.Paused ();
				for (int i = 0; i < ai_bears.Count; i++) {
					ai_bears [i].PauseBear ();
				}
			}
		}
	}

/* GameOver 
 * Description: The Game Ended and is tallied and counted up
 */
	public void GameOver(){
		// Marks the round over and paused so FixedUpdate and LevelTimer stop, shows the end panel,
		// freezes all bears, then tallies.
		gameOver = true;
		pauseWords.SetActive (false);
		endRaceWordsWon.SetActive (false);
		endRaceWordsLost.SetActive (false);
		endGameWords.SetActive (true);
		paused = true;
		pauseScreen.GetComponent<SmoothMove> ().MoveToo ();
		bear.GameEnded ();
		bear.Paused ();
		endGameTotals.SetActive (true);
		for (int i = 0; i < ai_bears.Count; i++) {
			ai_bears [i].PauseBear ();
		}

		StartCoroutine (UpdateTots ());
	}
	// End the Race because of a player winning or a timeout of the clock
	public void RaceOver(bool won){
		// Same shutdown as GameOver, but with a won or lost banner; a win converts the whole
		// seconds left into food, e.g. 37.8 s left adds 37.
		gameOver = true;
		pauseWords.SetActive (false);
		endRaceWordsWon.SetActive (false);
		endRaceWordsLost.SetActive (false);
		endGameWords.SetActive (false);

		if (won) {
			endRaceWordsWon.SetActive (true);
			totalFruit += (int)(raceTimer);
			ChangeNumbers (melonNums, totalFruit, false);
		} else {
			endRaceWordsLost.SetActive (true);
		}

		paused = true;
		pauseScreen.GetComponent<SmoothMove> ().MoveToo ();
		bear.Paused ();
		bear.GameEnded ();
		endGameTotals.SetActive (true);
		for (int i = 0; i < ai_bears.Count; i++) {
			ai_bears [i].PauseBear ();
		}

		StartCoroutine (UpdateTots ());
	}

	// Updates the totals on screen
	IEnumerator UpdateTots(){
		// Waits half a second, adds the tag bonus of one food per five seconds not being it (47 s
		// gives 9), then saves the new total before animating.
		GetComponent<AudioSource>().Stop();
		yield return new WaitForSeconds (0.5f);
		if (gameType == GameType.tag) {
			totalFruit +=  (int)(tagTimer * 0.2f);
		}
		ChangeNumbers (pandaFood, totalFruit, false);
		ChangeNumbers (totals, playersTotal, false);
		int spinTot = playersTotal;
		playersTotal += totalFruit;
		Debug.Log (playersTotal);
		// The sum is saved before the count-up runs, so leaving mid-animation still keeps the
		// earned food.
		SecurePlayerPrefs.SetString ("Total_Food", playersTotal.ToString (),Something.instance.something);
		KongregateController.instance.FoodCollected (totalFruit);
		part_carrots.enableEmission = true;
		// Each step moves one food from the round counter to the lifetime counter every 0.05 s,
		// e.g. 12 food takes 0.6 s.
		while (spinTot < playersTotal) {
			spinTot += 1;
			PlaySound (sound_carrots);
			ChangeNumbers (totals, spinTot, false);
			totalFruit -= 1;
			ChangeNumbers (pandaFood,totalFruit, false);
			yield return new WaitForSeconds (0.05f);
		}
		part_carrots.enableEmission = false;
	}

	// Race update timer function
	public void UpdateTimer(){
		string ss;
		string sss;

		// Splits the time into whole minutes and seconds, e.g. 125.7 s gives 2 minutes and 5
		// seconds, shown as 02:05 by taking each digit from the number's string.
		float minutes = Mathf.Floor(raceTimer / 60);
		float seconds = Mathf.Floor(raceTimer % 60);
		
		if(minutes > 9)
		{
			sss = minutes.ToString();
			ss = sss[0].ToString();
			raceTimesMinTen.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
			
			ss = sss[1].ToString();
			raceTimesMinOne.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
		}
		else if(minutes > 0)
		{
			sss = minutes.ToString();
			ss = sss[0].ToString();
			raceTimesMinTen.GetComponent<Renderer>().material.mainTexture = numsText[0];
			raceTimesMinOne.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
		}
		else
		{
			raceTimesMinTen.GetComponent<Renderer>().material.mainTexture = numsText[0];
			raceTimesMinOne.GetComponent<Renderer>().material.mainTexture = numsText[0];
		}
		
		if(seconds > 9)
		{
			sss = seconds.ToString();
			ss = sss[0].ToString();
			raceTimesSecTen.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
			
			ss = sss[1].ToString();
			raceTimesSecOne.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
		}
		else if(seconds > 0)
		{
			sss = seconds.ToString();
			ss = sss[0].ToString();
			raceTimesSecTen.GetComponent<Renderer>().material.mainTexture = numsText[0];
			raceTimesSecOne.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
		}
		else
		{
			raceTimesSecTen.GetComponent<Renderer>().material.mainTexture = numsText[0];
			raceTimesSecOne.GetComponent<Renderer>().material.mainTexture = numsText[0];
		}
	}

	// Tag update timer function
	public void UpdateTagTimer(){
		string ss;
		string sss;

		// Same digit split as UpdateTimer, applied to the tag clock.
		float minutes = Mathf.Floor(tagTimer / 60);
		float seconds = Mathf.Floor(tagTimer % 60);
		
		if(minutes > 9)
		{
			sss = minutes.ToString();
			ss = sss[0].ToString();
			tagTimesMinTen.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
			
			ss = sss[1].ToString();
			tagTimesMinOne.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
		}
		else if(minutes > 0)
		{
			sss = minutes.ToString();
			ss = sss[0].ToString();
			tagTimesMinTen.GetComponent<Renderer>().material.mainTexture = numsText[0];
			tagTimesMinOne.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
		}
		
		if(seconds > 9)
		{
			sss = seconds.ToString();
			ss = sss[0].ToString();
			tagTimesSecTen.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
			
			ss = sss[1].ToString();
			tagTimesSecOne.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
		}
		else if(seconds > 0)
		{
			sss = seconds.ToString();
			ss = sss[0].ToString();
			tagTimesSecTen.GetComponent<Renderer>().material.mainTexture = numsText[0];
			tagTimesSecOne.GetComponent<Renderer>().material.mainTexture = numsText[int.Parse(ss)];
		}
		else
		{
			tagTimesSecTen.GetComponent<Renderer>().material.mainTexture = numsText[0];
			tagTimesSecOne.GetComponent<Renderer>().material.mainTexture = numsText[0];
		}
	}

	/*	
	 * 	On complete row add rows of updating numbers on screen
	 * 	add 101, 11, 1 to the number amounts
	 */
	public void AddTot(){
		// Moves tot toward totNeeded in steps of 101, then 11, then 1, so large gaps close
		// quickly; e.g. from 0 to 250 it goes 101, 202, 213, 224, 235, 246, then 247 to 250.
		if(totNeeded > tot){
			if (totNeeded > tot + 1001) {
				tot += 101;
			} else if (totNeeded > tot + 101) {
				tot += 101;
			} else if (totNeeded > tot + 11) {
				tot += 11;
			} else if (totNeeded >= tot + 1) {
				tot += 1;
			}
			ChangeNumbers (totals, tot, false);
		}
	}

	/*	Picked up the fruit
	 * 	Description: The fruits are worth a differint points and you add them to the total
	 */
	public void PickedUp(PickUp.type t){
		// Carrots are worth 1, pumpkins 5 and melons 10, all added to the single food counter
		// shown on melonNums.
		switch (t) {
		case PickUp.type.carrot:
			totalFruit += 1;
			ChangeNumbers (melonNums, totalFruit, false);
			break;
		case PickUp.type.melon:
			totalFruit += 10;
			ChangeNumbers (melonNums, totalFruit, false);
			break;
		case PickUp.type.pumpkin:
			totalFruit += 5;
			ChangeNumbers (melonNums, totalFruit, false);
			break;
		}
	}

	/* 	Change on screen numbers and images to reflect the current amount
	 * 	filling zeroes is to make sure some flag displays, like time, have the leading zeros to make the look right
	 */
	private void ChangeNumbers(List<GameObject> n, int num, bool fillZero){
		// Hides every slot, then shows one digit texture per character of num from the left, e.g.
		// 305 lights three slots with textures 3, 0 and 5; with fillZero every slot is shown and
		// slots past the last digit show 0.
		string s = num.ToString();
		for (int i = 0; i < n.Count; i++) {
			n [i].SetActive (false);
		}
		if (!fillZero) {
			for (int i = 0; i < s.Length; i++) {
				n [i].SetActive (true);
				string b = s [i].ToString ();
				n [i].GetComponent<Renderer> ().material.mainTexture = numsText [int.Parse (b)];
			}
		} else {
			for (int i = 0; i < n.Count; i++) {
				n [i].SetActive (true);
				if (s.Length > i) {
					string b = s [i].ToString ();
					n [i].GetComponent<Renderer> ().material.mainTexture = numsText [int.Parse (b)];
				} else {
					n [i].GetComponent<Renderer> ().material.mainTexture = numsText [0];
				}
			}
		}
	}

	/// <summary>
	/// Same left-aligned digit drawing as ChangeNumbers without the zero-fill option.
	/// </summary>
	private void ChangeTime(List<GameObject> n, int num){
		string s = num.ToString();
		for (int i = 0; i < n.Count; i++) {
			n [i].SetActive (false);
		}
		for (int i = 0; i < s.Length; i++) {
			n [i].SetActive (true);
			string b = s [i].ToString ();
			n [i].GetComponent<Renderer> ().material.mainTexture = numsText [int.Parse (b)];
		}
	}

	public IEnumerator FadeInAndOut(){
		// Fades to black, and once 1.5 seconds have passed starts fading back out.
		StartCoroutine (FadeBlackIn ());
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (FadeBlackOut ());
	}

	public IEnumerator FadeBlackOut(){
		// Alpha falls by the frame time each frame, so a full fade from 1 to 0 takes about one
		// second.
		while (blackSquare.material.color.a > 0) {
			Color c = blackSquare.material.color;
			c.a -= Time.deltaTime;
			blackSquare.material.color = c;
			yield return new WaitForEndOfFrame ();
		}
	}

	public IEnumerator FadeBlackIn(){
		// Raises alpha by the frame time each frame until it reaches 1, taking about one second
		// from fully clear.
		while (blackSquare.material.color.a < 1) {
			Color c = blackSquare.material.color;
			c.a += Time.deltaTime;
			blackSquare.material.color = c;
			yield return new WaitForEndOfFrame ();
		}
	}

	/* Set for game type
	 * The clock and time skybox only is done in the morning collection mode
	 * The race mode has a timer and level checkpoints
	 */
	private void SetForGameType(){
		// Collection removes all checkpoints and AI bears; race turns off the day clock and
		// LevelTimer, hides every checkpoint but the current one and removes AI bears; tag removes
		// only the checkpoints.
		switch (gameType) {
		case GameType.collection:
			raceHUD.SetActive (false);
			tagHUD.SetActive (false);
			if (racePoints.Count > 0) {
				for (int i = 0; i < racePoints.Count; i++) {
					Destroy (racePoints [i].gameObject);
				}	
			}
			racePoints.Clear ();
			if (ai_bears.Count > 0) {
				for (int i = 0; i < ai_bears.Count; i++) {
					Destroy (ai_bears [i].gameObject);
				}	
			}
			ai_bears.Clear ();
			break;
		case GameType.race:
			gameObject.GetComponent<LevelTimer> ().enabled = false;
			clock.SetActive (false);
			collectionHUD.SetActive (false);
			tagHUD.SetActive (false);
			ChangeNumbers (racePointsCurrents, curRacePoint, false);
			ChangeNumbers (racePointsTotatls, racePoints.Count, false);

			if (curRacePoint == 0) {
				for (int ii = 0; ii < racePoints.Count; ii++) {
					racePoints [ii].gameObject.SetActive (false);
				}
			}
			
			CyclePoints ();
			for (int i = 0; i < ai_bears.Count; i++) {
				Destroy (ai_bears [i].gameObject);
			}
			ai_bears.Clear ();

			break;
		case GameType.tag:
			raceHUD.SetActive (false);
			for (int i = 0; i < racePoints.Count; i++) {
				if(racePoints[i] != null){
					Destroy (racePoints [i].gameObject);
				}
			}	
			racePoints.Clear ();
			break;
		}
	}
	private void SetGUI(){

	}

	private void PlaySound(AudioClip a){
		// Skips the clip while the source is still playing, so rapid tally ticks don't stack.
		if (!GetComponent<AudioSource> ().isPlaying) {
			GetComponent<AudioSource> ().PlayOneShot (a);
		}
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharaterController : MonoBehaviour {

	//Determines if you want to touch move or move with wad
	public bool touchMove;

	public Camera mCam;
	public CameraFollow camFol;
	public NavMeshAgent navAgent;

	public float camRotateSpeed = 5f;
	public float camRotatedist = 3f;

	public Animator anim;

	//Give the player the ability to stop tap input
	private bool canTap = true;
	//Used for calculating the movement for the WAD input
	private Vector3 moveDirection = Vector3.zero;
	//Speed for WAD input
	public float speed = 5;
	//Determines if you can move or are paused
	public bool canMove = true;
	//Current State of the panda
	public State curState;
	//Target position of the touch
	private Vector3 movePos;
	//Last position of panda
	private Vector3 previousPosition;
	//Current Speed of the moving panda
	public float curSpeed;
	//Jumping force
	public float jumpForce = 5000.0f;
	/// <summary>
	/// Start inverts this with ~, so raycasts hit every layer except 2, 11, 12 and 15.
	/// </summary>
	private LayerMask l = 1 << 2 | 1 << 11 | 1 << 12 | 1 << 15;
	//Check if holding left side of the screen
	private bool hold0;
	//Check if the left hold should work
	private bool holdTimer0;
	//Check if holding right side of the screen
	private bool hold1;
	//Check if the right hold should work
	private bool holdTimer1;
	//Mouse position from last frame
	public Vector3 lastMousePos;
	//Mouse position from last frame on the sides on the screen
	public Vector3 lastMousePos0;
	//Mouse position from last frame on the sides on the screen
	public Vector3 lastMousePos1;

	//Pointer to instantiate
	public GameObject pointer;
	//Keeps track of the pointer to clean up old pointers
	public GameObject lastPointer;

	//Game Board
	public GamePlay gp;
	//Pause Block to block any left or right sided taps while pausing
	public GameObject pauseBlock;

	//Track of all mouse positions
	public List<Vector3> lastMousePoss = new List<Vector3>();

	//Sound when picking up food
	public AudioClip foodPickUp;

	//Particle system showing dust off footsteps
	public ParticleSystem trail;

	//Last Position
	private Vector3 lastPos = Vector3.zero;
	public bool canTag = true;
	public bool it;
	public ParticleSystem tagEffect;

	public GameObject stars;

	private bool jumping;
	public bool buttonJump;

	public Transform moveSpot;
	public float speedJoy = 50;

	public float yVelocity;
	public float rotationDamping;

	public Transform pivot;
	public Joystick moveStick;
	public Joystick lookStick;

	public GameObject playerObj;

	private 	bool onSlide;

	//Material to show when snow or dirt level
	public Material dirt_mat;
	public Material snow_mat;

	//Stupid arse script to transfer panadas text on bear when starting
	public GameObject panadaBase;
	public Texture[] pandasText;

	//All of the different states the player can be in
	public enum State {
		idle = 0,
		running,
		jumping,
		onSlide,
		onPlane
	}

	//Wings Panda Hat
	public GameObject wings;
	
	public Transform panda;



	//Initalizes the beginning properites of the panda pieces
	void Start(){
		//Sets the bare mesh different textures
		string c = SecurePlayerPrefs.GetString("Current_Character", Something.instance.something);
		// int.Parse throws if the stored value is not a number, and the result must be a valid
		// index into pandasText.
		panadaBase.GetComponent<Renderer> ().material.mainTexture = pandasText[int.Parse(c)];
		// The texture array is emptied once the chosen texture is applied, so later reads of
		// pandasText get null entries.
		System.Array.Clear(pandasText,0, pandasText.Length);

		// Only character 6 keeps the wings.
		if (int.Parse (c) != 6) {
			wings.SetActive(false);
		}

		//gets game manager
		gp = GameObject.Find ("GUI_Camera").GetComponent<GamePlay>();
		//Assigns the player in the game manager
		gp.bear = this;

		//Determines the layermasks to move towards
		l = ~l;

		// Any other value, including a missing key, selects keyboard mode.
		if (PlayerPrefs.GetString ("Control_Mode") == "touch") {
			touchMove = true;
		} else {
			touchMove = false;
		}

		// In keyboard mode the on-screen joysticks start hidden and CameraRelativeControl starts
		// disabled.
		if (!touchMove) {
			playerObj.GetComponent<CameraRelativeControl>().canMove = false;
			moveStick.gameObject.SetActive(false);
			lookStick.gameObject.SetActive(false);
		}

		//Depending on the level changes the dust material
		if (gp.levelType == GamePlay.LevelType.dirt) {
			trail.GetComponent<Renderer>().material = dirt_mat;
		} else {
			trail.GetComponent<Renderer>().material = snow_mat;
		}
	}

	//Start of move
	public void StartMove (){
		if (!touchMove) {
			playerObj.GetComponent<CameraRelativeControl>().canMove = true;
			playerObj.GetComponent<CharacterController>().enabled = true;
			canMove = true;
		}else{
			canMove = true;
			navAgent.Resume ();
		}
	}

	//End of move
	public void StopMove(){
		// In keyboard mode canMove stays true; movement is stopped by disabling
		// CameraRelativeControl instead.
		if (!touchMove) {
			playerObj.GetComponent<CameraRelativeControl>().canMove = false;
			moveStick.gameObject.SetActive(false);
			canMove = true;
		}else{
			canMove = false;
			navAgent.Stop ();
		}
	}

	void Update () {
	
		// buttonJump is a one-frame request that is cleared below whether or not it was used.
		// jumping is reset only by a collision with Ground.
		if (buttonJump && !jumping) {
			panda.GetComponent<Rigidbody> ().AddForce (Vector3.up * jumpForce);
			jumping = true;
			anim.SetBool ("Jump", true);
		}
		buttonJump = false;

		if (touchMove) {
			TouchMovement();
		}

		if (!touchMove && !onSlide) {
			if (!gp.gameOver && gp.gameStarted) {
				Vector3 v_d = Vector3.zero;
				
				// The checks run in order, so S overrides W and D overrides A when both are held.
				if (Input.GetKey (KeyCode.W))
				{
					v_d.y = 1;
				}
				
				if (Input.GetKey (KeyCode.A))
				{
					v_d.x = -1;
				}
				
				if (Input.GetKey (KeyCode.S))
				{
					v_d.y = -1;
				}
				
				if (Input.GetKey (KeyCode.D))
				{
					v_d.x = 1;
				}

				// The vector is zero, length 1 or length about 1.41, so 0.1 only separates "no
				// key" from "some key".
				if(v_d.magnitude > 0.1f){
					if(curState != State.running){
						ChangeState(State.running);
					}
				}else{
					if(curState != State.idle)
						ChangeState(State.idle);
				}
			}
		}
	}

	public void GameEnded(){
		if(curState != State.idle)
			ChangeState (State.idle);
	}

	//Rotate the panda towards the correct direction
	void RotateToward (Vector3 tPos){
		//Determine angle
		var dir = tPos - transform.position;
		var rotation = Quaternion.LookRotation(dir);
		// The turn rate depends on frame time. At 60 fps the factor is about 0.13 of the remaining
		// angle per frame.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 8 * Time.deltaTime);
	}


	public void Forward(){
		
		// The camera forward is flattened to the horizontal plane so the push never points into or
		// away from the ground.
		Vector3 Direction1 = new Vector3((mCam.transform.forward).x, 0, (mCam.transform.forward).z).normalized;
		panda.GetComponent<Rigidbody> ().AddForce (1 * Direction1 * speedJoy);
		RotateToward(moveSpot.position);
	}
	
	public void JoyStickMove(){
		Vector3 Direction1 = new Vector3((pivot.forward).x, 0, (pivot.forward).z).normalized;
		Vector3 moveDir = Vector3.zero;

		// Input.GetKey here is read from Unity's keyboard state.
		Debug.Log("Movement");
		
		if (Input.GetKey (KeyCode.W))
		{
			Debug.Log("Movement2");
			moveDir.y = 1;
		}
		
		if (Input.GetKey (KeyCode.A))
		{
			moveDir.x = -1;
		}
		
		if (Input.GetKey (KeyCode.S))
		{
			moveDir.y = -1;
		}
		
		if (Input.GetKey (KeyCode.D))
		{
			moveDir.x = 1;
		}
		
		if(moveDir.magnitude > 0.1f){
			if(curState != State.running){
				ChangeState(State.running);
			}
		}else{
			if(curState != State.idle)
				ChangeState(State.idle);
		}
		
		// Diagonals such as (1,1) have length 1.41 and are scaled to 0.71 per axis, so they are
		// not faster.
		if (moveDir.sqrMagnitude > 1)
			moveDir.Normalize();


		// This pushes this object's Rigidbody, while Forward pushes panda's.
		GetComponent<Rigidbody> ().AddForce (moveDir.y * speedJoy * transform.forward);
		GetComponent<Rigidbody> ().AddForce (moveDir.x * speedJoy * transform.right);
		if (!Mathf.Approximately (moveDir.y, 0f) || !Mathf.Approximately (moveDir.x, 0f)) {
			Vector3 angles = transform.rotation.eulerAngles;
			// The target yaw is measured from the current heading. D alone gives +90 degrees and S
			// alone gives 180 degrees. yVelocity carries the smoothing state between frames.
			float target = transform.rotation.eulerAngles.y + Mathf.Atan2 (moveDir.x, moveDir.y) * Mathf.Rad2Deg;
			
			float angle = Mathf.SmoothDampAngle (angles.y, target, ref yVelocity, rotationDamping);
			
			angles.y = angle;
			transform.rotation = Quaternion.Euler (angles);
		}
	}
	//Function that moves the panda depending on how they were touched
	public void TouchMovement () {

		//Determine where to move
		if (!gp.paused && canTap && gp.gameStarted) {

			RaycastHit hit;
			Ray ray = mCam.ScreenPointToRay (Input.mousePosition);
			
			//If touch input
			if (Input.touchCount > 0) {
				//Create a ray from the screen from the touch position
				ray = mCam.ScreenPointToRay (Input.touches [0].position);

				//If there is a collider on the Ray
				if (Physics.Raycast (ray, out hit, 100, l)) {



					//If not touching the sides of the screen on init
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						// A touch starts as a tap. If it moves, hold0 marks it as a drag, so Ended
						// will not set a destination.
						hold0 = false;		
					
					//If dragging across the screen
					} else if (Input.GetTouch (0).phase == TouchPhase.Moved) {
						hold0 = true;
						// The previous frame's touch position comes from lastMousePos0. A 20 px
						// drag at speed 5 and 0.016 s per frame turns the camera 1.6 degrees.
						lastMousePos = lastMousePos0;
						Vector3 pos1 = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0);
						Vector3 diff = pos1 - lastMousePos;
						float p = diff.x;

						mCam.transform.RotateAround(transform.position, -Vector3.up, camRotateSpeed * p * Time.deltaTime);
						camFol.rotating = true;
						
					}else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
						//Make sure not touching left or right side of the screen
						if (!hold0 && hit.transform.gameObject.tag == "Ground" && canMove) {
							//Change the state to running
							movePos = hit.point;
							//Find the point to move to
							navAgent.SetDestination (hit.point);
							navAgent.Resume ();
							ChangeState(State.running);
							
							
							//Destroy pointer if one already exists
							if (lastPointer != null) {
								Destroy (lastPointer);
							}
							
							//Instantiate pointer for user feedback
							lastPointer = Instantiate (pointer, hit.point + new Vector3 (0, 0.1f, 0), pointer.transform.rotation) as GameObject;

							camFol.rotating = false;
						}
					}

					// This is updated only when the ray hits, so after misses the next delta spans
					// several frames.
					lastMousePos0 = new Vector3 (Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
				}

			//Desktop mosue input
			}else if (Input.GetKey (KeyCode.Mouse0)) {

				if (Physics.Raycast (ray, out hit, 100, l)) {
         			if (hit.transform.gameObject.tag == "Ground" && canMove) {
							movePos = hit.point;
							navAgent.SetDestination (hit.point);
							navAgent.Resume ();
							ChangeState(State.running);
							
							
							if (lastPointer != null) {
								Destroy (lastPointer);
							}
							lastPointer = Instantiate (pointer, hit.point + new Vector3 (0, 0.1f, 0), pointer.transform.rotation) as GameObject;

						camFol.rotating = false;
					}
				}
			}
		}

		//If the panda is running then check the time
		if (curState == State.running) {


			//Reset Ys on both the push position and the panda
			Vector3 d = movePos;
			// Heights are ignored so a difference in Y alone never blocks arrival. Arrival means
			// being within 0.1 units on the XZ plane.
			d.y = 0;

			Vector3 p = transform.position;
			p.y = 0;

			//If the panda close enough to the position then come to a stop
			if(Vector3.Distance(p,d) < 0.1f){
				ChangeState(State.idle);
			}
		}


	}

	//When a PickUp piece is grabbed
	public void PickedUp(PickUp.type t){
		// Every listed pickup plays the same clip. Other types play nothing.
		switch (t) {
			case PickUp.type.carrot:
				PlaySound(foodPickUp);
				break;
			case PickUp.type.melon:
				PlaySound(foodPickUp);
				break;
			case PickUp.type.pumpkin:
				PlaySound(foodPickUp);
				break;

		}
	}

	//Activated when the player pauses the game
	public void Paused(){
		if (pauseBlock != null) {
			pauseBlock.SetActive (true);
		}
		hold0 = false;
		hold1 = false;
		canTap = false;
		StopMove ();
		// Taps are blocked for 0.2 s so the press on the pause button is not also read as a move.
		// TapTimer0 then sets hold0, so the next tap must begin before it counts.
		StartCoroutine (TapTimer0 ());
	}


	//Activated when the player resumes the game
	public void UnPaused(){
		if (pauseBlock != null) {
			pauseBlock.SetActive (false);
		}
		hold0 = false;
		hold1 = false;
		canTap = false;
		StartMove ();
		StartCoroutine (TapTimer0 ());
	}

	//Couroutine delay to determine if the user taps on the pause or resume button
	IEnumerator TapTimer0(){
		//After a set amount time, make sure can tap is true and the panda can move
		yield return new WaitForSeconds (0.2f);
		canTap = true;
		hold0 = true;
	}

	//Function that sets the type of animation the animators plays
	private void ChangeState(State s){

		
		// curState is assigned only after the animator and trail have been updated. Idle stops the
		// agent only if one is assigned.
		switch (s) {
		case State.idle:
			anim.SetBool("OffPlane", false);
			anim.SetBool("OnSlide", false);	
			if (navAgent != null) {
				navAgent.Stop ();
			}
			trail.enableEmission = false;
			anim.SetBool ("Run", false);
		

			break;
			
		case State.running:
			trail.enableEmission = true;
			
			anim.SetBool ("Run", true);
			break;
		case State.jumping:

			break;
		case State.onSlide:
			StopMove ();
			trail.enableEmission = false;
			anim.SetBool ("Run", false);
			anim.SetBool("OnSlide", true);
			break;
		case State.onPlane:
			StopMove ();
			trail.enableEmission = false;
			anim.SetBool ("Run", false);
			anim.SetBool("OffPlane", false);
			break;

		}
		curState = s;
	}

	public IEnumerator EnterPlane(PlaneArea pa){
		anim.SetBool ("OnPlane", true);
		StopMove ();
		// The OnPlane flag is held for only 0.1 s. The 1 s wait lets the fade cover the camera
		// switch.
		yield return new WaitForSeconds (0.1f);
		anim.SetBool ("OnPlane", false);
		StartCoroutine(gp.FadeInAndOut());
		yield return new WaitForSeconds (1f);
		// The camera and its listener are turned off before the vehicle starts.
		mCam.gameObject.GetComponent<AudioListener> ().enabled = false;
		mCam.enabled = false;
		pa.StartPlane ();
		ChangeState (State.onPlane);
		if (!touchMove) {
			playerObj.GetComponent<CharacterController>().enabled = false;
			playerObj.GetComponent<CameraRelativeControl>().canMove = false;
			moveStick.gameObject.SetActive(false);
			lookStick.gameObject.SetActive(false);
		}
	}

	public IEnumerator ExitPlane(PlaneArea pa){
		StartCoroutine(gp.FadeInAndOut());
		StartMove();
		anim.SetBool ("OffPlane", true);
		// On exit the camera returns at once, but its AudioListener returns only after the 1 s
		// fade.
		mCam.enabled = true;

		yield return new WaitForSeconds (1f);
		anim.SetBool ("OffPlane", false);
		mCam.gameObject.GetComponent<AudioListener> ().enabled = true;
		pa.EndPlane ();
		ChangeState (State.idle);
	}

	public IEnumerator EnterBoat(BoatArea pa){
		anim.SetBool ("OnPlane", true);
		StopMove ();
		yield return new WaitForSeconds (0.1f);
		anim.SetBool ("OnPlane", false);
		StartCoroutine(gp.FadeInAndOut());
		yield return new WaitForSeconds (1f);
		mCam.gameObject.GetComponent<AudioListener> ().enabled = false;
		mCam.enabled = false;
		pa.StartBoat ();
		ChangeState (State.onPlane);
		if (!touchMove) {
			playerObj.GetComponent<CharacterController>().enabled = false;
			playerObj.GetComponent<CameraRelativeControl>().canMove = false;
			moveStick.gameObject.SetActive(false);
			lookStick.gameObject.SetActive(false);
		}
	}
	
	public IEnumerator ExitBoat(BoatArea pa){
		StartCoroutine(gp.FadeInAndOut());
		StartMove();
		anim.SetBool ("OffPlane", true);
		mCam.enabled = true;
		
		yield return new WaitForSeconds (1f);
		anim.SetBool ("OffPlane", false);
		mCam.gameObject.GetComponent<AudioListener> ().enabled = true;
		pa.EndBoat ();
		ChangeState (State.idle);
	}


	public IEnumerator EnterCar(CarArea pa){
		anim.SetBool ("OnPlane", true);
		StopMove ();
		yield return new WaitForSeconds (0.1f);
		anim.SetBool ("OnPlane", false);
		StartCoroutine(gp.FadeInAndOut());
		yield return new WaitForSeconds (1f);
		mCam.gameObject.GetComponent<AudioListener> ().enabled = false;
		mCam.enabled = false;
		pa.StartBoat ();
		ChangeState (State.onPlane);
		if (!touchMove) {
			playerObj.GetComponent<CharacterController>().enabled = false;
			playerObj.GetComponent<CameraRelativeControl>().canMove = false;
			moveStick.gameObject.SetActive(false);
			lookStick.gameObject.SetActive(false);
		}
	}
	
	public IEnumerator ExitCar(CarArea pa){
		StartCoroutine(gp.FadeInAndOut());
		StartMove();
		anim.SetBool ("OffPlane", true);
		mCam.enabled = true;
		
		yield return new WaitForSeconds (1f);
		anim.SetBool ("OffPlane", false);
		mCam.gameObject.GetComponent<AudioListener> ().enabled = true;
		pa.EndBoat ();
		ChangeState (State.idle);
	}

	public IEnumerator EnterSlide(){
		StartCoroutine(gp.FadeInAndOut());
		// onSlide is set at once and stops keyboard handling in Update during the 1 s fade.
		onSlide = true;
		yield return new WaitForSeconds (1f);
		ChangeState(State.onSlide);
	}

	public IEnumerator ExitSlide(Vector3 v, Slide s){
		StartCoroutine(gp.FadeInAndOut());
		StartMove();
		yield return new WaitForSeconds (1f);
		onSlide = false;
		s.StopHold ();
		if (touchMove) {
			// In touch mode the agent is warped along with the transform so it stays in sync with
			// the teleport. In keyboard mode playerObj is moved instead.
			transform.position = v;
			navAgent.Warp(v);
		} else {
			playerObj.transform.position = v;
		}
		ChangeState (State.idle);
	}

	IEnumerator Tag(GameObject g){
		canTag = false;
		anim.SetBool ("Tag", true);
		it = false;
		canMove = false;
		StopMove ();
		if (g.tag == "AI_Bear") {
			StartCoroutine (g.GetComponent<AIPanda>().Tagged());
		}
		// Waiting one frame lets the tagged bear's coroutine start before gp.it changes.
		yield return new WaitForEndOfFrame ();
		if (g.tag == "Player") {
			gp.bear.it = true;
		}
		gp.it = g;
		anim.SetBool ("Tag", false);
		// Tagging again is blocked for 1 s after a tag.
		yield return new WaitForSeconds (1f);
		StartMove ();
		canTag = true;
	}

	public IEnumerator Tagged(){
		canTag = false;
		anim.SetBool ("Tagged", true);
		StopMove ();
		yield return new WaitForEndOfFrame ();
		tagEffect.Play ();
		anim.SetBool ("Run", false);
		anim.SetBool ("Tagged", false);
		stars.SetActive (true);
		// A tagged player is held still for 7 s with stars shown.
		yield return new WaitForSeconds (7f);
		stars.SetActive (false);
		StartMove ();

		it = true;
		canTag = true;
	}


	void OnTriggerEnter(Collider c){
		if (c.tag == "PickUp") {
			PickUp p = c.gameObject.GetComponent<PickUp>();
			p.PickedUp();
			PickedUp(p.pickUpType);
		}


		// Only the current "it", and only while canTag is set, can tag a bear.
		if (c.tag == "AI_Bear") {
			if (canTag) {
				if (gp.it == gameObject) {
					StartCoroutine (Tag (c.gameObject));
				} 
			}
		}
	}
	
	void OnCollisionEnter(Collision c){
		if (c.transform.gameObject.tag == "Ground") {
			anim.SetBool("Jump", false);
			jumping = false;
		}
		if (c.transform.tag == "Ball") {
			if(touchMove){
				
				foreach(ContactPoint contact in c.contacts){
					if(contact.otherCollider.transform.tag == "Ball"){
						// The force is not normalized. A ball 0.5 units away gets 1200, and the
						// force is applied once for each matching contact.
						c.transform.GetComponent<Rigidbody>().AddForceAtPosition((c.transform.position - transform.position) * 2400, contact.point);
					}
				}
			}
		}
	}

	//Play a sound
	void PlaySound(AudioClip a){
		// An AudioSource is needed on this object. PlayOneShot lets sounds overlap.
		GetComponent<AudioSource>().PlayOneShot(a);
	}
}

/*
 * Drives an AI tag player. On Start it registers itself with the GamePlay found on "GUI_Camera"
 * and picks a trail material by level type. While it is "it", FixedUpdate raises its speed toward
 * 8 and steers the NavMeshAgent at the player bear; otherwise speed decays toward 3. Move casts a
 * ray down from just above the target to find a ground point. Trigger contacts either advance
 * waypoint routing or start the Tag coroutine, and Tagged freezes it for seven seconds before
 * making it "it".
 */
using UnityEngine;
using System.Collections;

public class AIPanda : MonoBehaviour {


	public enum State { idle = 0, running = 1 }
	public State curState;
	public float speed = 3.0f;
	public bool it = false;

	private NavMeshAgent navAgt;
	public Animator anim;

	private bool canMove = true;

	public bool chaseMode = false;

	public Transform firstPos;
	public GameObject nextPoint;
	public WayPointHub lastTouched;

	public bool wayPointMove = false;

	public GamePlay gp;

	public ParticleSystem tagEffect;
	public GameObject stars;
	public ParticleSystem trail;

	public Material dirt_mat;
	public Material snow_mat;

	private float minSpeed = 3.0f;
	private float maxSpeed = 8.0f;


	// Use this for initialization
	void Start () {
		gp = GameObject.Find("GUI_Camera").GetComponent<GamePlay>();
		gp.ai_bears.Add(this);

		navAgt = gameObject.GetComponent<NavMeshAgent>();
		if(gp.levelType == GamePlay.LevelType.dirt){
			trail.GetComponent<Renderer>().material = dirt_mat;
		}
		else{
			trail.GetComponent<Renderer>().material = snow_mat;
		}
	}

	public void StartTag(){
		navAgt.speed = this.speed;
		Move(firstPos.position);
		nextPoint = firstPos.gameObject;
	}

	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		if(gp.gameStarted && !gp.paused){
			if(it && canMove){
				if(speed < maxSpeed){
					// Speed grows by 0.1 per second of game time, so going from 3 to 8 takes about
					// 50 seconds; the last step can overshoot maxSpeed slightly.
					speed = speed + (Time.deltaTime*0.1f);
				}//end if
				Move(gp.bear.transform.position);
			}
			else{
				if(speed > minSpeed){
					speed = speed - (Time.deltaTime*0.1f);
				}
			}
		}//end if
		// This runs every physics step, even before the game starts or while paused, so the agent
		// always matches the current speed.
		navAgt.speed = speed;
	}

	public void Move(Vector3 mPos){
		if(canMove){
			if(chaseMode){
				return;
			}
			RaycastHit hit;
			Ray ray;
			// The origin is lifted 0.5 units so a target lying on the ground is still hit; if
			// nothing is hit within 100 units, the destination is left unchanged.
			ray = new Ray((mPos+(new Vector3(0.0f, 0.5f, 0.0f))), Vector3.down);
			if(Physics.Raycast(ray.origin, ray.direction, out hit, 100.0f)){ 
				navAgt.SetDestination(hit.point);
				navAgt.Resume();
				ChangeState(State.running);
			}//end if
		}
	}

	void ChangeState(State s){

		switch(s){
			case State.idle:
			navAgt.Stop();
			trail.enableEmission = false;
			anim.SetBool("Run", false);
				break;
			case State.running:
			trail.enableEmission = true;
			anim.SetBool("Run", true);
				break;
		}//end switch

	}

	public void PauseBear(){
		if(navAgt != null){
			navAgt.Stop();
			canMove = false;
		}
	}
	public void UnPauseBear(){
		if(navAgt != null){
			navAgt.Resume();
			canMove = true;
		}
	}
	
	IEnumerator Tag(GameObject g){
		anim.SetBool("Tag", true);
		it = false;
		if(g.tag == "Player"){
			StartCoroutine(gp.bear.Tagged());
		}
		// After waiting for the end of the frame, it hands gp.it to the tagged object and heads
		// back to nextPoint.
		yield return new WaitForEndOfFrame();
		gp.it = g;
		anim.SetBool("Tag", false);
		Move(nextPoint.transform.position);
	}

	public IEnumerator Tagged(){
		anim.SetBool("Tagged", true);
		anim.SetBool("Run", false);
		navAgt.Stop();
		canMove = false;
		yield return new WaitForEndOfFrame();
		tagEffect.Play();
		anim.SetBool("Tagged", false);
		stars.SetActive(true);
		// canMove stays false for these 7 seconds, which blocks both Move and chasing.
		yield return new WaitForSeconds(7.0f);
		canMove = true;
		it = true;
		stars.SetActive(false);
	}

	void OnTriggerEnter(Collider c){
		if(nextPoint == c.gameObject){
			if(c.tag == "WayPoint" && wayPointMove){
				c.gameObject.GetComponent<WayPoint>().PandaEnter(this);
			}//end if
			
			if(c.tag == "WayPointHub" && !wayPointMove){
				// A second touch of the same hub asks it for the next hub, while a first touch
				// records the hub and enters it.
				if(lastTouched == c.gameObject.GetComponent<WayPointHub>()){
					c.gameObject.GetComponent<WayPointHub>().PandaNextHub(this);
				}
				else{
					lastTouched = c.gameObject.GetComponent<WayPointHub>();
					c.gameObject.GetComponent<WayPointHub>().PandaEnter(this);
				}
			}//end if
		}//end if
		// This check ignores nextPoint, so any contact with the player while "it" counts as a tag.
		if(c.tag == "Player" && it){
			StartCoroutine(Tag(c.gameObject));
		}
	}



}

/*
 * Carries a player-tagged object along slidePoints in a car after a 1.5 second pause. On each
 * physics step while sliding, the car turns toward the current point and moves forward at that
 * point's speed, and the bear is placed on the seat. When the car is within 0.5 units of the
 * point, it moves on to the next one. At the last point the seat audio stops, the bear is held on
 * the seat and the controller's ExitSlide coroutine starts toward exit. StopHold releases the hold
 * and returns the car to the first point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Slide : MonoBehaviour
{
    public Transform slideCar, seat, exit;
    public List<Transform> slidePoints = new List<Transform>();
    public List<float> slideSpeeds = new List<float>();
    bool sliding;
    public GameObject bear;
    public CharaterController bearCont;
    public bool slideHold;
    public bool isSlide, isTrain;
    /// <summary>
    /// The index of the point the car is heading for; it starts at 1 because the car starts at
    /// slidePoints[0].
    /// </summary>
    public int curSlidePoint = 1;

    void Start()
    {

    }

    void FixedUpdate()
    {
        // Sliding comes before holding; when both are false the bear is left free.
        if (sliding)
            Sliding();
        else if (slideHold)
        {//if hold position bear on seat
            bear.transform.position = seat.position;
            bear.transform.rotation = seat.rotation;
        }
    }

    public void StopHold()
    {
        slideHold = false;
        //reset thecar's pos
        slideCar.transform.position = slidePoints[0].position;
        curSlidePoint = 1;
    }

    void Sliding()
    {
        // The seat audio is restarted only after it has stopped, so a playing clip is not cut off
        // on each step.
        if ( !seat.gameObject.GetComponent<AudioSource>().isPlaying )
        {
            seat.gameObject.GetComponent<AudioSource>().Play( );
        }
        //look toward target point
        RotateToward(slidePoints[curSlidePoint].position);
        //move car forward
        slideCar.transform.Translate(Vector3.forward * slideSpeeds[curSlidePoint] * Time.deltaTime);
        //move bear with seat
        bear.transform.position = seat.position;
        bear.transform.rotation = seat.rotation;
        //if near the target point either move to next. or stop and hold.
        if (Vector3.Distance(slideCar.position, slidePoints[curSlidePoint].position)< 0.5f)
        {
            if (curSlidePoint + 1 == slidePoints.Count)
            {
                seat.gameObject.GetComponent< AudioSource >( ).Stop( );
                // The hold is set in the same step that sliding ends, so later steps keep the bear
                // on the seat until StopHold.
                slideHold = true;
                sliding = false;
                StartCoroutine(bearCont.ExitSlide(exit.position, this));
            }
            else
            {
                curSlidePoint++;
            }
        }
    }

    void RotateToward (Vector3 tPos)
    {
        Vector3 relativePos = tPos - slideCar.position;

        // the second argument, upwards, defaults to Vector3.up
        Quaternion rotateTo = Quaternion.LookRotation(relativePos);
        // Slerp by 8*deltaTime turns the car toward the point gradually instead of snapping to it.
        slideCar.rotation = Quaternion.Slerp(slideCar.rotation, rotateTo, 8*Time.deltaTime);
    }
    IEnumerator SlidePause()
    {
        yield return new WaitForSeconds(1.5f);
        sliding = true;
    }

    //when bear enters
    void OnTriggerEnter(Collider c)
    {
        // Any Player-tagged collider starts the pause, even one without a CharaterController; in
        // that case bear and bearCont keep their earlier values.
        if (c.gameObject.tag == "Player")
        {
            //get whatt bear is being controlled by, change animations to fall.
            
            if (c.GetComponent<CharaterController>() != null)
            {
                bearCont = c.GetComponent<CharaterController>();
                StartCoroutine(bearCont.EnterSlide());
                // isSlide is checked first, so only one find is reported to the shared controller
                // instance even if both flags are set.
                if(isSlide)
                {
                    KongregateController.instance.FoundSlide ();
                }
                else if ( isTrain )
                {
                    KongregateController.instance.FoundTrain();
                }
                if (bearCont.touchMove)
                {
                    bear = c.gameObject;
                }
                else
                {
                    bear = bearCont.playerObj;
                }
            }


            //start the sliding after a pause
            StartCoroutine(SlidePause());
        }
    }
}

/*
 * Turns touches into calls on the player. A release that is quick and far enough away becomes
 * swipe with a unit direction, and a touch held for over half a second without a swipe or cancel
 * reports a long press. All touches share one start time and position, so each new touch restarts
 * the gesture.
 */
using UnityEngine;

public class swipeScript : MonoBehaviour
{

    public GameObject playerGo;
    playerScript playerSc;

    float fingerStartTime;
    Vector2 fingerStartPos;
    bool isSwipe;
    /// <summary>
    /// A release counts as a swipe only beyond this many pixels and within maxSwipeTime, which
    /// Start sets to 0.8 seconds.
    /// </summary>
    float minSwipeDist = 30f;
    float maxSwipeTime;
    /// <summary>
    /// Time of the last begin, cancel or swipe; the long press is measured from it.
    /// </summary>
    float touchTime;

    float lpressTime=0.5f;
    
	void Start ()
    {
        maxSwipeTime = 0.8f;
        playerSc = (playerScript)playerGo.GetComponent(typeof(playerScript));
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                TouchPhase phase = touch.phase;
                switch (phase)
                {
                    case TouchPhase.Began:
                        /* this is a new touch */
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        touchTime = Time.time;

                        break;

                    case TouchPhase.Canceled:
                        /* The touch is being canceled */
                        isSwipe = false;
                        touchTime = Time.time;
                        playerSc.longPressed(false);
                        break;

                    case TouchPhase.Ended:

                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        // A release 0.3 seconds after the start and 40 pixels away is a swipe; a
                        // release after 0.9 seconds, or only 20 pixels away, is not.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            Vector2 direction = touch.position - fingerStartPos;
                            Vector2 swipeType = Vector2.zero;


                            // Ties count as vertical. For example, direction (10, -50) gives (0,
                            // -1), a downward swipe.
                            if (Mathf.Abs(direction.x) <= Mathf.Abs(direction.y))
                                // the swipe is vertical:
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            else
                                // the swipe is horizontal:
                                swipeType = Vector2.right * Mathf.Sign(direction.x);

                            touchTime = Time.time;
                            playerSc.longPressed(false);
                            playerSc.swipe(swipeType);
                        }
                     break;
                }
            }

            // Runs every frame while a touch is down. touchTime is not updated here, so
            // longPressed(true) repeats each frame until a new touch, a cancel or a swipe.
            // Restarting fingerStartTime means a later release times its swipe from this frame.
            if ((Time.time - touchTime) > lpressTime)
            {
                playerSc.longPressed(true);
                isSwipe = true;
                fingerStartTime = Time.time;
            }
            else
            {
                playerSc.longPressed(false);
            }


        }
	}
}

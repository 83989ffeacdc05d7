/*
 * Turns horizontal mouse or touch drags into a scroll position that PlayerSelector turns into a
 * selection, with inertia and snapping to whole numbers. In normal mode each physics step detects
 * press and release edges, then either runs a scripted lerp or moves by the drag velocity. Blocks
 * stop the motion, and after release the speed decays and the position eases to the nearest
 * integer. The velocity is sampled every third step. randomSwipe starts lottery mode: a capped
 * random speed spins the position, and a linear brake slows it. Once the selector reports a stable
 * selection, it unlocks and ends the lottery, or asks for a free respin.
 */
using UnityEngine;
using System.Collections;



public class massSwipe : MonoBehaviour 
{
    Vector3 startPosition;
    Vector3 stopPosition;
    Vector3 swipe;
    Vector3 lastPosition;
    Vector3 swipeSpeed;
    Vector3 clampedSpeed;
    Vector3 incrementedPosition;
    Vector3 targetPosition;
    [Range(0.0f,0.3f)]
    public float damping = 0.05f;
    [Range(0.0f, 0.3f)]
    public float lerpToInt = 0.05f;

    float scaleFactor = 1;
    [Range(0.1f,10.0f)]
    public float hapticScaleFactor = 5;

    [Range(1.0f, 5.0f)]
    public float lotterieBrake = 0.05f;
    [Range(10.0f, 30.0f)]
    public float maxLotterieSpeed = 10;
	[Range(100.0f, 2000.0f)]
	public float lotterieRange = 500.0f;

    bool pressed;
    bool oldPressed;
    public PlayerSelector ps;
    public lotterieManager lm;
    public bool randomActive;
    bool movementBlocked;
    bool movementBlockedUntilCleared;
    float LerpStartPosition;
    float LerpDuration;
    float positionLerpLeft = -1.0f;

    bool noFrictionWhileRandom;


	// Use this for initialization
	void Start () {
        // Negative and tied to screen width: on a 1000 px screen it is -0.001, so a rightward
        // drag, with a negative pixel delta, moves the position up.
        scaleFactor = -1.0f / Screen.width;
	}

    public void setPosition(float pos)
    {
        incrementedPosition.x = pos;
    }

    public void setPositionLerping(float pos, float duration)
    {
        targetPosition.x = pos;
        // A countdown from 1 to 0; its complement is the lerp progress.
        positionLerpLeft = 1;
        LerpStartPosition = incrementedPosition.x;
        LerpDuration = duration;
    }

    int cnt = 0;
    void everyThirdFixedUpdate()
    {
        if (!randomActive && pressed && !movementBlocked && !movementBlockedUntilCleared)
        {
            // The delta over three physics steps divided by 3 gives pixels per step; a 30 px
            // rightward drag yields -10.
            swipeSpeed = lastPosition - Input.mousePosition;
            lastPosition = Input.mousePosition;

            swipeSpeed /= 3;
        }
        else //onKlick
        {

        }
    }

    public void setNoFrictionWhileRandom(bool enable)
    {
        noFrictionWhileRandom = enable;
    }

	void FixedUpdate ()
    {
        cnt++;
        if (cnt >= 3)
        {
            everyThirdFixedUpdate();
            cnt = 0;
        }

        if (!randomActive)
        {
            if (Input.GetMouseButton(0))
            {
                pressed = true;
            }
            else
            {
                pressed = false;
            }

            // Edge detection against the previous step's state, which is stored at the end of the
            // normal branch.
            if (!oldPressed && pressed)
            {
                onKlick();
            }

            if (oldPressed && !pressed)
            {
                onRelease();
            }

            if (positionLerpLeft > 0) //lerping position
            {
                // With duration 0.5 and fixedDeltaTime 0.02, 0.04 is taken off per step, so it
                // takes 25 steps; Mathf.Lerp clamps the overshoot onto the target.
                positionLerpLeft -= Time.fixedDeltaTime / LerpDuration;
                float perc = 1 - positionLerpLeft;

                incrementedPosition.x = Mathf.Lerp(LerpStartPosition, targetPosition.x, perc);
            }
            else
            {
                

                if (!movementBlocked)
                {
                    if (!movementBlockedUntilCleared)
                    {
                        if (pressed)
                        {
                            // While held, the position tracks the sampled velocity with no
                            // damping: -10 × -0.001 × 5 adds 0.05 per step.
                            incrementedPosition += swipeSpeed * scaleFactor * hapticScaleFactor;
                        }
                        else
                        {
                            // After release, damping 0.05 keeps 95% of the speed each step while
                            // the position eases toward the nearest integer, so it settles on a
                            // whole entry.
                            swipeSpeed = Vector3.Lerp(swipeSpeed, Vector3.zero, damping);
                            incrementedPosition += swipeSpeed * scaleFactor * hapticScaleFactor;

                            incrementedPosition.x = Mathf.Lerp(incrementedPosition.x, Mathf.RoundToInt(incrementedPosition.x), lerpToInt);
                        }
                        
                    }
                    else
                    {
                        // A hard block snaps at once and zeroes the speed; lastPosition stays
                        // current so the first sample after clearing does not jump.
                        incrementedPosition.x = Mathf.RoundToInt(incrementedPosition.x);
                        swipeSpeed = Vector3.zero;
                        if (pressed)
                        {
                            lastPosition = Input.mousePosition;
                        }
                    }
                }
                else
                {
                    swipeSpeed = Vector3.zero;
                    if (pressed)
                    {
                        lastPosition = Input.mousePosition;
                    }
                }
            }
            // The selector's return value replaces the position, so it can alter where the scroll
            // ends.
            incrementedPosition.x = ps.setOffset(incrementedPosition.x);
            oldPressed = pressed;

        }
        else //randomActive = true
        {
           
            // The step speed is capped at maxLotterieSpeed, so a starting speed of 500 to 1000
            // moves at the cap until the brake brings it below.
            if ( swipeSpeed.magnitude > maxLotterieSpeed)
            {
                clampedSpeed = swipeSpeed.normalized * maxLotterieSpeed;
            }
            else
            {
                clampedSpeed = swipeSpeed;
            }

			// A fixed scale here, independent of screen width.
			float scaleFac = 0.003f;

            incrementedPosition += clampedSpeed * scaleFac * hapticScaleFactor;

            if (!noFrictionWhileRandom)
            {
                incrementedPosition.x = Mathf.Lerp(incrementedPosition.x, Mathf.RoundToInt(incrementedPosition.x), lerpToInt);
            }


            incrementedPosition.x = ps.setOffset_dirChange(incrementedPosition.x);

            // Checked every step while the spin runs; an unlockable entry ends the lottery,
            // otherwise a free spin follows.
            if (ps.isSelectionStable())
            {
                if (ps.getLotUnlockable())
                {

                    bool playUnlock = ps.unlockActualPlayer(true);
                    randomActive = false;

                    // Zeroed so the next normal-mode step carries no leftover spin.
                    swipeSpeed = Vector3.zero;

                    lm.setUnlockSuccess(playUnlock);

                    lm.setLotterieDone();
                }
                else
                {
                    lm.startFreeLotterie();
                }
            }
               


            if (!noFrictionWhileRandom)
            {
                // A linear brake: lotterieBrake is taken off each step toward zero, and once the
                // speed is within one brake of zero it is set to 0, so it never flips sign.
                if (Mathf.Abs(swipeSpeed.x) > lotterieBrake)
                {
                    if (swipeSpeed.x > 0)
                    {
                        swipeSpeed.x -= lotterieBrake;
                    }
                    else
                    {
                        swipeSpeed.x += lotterieBrake;
                    }
                }
                else
                {
                    swipeSpeed.x = 0;
                }
            }
        }

        
	}

    /// <summary>
    /// disables input method if true - if false but input has been disable nothing happens
    /// </summary>
    /// <param name="enable"></param>
    public void blockMovement(bool enable)
    {
        // Stays set until called again with false; the timed block below uses its own separate
        // flag.
        movementBlockedUntilCleared = enable;
    }

    public void blockMovement(float time)
    {
        movementBlocked = true;
        // Each call starts its own timer, and the first timer to finish clears the block.
        StartCoroutine(delayBlock(time));
        swipeSpeed = Vector3.zero;
    }

    IEnumerator delayBlock(float time)
    {
        yield return new WaitForSeconds(time);
        movementBlocked = false;
        swipeSpeed = Vector3.zero;
    }

    void onKlick()
    {
        startPosition = Input.mousePosition;
        lastPosition = startPosition;
    }

    void onRelease()
    {
        stopPosition = Input.mousePosition;
        processSwipe();
    }

    void processSwipe()
    {
        swipe = stopPosition - startPosition;
        // Both ends are zeroed after the delta is taken, ready for the next press.
        startPosition = stopPosition = Vector3.zero;
    }

	public void randomSwipe()
    {
        randomActive = true;
        swipeSpeed = Vector3.zero;
		// The speed is uniform between lotterieRange and twice that; Random.Range(0, 2) on ints
		// yields 0 or 1, giving each direction half the time.
		swipeSpeed.x = Random.Range(lotterieRange,2 * lotterieRange);

        int dir = Random.Range(0, 2);
        if (dir == 0)
        {
            swipeSpeed *= -1;
        }
    }

    public void stopMovement()
    {
        // Stops input and motion for one second.
        blockMovement(1.0f);
    }
}

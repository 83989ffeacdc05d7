/*
 * Moves a companion in a circle around the player and shifts an animated child along x by a curve
 * sampled over its time alive. companionEnable switches it on or off. Disabling hides companionSub
 * at once. A fresh enable resets the timer, and the next Update repositions the companion before
 * showing companionSub. FixedUpdate keeps orbiting either way, but the timer only advances while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;



public class CompanionMovement : MonoBehaviour
{
    public static CompanionMovement instance;

    public GameObject companionSub;

    Vector3 tmpPlayerPosition;

    public AnimationCurve xIntoScreen;
    public Transform AnimatedTransform;
    private float timeAlive;
    Vector3 aTrPos;
    bool newEnable = false;


    [Range(0.0f, 0.1f)]
    public float movementLerp = 0.02f;
    public bool rotateAroundPlayer = true;

    bool isEnabled = false;
    [Range(0, 360)]
    public float rotateSpeed = 10;
    Quaternion startRotation = Quaternion.identity;

    public GameObject player;

    float rotationPosition = 0;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void companionEnable(bool enabled)
    {
        if (isEnabled == false && enabled == true)
        {
            timeAlive = 0;
            newEnable = enabled;
        }

        if (enabled == false) companionSub.SetActive(false);

        isEnabled = enabled;
        tmpPlayerPosition = player.transform.position;
    }

    void Start ()
    {
        startRotation = companionSub.transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(newEnable)
        {
            newEnable = false;

            moveTransform();
            companionSub.SetActive(true);
        }
         
	}

    void moveTransform()
    {
        // The angle step uses fixedDeltaTime even when called from Update, so each call turns
        // rotateSpeed times the fixed step: 10 degrees per second at 0.02 s gives 0.2 degrees.
        transform.RotateAround(player.transform.position, Vector3.forward, Time.fixedDeltaTime * rotateSpeed);

        companionSub.transform.rotation = startRotation;

        aTrPos = this.transform.position;
        aTrPos.x += xIntoScreen.Evaluate(timeAlive);
        AnimatedTransform.position = aTrPos;
    }

    void FixedUpdate()
    {
        if (isEnabled)
        {
            timeAlive += Time.fixedDeltaTime;
            moveTransform();
        }
        else
        {
            timeAlive = 0;
            moveTransform();
        }
    }
}

/*
 * Runs a roadside event: the Animator trigger, a camera shake, timed invulnerability on the
 * player, an optional delayed bomb and a time slow. It starts either from OnBoxClick, which
 * clickRaycaster sends on a tap, or when an "EventTrigger" collider enters it.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class eventButton : MonoBehaviour {



    public bool isClickable = true;
    public Animator anim;
    public string animatorTrigger = "action";

    public float screenShakeDuration = 1f;
    public float screenShakeStrength = 1f;
	
    public float invulnerabilityTime = 3f;

	public float _delayToBomb = 1f;
	
	public bool enableTimeslow = true;


    private bool wasSet;
    private screenShake ss;
    private OnCollisionActivate oca;
	public ActionBomb _actionBombScript;
	PowerUpTimeSlow PUTS;

    /// <summary>
    /// Looks up the objects tagged "scripts" and "Player"; oca and PUTS are later used without null
    /// checks, so the player must carry both components.
    /// </summary>
    void Start()
    {
        ss = GameObject.FindGameObjectWithTag("scripts").GetComponent<screenShake>();
        oca = GameObject.FindGameObjectWithTag("Player").GetComponent<OnCollisionActivate>();
		PUTS = GameObject.FindGameObjectWithTag("Player").GetComponent<PowerUpTimeSlow>();
    }

    void OnBoxClick()
	{
		if(!wasSet && isClickable)
		{
            execute();
		}
	}

    private void execute()
    {
        if (anim != null)
        {
            anim.SetTrigger(animatorTrigger);
        }

        if (ss != null)
        {
            ss.camShake(screenShakeDuration, screenShakeStrength);
        }

        oca.setLimitedInvulnerability(invulnerabilityTime);
		
		if(_actionBombScript != null)
		{
			_actionBombScript.startDelayedBomb(_delayToBomb);
		}
		
		if(enableTimeslow)
		{
			 PUTS.externalTimeslow();
		}
		
		
        // Blocks further taps until the trigger path resets it.
        wasSet = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "EventTrigger")
        {
            // Runs whether or not wasSet is true, so a tapped event fires again here; afterward
            // the object is reset and hidden.
            execute();
            wasSet = false;
            gameObject.SetActive(false);
        }
    }

}

/*
 * Shows or hides environmentButtonObject at random, with chance eventPropability, on start and
 * again whenever OnSpawn is called; OnDespawn hides it. A positive TimeToButtonVanish hides a
 * shown button again after that many seconds.
 */
using UnityEngine;
using System.Collections;

public class randomEnableEventTrigger : MonoBehaviour {

	void Start () 
    {
        randomEnable();
	}

    public void OnSpawn()
    {
        randomEnable();
    }

    public void OnDespawn()
    {
        if (environmentButtonObject != null)
        {
            environmentButtonObject.SetActive(false);
        }
    }
    private void randomEnable()
    {
        float probability_choice = Random.Range(0, 1f);
        if (probability_choice < eventPropability)
        {
            if (environmentButtonObject != null)
            {
                environmentButtonObject.SetActive(true);
                if (TimeToButtonVanish > 0)
                {
                    StartCoroutine(delayedVanish());
                }
            }
        }
        else 
        {
            // Hiding on a failed roll clears a button left visible from an earlier showing.
            if (environmentButtonObject != null)
            {
                environmentButtonObject.SetActive(false);
            }
        }
    }


    public GameObject environmentButtonObject;
    public float eventPropability = 1f;

    public float TimeToButtonVanish = -1;

    /// <summary>
    /// WaitForSeconds runs on scaled game time, so a time slow lengthens the delay.
    /// </summary>
    private IEnumerator delayedVanish()
    {
        yield return new WaitForSeconds(TimeToButtonVanish);
        environmentButtonObject.SetActive(false);
    }
}

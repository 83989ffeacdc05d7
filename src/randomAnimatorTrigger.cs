/*
 * After startTime seconds, fires one Animator trigger every minTime to maxTime seconds, picked
 * from triggers either uniformly or by weight. Weights become consecutive ranges on a number line
 * whose length is their sum, and a random point on that line selects the trigger. _enabled, set by
 * OnEnable and OnDisable, skips firing while the component is disabled but keeps the timing loop
 * running.
 */
using UnityEngine;
using System.Collections;

public class randomAnimatorTrigger : MonoBehaviour {

	// Use this for initialization

    public Animator anim;
    public float minTime = 10f;
    public float maxTime = 15f;

    private float timeToNext;

    public float startTime = 30f;
    public ProbabilityString[] triggers;

    private int triggerLen;
    private int triggerRnd;

    public bool useProbability = true;
    private float probabilityResult;
    private float overallProbability;
    public bool actualizeProbabilities;

    private bool _enabled;

	void Start () {

        if (triggers != null)
        {
            triggerLen = triggers.Length;
            if(triggerLen == 0)
            {
                Debug.LogError("The script randomAnimatorTrigger on '" + this.name + "' has no triggers!");
            }
            else
            {
                calculateProbabilitySum();
            }
        }
        else
        {
            Debug.LogError("The script randomAnimatorTrigger on '" + this.name + "' has no triggers!");
        }

        if(anim == null)
        {
            Debug.LogError("The script  randomAnimatorTrigger on '" + this.name + "' has no animator!");
        }

        StartCoroutine(triggerCoroutine());

        _enabled = true;
	}

    /// <summary>
    /// Weights at or below 0.001 are raised to 0.001 in the shared entries, so no range is empty.
    /// Weights 1 and 3 give ranges 0..1 and 1..4 and a sum of 4.
    /// </summary>
    private void calculateProbabilitySum()
    {
        overallProbability = 0;
        foreach(ProbabilityString p_string in triggers)
        {
            if(p_string.probability <= 0.001f)
            {
                p_string.probability = 0.001f;
            }
            p_string.__probabilitySumMin = overallProbability;
            overallProbability += p_string.probability;
            p_string.__probabilitySumMax = overallProbability;
        }
    }
	
	private IEnumerator triggerCoroutine()
	{
        yield return new WaitForSeconds (startTime);
        while (true)
        {
            if (anim != null && triggers != null && _enabled)
            {
                if (!useProbability)
                {
                    // triggerLen is set only in Start; the integer Range excludes its upper bound,
                    // so every index from 0 to triggerLen-1 can come up.
                    triggerRnd = Random.Range(0, triggerLen);
                    anim.SetTrigger(triggers[triggerRnd].trigger);
                }
                else
                {
                    if(actualizeProbabilities)
                    {
                        // Recomputed on each firing so weight changes made at runtime take effect.
                        calculateProbabilitySum();
                    }

                    // With the ranges above, a roll of 2.5 falls in 1..4 and fires the second
                    // trigger.
                    probabilityResult = Random.Range(0f, overallProbability);
                    foreach (ProbabilityString p_string in triggers)
                    {
                        if ((probabilityResult >= p_string.__probabilitySumMin) && (probabilityResult < p_string.__probabilitySumMax))
                        {
                            anim.SetTrigger(p_string.trigger);
                        }
                    }
                }
            }
            timeToNext = Random.Range(minTime, maxTime);
            yield return new WaitForSeconds(timeToNext);
        }
	}
    void OnDisable()
    {
        _enabled = false;
    }

    void OnEnable()
    {
        _enabled = true;
    }
		
}

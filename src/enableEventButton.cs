/*
 * When a collider tagged "EventTrigger" enters, shows environmentButtonObject with chance
 * eventPropability. If TimeToButtonVanish is positive, it hides the object again after that many
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class enableEventButton : MonoBehaviour {

    public GameObject environmentButtonObject;
    /// <summary>
    /// Compared against a roll in 0..1; 0.25 shows the button on about a quarter of entries.
    /// </summary>
    public float eventPropability =1f;

    public float TimeToButtonVanish = -1;
	

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "EventTrigger")
        {
            float probability_choice = Random.Range(0, 1f);
            if (probability_choice < eventPropability)
            {
                if (environmentButtonObject != null)
                {
                    environmentButtonObject.SetActive(true);
                    if(TimeToButtonVanish > 0)
                    {
                        StartCoroutine(delayedVanish());
                    }
                }
            }


        }
    }
	
	private IEnumerator delayedVanish()
	{
        yield return new WaitForSeconds (TimeToButtonVanish);
		environmentButtonObject.SetActive(false);
    }
}

/*
 * Offers a rewarded ad that resets the current mission. A coroutine checks once per second and
 * enables the button only while an ad is available, registering the result callback on each check.
 * A successful ad sets the challenge manager's reset flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class newMissionByAd : MonoBehaviour {


	public Button watchAdButton;

	ChallengeManager cm;

	void Start()
	{

		watchAdButton.interactable=false;

		cm=ChallengeManager.instance;

		if(cm!=null)
		{
			StartCoroutine (testForAdvertisement ());
		}
	}

	// Update is called once per frame
	void Update () {
        
	}

	IEnumerator testForAdvertisement()
	{

		yield return new WaitForSecondsRealtime (0.5f);

		while(true)
		{

			if(AdManager.instance!=null){
				if(AdManager.instance.advertisementAvailable()){
					watchAdButton.interactable=true;
				}else{
					watchAdButton.interactable=false;
				}

                AdManager.instance.setAdCallback(addCallback);
            }
			
			yield return new WaitForSecondsRealtime (1);

		}

	}

	void addCallback(bool success)
	{
		Debug.Log ("Add success: "+success);
		if(success)
		{
			cm.reset = true;
		}
        else {
            
        }

		// The button is hidden after any result, success or not, so it is offered only once for
		// this object's lifetime.
		watchAdButton.gameObject.SetActive (false);
	}

	public void showAd()
	{
		// Stops the poll so it cannot re-enable the button while the ad is running.
		StopAllCoroutines ();
		watchAdButton.interactable = false;

		if(AdManager.instance!=null){
			if(AdManager.instance.advertisementAvailable()){
				AdManager.instance.ShowRewardedAd();
			}else{
				Debug.Log ("Ad not ready.");
			}
		}
	}

}

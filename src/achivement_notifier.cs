/*
 * Each second, sums the unclaimed reward of every listed achievement and shows the total in a
 * text. It turns a notification object on only when the sum is positive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class achivement_notifier : MonoBehaviour {

	public GameObject notificationObject; // object to activate if reward is available
	public Text notificationText; // text to write total rewardAmount to

	public ingameAchievement[] achievementsToTest;

	public int __availableSDs;
	public bool __notificationActive;

	// Use this for initialization
	void Start () {
		StartCoroutine (cyclicTest());

	}

	IEnumerator cyclicTest(){
		while(true){
			yield return new WaitForSeconds(1f);

			// Reset on each pass so the sum is recomputed rather than accumulated.
			__availableSDs = 0;
			foreach(ingameAchievement a in achievementsToTest){
				__availableSDs+=a.__actualRewardValue;
			}

			if(__availableSDs > 0){
				__notificationActive = true;
			}else{
				__notificationActive = false;
			}

			if(notificationText != null){
				if(__notificationActive){
					notificationText.text = __availableSDs.ToString();
				}else{
					notificationText.text = string.Empty;
				}
			}
			if(notificationObject != null){
				if(__notificationActive){
					// SetActive is called only when the hierarchy state differs. Under an inactive
					// parent this check stays false, so the call repeats every second.
					if(!notificationObject.activeInHierarchy){
						notificationObject.SetActive(true);
					}
				}else{
					if(notificationObject.activeInHierarchy){
						notificationObject.SetActive(false);
					}
				}
			}
		}
	}

}

/*
 * Once per real-time second, sums the unclaimed rewards of the listed achievements and publishes
 * the total in a static field. It writes the total to a text and shows an indicator object only
 * while the total is positive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class staticInformForAchievementReward : MonoBehaviour {

	public Text AchievementRewardValue;
	public GameObject AchievementAvailableInformObject;
	public ingameAchievement[] achievementList;
	public static int achievementValue = 0;
	public int __availableReward;

	// Use this for initialization
	void Start () {
		StartCoroutine (testForAchivementValue ());
	}

	// Update is called once per frame
	void Update () {

	}

	IEnumerator testForAchivementValue(){
		__availableReward = 0;
		float start = Time.realtimeSinceStartup;
		float now = start;
		float target = start+1;
		while(true){
			__availableReward = 0;
			foreach(ingameAchievement a in achievementList){
				__availableReward += a.__actualRewardValue;
			}
			achievementValue = __availableReward;
			AchievementRewardValue.text = achievementValue.ToString ();
			if (AchievementAvailableInformObject != null) {
				if (achievementValue > 0) {
					if (!AchievementAvailableInformObject.activeInHierarchy) {
						AchievementAvailableInformObject.SetActive (true);
					}
				} else {
					if (AchievementAvailableInformObject.activeInHierarchy) {
						AchievementAvailableInformObject.SetActive (false);
					}
				}
			}
			// Yields frame by frame until realtimeSinceStartup passes the target, which gives a
			// one-second wait that ignores time scale.
			while(now < target){
				now = Time.realtimeSinceStartup;
				yield return null;
			}
			// Measured from the frame that ended the wait, so each cycle lasts at least one
			// second.
			target = now + 1; // waits a second
		}
	}
}

/*
 * Moves an achievement's pending reward into the key bank and hides this object after claiming.
 */
using UnityEngine;

public class claimAchievementReward : MonoBehaviour {

	public ingameAchievement achievement;
	

	public void claim(){
		int reward = 0;
		if (achievement != null) {
			reward = achievement.collectReward();
			KeyBank.addKeys (reward);
			gameObject.SetActive (false);
		}
	}
}

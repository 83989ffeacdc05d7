/*
 * Adds one to the daily-challenge achievement's tracked count each time it is called.
 */
using UnityEngine;

public class countButtonForChallengeAchievement : MonoBehaviour {

	public void countForChallengeAchievement(){
		achievement_compl_daily_challenges.static_addAchievementValue(1);
	}
}

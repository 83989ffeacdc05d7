/*
 * The leaderboard component. std_call_transmitScore sends each value the game has counted for the
 * leaderboards (the counters GoogleLeaderboardValueCounter keeps in SecurePlayerPrefs) to its
 * leaderboard; std_call_computeAchievements reports every achievement whose counter has reached its
 * target as complete. Both go to the leaderboard service through Social; which leaderboard or
 * achievement id goes with which counter is set in the inspector.
 */
using UnityEngine;

public class GoogleLeaderboard : MonoBehaviour {

	[System.Serializable]
	public class LeaderboardValue
	{
		public string counterKey;
		public string leaderboardID;
	}

	[System.Serializable]
	public class AchievementValue
	{
		public string counterKey;
		public int targetValue;
		public string achievementID;
	}

	public LeaderboardValue[] leaderboardValues;
	public AchievementValue[] achievementValues;

	public void std_call_transmitScore () {
		foreach (LeaderboardValue lv in leaderboardValues) {
			string id = lv.leaderboardID;
			Social.ReportScore (SecurePlayerPrefs.GetInt (lv.counterKey), id, success => {
				if (!success) Debug.Log ("Score not transmitted to " + id);
			});
		}
	}

	public void std_call_computeAchievements () {
		foreach (AchievementValue av in achievementValues) {
			if (SecurePlayerPrefs.GetInt (av.counterKey) >= av.targetValue) {
				string id = av.achievementID;
				// 100 percent: the achievement is unlocked.
				Social.ReportProgress (id, 100.0, success => {
					if (!success) Debug.Log ("Achievement not reported: " + id);
				});
			}
		}
	}
}

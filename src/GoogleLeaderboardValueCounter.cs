using UnityEngine;

/*
 * Counts game events for the leaderboard (ship upgrades, drill upgrades, completed missions), each under
 * its own key in SecurePlayerPrefs, so that GoogleLeaderboard can send the totals later.
 */
public class GoogleLeaderboardValueCounter {

    public static void increaseCount(string counterKey){
        SecurePlayerPrefs.SetInt(counterKey, SecurePlayerPrefs.GetInt(counterKey) + 1);
    }
}

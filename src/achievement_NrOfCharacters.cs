/*
 * Tracks a character count for an in-game achievement the same way. Amounts arrive through the
 * static helper, and a once-per-second check forwards any value above __actualAchievementProgress
 * to setProgress. trackedValue starts from that progress right after init.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class achievement_NrOfCharacters : ingameAchievement {

    public static achievement_NrOfCharacters instance;
    public int trackedValue;


    void Awake ()
    {
        instance = this;
        
        init();
        StartCoroutine(cyclicTest());
        trackedValue = __actualAchievementProgress;
    }

    public void addAchievementValue(int cnt)
    {
        trackedValue = trackedValue + cnt;
    }

    /// <summary>
    /// Returns false without storing anything when Awake has not yet set the instance.
    /// </summary>
    public static bool static_addAchievementValue(int cnt)
    {
        if(instance!=null)
        {
            instance.addAchievementValue(cnt);
            return true;
        }
        return false;
    }

    private IEnumerator cyclicTest()
    {
        while(true)
        {
            yield return new WaitForSeconds(1f);
            // Counts only upward. Equal or smaller values leave the stored progress untouched.
            if(trackedValue>__actualAchievementProgress)
            {
                setProgress(trackedValue);
            }
        }
    }
}

/*
 * Tracks a mission-completion count for an in-game achievement. Other code adds to trackedValue
 * through the static helper, and once per second a value above the stored progress goes to
 * setProgress. Awake calls init, starts the check and then seeds trackedValue from
 * __actualAchievementProgress.
 */
using UnityEngine;
using System.Collections;

public class achievement_MissionsCompleted : ingameAchievement {

    public static achievement_MissionsCompleted instance;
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
    /// Returns false and drops the amount when no instance has woken yet, so callers can tell the
    /// update was lost.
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
            // Only increases are pushed. A lower trackedValue never reduces the stored progress.
            if(trackedValue>__actualAchievementProgress)
            {
                setProgress(trackedValue);
            }
        }
    }


}

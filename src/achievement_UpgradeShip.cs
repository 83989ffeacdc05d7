/*
 * Tracks ship upgrades for an in-game achievement. Besides amounts added through the static
 * helper, a once-per-second loop reads a pending counter from globalCryptoKeyManager, adds it to
 * trackedValue and clears it. It then forwards any value above __actualAchievementProgress to
 * setProgress.
 */
using UnityEngine;
using System.Collections;

public class achievement_UpgradeShip : ingameAchievement {

    public static achievement_UpgradeShip instance;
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
            // Pending upgrades are collected under achievementsKey_trackShipUpgrade and picked up
            // here at most once per second.
            int addVal = globalCryptoKeyManager.getIntValue(globalCryptoKeyManager.achievementsKey_trackShipUpgrade);
            if(addVal>0)
            {
                addAchievementValue(addVal);
                addVal = 0;
                // Cleared only after adding, so each stored amount is counted once. Values of 0 or
                // less are neither added nor cleared.
                globalCryptoKeyManager.clearIntValue(globalCryptoKeyManager.achievementsKey_trackShipUpgrade);
            }
            // Only increases reach setProgress.
            if(trackedValue>__actualAchievementProgress)
            {
                setProgress(trackedValue);
            }
        }
    }


}

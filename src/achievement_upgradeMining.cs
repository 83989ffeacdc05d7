/*
 * Consumes a counter kept by globalCryptoKeyManager. Each second it adds the stored count to the
 * tracked value and clears the store so nothing is counted twice. It then raises achievement
 * progress when the total is higher.
 */
using UnityEngine;
using System.Collections;

public class achievement_upgradeMining : ingameAchievement {

	public static achievement_upgradeMining instance;
	public int trackedValue;
	// Use this for initialization
	void Awake () {
		instance = this;
		init();
		StartCoroutine (cyclicTest ());
		trackedValue = __actualAchievementProgress;
	}

	public void addAchievementValue(int cnt){
		trackedValue += cnt;
	}

	public static bool static_addAchievementValue(int cnt){
		if(instance != null){
			instance.addAchievementValue(cnt);
			return true;
		}
		return false;
	}

	IEnumerator cyclicTest(){
		while(true){
			yield return new WaitForSeconds(1f);
			// For example, 3 upgrades stored since the last tick add 3 here, and then the store is
			// cleared.
			int addVal = globalCryptoKeyManager.getIntValue(globalCryptoKeyManager.achievementsKey_trackDrillUpgrades);
			if(addVal > 0){
				addAchievementValue(addVal);
				addVal = 0;
				globalCryptoKeyManager.clearIntValue(globalCryptoKeyManager.achievementsKey_trackDrillUpgrades);
			}

			if(trackedValue > __actualAchievementProgress){
				setProgress(trackedValue);
			}
		}
	}
}

/*
 * Tracks an achievement fed either by increments or by absolute values. Absolute values take
 * effect at once, while increments are committed by the once-per-second check.
 */
using UnityEngine;
using System.Collections;

public class achievement_Score : ingameAchievement {
	public static achievement_Score instance;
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

	/// <summary>
	/// Commits immediately, but progress only moves up: setting 50 after 80 keeps 50 in
	/// trackedValue and saves nothing.
	/// </summary>
	public static bool static_setAchievementValue(int absoluteValue){
		if(instance != null){
			instance.trackedValue = absoluteValue;
			if(instance.trackedValue > instance.__actualAchievementProgress){
				instance.setProgress(instance.trackedValue);
			}
			return true;
		}
		return false;
	}
	
	IEnumerator cyclicTest(){
		while(true){
			yield return new WaitForSeconds(1f);
			
			if(trackedValue > __actualAchievementProgress){
				setProgress(trackedValue);
			}
		}
	}
}

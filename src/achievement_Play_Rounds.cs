/*
 * Tallies values passed to the static add method. Once per second, it writes the tally to the
 * achievement if it has grown past stored progress.
 */
using UnityEngine;
using System.Collections;

public class achievement_Play_Rounds : ingameAchievement {
	public static achievement_Play_Rounds instance;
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
	
	/// <summary>
	/// Returns false and drops the value when no instance exists yet.
	/// </summary>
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
			
			if(trackedValue > __actualAchievementProgress){
				setProgress(trackedValue);
			}
		}
	}
}

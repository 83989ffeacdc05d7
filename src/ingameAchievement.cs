/*
 * Base for staged achievements. Progress is compared with a table of stage targets, and each newly
 * reached stage adds its reward to an unclaimed pool. Progress, the last reached stage and the
 * pool are saved in SecurePlayerPrefs under keys built from the subclass name. init must run first
 * because it sets that key and loads state. setProgress and increaseProgress then recompute, save
 * and refresh the UI, and collectReward empties the pool.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ingame achievement.
/// </summary>
public class ingameAchievement : MonoBehaviour {
	
	public int achievementStages = 5;
	public Text achievementProgressText;
	public Text achivementNameText;
	public Text nextTargetText;
	public Text rewardButtonRewardValue;
	

	public int[] achievementStageTargetValues;
	public int[] achievementRewardValues;
	public int __actualAchievementProgress;
	public int __actualAchievementLevelsReached;
	public int __LastReachedLevel;
	public int __actualRewardValue;
	public int __actualTargetValue;
	public Slider achivementSlider;
	public Scrollbar achievementScrollbar;

	public Button collectAchievementReward;
	public AudioSource rewardAudio;
	
	private string baseKey;

	// Use this for initialization
	public void init () {
		// The runtime type name gives each subclass its own save keys, for example
		// ia_aapr_achievement_Score.
		baseKey = this.GetType().Name;
		loadAchievementProgress();
		calculateProgress ();
	}

	public void increaseProgress(int value){
		__actualAchievementProgress += value;
		calculateProgress ();
	}

	public void setProgress(int value){
		__actualAchievementProgress = value;
		calculateProgress ();
	}

	/// <summary>
	/// Counts the targets at or below progress, in any order, and pays only stages beyond the last
	/// paid one, capped at achievementStages. For example, with targets 10, 50 and 100, a last
	/// level of 1 and progress of 120, three levels are reached and rewards[1] and rewards[2] are
	/// added.
	/// </summary>
	public void calculateProgress(){
		__actualAchievementLevelsReached = 0;
		foreach(int target in achievementStageTargetValues){
			if(__actualAchievementProgress >= target){
				__actualAchievementLevelsReached++;
			}
		}
		
		if(__actualAchievementLevelsReached > __LastReachedLevel){
			int previousLevel = __LastReachedLevel;
			__LastReachedLevel = __actualAchievementLevelsReached;
			if(__LastReachedLevel > achievementStages){
				__LastReachedLevel = achievementStages;
			}
			for(int stage = previousLevel; stage < __LastReachedLevel; stage++){
				__actualRewardValue += achievementRewardValues[stage];
			}
			if(rewardAudio != null){
				rewardAudio.Play();
			}
		}

		// The next target is the value of the first unreached stage; once all stages are paid, the
		// last table entry is shown.
		if(__LastReachedLevel < achievementStages){
			__actualTargetValue = achievementStageTargetValues[__LastReachedLevel];
		}else{
			__actualTargetValue = achievementStageTargetValues[achievementStageTargetValues.Length-1];
		}

		// This only shows the button; nothing here hides it when the pool is emptied.
		if(__actualRewardValue >0 && collectAchievementReward != null){
			collectAchievementReward.gameObject.SetActive(true);
		}

		saveAchievementProgress ();
		updateProgressUI ();
	}

	public int collectReward(){
		int retVal = __actualRewardValue;
		__actualRewardValue = 0;
		saveAchievementProgress ();
		updateProgressUI ();
		return retVal;
	}

	void updateAchievementSlider(){
		achivementSlider.maxValue = 1;
		float targetSliderValue =(float)__actualAchievementLevelsReached/(float)achievementStages;
		achivementSlider.value = targetSliderValue;
	}

	/// <summary>
	/// Also refreshes every frame, so the texts follow any direct change to the public fields.
	/// </summary>
	void Update(){
		updateProgressUI ();
	}

	void updateProgressUI(){
		nextTargetText.text = achivementNameText.text + " " + __actualTargetValue.ToString ();
		achievementProgressText.text = __actualAchievementProgress.ToString () + "/" + __actualTargetValue.ToString ();
		// Fill ratio of progress to the next target; for example, 30 of 50 gives 0.6.
		achievementScrollbar.size = (float)__actualAchievementProgress / (float)__actualTargetValue;
		rewardButtonRewardValue.text = __actualRewardValue.ToString ();
		updateAchievementSlider ();
	}

	void loadAchievementProgress(){
		__actualAchievementProgress = SecurePlayerPrefs.GetInt ("ia_aapr_"+baseKey);
		__LastReachedLevel = SecurePlayerPrefs.GetInt ("ia_lrl_"+baseKey);
		__actualRewardValue = SecurePlayerPrefs.GetInt ("ia_rwv_"+baseKey);
	}

	public void saveAchievementProgress(){
		SecurePlayerPrefs.SetInt ("ia_aapr_"+baseKey, __actualAchievementProgress);
		SecurePlayerPrefs.SetInt ("ia_lrl_"+baseKey, __LastReachedLevel);
		SecurePlayerPrefs.SetInt ("ia_rwv_"+baseKey, __actualRewardValue);
	}


}

/*
 * Drives the prestige screen and performs the prestige reset. Every frame, Update reads the saved
 * game and prestige levels, works out the level needed for the next prestige, the energy-core
 * reward and the next pilot reward, and updates the button and texts. goPrestige unlocks and
 * selects the reward pilot and raises the prestige level. It then resets the game level, coins,
 * plane stats, drill stats and warehouse, grants a rare ticket and cores, and reloads a scene
 * after a short real-time delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
public class PrestigeManager : MonoBehaviour {
	[System.Serializable]
	public class prestigeCharacter
	{
		public int level;
		public GameObject charPrefab;
	}

	public int __actualPrestigeLevel;
	public int minLevelForPrestige = 30;
	public int levelIcreasePerPrestige = 10;
	public int __actualPrestigeMinLevel;

	public GameObject PrestigeInfoPossibleGO;

	public Button GoPrestigeButton;

	public Text currentPrestigeLevelValue;
	public Text coreRewardValue;
	public Text characterRewardValue;
	public string preTextMinLevelNextPrestigeValue;
	public Text minLevelNextPrestigeValue;
	public string postTextMinLevelNextPrestigeValue;

	public Color prestigeAvailableColor;
	public Color prestigeNotAvailableColor;

	[Range(0.05f,2f)]
	public float coreRewardFactor = 0.5f;
	private int coreReward;

	public bool __prestigePossible;
	private bool __prestigePossibleOld;

	private CharacterConfig rewardCharacter;

	public playerCryptoManager pcm;
	public characterList cl;

	public prestigeCharacter[] prestigeChars;

	void Update()
	{
		__actualPrestigeLevel = GameLevelManager.PrestigeLevel;
		// The required level rises by levelIcreasePerPrestige per prestige already done. For
		// example, 30 + 2 × 10 = 50 at prestige level 2.
		__actualPrestigeMinLevel = minLevelForPrestige + (__actualPrestigeLevel * levelIcreasePerPrestige);

		if (GameLevelManager.GameLevel >= __actualPrestigeMinLevel) 
		{
			__prestigePossible = true;
		}
		else
		{
			__prestigePossible = false;
		}
			
		currentPrestigeLevelValue.text = __actualPrestigeLevel.ToString ();
		minLevelNextPrestigeValue.text = preTextMinLevelNextPrestigeValue + __actualPrestigeMinLevel.ToString () + postTextMinLevelNextPrestigeValue;


		if (GameLevelManager.GameLevel >= __actualPrestigeMinLevel) 
		{
			// When eligible, the reward follows the current level; otherwise it previews the
			// reward at the minimum level. For example, level 58 with a factor of 0.5 gives 29
			// cores.
			coreReward = Mathf.RoundToInt (GameLevelManager.GameLevel * coreRewardFactor);
		}
		else 
		{
			coreReward = Mathf.RoundToInt (__actualPrestigeMinLevel * coreRewardFactor);
		}

		// Shown as the core count followed by five times that number as a percentage, so 29 cores
		// reads as 29 Energy Cores (145%).
		coreRewardValue.text = coreReward.ToString () + " Energy Cores (" + (coreReward*5).ToString() + "%)";

		if (__prestigePossible) 
		{
			GoPrestigeButton.interactable = true;
			minLevelNextPrestigeValue.color = prestigeAvailableColor;
		} 
		else 
		{
			GoPrestigeButton.interactable = false;
			minLevelNextPrestigeValue.color = prestigeNotAvailableColor;
		}

		if (__prestigePossible) 
		{
			// The info object is shown only on the frame where prestige first turns possible,
			// because the old flag lags one frame behind.
			if (__prestigePossibleOld == false) 
			{
				if (PrestigeInfoPossibleGO != null) 
				{
					PrestigeInfoPossibleGO.SetActive (true);
				}
			}
		}

		__prestigePossibleOld = __prestigePossible;

		// The pilot reward belongs to the prestige level that would be reached next, and no match
		// leaves the text empty.
		rewardCharacter = getCharacterReward( __actualPrestigeLevel + 1);
		if (rewardCharacter != null) 
		{
			characterRewardValue.text = "Pilot unlock: " + rewardCharacter.characterName;
		} 
		else 
		{
			characterRewardValue.text = string.Empty;
		}
	}

	/// <summary>
	/// Returns the CharacterConfig of the first entry whose level equals the requested prestige
	/// level, or null when none matches.
	/// </summary>
	CharacterConfig getCharacterReward(int nextPrestigeLevel)
	{
		foreach (PrestigeManager.prestigeCharacter ch in prestigeChars) 
		{
			if (nextPrestigeLevel == ch.level) 
			{
				CharacterConfig cc = ch.charPrefab.GetComponent<CharacterConfig> ();
				return cc;
			}
		}
		return null;
	}

	public void selectCharacter(string name)
	{
		cl.setAsSelection (name);
	}

	public void goPrestige()
	{
		// The level is read before save(1) resets it, so the core reward below follows the level
		// reached before this prestige.
		int level = GameLevelManager.getGameLevel ();
		//get next character, set unlock, select
		if (rewardCharacter != null) 
		{
			pcm.setUnlock (rewardCharacter.characterName);
			selectCharacter (rewardCharacter.characterName);
		}

		//do prestige
		int newPrestige = GameLevelManager.PrestigeLevel + 1;
		GameLevelManager.savePrestige (newPrestige);

		GameLevelManager.save (1);

		CoinBank.clearAccount();

		planeStats.instance.resetSubLevels ();
		planeStats.instance.setPlaneLevel (0);
		// Stats are saved and then loaded and recalculated, so the in-memory values are rebuilt
		// from the reset stored data.
		planeStats.instance.saveAll ();
		planeStats.instance.loadAll ();
		planeStats.instance.recalculateAll ();


		//drill settings
		DrillStats.instance.resetSubLevels ();
		DrillStats.instance.setDrillLevel (0);
		DrillStats.instance.saveAll ();
		DrillStats.instance.loadAll ();
		DrillStats.instance.recalculateAll ();

		SecurePlayerPrefs.SetDouble (DrillManager.warehouseKey, 0);

		// award lottery tickets
		LotteryBank.addRareTickets(1);

		// Uses the same rounding and factor as the reward shown in Update when the player is
		// eligible.
		EnergyCoreBank.addCores (Mathf.RoundToInt(level * coreRewardFactor));

		levelload ();
	}

	//LevelLoad

	public string LevelToLoad = string.Empty;
	public float timeToLoad = 0.1f;

	//Private computational functions
	void compute_levelload()
	{
		SceneManager.LoadScene (LevelToLoad);
	}

	//Public interface with button or other trigger functions

	public void levelload()
	{
		StartCoroutine (delayedLoad ());
	}

	IEnumerator delayedLoad()
	{
		// The delay uses real time, so the scene still loads while Time.timeScale is 0.
		yield return new WaitForSecondsRealtime (timeToLoad);
		compute_levelload ();
	}
}

/*
 * Keeps the list of timed boosters and saves it as JSON under one SecurePlayerPrefs key after each
 * change. A coroutine counts every booster down by one per game-time second, but only in the
 * flying, boss-fight and waiting-for-boss states. It then removes expired boosters, refreshes the
 * linked BoosterImages and saves. New boosters get a random allowed modifier and the full
 * duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoosterManager : MonoBehaviour {
	/// <summary>
	/// Default booster lifetime in seconds: 15 × 60 = 900.
	/// </summary>
	public float boosterDuration = 15 * 60f;

	string boostersString;
	string[] splitBoosters;
	public static string boosterConfigKey = "boosterConfig";

	[System.Serializable]
	public class booster{
		public float restTime;
		public CharacterConfig.modifier modifier;
	}

	[System.Serializable]
	public class boosterCollection{

		public List<booster> boosters = new List<booster>();

		public static boosterCollection CreateFromJSON(string jsonString) {
			return JsonUtility.FromJson<boosterCollection>(jsonString);
		}

		public string SaveToString() {
			return JsonUtility.ToJson(this);
		}

		public void Load(string savedData) {
			JsonUtility.FromJsonOverwrite(savedData, this);
		}
	}

	public boosterCollection AllBoosters;
	public static BoosterManager instance;

	public bool __hasLoaded;
	public BoosterImages bi;

	public bool __addBooster;
	public bool __clearBoosters;

	/// <summary>
	/// Loading here makes AllBoosters available to other components' Start calls; Start loads it
	/// again.
	/// </summary>
	void Awake(){
		instance = this;
		loadBoosters ();
	}

	// Use this for initialization
	void Start () {
		StartCoroutine (boosterCountDown ());
		loadBoosters ();
		actualizeBI ();
	}

	void actualizeBI(){
		if (bi != null) {
			bi.actualizeStates();
		}
	}

	// Update is called once per frame
	void Update () {
		if(__addBooster){
			__addBooster = false;
			addRandomBooster ();
		}
		if(__clearBoosters){
			__clearBoosters = false;
			AllBoosters.boosters.Clear();
			saveBoosters ();
		}
	}

	IEnumerator boosterCountDown(){
		// Marks that at least one booster expired this tick, so the RemoveAll pass runs only when
		// needed.
		booster delete = null;
		while(true){
			yield return new WaitForSeconds (1);
			if (GameStateManager.instance != null) {
				if (GameStateManager.instance.gameState == GameStateManager.gState.flyingAround || GameStateManager.instance.gameState == GameStateManager.gState.bossFight || GameStateManager.instance.gameState == GameStateManager.gState.waitingForBoss) {
					if (AllBoosters != null && AllBoosters.boosters != null) {
						foreach (booster b in AllBoosters.boosters) {
							// A booster created with 900 reaches 0 after 900 ticks and -1 after
							// 901, and only then is removed, because the test is strictly below
							// zero.
							b.restTime--;
							if (b.restTime < 0) {
								delete = b;
							}
						}
					}
					if (delete != null) {
						// Removing in a separate pass keeps the list unchanged while the foreach
						// walks it.
						AllBoosters.boosters.RemoveAll (b => b.restTime < 0);
						delete = null;
					}
					actualizeBI ();
					saveBoosters ();
				}
			}	
		}
	}


	public void loadBoosters(){
		boostersString = SecurePlayerPrefs.GetString (boosterConfigKey);
		AllBoosters = boosterCollection.CreateFromJSON (boostersString);
		__hasLoaded = true;
	}

	void saveBoosters(){
		if (AllBoosters != null) {
			SecurePlayerPrefs.SetString (boosterConfigKey, AllBoosters.SaveToString ());
		}
	}

	public void addRandomBooster(){
		booster b = new booster ();
		b.restTime = boosterDuration;
		b.modifier = CharacterConfig.modifier.none;
		bool found = false;
		// Keeps rerolling until the modifier is outside the eight excluded values, none included.
		while(!found){
			b.modifier = CharacterConfig.GetRandomEnum();
			if (b.modifier != CharacterConfig.modifier.none
				&& b.modifier != CharacterConfig.modifier.drillAutomatic
				&& b.modifier != CharacterConfig.modifier.drillHead
				&& b.modifier != CharacterConfig.modifier.flyDynamic
				&& b.modifier != CharacterConfig.modifier.gearing
				&& b.modifier != CharacterConfig.modifier.sensors
				&& b.modifier != CharacterConfig.modifier.motor
				&& b.modifier != CharacterConfig.modifier.warehouse
			) {
				found = true;
			}
		}
		if (bi != null) {
			// 999 passes the non-negative check; with the flag set, only the rolled name field is
			// written.
			bi.setAbilityText (b.modifier, 999, true);
		}

		if (AllBoosters == null) {
			AllBoosters = new boosterCollection ();
		}
		if (AllBoosters.boosters == null) {
			AllBoosters.boosters = new List<booster> ();
		}
		AllBoosters.boosters.Add (b);
		saveBoosters ();
	}

	public void addRandomBooster(int nrOfBoosters){
		for (int i = 0; i < nrOfBoosters; i++) {
			addRandomBooster ();
		}
	}
}

/*
 * Runs a character lottery: the player spends keys or tickets on a common or rare draw, and a
 * random lottery-winnable character is picked. The winner is shown with its abilities and rarity
 * colours and queued for unlocking. Start splits the characters from characterList into a common
 * pool (type normal) and a rare pool (every other type), then refreshes balances and buy buttons;
 * cyclicActualize repeats that refresh every second. Each draw first stores the winner's name
 * under pendingCharacterKey in SecurePlayerPrefs. saveCharacter unlocks that name through
 * playerCryptoManager and clears it. A draw of an already unlocked character shows duplicateInfo
 * and offers one rewarded-ad reroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TSLotterieManager : MonoBehaviour {
	/// <summary>
	/// setButtonsLogic switches the four buy buttons; rerollButton is driven only by the ad
	/// polling, addCallback and Start.
	/// </summary>
	public GameObject TicketButton, RareTicketButton, buyNormalButton, buyRareButton, rerollButton;

	/// <summary>
	/// __rerollDone is set after a successful ad reroll, and nothing in this class resets it, so at
	/// most one reroll is offered per component lifetime.
	/// </summary>
	public bool __adAvailable, __rerollDone;

	public int keysForNormal = 100, keysForRare = 1000;

	public GameObject duplicateInfo;
	public bool __isDuplicate;

	public AbilityImages ai;

	/// <summary>
	/// Copies of the bank balances, overwritten by actualize every second; setting them by hand
	/// only lasts until the next refresh.
	/// </summary>
	public int __keys, __tickets, __rareTickets;

	/// <summary>
	/// Seconds between the three ad-availability checks, waited in real time so a paused
	/// Time.timeScale does not stall them.
	/// </summary>
	public float timeToTestForReroll = 1.0f;

	public Animator lotterieAnim;

	// Use this for initialization
	void Start () {
		// The pools must exist before any buy method reaches randomCharacter, and actualize sets
		// the buttons before the first frame.
		__characters = characterList.instance.getCharacters ();
		sortCharacters ();
		actualize ();
		// A name still stored from an earlier session, for example if the scene ended between draw
		// and save, is unlocked here.
		if (isCharacterPending()) {
			saveCharacter ();
		}
		rerollButton.SetActive (false);
		StartCoroutine (cyclicActualize ());
	}

	void savePendingCharacter(string name) {
		// Writing the name before any unlock means a later draw or reroll overwrites it, so only
		// the most recent unsaved winner gets unlocked.
		SecurePlayerPrefs.SetString (pendingCharacterKey, name);
	}

	string getPendingCharacter() {
		string r = string.Empty;
		r = SecurePlayerPrefs.GetString(pendingCharacterKey);
		return r;
	}

	void clearPendingCharacter() {
		savePendingCharacter (string.Empty);
	}

	private string pendingCharacterKey = "pendingCharacter";
	bool isCharacterPending() {
		// An empty stored string means nothing is pending, because clearPendingCharacter writes
		// string.Empty.
		if (string.IsNullOrEmpty (getPendingCharacter())) {
			return false;
		} else {
			return true;
		}
	}
	public void saveCharacter() {
		// Callers inside this class check isCharacterPending first; the stored name is cleared
		// only after setUnlock has been called.
		string character = getPendingCharacter();
		playerCryptoManager.instance.setUnlock (character);
		clearPendingCharacter ();
	}

	public void selectCharacter(){
		// Uses the most recent draw, so __lotteryResult must already hold a character with a
		// CharacterConfig.
		characterList.instance.setAsSelection (__lotteryResult.GetComponent<CharacterConfig>().characterName);
	}

	/// <summary>
	/// Chance that a common draw uses the rare pool: with 0.2, a roll in [0,1] at or below 0.2
	/// picks rare, about one draw in five.
	/// </summary>
	[Range(0,1)]
	public float CommonTicketRarePossibility = 0.2f;

	public GameObject[] __characters, __commonPrefabs, __rarePrefabs;

	/// <summary>
	/// Two passes over the same list: the first counts winnable characters per pool so the arrays
	/// get their exact size, and the second fills them. counter is the position in __characters.
	/// Example: three winnable normal, one winnable epic and one non-winnable character give a
	/// common pool of 3 and a rare pool of 1.
	/// </summary>
	void sortCharacters(){
		int common = 0, rare = 0;

		CharacterConfig cc;
		int counter = 0;
		foreach(GameObject go in __characters) {
			cc = go.GetComponent<CharacterConfig> ();
			if (cc.lotterieWinnable) {
				if (cc.type == CharacterConfig.charType.normal) {
					common++;
				} else {
					rare++;
				}
			}
			counter++;
		}
		__commonPrefabs = new GameObject[common];
		__rarePrefabs = new GameObject[rare];

		common = rare = 0;
		counter = 0;
		foreach(GameObject go in __characters) {
			cc = go.GetComponent<CharacterConfig> ();
			if (cc.lotterieWinnable) {
				if (cc.type == CharacterConfig.charType.normal) {
					__commonPrefabs [common] = __characters [counter];
					common++;
				} else {
					__rarePrefabs [rare] = __characters [counter];
					rare++;
				}
			}
			counter++;
		}
	}

	public GameObject __lotteryResult;

	/// <summary>
	/// Runs for the object's lifetime; showAd stops all coroutines, including this one, and starts
	/// it again.
	/// </summary>
	private IEnumerator cyclicActualize(){
		while (true) {
			actualize ();
			yield return new WaitForSeconds (1.0f);
		}
	}

	public string animatorTrigger = "lotteryDone";

	void actualize(){
		__keys = KeyBank.getLastLoadedKeys ();
		__tickets = LotteryBank.getLastLoadedTickets ();
		__rareTickets = LotteryBank.getLastLoadedRareTickets ();
		setButtonsLogic ();
	}

	/// <summary>
	/// Order: pick, animate, spawn, store as pending, fill texts, then check ownership. getUnlock
	/// is asked before saveCharacter runs, so true means the character was owned before this draw.
	/// </summary>
	GameObject randomAndSpawnCharacter(bool rare) {
		__lotteryResult = randomCharacter(rare);
		if (lotterieAnim != null) {
			lotterieAnim.SetTrigger (animatorTrigger);
		}
		SpawnLotteryPlayer.instance.spawn (__lotteryResult);
		string characterName = __lotteryResult.GetComponent<CharacterConfig> ().characterName;
		savePendingCharacter (characterName);
		setAbilityInfo (__lotteryResult);
		if (playerCryptoManager.instance.getUnlock (__lotteryResult.GetComponent<CharacterConfig> ().characterName)) {
			duplicateInfo.SetActive (true);
			__isDuplicate = true;
			StartCoroutine (testForAdvertisement ());
		} else {
			duplicateInfo.SetActive (false);
			__isDuplicate = false;
		}
		return __lotteryResult;
	}

	public ShowRarity sr;
	public UnityEngine.UI.Image[] seldomDisplay;
	public UnityEngine.UI.Text[] coloredText;

	public UnityEngine.UI.Text charNameValue;
	public UnityEngine.UI.Text charDescription;

	public Color ColorNormal;
	public Color ColorSeldom;
	public Color ColorEpic;
	public Color ColorLegendary;
	void setSeldomDisplayColorAndName(CharacterConfig cc) {
		// Each rarity type maps to one colour; a type matching none of the four leaves the colour
		// unchanged. charNameValue and sr are used without null checks and must be assigned.
		if (seldomDisplay != null) {
			foreach(UnityEngine.UI.Image img in seldomDisplay) {
				if (cc.type == CharacterConfig.charType.normal) {
					img.color = ColorNormal;
				}
				if(cc.type == CharacterConfig.charType.seldom) {
					img.color = ColorSeldom;
				}
				if(cc.type == CharacterConfig.charType.epic) {
					img.color = ColorEpic;
				}
				if(cc.type == CharacterConfig.charType.legendary) {
					img.color = ColorLegendary;
				}
			}
		}
		charNameValue.text = cc.characterName;
		if (charDescription != null) {
			charDescription.text = cc.charDescription;
		}
		sr.setSeldomDisplay (cc.type);
		if (coloredText != null) {
			foreach(UnityEngine.UI.Text ui_text in coloredText) {
				if (cc.type == CharacterConfig.charType.normal) {
					ui_text.color = ColorNormal;
				}
				if(cc.type == CharacterConfig.charType.seldom) {
					ui_text.color = ColorSeldom;
				}
				if(cc.type == CharacterConfig.charType.epic) {
					ui_text.color = ColorEpic;
				}
				if(cc.type == CharacterConfig.charType.legendary) {
					ui_text.color = ColorLegendary;
				}
			}
		}
	}

	void setAbilityInfo(GameObject go){
		CharacterConfig cc = go.GetComponent<CharacterConfig> ();
		// Old ability lines are cleared first so a reroll does not mix two characters' extras.
		ai.clearTexts ();
		foreach (CharacterConfig.valueModification vm in cc.extras) {
			ai.setAbilityText (vm.value, vm.modification);
		}
		setSeldomDisplayColorAndName (cc);
	}

	/// <summary>
	/// Checks three times, each after timeToTestForReroll real seconds; with 1.0 the button follows
	/// ad availability at about 1, 2 and 3 seconds and then keeps its last state. addCallback is
	/// registered on each check that finds an AdManager.
	/// </summary>
	IEnumerator testForAdvertisement () {
		if (__rerollDone) {
			rerollButton.SetActive (false);
			yield break;
		}
		for (int i = 0; i < 3; i++) {
			yield return new WaitForSecondsRealtime (timeToTestForReroll);
			if (__rerollDone) {
				rerollButton.SetActive (false);
				yield break;
			}
			if (AdManager.instance != null) {
				if (AdManager.instance.advertisementAvailable ()) {
					rerollButton.SetActive (true);
				} else {
					rerollButton.SetActive (false);
				}
				AdManager.instance.setAdCallback (addCallback);
			}
		}
	}

	void addCallback(bool success) {
		// A successful ad rerolls from the same pool kind as the paid draw without charging again.
		// If the reroll is itself a duplicate, its new polling coroutine sees __rerollDone already
		// true on its first check and hides the button.
		if (success) {
			randomAndSpawnCharacter (lastRareBuy);
			__rerollDone = true;
		} else {
		}
		rerollButton.SetActive (false);
	}

	public void showAd() {
		// Stopping all coroutines cancels a running ad poll so it cannot show the button again;
		// the one-second refresh is then restarted. lotterieAnim must be assigned here.
		StopAllCoroutines ();
		StartCoroutine (cyclicActualize ());
		lotterieAnim.SetTrigger ("reroll");
		if (AdManager.instance != null) {
			if (AdManager.instance.advertisementAvailable ()) {
				AdManager.instance.ShowRewardedAd ();
			} else {
				Debug.Log ("Ad not ready.");
			}
		}
	}

	private bool lastRareBuy;

	void OnDestroy() {
		// Unlocks a drawn character that has not been saved yet when the lottery object is
		// destroyed.
		if (isCharacterPending ()) {
			saveCharacter ();
		}
	}

	GameObject randomCharacter(bool rare) {
		bool useRare;
		// A rare draw always uses the rare pool. The int Random.Range excludes its maximum, so
		// every index stays within the pool; an empty pool gives index 0 and the array access
		// throws.
		if (rare) {
			useRare = true;
		} else {
			float rand = Random.Range (0.0f, 1.0f);
			if (rand <= CommonTicketRarePossibility) {
				useRare = true;
			} else {
				useRare = false;
			}
		}
		if (!useRare) {
			int random = Random.Range (0, __commonPrefabs.Length);
			return __commonPrefabs [random];
		} else {
			int random = Random.Range (0, __rarePrefabs.Length);
			return __rarePrefabs [random];
		}
	}

	// Update is called once per frame
	void Update () {
		// Inspector test switches: they only set __lotteryResult, with no cost, spawn, display or
		// saving.
		if (__CommonTestLottery) {
			__CommonTestLottery = false;
			__lotteryResult = randomCharacter (false);
		}
		if (__RareTestLottery) {
			__RareTestLottery = false;
			__lotteryResult = randomCharacter (true);
		}
	}

	public bool __CommonTestLottery = false;
	public bool __RareTestLottery = false;

	void mDebug(string text) {
		Debug.Log (text);
	}

	public void buyCommonWithKeys() {
		// Each buy method charges first and draws only if the withdrawal succeeds; lastRareBuy
		// records the pool kind for a later reroll, and actualize always refreshes the buttons.
		if (KeyBank.withdrawKeys (keysForNormal)) {
			lastRareBuy = false;
			randomAndSpawnCharacter (lastRareBuy);
		} else {
			mDebug ("Fail: buy common with keys.");
		}
		actualize ();
	}

	public void buyCommonWithTicket() {
		if (LotteryBank.withdrawTickets (1)) {
			lastRareBuy = false;
			randomAndSpawnCharacter (lastRareBuy);
		} else {
			mDebug ("Fail: buy common with ticket.");
		}
		actualize ();
	}

	public void buyRareWithKeys() {
		if (KeyBank.withdrawKeys (keysForRare)) {
			lastRareBuy = true;
			randomAndSpawnCharacter (lastRareBuy);
		} else {
			mDebug ("Fail: buy rare with keys.");
		}
		actualize ();
	}

	public void buyRareWithTicket() {
		if (LotteryBank.withdrawRareTickets (1)) {
			lastRareBuy = true;
			randomAndSpawnCharacter (lastRareBuy);
		} else {
			mDebug ("Fail: buy rare with ticket.");
		}
		actualize ();
	}

	void setButtonsLogic(){
		// Tickets take precedence over keys: with any ticket, the ticket button replaces the key
		// button. Otherwise the key button stays visible but non-interactive when keys fall short,
		// for example with 500 keys against keysForRare 1000.
		if (__tickets > 0) {
			TicketButton.SetActive (true);
			buyNormalButton.SetActive (false);
		} else {
			if (__keys >= keysForNormal) {
				TicketButton.SetActive (false);
				buyNormalButton.SetActive (true);
				buyNormalButton.GetComponent<UnityEngine.UI.Button> ().interactable = true;
			} else {
				TicketButton.SetActive (false);
				buyNormalButton.SetActive (true);
				buyNormalButton.GetComponent<UnityEngine.UI.Button> ().interactable = false;
			}
		}
		if (__rareTickets > 0) {
			RareTicketButton.SetActive (true);
			buyRareButton.SetActive (false);
		} else {
			if (__keys >= keysForRare) {
				RareTicketButton.SetActive (false);
				buyRareButton.SetActive (true);
				buyRareButton.GetComponent<UnityEngine.UI.Button> ().interactable = true;
			} else {
				RareTicketButton.SetActive (false);
				buyRareButton.SetActive (true);
				buyRareButton.GetComponent<UnityEngine.UI.Button> ().interactable = false;
			}
		}
	}
}

/*
 * Chooses, shows and pays the reward for finishing a mission. The reward is drawn by weighted
 * chance from rewards, and its index is stored so loadActualReward brings the same reward back
 * later. prepareRolledReward turns the reward into display text, and giveRolledReward pays it into
 * the banks. A challenge calls setChallengeActive, then setChallengeFinished, which sets the money
 * amount and the reward. delayedClaimTimedReward then pays out, resets the challenge, activates a
 * random new one and asks for a reroll, which Update performs. After each scene load the mission
 * panel is refreshed from this state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class challenge_RevenueManager : MonoBehaviour {
	public float TimeToGiveReward=1;
	public static challenge_RevenueManager instance;

	public double baseMoney=100;

	/// <summary>
	/// Each type has one payout branch in giveRolledReward; none pays nothing and shows a retry
	/// message.
	/// </summary>
	public enum rewardTyp {none, money, ticket, rareTicket, booster, energyCore, keys};

	[System.Serializable]
	public class reward
	{
		
		public rewardTyp type=rewardTyp.none;
		public Sprite miniatureView;

		string rewardText="reward";

		/// <summary>
		/// Relative weight used by getRandomReward: only its share of the total counts, so weights
		/// 1, 1 and 2 give 25%, 25% and 50%.
		/// </summary>
		public float propability=1;

	};

	/// <summary>
	/// Keys per keys reward before the multiplier; copied into rolledKeys when the reward is
	/// prepared.
	/// </summary>
	public int NrOfKeys=5;

	public string rewardValueText;

	public Text Achievement_Text;
	public Text Achievement_Value;
	public Text Achievement_RevenueValue;

	int __achievmentRevenue;

	public reward __rolledReward;

	public bool __testRoll;

	public bool __challengeFinished=false;
	public bool __challengeActive=false;

	/// <summary>
	/// Money reward before the multiplier: baseMoney times enemyLevelStrengthFactor raised to
	/// lastLoadedLevel.
	/// </summary>
	public double __calculatedMoney;

	public reward[] rewards;

	public GameObject GameoverPanel;

	public GameObject Achievement_RevenueValue_GO;

	challengeImplementation ci;

	/// <summary>
	/// Storage key for the index of the current reward.
	/// </summary>
	private string typeKey="typeKey";

	private int rolledKeys;

	void Awake()
	{
		instance = this;

		// Lets the panel in each newly loaded scene show this manager's state; OnDestroy removes
		// the handler again.
		SceneManager.sceneLoaded+=OnLoad;

	}

	int rewardIndex;

	void OnLoad(Scene s, LoadSceneMode l)
	{
		checkRewardPanel ();
		updateUI (__rolledReward);

	}

	public void setAchievement_Text(string text)
	{
		if(Achievement_Text!=null)
		{
			Achievement_Text.text=text;
		}
	}

	public void setAchievement_Value(string text)
	{
		if(Achievement_Value!=null)
		{
			Achievement_Value.text=text;
		}
	}

	public void setAchievement_RevenueValue(int extraReward)
	{
	}

	/// <summary>
	/// Pays the current reward, then closes the challenge: marks its state executed and inactive,
	/// clears both flags, resets it and has the challenge manager activate a random one. reroll
	/// only sets a flag, so the next reward is drawn on the following Update.
	/// </summary>
	void claimReward()
	{
		achievement_MissionsCompleted.static_addAchievementValue (1);

		giveRolledReward (__rolledReward);
		reroll ();

		ci._cState.rewardExecuted = true;
		ci._cState.active = false;
		__challengeActive = false;
		__challengeFinished = false;
		ci.resetCallenge();
		ci._cState.challengeManager.setRandomChallangeActive ();

		GoogleLeaderboardValueCounter.increaseCount ("missionsCompletedsCounter");
	}

	public void delayedClaimTimedReward()
	{
		StartCoroutine (delayedClaim ());
	}

	IEnumerator delayedClaim()
	{

		// WaitForSeconds uses scaled time, so a timeScale of 0 holds back the payout.
		yield return new WaitForSeconds (TimeToGiveReward);
		claimReward ();
	}

	public void setChallengeFinished(challengeImplementation _ci)
	{
		__challengeFinished=true;

		ci=_ci;

		// Example: baseMoney 100, factor 1.2, level 3 gives 100 × 1.728 = 172.8.
		__calculatedMoney = baseMoney * Mathd.Pow (GameLevelManager.instance.enemyLevelStrengthFactor, GameLevelManager.lastLoadedLevel);

		// Reloads the stored reward instead of rolling a new one, so completion shows the reward
		// picked by the last roll.
		__rolledReward=loadActualReward();
		prepareRolledReward (__rolledReward);

	}

	public void setChallengeActive(challengeImplementation _ci)
	{
		ci=_ci;
		__challengeActive=true;
	}

	/// <summary>
	/// A finished challenge shows the reward value and an active one shows progress. With neither
	/// flag set, nothing changes.
	/// </summary>
	public void OnGameover()
	{

		if(__challengeFinished)
		{
			Achievement_RevenueValue_GO.SetActive(true);
			GameoverPanel.SetActive(true);
			Achievement_Value.gameObject.SetActive(false);
			Achievement_RevenueValue.gameObject.SetActive(true);
		}
		else if(__challengeActive)
		{
			Achievement_RevenueValue_GO.SetActive(false);
			GameoverPanel.SetActive(true);
			Achievement_Value.gameObject.SetActive(true);
			Achievement_RevenueValue.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows both completion markers when the challenge is finished and hides them when it is only
	/// active. A missing panel or marker is skipped.
	/// </summary>
	public void checkRewardPanel()
	{
		if(__challengeFinished)
		{

			if(MissionPanelInstance.instance!=null)
			{
				if(MissionPanelInstance.instance.missionCompletetObject!=null)
					MissionPanelInstance.instance.missionCompletetObject.SetActive(true);

				if(MissionPanelInstance.instance.missionCompletetObject2!=null)
					MissionPanelInstance.instance.missionCompletetObject2.SetActive(true);
			}

		}
		else if(__challengeActive)
		{
			if(MissionPanelInstance.instance!=null)
			{
				if(MissionPanelInstance.instance.missionCompletetObject!=null)
					MissionPanelInstance.instance.missionCompletetObject.SetActive(false);

				if(MissionPanelInstance.instance.missionCompletetObject2!=null)
				MissionPanelInstance.instance.missionCompletetObject2.SetActive(false);
			}
		}
	}

	void OnDestroy()
	{
		SceneManager.sceneLoaded-=OnLoad;
	}
		
	// Use this for initialization
	void Start () {

		// Unless a challenge was registered before this, ci is null and the text is built with a
		// multiplier of 1.
		__calculatedMoney = baseMoney * Mathd.Pow (GameLevelManager.instance.enemyLevelStrengthFactor, GameLevelManager.lastLoadedLevel);

		__rolledReward=loadActualReward();
		prepareRolledReward (__rolledReward);
	}

	public void reroll()
	{
		__testRoll=true;
	}

	/// <summary>
	/// The roll requested by reroll happens here, on the next frame after the request.
	/// </summary>
	void Update () {

		if(__testRoll)
		{
			__testRoll=false;
			__rolledReward=getRandomReward();
			prepareRolledReward (__rolledReward);
		}

	}

	/// <summary>
	/// Builds only the display text and credits nothing. The multiplier is 1 plus the challenge's
	/// rewardExtra, so rewardExtra 2 shows "3 Boosters" or triple the money.
	/// </summary>
	void prepareRolledReward(reward r)
	{

		int extraReward=0;

		if(ci!=null)
		{
			extraReward=ci._cState.rewardExtra;
		}

		int multiplier= 1+extraReward;

		string plural=string.Empty;
		if(multiplier>1)
			plural="s";

		if(r.type==rewardTyp.none)
		{
			rewardValueText="Sorry, try again.";
		}
		if(r.type==rewardTyp.booster)
		{
			rewardValueText=string.Empty+multiplier.ToString()+" Booster"+plural;
		}
		if(r.type==rewardTyp.energyCore)
		{
			rewardValueText=string.Empty+multiplier.ToString()+" Energy Core"+plural;
		}
		if(r.type==rewardTyp.money)
		{
			rewardValueText="$ "+df.instance.toString(__calculatedMoney*multiplier);
		}
		if(r.type==rewardTyp.rareTicket)
		{
			rewardValueText=string.Empty+multiplier.ToString()+" Special Ticket"+plural;
		}
		if(r.type==rewardTyp.ticket)
		{
			rewardValueText=string.Empty+multiplier.ToString()+" Common Ticket"+plural;
		}
		if(r.type==rewardTyp.keys)
		{
			// Snapshot that giveRolledReward later multiplies; the keys text always uses the
			// plural.
			rolledKeys=NrOfKeys;
			rewardValueText=string.Empty+(NrOfKeys*multiplier).ToString()+" Keys";
		}
			

		updateUI (r);
	}

	/// <summary>
	/// Uses the same branches as prepareRolledReward but also credits the matching bank with the
	/// multiplied amount. Without a BoosterManager no booster is given, but the text is still set.
	/// </summary>
	void giveRolledReward(reward r)
	{

		int extraReward=0;

		if(ci!=null)
		{
			extraReward=ci._cState.rewardExtra;
		}

		int multiplier= 1+extraReward;

		string plural=string.Empty;
		if(multiplier>1)
			plural="s";

		if(r.type==rewardTyp.none)
		{
			rewardValueText="Sorry, try again.";
		}
		if(r.type==rewardTyp.booster)
		{
			if(BoosterManager.instance!=null){
				BoosterManager.instance.addRandomBooster(multiplier);
			}

			rewardValueText=string.Empty+multiplier.ToString()+" Booster"+plural;
		}
		if(r.type==rewardTyp.energyCore)
		{
			EnergyCoreBank.addCores(multiplier);
			rewardValueText=string.Empty+multiplier.ToString()+" Energy Core"+plural;
		}
		if(r.type==rewardTyp.money)
		{

			CoinBank.addCoins(__calculatedMoney*multiplier);
			rewardValueText="$ "+df.instance.toString(__calculatedMoney*multiplier);
		}
		if(r.type==rewardTyp.rareTicket)
		{
			LotteryBank.addRareTickets(multiplier); ;
			rewardValueText=string.Empty+multiplier.ToString()+" Special Ticket"+plural;
		}
		if(r.type==rewardTyp.ticket)
		{
			LotteryBank.addTickets(multiplier);
			rewardValueText=string.Empty+multiplier.ToString()+" Common Ticket"+plural;
		}
		if(r.type==rewardTyp.keys)
		{
			KeyBank.addKeys(rolledKeys*multiplier); ;
			rewardValueText=string.Empty+(rolledKeys*multiplier).ToString()+" Keys";
		}
	}



	/// <summary>
	/// Weighted roll: v is drawn from 0 to the sum of weights, and each weight is subtracted in
	/// order until v drops below zero. With weights 1, 1, 2 and v = 2.5, v becomes 1.5, then 0.5,
	/// then -1.5, so index 2 is picked. The chosen index is stored for loadActualReward.
	/// </summary>
	reward getRandomReward()
	{

		float propSum = 0;

		foreach (reward r in rewards) {

			propSum+=r.propability;

		}

		float v=Random.Range (0, propSum);

		int counter=0;
		int retIndex=0;

		foreach (reward r in rewards) {

			v-=r.propability;

			// The last entry is taken in any case, so a draw at the very top of the range still
			// returns it.
			if(v<0 || counter==rewards.Length-1)
			{
				retIndex=counter;
				prepareRolledReward (rewards[counter]);
				rewardIndex=counter;
				saveActualRewardStats(counter);
				return rewards[counter];
			}

			counter++;

		}

		Debug.LogWarning ("MB: should not reach here! Something in my logic is faulty!");
		return rewards[0];
	}
		
	/// <summary>
	/// Shows whatever rewardValueText was last built, so the text has to be prepared before this
	/// call.
	/// </summary>
	void updateUI(reward r)
	{
		if(MissionPanelInstance.instance!=null)
		{
			MissionPanelInstance.instance.revenueImage.sprite=r.miniatureView;
			MissionPanelInstance.instance.revenuValue.text=rewardValueText;
		}
	}

	void saveActualRewardStats(int index)
	{
		SecurePlayerPrefs.SetInt (typeKey, index);
	}

	reward loadActualReward()
	{
		// The stored index is clamped into the array, so a stored 7 with 5 rewards gives index 4.
		int i=SecurePlayerPrefs.GetInt (typeKey);

		if(i<0)
			i=0;

		if(i>=rewards.Length)
			i=rewards.Length-1;

		return rewards[i];
	}
}

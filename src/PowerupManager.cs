/*
 * Turns collected power-up pickups into timed effects on the player's plane. A trigger contact
 * with an object tagged PowerUp, outside game over, reads its PowerupConfig, and selectPowerup
 * starts the matching effect and adds one to the collect-powerups mission. Each timed effect sets
 * its rest-time field, switches its effect on, and runs a coroutine that counts that field down by
 * frame time and drives the one shared timer bar. When the countdown ends, the coroutine switches
 * the effect off and hides the bar. Timed durations get the plane's upgrade bonus, read once in
 * Start, added to them, while the bomb instead grows a kill radius over a few tenths of a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class PowerupManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the most recently awoken manager and
	/// is null once that one is destroyed.
	/// </summary>
	public static PowerupManager instance;

	planeStats ps;

	public Scrollbar powerupTime;
	public Image powerupTimeColor;
	public GameObject powerupTimeObject;
	public Text powerUpNameValue;
	public Image powerUpImage;
	public Animator startPowerupAnim;
	public string startPowerupTrigger = "powerup";

	/// <summary>
	/// Extra seconds added to the laser, companion, invulnerability, coin doubler and booster
	/// durations. For example, a coin doubler with a 20 s base and a 5 s bonus runs for 25 s.
	/// </summary>
	public float __powerUpUpgradeTime;

	PowerupConfig.powerupTyp pType;

	PowerupConfig pConf;

	// bomb params

	public float bombRadius = 150f;
	public float bombDuration = 1f;

	public string bombText = "Bomb";

	public Color bombColor;
	public Sprite bombSprite;

	//laser shooter power params

	public float laserDuration = 15f;
	public float __laserRestTime;
	public bool __laserActive;

	public string laserText = "Laser";

	public Color laserColor;
	public Sprite laserSprite;

	// helper power params
	[System.Serializable]
	public class mEvent: UnityEvent {}
	public mEvent _OnDroneIn;
	public mEvent _OnDroneOut;

	public float companionDuration = 30f;
	public float __companionRestTime;

	public string companionText = "Companion";

	public Color companionColor;
	public Sprite companionSprite;

	//invulnerability
	public float InvulnerabilityDuration = 5f;

	public string invulnerabilityText = "Invulnerable";

	public GameObject InvulnerableGO;
	public float __invRestTime;

	public Color invulnerabilityColor;
	public Sprite invulnerabilitySprite;

	//CoinDoubler
	public float CoinDoublerDuration = 20f;

	public string coinDoublerText = "CoinDoubler";

	public GameObject CoinDoublerGO;
	public float __CDRestTime;

	public Color CoinDoublerColor;
	public Sprite CoinDoublerSprite;

	//Booster
	public float BoosterDuration = 20f;
	public float __boosterTime;

	public string boosterText = "StatBooster";

	public GameObject boosterObject;

	public Color boosterColor;
	
	public Sprite boosterSprite;

	#region Unity_Funcitions

	void Awake () 
	{
		instance = this;
	}

	void OnDestroy ()
	{
		instance = null;
	}

	void Start () 
	{
		ps = planeStats.instance;
		// Start runs after every Awake, so planeStats.instance is expected to be set by now. The
		// bonus is read only here, so it stays fixed for the lifetime of this component.
		__powerUpUpgradeTime = (float)ps.getPowerupDuration ();
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Only objects tagged PowerUp count, and nothing is collected once the game state is
		// gameOver.
		if (other.gameObject.tag == "PowerUp") 
		{
			if (GameStateManager.instance.gameState != GameStateManager.gState.gameOver) 
			{
				mDebug ("PowerUp");
				pConf = other.gameObject.GetComponent<PowerupConfig> ();
				if (pConf == null) {
					Debug.LogError ("Gameobject tagged as powerup has no powerup configuration.");
					return;
				}
				// collect() yields the type to apply, and selectPowerup treats None as nothing to
				// start.
				pType = pConf.collect ();
				selectPowerup (pType);
			}
			else 
			{
				mDebug ("No PowerUp, player is Gameover.");
			}
		}
	}

	/// <summary>
	/// Reset by each bomb, so one bomb damages the boss at most once, however many expansion steps
	/// reach it.
	/// </summary>
	bool bossDamaged;

	#endregion

	#region PowerupBarController

	/// <summary>
	/// Every effect shares this one bar, so starting an effect overwrites the name, colour and
	/// sprite of whatever was shown before. The bar is reset to full (value 0, size 1), and the
	/// start animation fires only when the bar is being shown.
	/// </summary>
	void enableTimerBar (bool enable, string name, Color c, Sprite spr)
	{
		if (powerupTimeObject != null) 
		{
			powerupTimeObject.SetActive (enable);
		}
		if (powerUpNameValue != null) 
		{
			powerUpNameValue.text = name;
		}
		powerUpImage.sprite = spr;
		if (powerupTimeColor != null) 
		{
			powerupTimeColor.color = c;
		}
		if (powerupTime != null) 
		{
			powerupTime.value = 0f;
			powerupTime.size = 1f;
		}
		if (enable && (startPowerupAnim != null)) 
		{
			startPowerupAnim.SetTrigger (startPowerupTrigger);
		}
	}

	/// <summary>
	/// Used by the bomb, which has no countdown: the bar is shown for two seconds and then hidden.
	/// </summary>
	IEnumerator enableTimedTimerBar(string name, Color c, Sprite spr)
	{
		enableTimerBar (true, name, c, spr);
		yield return new WaitForSeconds (2f);
		enableTimerBar (false, "nothing", c, spr);
	}

	/// <summary>
	/// The bar size is the remaining fraction of the starting time. For example, max 20 and act 5
	/// give 0.25, and a max at or below 0.0001 gives 0 instead of dividing by it.
	/// </summary>
	void setTimerBarValue(float max, float act)
	{
		float sizev = 0f;
		if (max > 0.0001) {
			sizev = act / max;
		}
		else 
		{
			sizev = 0;
		}
		if (powerupTime != null) 
		{
			powerupTime.size = sizev;
		}
	}

	#endregion

	#region PowerUpSelection

	/// <summary>
	/// The checks are independent ifs, and each recognised type both starts its effect and adds 1
	/// to the collect-powerups mission. None only reaches mDebug.
	/// </summary>
	void selectPowerup(PowerupConfig.powerupTyp type) 
	{

		if (type == PowerupConfig.powerupTyp.Bomb)
			{
			activateBomb ();
			Mission_CollectPowerups.Static_addChVal (1f);
			}
		    if (type == PowerupConfig.powerupTyp.Laser) 
			{
				activateLaser ();
			Mission_CollectPowerups.Static_addChVal (1f);
		}
		    if (type == PowerupConfig.powerupTyp.CoinDoubler)
		    {
				startCoinDoubler (CoinDoublerDuration);
			Mission_CollectPowerups.Static_addChVal (1f);
		}
		    if (type == PowerupConfig.powerupTyp.CompanionRocketShooter) 
			{
				startPlayerHelper (companionDuration);
			Mission_CollectPowerups.Static_addChVal (1f);
		}
		    if (type == PowerupConfig.powerupTyp.Invulnerability)
		    {
				startInvulnerability (InvulnerabilityDuration);
			Mission_CollectPowerups.Static_addChVal (1f);
		}

		if (type == PowerupConfig.powerupTyp.Booster) 
		{
			startBooster (BoosterDuration);
			Mission_CollectPowerups.Static_addChVal (1f);
		}

		    if (type == PowerupConfig.powerupTyp.None)
			{
				mDebug ("No powerup or already collected.");
			}
	}

	/// <summary>
	/// The body is empty, so calls to it produce no output.
	/// </summary>
	private void mDebug(string txt)
	{
	}

	#endregion

	#region Bomb
	/// <summary>
	/// Activates the bomb powerup.
	/// </summary>
	public void activateBomb()
	{
		mDebug ("activateBomb");
		bossDamaged = false;
		StartCoroutine (bombExpansion ());
		StartCoroutine (enableTimedTimerBar (bombText,bombColor,bombSprite));
	}

	/// <summary>
	/// The radius grows by bombRadius/10 every 0.1 s for round(bombDuration*10) steps. With a
	/// radius of 150 and a duration of 1, that is 10 steps at radii 15, 30 and so on up to 150,
	/// over about one second.
	/// </summary>
	IEnumerator bombExpansion()
	{
		float actRadius = 0f;
		int itterations = Mathf.RoundToInt(bombDuration * 10f);
		int actItteration = 1;
		while (actItteration <= itterations) 
		{
			actRadius = actItteration * bombRadius / 10f;
			// Enemies are looked up again on each step, so ones that arrive during the expansion
			// are also caught once the radius reaches them.
			GameObject [] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
			foreach (GameObject e in enemies) 
			{
				Vector3 deltaPos = gameObject.transform.position - e.transform.position;
				float distance = deltaPos.magnitude;
				// Distance is measured in full 3D from this object's position.
				if (distance <= actRadius) 
				{
					EnemyHealth eh = e.GetComponent<EnemyHealth> ();
					if (eh != null) 
					{
						eh.kill ();
					}
				}
			}
			if (!bossDamaged) 
			{
				GameObject bossGO = GameObject.FindGameObjectWithTag ("Boss");
				if (bossGO != null) 
				{
					Vector3 deltaPos = gameObject.transform.position - bossGO.transform.position;
					float distance = deltaPos.magnitude;
					if (distance <= actRadius) 
					{
						EnemyHealth eh = bossGO.GetComponent<EnemyHealth> ();
						if (eh != null) 
						{
							// The boss is not killed but gets damage_perc(0.25), and the flag
							// stops any further hits from this bomb.
							eh.damage_perc (0.25);
							bossDamaged = true;
						}
					}
				}

			}
			actItteration++;
			yield return new WaitForSeconds (0.1f);
		}
	}

	#endregion

	#region Laser
	public void activateLaser()
	{
		// The rest time is the base laser duration plus the upgrade bonus, for example 15 + 5 = 20
		// s.
		__laserRestTime = laserDuration + __powerUpUpgradeTime;
		// A laser that is still on keeps its one countdown, which goes on from the refreshed time.
		if (__laserActive) 
		{
			return;
		}
		__laserActive = true;
		if (laserWeapon.instance != null) 
		{
			laserWeapon.instance.enableLaser (true);
			// The countdown only starts when a laserWeapon instance exists to switch the laser on.
			StartCoroutine (laserTimer ());
			mDebug ("activateLaser");
		} 
		else 
		{
			Debug.LogError ("Could not activate powerup laser, no laserweapon-script available");
		}
	}
	IEnumerator laserTimer()
	{
		enableTimerBar (true,laserText,laserColor, laserSprite);
		// The starting value is captured so the bar shows the fraction of the original time that
		// is left.
		var max = __laserRestTime;
		while (__laserRestTime > 0) 
		{
			// Time.deltaTime scales with Time.timeScale, so the countdown halts while the game is
			// paused with a time scale of 0.
			__laserRestTime -= Time.deltaTime;
			setTimerBarValue (max, __laserRestTime);
			yield return null;
		}
		// The flag is cleared before the laser is switched off, so outside readers see the laser
		// as inactive from this frame on.
		__laserActive = false;
		setTimerBarValue (max, 0f);
		if (laserWeapon.instance != null) 
		{
			laserWeapon.instance.enableLaser (false);
			mDebug ("deactivateLaser");
		} 
		else 
		{
			Debug.LogError ("Could not deactivate powerup laser, no laserweapon-script available");
		}
		enableTimerBar (false,laserText,laserColor, laserSprite);
	}
	#endregion

	#region Helper

	public GameObject companion;

	public void startPlayerHelper(float duration)
	{
		mDebug ("startPlayerHelper for " + duration.ToString () + "s");
		bool running = __companionRestTime > 0;
		__companionRestTime = duration + __powerUpUpgradeTime;
		// The drone itself is brought in and removed only by whatever listeners are attached to
		// _OnDroneIn and _OnDroneOut in the inspector.
		_OnDroneIn.Invoke ();
		if (!running) 
		{
			StartCoroutine (compTimer ());
		}
	}
	IEnumerator compTimer()
	{
		enableTimerBar (true,companionText, companionColor, companionSprite);
		var max = __companionRestTime;
		while (__companionRestTime > 0) 
		{
			__companionRestTime -= Time.deltaTime;
			setTimerBarValue (max, __companionRestTime);
			yield return null;
		}
		setTimerBarValue (max, 0f);
		_OnDroneOut.Invoke ();
		enableTimerBar (false,companionText,companionColor, companionSprite);
	}

	#endregion Helper

	#region Invulnerabilty
	public void startInvulnerability(float duration)
	{
		mDebug ("startInvulnerability for " + duration.ToString () + "s");
		// The rest time comes from InvulnerabilityDuration plus the upgrade bonus, not from the
		// duration argument.
		bool running = __invRestTime > 0;
		__invRestTime = InvulnerabilityDuration + __powerUpUpgradeTime;
		if (InvulnerableGO != null) 
		{
			InvulnerableGO.SetActive (true);
		}
		if (!running) 
		{
			StartCoroutine (invTimer ());
		}
	}

	/// <summary>
	/// Unlike startInvulnerability, this uses the given duration exactly, with no upgrade bonus.
	/// </summary>
	public void startInvulnerabilityStartup(float duration)
	{
		mDebug ("startInvulnerability for " + duration.ToString () + "s");
		__invRestTime = duration;
		if (InvulnerableGO != null) 
		{
			InvulnerableGO.SetActive (true);
		}
		StartCoroutine (invTimer ());
	}

	IEnumerator invTimer()
	{
		enableTimerBar (true,invulnerabilityText,invulnerabilityColor, invulnerabilitySprite);
		// PlayerHealth stays invulnerable from here until the countdown reaches zero, and
		// InvulnerableGO is shown for the same span.
		PlayerHealth.instance.setInvulnerability (true);
		var max = __invRestTime;
		while (__invRestTime > 0) 
		{
			__invRestTime -= Time.deltaTime;
			setTimerBarValue (max, __invRestTime);
			yield return null;
		}
		setTimerBarValue (max, 0f);
		if (InvulnerableGO != null) 
		{
			InvulnerableGO.SetActive (false);
		}
		PlayerHealth.instance.setInvulnerability (false);
		enableTimerBar (false,invulnerabilityText,invulnerabilityColor, invulnerabilitySprite);
	}

	#endregion Invulnerabilty

	#region CoinDoubler
	public void startCoinDoubler(float duration)
	{
		mDebug ("startCoinDoubler for " + duration.ToString () + "s");
		// The rest time comes from CoinDoublerDuration plus the upgrade bonus, not from the
		// duration argument.
		bool running = __CDRestTime > 0;
		__CDRestTime = CoinDoublerDuration + __powerUpUpgradeTime;
		if (CoinDoublerGO != null) 
		{
			CoinDoublerGO.SetActive (true);
		}
		if (!running) 
		{
			StartCoroutine (CDTimer ());
		}
	}
	IEnumerator CDTimer()
	{
		enableTimerBar (true,coinDoublerText, CoinDoublerColor, CoinDoublerSprite);
		levelCoinCounter lcc = levelCoinCounter.instance;
		// levelCoinCounter applies the doubling while this flag is on, and the instance is fetched
		// again at the end to turn it off.
		lcc.setCoinDoubler (true);
		var max = __CDRestTime;
		while (__CDRestTime > 0) 
		{
			__CDRestTime -= Time.deltaTime;
			setTimerBarValue (max, __CDRestTime);
			yield return null;
		}
		setTimerBarValue (max, 0f);
		if (CoinDoublerGO != null) 
		{
			CoinDoublerGO.SetActive (false);
		}
		lcc = levelCoinCounter.instance;
		lcc.setCoinDoubler (false);
		//CoinDoubler powerup end
		enableTimerBar (false,coinDoublerText,CoinDoublerColor, CoinDoublerSprite);
	}
	#endregion CoinDoubler

	#region Booster

	public void startBooster(float duration)
	{
		mDebug ("startBooster for " + duration.ToString () + "s");
		// The rest time comes from BoosterDuration plus the upgrade bonus, not from the duration
		// argument.
		bool running = __boosterTime > 0;
		__boosterTime = BoosterDuration + __powerUpUpgradeTime;
		if (!running) 
		{
			StartCoroutine (boostTimer ());
		}
	}

	IEnumerator boostTimer()
	{
		enableTimerBar (true, boosterText, boosterColor, boosterSprite);
		ps = planeStats.instance;
		// planeStats is told to apply the booster for the whole countdown, and boosterObject is
		// shown alongside it.
		ps.setBooster (true);
		var max = __boosterTime;

		if (boosterObject != null) 
		{
			boosterObject.SetActive (true);
		}

		while (__boosterTime > 0) 
		{
			__boosterTime -= Time.deltaTime;
			setTimerBarValue (max, __boosterTime);
			yield return null;
		}
		setTimerBarValue (max, 0f);

		if (boosterObject != null) 
		{
			boosterObject.SetActive (false);
		}

		mDebug ("booster finished");
		ps = planeStats.instance;
		enableTimerBar (false, boosterText, boosterColor, boosterSprite);
		// The booster is switched off only after the bar is hidden.
		ps.setBooster (false);
	}
	#endregion
}

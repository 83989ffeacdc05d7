/*
 * Computes the ship's stats and upgrade costs from its level and each stat's upgrade level. Each
 * planeParameters holds tuned inputs plus derived fields. recalculateAll rebuilds the cost list,
 * refreshes the character and booster bonus levels, recomputes every stat and then the next
 * ship-upgrade cost. Only the bought sublevels and the plane level are stored, through loadAll and
 * saveAll; Awake loads them and the character list, then recalculates. The getters return either
 * the high-score mode value or the computed value, with the booster factor on some of them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class planeStats : MonoBehaviour {

	public static planeStats instance;

	/// <summary>
	/// One upgradable stat. Fields with a double underscore are filled in by the code through
	/// loading, bonus setup or recalculateParameter, and the other fields are inputs.
	/// </summary>
	[System.Serializable]
	public class planeParameters{

		[Tooltip("Grundwert")]
		public double baseValue;
		[Tooltip("Prozentuale Steigerung je Upgrade, abhängig vom Basiswert, der wiederum von der Schiffsstufe abhängt.")]
		public double baseValueFactorAddPerLevel;
		[Tooltip("Absolute Steigerung oder Reduktion je Upgrade, abhängig vom Basiswert...")]
		public double baseValueAddPerLevel;
		[Tooltip("Grundwert Steig. Je Schiffsupgrade")]
		public double planeLevelBasedBaseValueIncreaseFactor;
		[Tooltip("Grundwert der Kosten der Upgrades.")]
		public double baseUpgradeCost;
		[Tooltip("Steig. Kosten Je weiteres Upgrade")]
		public double UpgradeCostIncreaseFactor;

		[Tooltip("Berechneter schiffsstufenabhängiger Grundwert der Kosten")]
		public double __planeLevelBasedBaseUpgradeCost;
		[Tooltip("Kosten für das nächste Upgrade des Parameters.")]
		public double __NextSubLevelUpgradeCost;
		[Tooltip("Basiswert des Parameters nach Verrechnung mit der Schiffstufe.")]
		public double __planeLevelBasedValue;
		[Tooltip("Erhöhung des Parameters pro sub-Upgrade Stufe.")]
		public double __UpgradeIncrease;
		[Tooltip("Aktuelle Upgradestufe des Parameters.")]
		[Range(0,10)]
		public int __sublevel;
		[Tooltip("Zusaetzliche Upgradestufe des Parameters durch die Charactaere.")]
		[Range(0,10)]
		public int __CharSublevel;
		[Tooltip("Zusaetzliche Upgradestufe des Parameters durch die Booster.")]
		[Range(0,10)]
		public int __BoosterSublevel;
		[Tooltip("Endwert des Parameters.")]
		public double __OverallValue;

		/// <summary>
		/// Used instead of __OverallValue in high-score mode; nothing in this class writes it, so
		/// it keeps its configured value.
		/// </summary>
		public double HighScoreModeOverallValue;

		/// <summary>
		/// Also the prefix of the storage key. Loading and saving log an error and skip a parameter
		/// with an empty name.
		/// </summary>
		[Tooltip("Ein eindeutiger Name für den Parameter.")]
		public string name=string.Empty;
	};

	[Tooltip("Kosten Schiffsupgrade auf Stufe 2:")]
	public double planeBaseUpgradeCost=2000;
	[Tooltip("Steigerung der Schiffsupgrade Kosten je weitere Stufe.")]
	public double planeLevelBasedCostIncreaseFactor=1.5f;
	[Tooltip("Steigerung der Upgrade Kosten je weitere Stufe.")]
	public double planeLevelBasedSublevelCostIncreaseFactor=1.5f;

	public double __nextPlaneUpgradeCost;

	public int __planeLevel=1;

	/// <summary>
	/// Zero-based form of __planeLevel; loadAll raises stored levels below 1 to 1.
	/// </summary>
	public int getPlaneIndexLevel()
	{
		return __planeLevel-1;
	}

	bool boosterOn;
	/// <summary>
	/// Factor on damage, fire rate, crit chance and crit damage; setBooster switches it between 1
	/// and 2.
	/// </summary>
	double booster=1;
	/// <summary>
	/// Number of sublevels each booster adds to its stat.
	/// </summary>
	public int boosterMultiplier=5;

	public void setBooster(bool enable)
	{
		boosterOn=enable;

		if(enable)
			booster=2;
		else
			booster=1;
	}


	[Tooltip("aka Rüstung")]
	public planeParameters planeHealth;
	public planeParameters weaponDamage;
	public planeParameters weaponFireRate;
	public planeParameters critChance;
	public planeParameters critDamageMultiplier;
	public planeParameters planeMass;
	public planeParameters powerupDuration;
	[Tooltip("aka Kopfgeldjäger")]
	public planeParameters moneyMultiplier;

	public GameObject[] planeModels;

	public double getPlaneHealth()
	{
		if(GameTypeManager.mode==GameTypeManager.gameType.highscoreMode)
			return planeHealth.HighScoreModeOverallValue;
		
		return planeHealth.__OverallValue;
	}
	public double getWeaponDamage()
	{
		if(GameTypeManager.mode==GameTypeManager.gameType.highscoreMode)
			return weaponDamage.HighScoreModeOverallValue*booster*(1+EnergyCoreBank.getLastLoadedCores()*0.01);
		
		return weaponDamage.__OverallValue*booster*(1+EnergyCoreBank.getLastLoadedCores()*0.05);
	}
	public double getWeaponFireRate()
	{
		if(GameTypeManager.mode==GameTypeManager.gameType.highscoreMode)
			return weaponFireRate.HighScoreModeOverallValue*booster;
		
		return weaponFireRate.__OverallValue*booster;
	}
	public double getCritChance()
	{
		if(GameTypeManager.mode==GameTypeManager.gameType.highscoreMode)
			return critChance.HighScoreModeOverallValue*booster;
		
		return critChance.__OverallValue*booster;
	}
	public double getCritDamageMultiplier()
	{
		if(GameTypeManager.mode==GameTypeManager.gameType.highscoreMode)
			return critDamageMultiplier.HighScoreModeOverallValue*booster;
		
		return critDamageMultiplier.__OverallValue*booster;
	}
	public double getPlaneMass()
	{
		if(GameTypeManager.mode==GameTypeManager.gameType.highscoreMode)
			return planeMass.HighScoreModeOverallValue;
		
		return planeMass.__OverallValue;
	}
	public double getPowerupDuration()
	{
		if(GameTypeManager.mode==GameTypeManager.gameType.highscoreMode)
			return powerupDuration.HighScoreModeOverallValue;
		
		return powerupDuration.__OverallValue;
	}
	public double getMoneyMultiplier()
	{
		if(GameTypeManager.mode==GameTypeManager.gameType.highscoreMode)
			return moneyMultiplier.HighScoreModeOverallValue;
		
		return moneyMultiplier.__OverallValue;
	}

	public bool recalculate;
	public bool load;
	public bool save;

	/// <summary>
	/// Costs of every sublevel not yet bought, across all stats, rebuilt by each recalculateAll.
	/// </summary>
	List<double> costList=new List<double>();

	// Use this for initialization
	void Awake () {

		instance=this;

		// Loading has to come first because recalculateAll reads the sublevels and plane level,
		// and the character list must be loaded before its selected config is read.
		loadAll();

		cl.doLoad ();
		recalculateAll ();


	}


	void OnDestroy()
	{

	}

	void debugList()
	{
		Debug.Log ("ListContent:");

		foreach(double d in costList)
		{
			Debug.Log (d.ToString());
		}

	}

	/// <summary>
	/// Sums the n cheapest remaining upgrade costs after sorting costList in place. If fewer costs
	/// remain, all of them are summed, and an empty list gives 0.
	/// </summary>
	double getChapestElements(int nrOfElements)
	{
		
		costList = costList.OrderBy (a=>a).ToList();

		int nrOfElem=nrOfElements;
		if(nrOfElem>costList.Count)
			nrOfElem=costList.Count;

		double ret = 0;

		for(int i=0;i<nrOfElem;i++)
		{
			ret+=costList[i];
		}

		return ret;
	}

	/// <summary>
	/// Inspector toggles: setting load, save or recalculate runs that action once on the next frame
	/// and clears the flag.
	/// </summary>
	void Update () {
		if (load) {
			load = false;
			loadAll ();
		}

		if (save) {
			save = false;
			saveAll ();
		}
		if (recalculate) {
			recalculate = false;

			recalculateAll ();
		}

	}


	/// <summary>
	/// Clears the bought levels and saves them, but stats and costs stay as they are until
	/// recalculateAll runs.
	/// </summary>
	public void resetSubLevels()
	{
		planeHealth.__sublevel=0;
		weaponDamage.__sublevel=0;
		weaponFireRate.__sublevel=0;
		critChance.__sublevel=0;
		critDamageMultiplier.__sublevel=0;
		planeMass.__sublevel=0;
		powerupDuration.__sublevel=0;
		moneyMultiplier.__sublevel=0;

		saveAll ();
	}

	public void recalculateAll()
	{

		costList.Clear ();
        setCharacterSublevels();
        setBoosterSublevels();
		recalculateParameter (planeHealth);
		recalculateParameter (weaponDamage);
		recalculateParameter (weaponFireRate);
		recalculateParameter (critChance);
		recalculateParameter (critDamageMultiplier);
		recalculateParameter (planeMass);
		recalculateParameter (powerupDuration);
		recalculateParameter (moneyMultiplier);

		// The ship upgrade costs extra until 50 sublevels are bought, out of at most 80 (8 stats
		// with 10 levels each). The extra is the price of the cheapest missing levels, so with 47
		// bought the three cheapest remaining costs are added.
		int overall=calculateOverallSublevel();

		if(overall<50)
		{
			__PlaneUpgradePenaltyCost=getChapestElements (50-overall);
		}
		else
		{
			__PlaneUpgradePenaltyCost=0;
		}

		// Example: base 2000, factor 1.5, level 3 gives 2000 × 2.25 = 4500, plus any penalty.
		__nextPlaneUpgradeCost = planeBaseUpgradeCost * Mathd.Pow (planeLevelBasedCostIncreaseFactor,__planeLevel-1)+__PlaneUpgradePenaltyCost;
	}

	public double __PlaneUpgradePenaltyCost;

	public int overallSublevelCounter = 0;

	/// <summary>
	/// Counts bought sublevels only; character and booster levels never lower the penalty.
	/// </summary>
	public int calculateOverallSublevel()
	{

		overallSublevelCounter = 0;

		overallSublevelCounter+=planeHealth.__sublevel ;
		overallSublevelCounter+=weaponDamage.__sublevel;
		overallSublevelCounter+=weaponFireRate.__sublevel;
		overallSublevelCounter+=critChance.__sublevel;
		overallSublevelCounter+=critDamageMultiplier.__sublevel;
		overallSublevelCounter+=planeMass.__sublevel;
		overallSublevelCounter+=powerupDuration.__sublevel;
		overallSublevelCounter+=moneyMultiplier.__sublevel;

		return overallSublevelCounter;
	}

	void recalculateParameter(planeParameters param)
	{

		// A factor that is near zero or negative counts as unset and leaves the base value
		// unscaled. Otherwise the value grows with the plane level itself, so base 10, factor 1.1,
		// level 2 gives 12.1.
		if(param.planeLevelBasedBaseValueIncreaseFactor>0.0000999999974737875)
			param.__planeLevelBasedValue=param.baseValue * Mathd.Pow(param.planeLevelBasedBaseValueIncreaseFactor, __planeLevel);
		else
			param.__planeLevelBasedValue=param.baseValue;

		// baseValueFactorAddPerLevel is a multiplier, so 1.1 adds 10% of the level-based value per
		// sublevel (12.1 gives 1.21). baseValueAddPerLevel adds a flat amount on top, and a
		// negative one reduces the stat.
		param.__UpgradeIncrease = param.__planeLevelBasedValue  *(param.baseValueFactorAddPerLevel-1);
		param.__UpgradeIncrease +=param.baseValueAddPerLevel;

		// Bought, character and booster sublevels count the same: 12.1 + (3 + 1 + 5) × 1.21 =
		// 22.99.
		param.__OverallValue=param.__planeLevelBasedValue+(param.__sublevel+param.__CharSublevel+param.__BoosterSublevel)*param.__UpgradeIncrease;

		// The cost exponent is level minus 1, so costs start unscaled at level 1, while the value
		// uses the level itself.
		param.__planeLevelBasedBaseUpgradeCost=param.baseUpgradeCost*Mathd.Pow (planeLevelBasedSublevelCostIncreaseFactor, __planeLevel-1);

		param.__NextSubLevelUpgradeCost=param.__planeLevelBasedBaseUpgradeCost * Mathd.Pow (param.UpgradeCostIncreaseFactor, param.__sublevel);

		double upgradeCost=0;

		// Adds the cost of each level from the current sublevel up to 10 to costList for the
		// penalty. Sublevel 7 adds costs for i = 7, 8 and 9, and sublevel 10 or more adds none.
		for(int i=param.__sublevel;i<10;i++)
		{
			upgradeCost=param.__planeLevelBasedBaseUpgradeCost * Mathd.Pow (param.UpgradeCostIncreaseFactor, i);

			costList.Add (upgradeCost);
		}
	}

	public void loadAll()
	{
		loadParameter (planeHealth);
		loadParameter (weaponDamage);
		loadParameter (weaponFireRate);
		loadParameter (critChance);
		loadParameter (critDamageMultiplier);
		loadParameter (planeMass);
		loadParameter (powerupDuration);
		loadParameter (moneyMultiplier);

		// A stored level below 1 is replaced by 1 and written back.
		__planeLevel=SecurePlayerPrefs.GetInt ("planeLevel");

		if(__planeLevel<1)
		{
			__planeLevel=1;
			SecurePlayerPrefs.SetInt ("planeLevel", __planeLevel);
		}

	}

	void loadParameter(planeParameters param)
	{
		if(param.name==string.Empty)
		{
			Debug.LogError ("Plane parameter needs a name!");
			return;
		}

		// Only bought sublevels are stored; bonus sublevels are rebuilt from the character and
		// boosters on every recalculation.
		param.__sublevel=SecurePlayerPrefs.GetInt (param.name+"_sublevel");

	}

	/// <summary>
	/// Only sets the level; nothing is saved or recalculated until saveAll and recalculateAll run.
	/// </summary>
	public void setPlaneLevel(int level)
	{
		__planeLevel=level;
	}

	public void saveAll()
	{
		saveParameter (planeHealth);
		saveParameter (weaponDamage);
		saveParameter (weaponFireRate);
		saveParameter (critChance);
		saveParameter (critDamageMultiplier);
		saveParameter (planeMass);
		saveParameter (powerupDuration);
		saveParameter (moneyMultiplier);

		SecurePlayerPrefs.SetInt ("planeLevel", __planeLevel);

	}

	void saveParameter(planeParameters param)
	{
		if(param.name==string.Empty)
		{
			Debug.LogError ("Plane parameter needs a name!");
			return;
		}
		SecurePlayerPrefs.SetInt (param.name+"_sublevel", Mathf.RoundToInt((float)param.__sublevel));
	}

	/// <summary>
	/// Its selected character config supplies the character bonus sublevels.
	/// </summary>
	public characterList cl;

	void setCharacterSublevels()
	{

		CharacterConfig actualSelectedCharConfig=cl.getActualLoadedCharacerConfig();

		// Clearing is needed because only the stats the config lists get set, and the rest would
		// keep an earlier character's bonus.
		clearCharacterSublevels ();

		addCharSublevelByModifications (actualSelectedCharConfig);

	}

	void setBoosterSublevels()
	{

		if(BoosterManager.instance!=null)
		{
			if(!BoosterManager.instance.__hasLoaded)
            {
                // Boosters are loaded on demand, so their bonuses count even if BoosterManager has
                // not loaded yet.
                BoosterManager.instance.loadBoosters();
            }

			// Needed because boosters add up: two armor boosters with boosterMultiplier 5 give
			// planeHealth 10.
			clearBoosterSublevels();

			if(BoosterManager.instance.AllBoosters!=null)
				foreach(BoosterManager.booster b in BoosterManager.instance.AllBoosters.boosters)
			{
				addBoosterSublevelByModifications(b);
			}
		}

	}

	void clearBoosterSublevels()
	{
		planeHealth.__BoosterSublevel=0;
		weaponDamage.__BoosterSublevel=0;
		weaponFireRate.__BoosterSublevel=0;
		critChance.__BoosterSublevel=0;
		critDamageMultiplier.__BoosterSublevel=0;
		planeMass.__BoosterSublevel=0;
		powerupDuration.__BoosterSublevel=0;
		moneyMultiplier.__BoosterSublevel=0;
	}

	/// <summary>
	/// No case touches planeMass, so boosters never change it.
	/// </summary>
	void addBoosterSublevelByModifications(BoosterManager.booster b)
	{
		switch (b.modifier) {
		case CharacterConfig.modifier.none:
			break;
		case CharacterConfig.modifier.armor:
			
			planeHealth.__BoosterSublevel+=boosterMultiplier;
			break;
		case CharacterConfig.modifier.shotDmg:
			weaponDamage.__BoosterSublevel+=boosterMultiplier;
			break;
		case CharacterConfig.modifier.shotRate:
			
			weaponFireRate.__BoosterSublevel+=boosterMultiplier;
			break;
		case CharacterConfig.modifier.critChance:
			
			critChance.__BoosterSublevel+=boosterMultiplier;
			break;
		case CharacterConfig.modifier.critDamage:
			critDamageMultiplier.__BoosterSublevel+=boosterMultiplier;
			break;
		case CharacterConfig.modifier.powrupTime:
			powerupDuration.__BoosterSublevel+=boosterMultiplier;
			break;
		case CharacterConfig.modifier.headHunter:
			moneyMultiplier.__BoosterSublevel+=boosterMultiplier;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Character bonuses are assigned rather than added, so a later entry for the same modifier
	/// replaces an earlier one.
	/// </summary>
	void addCharSublevelByModifications(CharacterConfig cc)
	{
		foreach (CharacterConfig.valueModification vm in cc.extras) {

			switch (vm.modification) {
			case CharacterConfig.modifier.none:
				break;
			case CharacterConfig.modifier.armor:
				planeHealth.__CharSublevel=vm.value;
				break;
			case CharacterConfig.modifier.shotDmg:
				weaponDamage.__CharSublevel=vm.value;
				break;
			case CharacterConfig.modifier.shotRate:
				weaponFireRate.__CharSublevel=vm.value;
				break;
			case CharacterConfig.modifier.critChance:
				critChance.__CharSublevel=vm.value;
				break;
			case CharacterConfig.modifier.critDamage:
				critDamageMultiplier.__CharSublevel=vm.value;
				break;
			case CharacterConfig.modifier.powrupTime:
				powerupDuration.__CharSublevel=vm.value;
				break;
			case CharacterConfig.modifier.headHunter:
				moneyMultiplier.__CharSublevel=vm.value;
				break;
			default:
				break;
			}

		}

	}
		

	public void clearCharacterSublevels()
	{
		planeHealth.__CharSublevel=0;
		weaponDamage.__CharSublevel=0;
		weaponFireRate.__CharSublevel=0;
		critChance.__CharSublevel=0;
		critDamageMultiplier.__CharSublevel=0;
		planeMass.__CharSublevel=0;
		powerupDuration.__CharSublevel=0;
		moneyMultiplier.__CharSublevel=0;
	}
}

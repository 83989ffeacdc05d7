/*
 * Holds the six upgradeable drill parameters and turns their settings into current values and
 * upgrade costs. Awake publishes the component as instance and loads each parameter's bought
 * sublevel and the location level from SecurePlayerPrefs. recalculateAll then refreshes the
 * character and booster bonus levels and recomputes every parameter from its base value, the
 * location level and all three kinds of sublevel. Code that changes __sublevel or __LocationLevel
 * must call recalculateAll and saveAll afterward for values, costs and storage to follow. The
 * load, save and recalculate flags let the same steps be triggered from the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DrillStats : MonoBehaviour
{
    #region InitializationVariables

    /// <summary>
    /// Set in Awake; the most recently awakened DrillStats is the one other code reaches.
    /// </summary>
    public static DrillStats instance;
    /// <summary>
    /// Remaining per-sublevel costs of all parameters, rebuilt on each recalculateAll and read by
    /// getChapestElements.
    /// </summary>
    private List<double> costList = new List<double>();

    /// <summary>
    /// One parameter's tuning values and derived results. Fields starting with __ are loaded or
    /// computed at runtime and are overwritten on the next load or recalculation.
    /// </summary>
    [System.Serializable]
    public class drillParameters
    {
        [Tooltip("Ein eindeutiger Name für den Parameter.")]
        public string name = string.Empty; 
        [Tooltip("Grundwert")]
        public double baseValue;
        [Tooltip("Prozentuale Steigerung je Upgrade, abhängig vom Basiswert, der wiederum von der Schiffsstufe abhängt.")]
        public double baseValueFactorAddPerLevel = 0;
        [Tooltip("Absolute Steigerung oder Reduktion je Upgrade, abhängig vom Basiswert...")]
        public double baseValueAddPerLevel = 0;
        [Tooltip("Grundwert Steig. Je Schiffsupgrade")]
        public double drillLevelBasedBaseValueIncreaseFactor;
        [Tooltip("Grundwert der Kosten der Upgrades.")]
        public double baseUpgradeCost;
        [Tooltip("Steig. Kosten Je weiteres Upgrade")]
        public double UpgradeCostIncreaseFactor;
        [Tooltip("Berechneter schiffsstufenabhängiger Grundwert der Kosten")]
        public double __drillLevelBasedBaseUpgradeCost;
        [Tooltip("Kosten für das nächste Upgrade des Parameters.")]
        public double __NextSubLevelUpgradeCost;
        [Tooltip("Basiswert des Parameters nach Verrechnung mit der Drillstufe.")]
        public double __drillLevelBasedValue;
        [Tooltip("Erhöhung des Parameters pro sub-Upgrade Stufe.")]
        public double __UpgradeIncrease;
        
        /// <summary>
        /// The Range attributes limit only the Inspector slider; code writes these fields without
        /// clamping.
        /// </summary>
        [Tooltip("Aktuelle Upgradestufe des Parameters.")]
        [Range(0, 10)]
        public int __sublevel;

        [Tooltip("Zusaetzliche Upgradestufe des Parameters durch die Charactaere.")]
        [Range(0, 10)]
        public int __CharSublevel;

        [Tooltip("Zusaetzliche Upgradestufe des Parameters durch die Booster.")]
        [Range(0, 10)]
        public int __BoosterSublevel;

        [Tooltip("Endwert des Parameters.")]
        public double __OverallValue;
    }
    public drillParameters drillHead = new drillParameters();
    public drillParameters drillAutomatic = new drillParameters();
    public drillParameters warehouse = new drillParameters();
    public drillParameters motor = new drillParameters();
    public drillParameters gearing = new drillParameters();
    public drillParameters sensors = new drillParameters();

    public bool recalculate;
    public bool load;
    public bool save;

    #endregion

    #region PublicAccessParameters

    /// <summary>
    /// The cost base grows by this factor per location level above 1. With 1.5, level 3 costs 2.25
    /// times level 1.
    /// </summary>
    [Tooltip("Steigerung der Upgrade Kosten je weiteres Gebiet.")]
    public double drillLevelBasedSublevelCostIncreaseFactor = 1.5;

    // Use this for initialization
    void Awake()
    {
        // Saved sublevels and the location level are loaded, and cl.doLoad is called, before
        // recalculateAll. recalculateAll derives every value from them and reads the character
        // config from cl.
        instance = this;

        loadAll();
        cl.doLoad();
        recalculateAll();
    }

    private void OnDestroy()
    {
    }

    private void debugList()
    {
        Debug.Log("ListContent:");
        foreach ( double d in costList)
        {
            Debug.Log(d.ToString());
        }
    }

    /// <summary>
    /// Sorts costList ascending in place and sums the first nrOfElements entries, capped at the
    /// list length; a count of 0 or less gives 0. Example: costs 100, 150, 225 and 400 with
    /// nrOfElements 3 give 475, and with 10 all four are summed.
    /// </summary>
    private double getChapestElements(int nrOfElements)
    {
        costList = costList.OrderBy(a => a ).ToList();
        int secureReadRange = nrOfElements;
        if (secureReadRange > costList.Count)
        {
            secureReadRange = costList.Count;
        }
        double res = 0;

        for ( int i = 0; i < secureReadRange; i++)
        {
            res += costList[i];
        }
        return res;
    }

    #region PublicGetFast

    /// <summary>
    /// The drill head value grows by 5% per loaded energy core, so 4 cores give 1.2 times the
    /// overall value. The other getters return the overall value unchanged.
    /// </summary>
    public double getDrillHead() { return drillHead.__OverallValue * (1+EnergyCoreBank.getLastLoadedCores()*0.05); }
    public double getDrillAutomatic() { return drillAutomatic.__OverallValue; }
    public double getDrillWarehouse() { return warehouse.__OverallValue; }
    public double getDrillMotor() { return motor.__OverallValue; }
    public double getDrillGearing() { return gearing.__OverallValue; }
    public double getDrillSensors() { return sensors.__OverallValue; }

    /// <summary>
    /// Zero-based location index, since __LocationLevel starts at 1.
    /// </summary>
    public int getDrillIndexLevel() { return __LocationLevel-1; }

    #endregion

    #endregion

    #region PrivateAttributes

    /// <summary>
    /// Current environment level, 1 or higher after loadAll. It is the exponent for base values,
    /// and minus one for costs.
    /// </summary>
    public int __LocationLevel = 1;
    
    #endregion


    #region MonoBehaviour

    // Update is called once per frame
    void Update()
    {
        // Each Inspector flag resets itself before running, so one setting triggers one run. When
        // several flags are set, they run in load, save, recalculate order.
        if (load)
        {
            load = false;
            loadAll();
        }
        if (save)
        {
            save = false;
            saveAll();
        }
        if (recalculate)
        {
            recalculate = false;
            recalculateAll();
        }
    }


    #endregion

    #region PublicControllFunctions

    /// <summary>
    /// Only bought sublevels are reset; character and booster bonuses are untouched. Values stay as
    /// they were until recalculateAll runs. saveAll also stores the current location level.
    /// </summary>
    public void resetSubLevels()
    {
        drillHead.__sublevel = 0;
        drillAutomatic.__sublevel = 0;
        warehouse.__sublevel = 0;
        motor.__sublevel = 0;
        gearing.__sublevel = 0;
        sensors.__sublevel = 0;

        saveAll();
    }

    /// <summary>
    /// Bonus sublevels are refreshed first because recalculateParameter adds them into the overall
    /// value. costList is cleared so it holds only this pass's costs.
    /// </summary>
    public void recalculateAll()
    {
        costList.Clear();

        setCharacterSublevels();
        setBoosterSublevels();

        recalculateParameter(drillHead);
        recalculateParameter(drillAutomatic);
        recalculateParameter(warehouse);
        recalculateParameter(motor);
        recalculateParameter(gearing);
        recalculateParameter(sensors);
    }

    /// <summary>
    /// Sums only bought sublevels, keeping the result in overallSublevelCounter as well as
    /// returning it.
    /// </summary>
    public int calculateOverallSublevel()
    {
        overallSublevelCounter = 0;
        overallSublevelCounter += drillHead.__sublevel;
        overallSublevelCounter += drillAutomatic.__sublevel;
        overallSublevelCounter += warehouse.__sublevel;
        overallSublevelCounter += motor.__sublevel;
        overallSublevelCounter += gearing.__sublevel;
        overallSublevelCounter += sensors.__sublevel;
       
        return overallSublevelCounter;
    }

    /// <summary>
    /// Worked example with baseValue 10, level factor 1.2 and location level 2: the level-based
    /// value is 10 × 1.2² = 14.4. With baseValueFactorAddPerLevel 1.1 and baseValueAddPerLevel 0,
    /// each sublevel adds 1.44, so sublevel 3 plus character 1 gives 14.4 + 4 × 1.44 = 20.16. With
    /// baseUpgradeCost 100, cost factor 1.5 and UpgradeCostIncreaseFactor 2, the next cost is 100 ×
    /// 1.5 × 2³ = 1200.
    /// </summary>
    private void recalculateParameter(drillParameters param)
    {
        // A factor at or near 0 means no location scaling, and the base value is used as is. The
        // exponent is the full location level, so level 1 already applies the factor once, while
        // costs use the level minus one.
        if ( param.drillLevelBasedBaseValueIncreaseFactor > 0.0001f )
        {
            // Basiswert des Parameters abhängig von der Moduknutzungsort-ID.
            param.__drillLevelBasedValue = param.baseValue * Mathd.Pow(param.drillLevelBasedBaseValueIncreaseFactor, (__LocationLevel));
        }
        else
        {
            param.__drillLevelBasedValue = param.baseValue;
        }
       

        // Steigerung des Parameters pro Upgrade Stufe
        param.__UpgradeIncrease = param.__drillLevelBasedValue * (param.baseValueFactorAddPerLevel-1);
        // The factor works around 1: 1.1 adds 10% of the level-based value per sublevel, 1 adds
        // nothing and below 1 subtracts. The absolute amount is added on top.
        param.__UpgradeIncrease += param.baseValueAddPerLevel; 
    
        // Berechnung des Parameters. Von Stufe und Schiffsstufe beeinflusst.
        param.__OverallValue = param.__drillLevelBasedValue + (param.__sublevel+param.__CharSublevel+param.__BoosterSublevel) * param.__UpgradeIncrease;

        // Basiswert der Kosten abhängig von der Schiffsstufe.
        param.__drillLevelBasedBaseUpgradeCost = param.baseUpgradeCost * Mathd.Pow(drillLevelBasedSublevelCostIncreaseFactor, __LocationLevel-1);

        // Kosten für das nächste Upgrade des Parameters.
        param.__NextSubLevelUpgradeCost = param.__drillLevelBasedBaseUpgradeCost * Mathd.Pow(param.UpgradeCostIncreaseFactor, (param.__sublevel));

        // Annähernde Kosten für das Maxout des Parameters ermitteln.
        double s = 0;
        // Collects the cost of each sublevel from the current one up to 9. A parameter at sublevel
        // 7 adds three entries, and one at 10 or more adds none.
        for (int i = param.__sublevel; i < 10; i++)
        {
            s = param.__drillLevelBasedBaseUpgradeCost * Mathd.Pow(param.UpgradeCostIncreaseFactor, (i ));
            costList.Add(s);
        }
    }
    #endregion

    #region LoadingAndSaving

    public void loadAll()
    {
        loadParameter(drillHead);
        loadParameter(drillAutomatic);
        loadParameter(warehouse);
        loadParameter(motor);
        loadParameter(gearing);
        loadParameter(sensors);

        // A stored value below 1 is raised to 1 and written back, keeping location-based exponents
        // at level 1 or higher.
        __LocationLevel = SecurePlayerPrefs.GetInt("locationLevel");
        if (__LocationLevel < 1)
        {
            __LocationLevel = 1;
            SecurePlayerPrefs.SetInt("locationLevel", __LocationLevel);
        }
    }

    /// <summary>
    /// Each parameter is stored under its name plus "_sublevel", so a renamed parameter reads a
    /// different key. An empty name is logged, and the sublevel is left as it was.
    /// </summary>
    private void loadParameter(drillParameters param)
    {
        if (param.name == string.Empty)
        {
            Debug.LogError("Drill parameter needs a name!");
            return;
        }
        param.__sublevel = SecurePlayerPrefs.GetInt(param.name + "_sublevel");
    }

    /// <summary>
    /// Sets the level without recalculating or saving.
    /// </summary>
    public void setDrillLevel(int level)
    {
        __LocationLevel = level;
    }

    /// <summary>
    /// Writes bought sublevels and the location level. Bonus sublevels are not stored, since
    /// recalculateAll rebuilds them from the character and the boosters.
    /// </summary>
    public void saveAll()
    {
        saveParameter(drillAutomatic);
        saveParameter(drillHead);
        saveParameter(motor);
        saveParameter(gearing);
        saveParameter(sensors);
        saveParameter(warehouse);

        SecurePlayerPrefs.SetInt("locationLevel", __LocationLevel);
    }

    private void saveParameter(drillParameters param)
    {
        if (param.name == string.Empty)
        {
            Debug.LogError("Drill parameter needs a name!");
            return;
        }
        SecurePlayerPrefs.SetInt(param.name + "_sublevel", Mathf.RoundToInt(param.__sublevel));
    }

    #endregion


    #region CharacterAdoption

    #region CharacterInformation

    public characterList cl;
    public int overallSublevelCounter = 0;

    #endregion

    /// <summary>
    /// Clears all character bonuses before applying the loaded config, so parameters the character
    /// does not mention end at 0.
    /// </summary>
    private void setCharacterSublevels()
    {
        CharacterConfig loadedChar = cl.getActualLoadedCharacerConfig();

        clearCharacterSublevels();
        addCharSublevelByModifications(loadedChar);
    }

    /// <summary>
    /// Boosters are loaded on demand. When BoosterManager.instance is null the booster bonuses keep
    /// their previous values; when AllBoosters is null they end at 0.
    /// </summary>
    private void setBoosterSublevels()
    {
        if ( BoosterManager.instance != null )
        {
            if ( !BoosterManager.instance.__hasLoaded)
            {
                BoosterManager.instance.loadBoosters();
            }

            clearBoosterSublevels();
            if ( BoosterManager.instance.AllBoosters!= null)
            {
                foreach (BoosterManager.booster b in BoosterManager.instance.AllBoosters.boosters)
                {
                    addBoosterSublevelByModifications(b);
                }
            }
        }
    }

    private void clearBoosterSublevels()
    {
        drillAutomatic .__BoosterSublevel =0;
        drillHead.__BoosterSublevel =0;
        motor.__BoosterSublevel =0;
        gearing.__BoosterSublevel =0;
        sensors.__BoosterSublevel =0;
        warehouse.__BoosterSublevel =0;
    }

    /// <summary>
    /// Each booster adds one level to its parameter, so two boosters on the same parameter give 2.
    /// The none and unknown modifiers add nothing.
    /// </summary>
    private void addBoosterSublevelByModifications(BoosterManager.booster b)
    {

        switch (b.modifier)
        {
            case CharacterConfig.modifier.none: break;
            case CharacterConfig.modifier.drillAutomatic: drillAutomatic.__BoosterSublevel++; break;
            case CharacterConfig.modifier.drillHead: drillHead.__BoosterSublevel++; break;
            case CharacterConfig.modifier.motor: motor.__BoosterSublevel++; break;
            case CharacterConfig.modifier.gearing: gearing.__BoosterSublevel++; break;
            case CharacterConfig.modifier.sensors: sensors.__BoosterSublevel++; break;
            case CharacterConfig.modifier.warehouse: warehouse.__BoosterSublevel++; break;
            default: break;
        }
    }


    /// <summary>
    /// Character extras set the bonus rather than add to it, so if a config lists the same modifier
    /// twice, the later value wins.
    /// </summary>
    private void addCharSublevelByModifications(CharacterConfig cc)
    {
        foreach ( CharacterConfig.valueModification mod in cc.extras)
        {
            switch (mod.modification)
            {

                case CharacterConfig.modifier.none:
                    break;
                case CharacterConfig.modifier.drillHead:
                    drillHead.__CharSublevel = mod.value;
                    break;
                case CharacterConfig.modifier.drillAutomatic:
                    drillAutomatic.__CharSublevel = mod.value;
                    break;
                case CharacterConfig.modifier.warehouse:
                    warehouse.__CharSublevel = mod.value;
                    break;
                case CharacterConfig.modifier.sensors:
                    sensors.__CharSublevel = mod.value;
                    break;
                case CharacterConfig.modifier.motor:
                    motor.__CharSublevel = mod.value;
                    break;
                case CharacterConfig.modifier.gearing:
                    gearing.__CharSublevel = mod.value;
                    break;
                default:
                    break;
            }
        }
    }

    public void clearCharacterSublevels()
    {
        drillHead.__CharSublevel = 0;
        drillAutomatic.__CharSublevel = 0;
        warehouse.__CharSublevel = 0;
        motor.__CharSublevel = 0;
        sensors.__CharSublevel = 0;
        gearing.__CharSublevel = 0;
    }

    #endregion

}

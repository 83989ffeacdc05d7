/*
 * Drives the drill upgrade panel. For six drill parameters it shows the current value, the gain
 * per upgrade, character and booster bonus levels, the next cost and a sublevel bar. Each buy
 * button can be clicked only when the player has enough coins, and it is hidden once the sublevel
 * cap is reached. The panel reads the parameter objects owned by DrillStats.instance. A purchase
 * withdraws coins through CoinBank, raises the sublevel, has DrillStats recalculate and save, then
 * refreshes every element and reports to achievement, mission and leaderboard counters. A
 * relocation section shows progress toward the next environment level and unlocks that button once
 * the world level is high enough.
 */
using UnityEngine;
using System.Collections;

public class DrillStatsButtons : MonoBehaviour
{
    /// <summary>
    /// Describes one text field as prefix, formatted number and postfix. The number is multiplied
    /// by displayMultiplier before formatting, so a multiplier of 100 turns a stored 0.25 into 25.
    /// </summary>
    [System.Serializable]
    public class advancedText
    {
        public string prefix;
        public UnityEngine.UI.Text ValueField;
        public string postfix;

        public double displayMultiplier = 1;
    }
    /// <summary>
    /// Groups the UI of one drill parameter with the DrillStats parameter it mirrors. Fields
    /// starting with __ are overwritten at runtime by getOriginalStats and actualizeElement.
    /// </summary>
    [System.Serializable]
    public class drillParameterButtons
    {
        public UnityEngine.UI.Button upgradebutton;
        public UnityEngine.GameObject maxUpgradeReached;

        public advancedText upgradecostValue;
        public advancedText upgradeIncreaseValue;
        public advancedText upgradeCharExtraValue;
        public advancedText  BoosterExtraValue;
        public UnityEngine.UI.Scrollbar sublevelScrollbar;
        public advancedText actualValue;

        /// <summary>
        /// Bought sublevels at or above this count mark the element as maxed out. Character and
        /// booster levels do not count toward it, but they do widen the bar's denominator.
        /// </summary>
        public int    maxSublevels = 10;
             
        /// <summary>
        /// Holds the same drillParameters object as DrillStats, because it is a class. Values
        /// recalculated there are therefore seen here without reassigning.
        /// </summary>
        public DrillStats.drillParameters __originalStats;
        /// <summary>
        /// Both flags are recomputed on every actualizeElement call and only drive the buy button's
        /// state.
        /// </summary>
        public bool __enoughMoney = false;
        public bool __maxOut = false;
    }

    /// <summary>
    /// When true, mWarning writes nothing to the console.
    /// </summary>
    public bool noMessages= false;

    public drillParameterButtons drillHead;
    public drillParameterButtons drillAutomatic;
    public drillParameterButtons warehouse;
    public drillParameterButtons motor;
    public drillParameterButtons gearing;
    public drillParameterButtons sensors;

    public UnityEngine.UI.Button UpgradeDrillEnvironmentButton;

    public DrillStats    ds;

    /// <summary>
    /// getOriginalStats must run before actualizeAll, which reads every element's __originalStats.
    /// Both rely on DrillStats.instance having been set in its Awake.
    /// </summary>
    void Start()
    {
        getOriginalStats();
        actualizeAll();

        StartCoroutine(smallDelayCompute());
    }

    /// <summary>
    /// Recomputes the relocation state after three yielded frames, so it uses the location and
    /// world levels as they stand by then, not only their values during Start.
    /// </summary>
    System.Collections.IEnumerator smallDelayCompute()
    {
        yield return null;
        yield return null;
        yield return null;
        calculateRelocateAvailability();
    }

    #region ReloctaeAPI

    public UnityEngine.UI.Scrollbar relocateProgress;
    public UnityEngine.UI.Text relocateTargetValue;
    private double coins;
    /// <summary>
    /// World levels needed per environment level: environment level N unlocks once the world level
    /// reaches N times this value.
    /// </summary>
    public int nrOfLevelsPerUpgrade = 30;
    /// <summary>
    /// Copies of the DrillStats location level and the GameLevelManager game level, refreshed on
    /// each calculateRelocateAvailability call.
    /// </summary>
    public int __environmentLevel = 0;
    public int __actualWorldLevel = 0;

    /// <summary>
    /// Fills the bar by how far the world level has come within the last nrOfLevelsPerUpgrade
    /// levels before the target. Example with environment level 2 and 30 levels per upgrade: the
    /// target is 60. At world level 45, a = 15 and size = 1 - 15/30 = 0.5. At world level 70, a =
    /// -10, and the size of 1.33 is clamped to 1 and the button becomes interactable.
    /// </summary>
    private void calculateRelocateAvailability()
    {
        __environmentLevel = DrillStats.instance.__LocationLevel;
        __actualWorldLevel = GameLevelManager.instance.__gameLevel;

        relocateTargetValue.text = (__environmentLevel * nrOfLevelsPerUpgrade).ToString();

        // The value is pinned to 0 so the handle starts at the beginning and only its size shows
        // progress.
        relocateProgress.value = 0;

        int a = __environmentLevel * nrOfLevelsPerUpgrade;
        a -= __actualWorldLevel;

        float b = 1.0f - ((float)a / (float)nrOfLevelsPerUpgrade);
        if (b > 1 )
        {
            b = 1;
        }

        relocateProgress.size = b;
        
        // Unlock rule: the target world level is reached or passed. This runs last in
        // actualizeAll, so its result is the one the environment button keeps.
        if ((__environmentLevel* nrOfLevelsPerUpgrade) <= (__actualWorldLevel))
        {
            UpgradeDrillEnvironmentButton.interactable = true;
        }
        else
        {
            UpgradeDrillEnvironmentButton.interactable = false;
        }
      
    }
    #endregion


    /// <summary>
    /// Links each UI element to its DrillStats parameter. DrillStats.instance must already exist,
    /// or ds is null and the first field access throws.
    /// </summary>
    private void getOriginalStats()
    {
        ds = DrillStats.instance;
        drillHead.__originalStats = ds.drillHead;
        drillAutomatic.__originalStats = ds.drillAutomatic;
        sensors.__originalStats = ds.sensors;
        warehouse.__originalStats = ds.warehouse;
        gearing.__originalStats = ds.gearing;
        motor.__originalStats = ds.motor;
    }

    #region ButtonLogicCoordination

    public void UI_calculateBuyable()
    {
        calculateBuyable();
    }
    /// <summary>
    /// Entry point for UI events to refresh all labels, buttons and bars at once.
    /// </summary>
    public void UI_recalculateButtonLogic()
    {
        actualizeAll();
    }

    private void calculateBuyable()
    {
        double b = CoinBank.getCoins();
    }

    /// <summary>
    /// Reads the coin balance once into coins, so all six elements compare against the same figure.
    /// It then refreshes each element, the environment button and the relocation bar, in that
    /// order.
    /// </summary>
    private void actualizeAll()
    {
        // Übergib die Daten an die ButtonLogik.

        coins = CoinBank.getCoins();
        actualizeElement(drillHead);
        actualizeElement(drillAutomatic);
        actualizeElement(sensors);
        actualizeElement(motor);
        actualizeElement(gearing);
        actualizeElement(warehouse);

        actualizeDrillLevelElement();

        calculateRelocateAvailability();
    }

    /// <summary>
    /// Makes the environment button interactable whenever it is linked.
    /// calculateRelocateAvailability, called right after this in actualizeAll, then overwrites that
    /// with the level-based rule.
    /// </summary>
    private void actualizeDrillLevelElement()
    {
        ds = DrillStats.instance;
        double b = CoinBank.getCoins();
        bool buyable = false;
        buyable = true;

        if (UpgradeDrillEnvironmentButton != null)
        {
            UpgradeDrillEnvironmentButton.interactable = buyable;
        }
        else
        {
            mWarning("The drill-upgrade button is not linked in.");
        }
    }

    /// <summary>
    /// Refreshes one element from its linked parameter. Each missing UI reference logs a warning
    /// and skips only that part, while the rest still updates.
    /// </summary>
    private void actualizeElement(drillParameterButtons element)
    {
        if (element.sublevelScrollbar != null)
        {
            element.sublevelScrollbar.value = 0;
            // Bar fraction = all levels (bought + character + booster) over the cap plus the bonus
            // levels. Example: sublevel 4, character 2, booster 1 and cap 10 give 7 / 13 ≈ 0.54.
            // At the cap with the same bonuses it is 13 / 13 = 1.
            double t = ((double)(element.__originalStats.__sublevel + element.__originalStats.__CharSublevel+element.__originalStats.__BoosterSublevel) / ((double)(element.maxSublevels + element.__originalStats.__CharSublevel+ element.__originalStats.__BoosterSublevel)));
            element.sublevelScrollbar.size = (float)t;
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a scrollbar is missing ");
        }
        // Only bought sublevels count toward the cap.
        if (element.__originalStats.__sublevel >= element.maxSublevels)
        {
            element.__maxOut = true;
        }
        else
        {
            element.__maxOut = false;
        }

        // The money check uses the coin figure cached in actualizeAll. A balance equal to the cost
        // counts as enough.
        if (coins < element.__originalStats.__NextSubLevelUpgradeCost)
        {
            mLog("'"+element.__originalStats.name + "'not buyable, coins: " + df.instance.toString(coins) + " < " + df.instance.toString(element.__originalStats.__NextSubLevelUpgradeCost));
            element.__enoughMoney = false;
        }
        else
        {
            element.__enoughMoney = true;
        }

        if (element.actualValue.ValueField != null)
        {
            string s = df.instance.toString((element.__originalStats.__OverallValue * element.actualValue.displayMultiplier));
            element.actualValue.ValueField.text = element.actualValue.prefix + s + element.actualValue.postfix;
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a textfield is missing ");
        }

        if (element.upgradeIncreaseValue.ValueField != null)
        {
            string s = df.instance.toString((element.__originalStats.__UpgradeIncrease * element.upgradeIncreaseValue.displayMultiplier));
            element.upgradeIncreaseValue.ValueField.text = element.upgradeIncreaseValue.prefix + s + element.upgradeIncreaseValue.postfix;
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a textfield is missing ");

        }
        if (element.upgradeCharExtraValue.ValueField != null)
        {
            // A zero bonus clears the label instead of showing the prefix and 0. The bonus is
            // shown as a plain integer, without displayMultiplier.
            if ( element.__originalStats.__CharSublevel != 0)
            {
                string s = element.__originalStats.__CharSublevel.ToString();
                element.upgradeCharExtraValue.ValueField.text = element.upgradeCharExtraValue.prefix + s + element.upgradeCharExtraValue.postfix;
            }
            else
            {
                element.upgradeCharExtraValue.ValueField.text = string.Empty;
            }
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a textfield is missing ");

        }
        if (element.BoosterExtraValue.ValueField != null)
        {
            if (element.__originalStats.__BoosterSublevel != 0)
            {
                string s = element.__originalStats.__BoosterSublevel.ToString();
                element.BoosterExtraValue.ValueField.text = element.BoosterExtraValue.prefix + s + element.BoosterExtraValue.postfix;
            }
            else
            {
                element.BoosterExtraValue.ValueField.text = string.Empty;
            }
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a textfield is missing ");
        }

        if (element.upgradecostValue.ValueField != null)
        {
            string s = df.instance.toString((element.__originalStats.__NextSubLevelUpgradeCost*element.upgradecostValue.displayMultiplier));
            element.upgradecostValue.ValueField.text = element.upgradecostValue.prefix + s + element.upgradecostValue.postfix;
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a textfield is missing ");

        }

        // Coins decide whether the button can be clicked. Maxing out replaces the button with the
        // maxUpgradeReached object, which may be left unset.
        if (element.upgradebutton != null)
        {
            if (element.__enoughMoney)
            {
                element.upgradebutton.interactable = true;
            }
            else
            {
                element.upgradebutton.interactable =false;
            }
            if (element.__maxOut)
            {
                element.upgradebutton.gameObject.SetActive(false);
                if (element.maxUpgradeReached != null)
                {
                    element.maxUpgradeReached.SetActive(true);
                }
            }
            else
            {
                element.upgradebutton.gameObject.SetActive(true);
                if (element.maxUpgradeReached != null)
                {
                    element.maxUpgradeReached.SetActive(false);
                }
            }
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a button is missing ");

        }
    }

    #endregion


    #region TextAccess

    public void mLog(string txt)
    {
        if ( noMessages == false )
        {
        }
    }
    public void mWarning(string txt)
    {
        if (noMessages == false)
        {
            Debug.LogWarning(txt);
        }
    }

    #endregion

    #region ButtonActions

    /// <summary>
    /// Buys one sublevel of pp if CoinBank can withdraw its current next-sublevel cost. If not,
    /// nothing changes and false is returned. On success the order matters: recalculateAll computes
    /// the new values and cost, saveAll stores the sublevel, and actualizeAll refreshes the UI and
    /// sets dpb.__maxOut from the new sublevel. That way the max-value mission below counts the
    /// very purchase that reaches the cap.
    /// </summary>
    private bool buyElementUpgrade(DrillStats.drillParameters pp, CharacterConfig.modifier cm, drillParameterButtons dpb)
    {
        ds = DrillStats.instance;
        double cc = pp.__NextSubLevelUpgradeCost;
        if (CoinBank.withdrawCoins(cc))
        {
            pp.__sublevel+= 1;
            ds.recalculateAll();
            ds.saveAll();
            actualizeAll();
            // Counted once: directly when the achievement is in the scene, else pending for its next start.
            if (!achievement_upgradeMining.static_addAchievementValue(1))
            {
                globalCryptoKeyManager.increaseIntValue(globalCryptoKeyManager.achievementsKey_trackDrillUpgrades);
            }
            // Each counter gets one increment per successful purchase. The collectors receive the
            // modifier that identifies which parameter was upgraded.
            Mission_UpgradeMining.Static_addChVal(1f);

            Mission_UpgradeValue_Collector.sAddValue(cm);
            if (dpb.__maxOut)
            {
                Mission_MaxValue_Collector.sAddValue(cm);
            }
            GoogleLeaderboardValueCounter.increaseCount("miningUpgradeCounter");
            return true;
        }
        return false;
    }
    /// <summary>
    /// Each handler passes a DrillStats parameter, its modifier and its UI element; all three must
    /// name the same part. The return value is not used.
    /// </summary>
    public void UI_increaseDrillHead()
    {
        ds = DrillStats.instance;
        buyElementUpgrade( ds.drillHead, CharacterConfig.modifier.drillHead, drillHead);
    }
    public void UI_increaseDrillAutomatic()
    {
        ds = DrillStats.instance;
        buyElementUpgrade(ds.drillAutomatic, CharacterConfig.modifier.drillAutomatic, drillAutomatic);
    }
    public void UI_increaseDrillSensors()
    {
        ds = DrillStats.instance;
        buyElementUpgrade(ds.sensors, CharacterConfig.modifier.sensors, sensors);
    }
    public void UI_increaseDrillWarehouse()
    {
        ds = DrillStats.instance;
        buyElementUpgrade(ds.warehouse, CharacterConfig.modifier.warehouse, warehouse);
    }
    public void UI_increaseDrillGearing()
    {
        ds = DrillStats.instance;
        buyElementUpgrade(  ds.gearing, CharacterConfig.modifier.gearing, gearing);
    }
    public void UI_increaseDrillMotor()
    {
        ds = DrillStats.instance;
        buyElementUpgrade( ds.motor, CharacterConfig.modifier.motor, motor);
    }

    /// <summary>
    /// Moves to the next environment. Bought sublevels of all six parameters drop to 0 while
    /// character and booster bonuses stay, and the location level rises by one. recalculateAll then
    /// scales base values and costs to the new level, and the state is saved and the panel
    /// refreshed. No coins are withdrawn here; calculateRelocateAvailability sets whether the
    /// button can be pressed.
    /// </summary>
    public void UI_increaseDrillEnvironmentLevel()
    {
        ds = DrillStats.instance;
        ds.resetSubLevels();
        ds.__LocationLevel+= 1;
        ds.recalculateAll();
        ds.saveAll();
        actualizeAll();
        Mission_MoveMiningPlace.Static_addChVal(1f);
    }

    
    #endregion
}

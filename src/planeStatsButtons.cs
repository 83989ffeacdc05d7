/*
 * Drives the ship upgrade screen. Each stat row shows the current value, the gain of the next
 * step, bonus sublevels from character and booster, the next cost and a progress bar, and a
 * separate block does the same for the ship level. Start binds each row to its parameter object on
 * planeStats.instance and then refreshes everything. A purchase withdraws coins from CoinBank,
 * raises a sublevel or the plane level, has planeStats recalculate and save, and refreshes the
 * whole screen. Successful stat purchases also feed achievement, mission, key-tracking and
 * leaderboard counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class planeStatsButtons : MonoBehaviour
{
    /// <summary>
    /// Label template for one number: the text becomes prefix + formatted value + postfix, where
    /// the value is first multiplied by displayMultiplier. A multiplier of 100, for instance, turns
    /// a stored 0.15 into 15 before formatting. The character and booster extra labels skip the
    /// multiplier and show the raw sublevel count.
    /// </summary>
    [System.Serializable]
    public class advancedText
    {
        public string prefix;
        public Text ValueField;
        public string postfix;
        public double displayMultiplier = 1;
    }

    [System.Serializable]
    public class planeParameterButtons
    {
        public Button upgradebutton;
        public GameObject maxUpgradeReached;
        public advancedText upgradecostValue;
        public advancedText upgradeIncreaseValue;
        public advancedText upgradeCharExtraValue;  //extra Benefit by character
        public advancedText BoosterExtraValue;       // extra Benefit by booster
        public Scrollbar sublevelScrollbar;
        public advancedText actualValue;
        /// <summary>
        /// Number of sublevels that can be bought. A row counts as maxed once its bought sublevel
        /// reaches this, and it is also the base of the progress bar's denominator.
        /// </summary>
        public int maxSublevels = 10;

        /// <summary>
        /// Parameter object taken from planeStats.instance in getOriginalStats. Every number this
        /// row shows is read from it, so it must be bound before the first refresh.
        /// </summary>
        public planeStats.planeParameters __originalStats;
        /// <summary>
        /// Both flags are rewritten on every actualizeElement call, and buyElementUpgrade reads
        /// __maxOut right after its own refresh.
        /// </summary>
        public bool __enoughMoney;
        public bool __maxOut;
    }

    /// <summary>
    /// When set, mLog and mWarning stay silent, which also hides the per-row "not buyable" logs
    /// that actualizeElement writes on each refresh.
    /// </summary>
    public bool noMessages;
    
    [Tooltip("aka Rüstung")]
    public planeParameterButtons planeHealth;
    public planeParameterButtons shieldHealth;
    public planeParameterButtons shieldRegenDuration;
    public planeParameterButtons weaponDamage;
    public planeParameterButtons weaponFireRate;
    public planeParameterButtons critChance;
    public planeParameterButtons critDamageMultiplier;
    public planeParameterButtons planeMass;
    public planeParameterButtons powerupDuration;
    [Tooltip("aka Kopfgeldjäger")]
    public planeParameterButtons moneyMultiplier;

    /// <summary>
    /// Ship level block, refreshed by actualizePlaneLevelElement. Each link may be left empty, in
    /// which case only a warning is logged.
    /// </summary>
    public Button UpgradePlaneButton;
    public advancedText upgradecPlaneLevelCostValue;    
    public advancedText actualPlaneLevelProgressValue;
    public advancedText actualPlaneLevelValue;

    public planeStats ps;

    /// <summary>
    /// Coin balance captured at the start of actualizeAll and compared against each row's next cost
    /// in actualizeElement.
    /// </summary>
    private double coins;





    public void UI_calculateBuyable()
    {
        calculateBuyable();        
    }

    private void calculateBuyable()
    {
        
        double coins = CoinBank.getCoins();
    }


    public void mLog(string txt)
    {
        if (noMessages)
        {
            //do nothing
        }
        else
        {
            Debug.Log(txt);
        }        
    }

    public void mWarning(string txt)
    {
        if (noMessages)
        {
            //do nothing
        }
        else
        {
            Debug.LogWarning(txt);
        }
    }



    /// <summary>
    /// Buys one sublevel of a stat. If CoinBank.withdrawCoins refuses the cost, nothing changes and
    /// false is returned. Otherwise the sublevel rises by one, planeStats recalculates and saves,
    /// and the screen is refreshed before the counters are fed. The UI handlers ignore the return
    /// value.
    /// </summary>
    bool buyElementUpgrade(planeStats.planeParameters pp, CharacterConfig.modifier cm,planeParameterButtons ppb)
    {
        ps = planeStats.instance;
        double cost = pp.__NextSubLevelUpgradeCost;
        if (CoinBank.withdrawCoins(cost) == true)
        {
            //ok to buy
            pp.__sublevel++;
            // Recalculation comes before the save and the refresh, both of which use the derived
            // cost and value fields.
            ps.recalculateAll();
            ps.saveAll();
            actualizeAll();

            //Missions and achievements            
            // Counted once: directly when the achievement is in the scene, else pending for its next start.
            if (!achievement_UpgradeShip.static_addAchievementValue(1))
            {
                globalCryptoKeyManager.increaseIntValue(globalCryptoKeyManager.achievementsKey_trackShipUpgrade);
            }
            Mission_UpgradeShip.Static_addChVal(1);
            Mission_UpgradeValue_Collector.sAddValue(cm);
            // actualizeAll has just recomputed __maxOut from the new sublevel, so this counts the
            // purchase that reaches the cap. With maxSublevels 10, buying sublevel 10 counts, and
            // the refresh then hides that row's button.
            if (ppb.__maxOut)
            {
                Mission_MaxValue_Collector.sAddValue(cm);
            }
            GoogleLeaderboardValueCounter.increaseCount("shipUpgradeCounter");

            return true;
        }
        else
        {
            //not enough money
            return false;
        }
    }

    public void UI_recalculateButtonLogic()
    {
        actualizeAll();
    }

    /// <summary>
    /// Each handler pairs a planeStats parameter with the CharacterConfig.modifier passed to the
    /// mission collectors and with its own button row.
    /// </summary>
    public void UI_increasePlaneHealth()
    {
        ps = planeStats.instance;
        buyElementUpgrade(ps.planeHealth, CharacterConfig.modifier.armor, planeHealth);
    }

    public void UI_increaseWeaponDamage()
    {
        ps = planeStats.instance;
        buyElementUpgrade(ps.weaponDamage, CharacterConfig.modifier.shotDmg, weaponDamage);
    }

    public void UI_increaseWeaponFireRate()
    {
        ps = planeStats.instance;
        buyElementUpgrade(ps.weaponFireRate, CharacterConfig.modifier.shotRate, weaponFireRate);
    }

    public void UI_increaseCritChance()
    {
        ps = planeStats.instance;        
        buyElementUpgrade(ps.critChance, CharacterConfig.modifier.critChance, critChance);
    }

    public void UI_increaseCritDamageMultiplier()
    {
        ps = planeStats.instance;
        buyElementUpgrade(ps.critDamageMultiplier, CharacterConfig.modifier.critDamage, critDamageMultiplier);
    }

    public void UI_increasePlaneMass()
    {
        ps = planeStats.instance;
        buyElementUpgrade(ps.planeMass, CharacterConfig.modifier.flyDynamic, planeMass);
    }

    public void UI_increasePowerupDuration()
    {
        ps = planeStats.instance;
        buyElementUpgrade(ps.powerupDuration, CharacterConfig.modifier.powrupTime, powerupDuration);
    }

    public void UI_increaseMoneyMultiplier()
    {
        ps = planeStats.instance;
        buyElementUpgrade(ps.moneyMultiplier, CharacterConfig.modifier.headHunter, moneyMultiplier);
    }

    /// <summary>
    /// Buys the next ship level. On a successful withdrawal all sublevels are reset, the level
    /// rises by one, planeStats recalculates and saves, and the screen refreshes. With too few
    /// coins nothing happens.
    /// </summary>
    public void UI_increasePlaneLevel()
    {
        ps = planeStats.instance;
        double cost = ps.__nextPlaneUpgradeCost;
        if (CoinBank.withdrawCoins(cost) == true)
        {
            //ok to buy
            ps.resetSubLevels();
            ps.__planeLevel++;            
            ps.recalculateAll();
            ps.saveAll();
            actualizeAll();

            //Missions
            Mission_GetNewShip.Static_addChVal(1);
        }
    }


    /// <summary>
    /// getOriginalStats must run first, since actualizeElement reads every row through
    /// __originalStats.
    /// </summary>
    void Start()
    {
        getOriginalStats();
        actualizeAll();
    }



    void getOriginalStats()
    {
        ps = planeStats.instance;
        planeHealth.__originalStats = ps.planeHealth;
        weaponDamage.__originalStats = ps.weaponDamage;
        weaponFireRate.__originalStats = ps.weaponFireRate;
        critChance.__originalStats = ps.critChance;
        critDamageMultiplier.__originalStats = ps.critDamageMultiplier;
        planeMass.__originalStats = ps.planeMass;
        powerupDuration.__originalStats = ps.powerupDuration;
        moneyMultiplier.__originalStats = ps.moneyMultiplier;
    }

    /// <summary>
    /// Refreshes every row and then the ship level block. The balance is read once, so all rows
    /// compare against the same value.
    /// </summary>
    void actualizeAll()
    {
        coins = CoinBank.getCoins();

        //ui buttons
        actualizeElement(planeHealth);
        actualizeElement(shieldHealth);
        actualizeElement(shieldRegenDuration);
        actualizeElement(weaponDamage);
        actualizeElement(weaponFireRate);
        actualizeElement(critChance);
        actualizeElement(critDamageMultiplier);
        actualizeElement(planeMass);
        actualizeElement(powerupDuration);
        actualizeElement(moneyMultiplier);
        actualizePlaneLevelElement();
    }


    /// <summary>
    /// Unlike the rows, this block reads the balance itself. The upgrade button becomes
    /// interactable when coins equal or exceed the next level cost; for example, 500 coins against
    /// a cost of 500 enables it.
    /// </summary>
    void actualizePlaneLevelElement()
    {
        ps = planeStats.instance;
        double coins=CoinBank.getCoins();
        bool enoughMoney = false;
        if (coins >= ps.__nextPlaneUpgradeCost)
        {
            //enough money found
            enoughMoney = true;
        }
        if(UpgradePlaneButton != null)
        {
            UpgradePlaneButton.interactable = enoughMoney;
        }
        else
        {
            mWarning("The plane-upgrade button is not linked in.");
        }
        if (upgradecPlaneLevelCostValue != null)
        {
            string val = df.instance.toString(ps.__nextPlaneUpgradeCost);
            upgradecPlaneLevelCostValue.ValueField.text = upgradecPlaneLevelCostValue.prefix + val + upgradecPlaneLevelCostValue.postfix;
        }
        else
        {
            mWarning("The upgradecPlaneLevelCostValue-text is not linked in.");
        }
        if (actualPlaneLevelProgressValue != null)
        {
            // The overall sublevel counter is recomputed before it is read, so the progress text
            // follows purchases made since the last refresh.
            ps.calculateOverallSublevel();
            string val = ps.overallSublevelCounter.ToString();
            actualPlaneLevelProgressValue.ValueField.text = actualPlaneLevelProgressValue.prefix + val + actualPlaneLevelProgressValue.postfix;
        }
        else
        {
            mWarning("The actualPlaneLevelProgressValue-text is not linked in.");
        }
        if (actualPlaneLevelValue != null)
        {
            string val = ps.__planeLevel.ToString();
            actualPlaneLevelValue.ValueField.text = actualPlaneLevelValue.prefix + val + actualPlaneLevelValue.postfix;
        }
        else
        {
            mWarning("The actualPlaneLevelValue-text is not linked in.");
        }
    }

    /// <summary>
    /// Rewrites one stat row from its bound parameter: progress bar, max and affordability flags,
    /// the value, increase, bonus and cost texts, then the button state. A link left empty only
    /// produces a warning, so a row can be partly wired.
    /// </summary>
    void actualizeElement(planeParameterButtons element)
    {
        if(element.sublevelScrollbar != null)
        {
            // Progress is shown through the handle size, with value pinned at 0 so the handle
            // starts at the beginning of the bar.
            element.sublevelScrollbar.value = 0;
            // Character and booster sublevels enter both the numerator and the denominator. Bought
            // 4, character 1, booster 0 and max 10 gives 5 / 11 ≈ 0.45, and the bar is full only
            // when the bought sublevels reach the max.
            double calcScroll = (double)(element.__originalStats.__sublevel + element.__originalStats.__CharSublevel + element.__originalStats.__BoosterSublevel) 
                                / (double)(element.maxSublevels + element.__originalStats.__CharSublevel + element.__originalStats.__BoosterSublevel);
            element.sublevelScrollbar.size = (float)calcScroll;
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a scrollbar is missing ");
        }

        // Only bought sublevels count toward the cap; character and booster bonuses do not.
        if (element.__originalStats.__sublevel >= element.maxSublevels)
        {
            element.__maxOut = true;
        }
        else
        {
            element.__maxOut = false;
        }

        // A balance exactly equal to the cost counts as affordable. Below it, the row is logged as
        // not buyable.
        if (coins < element.__originalStats.__NextSubLevelUpgradeCost)
        {
            mLog("'" + element.__originalStats.name + "'not buyable, coins: " + df.instance.toString(coins) + " < " + df.instance.toString(element.__originalStats.__NextSubLevelUpgradeCost)) ;
            element.__enoughMoney = false;
        }
        else
        {
            element.__enoughMoney = true;

        }
        if (element.actualValue.ValueField != null)
        {
            string val = df.instance.toString(element.__originalStats.__OverallValue * element.actualValue.displayMultiplier);
            element.actualValue.ValueField.text = element.actualValue.prefix + val+ element.actualValue.postfix;
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a textfield is missing ");
        }
        if (element.upgradeIncreaseValue.ValueField != null)
        {
            string val = df.instance.toString(element.__originalStats.__UpgradeIncrease * element.upgradeIncreaseValue.displayMultiplier);
            element.upgradeIncreaseValue.ValueField.text = element.upgradeIncreaseValue.prefix + val+ element.upgradeIncreaseValue.postfix;
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a textfield is missing ");
        }
        if (element.upgradeCharExtraValue.ValueField != null)
        {
            // A zero bonus blanks the label rather than showing 0.
            if(element.__originalStats.__CharSublevel != 0)
            {                
                string val =element.__originalStats.__CharSublevel.ToString();
                element.upgradeCharExtraValue.ValueField.text = element.upgradeCharExtraValue.prefix + val + element.upgradeCharExtraValue.postfix;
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
                string val = element.__originalStats.__BoosterSublevel.ToString();
                element.BoosterExtraValue.ValueField.text = element.BoosterExtraValue.prefix + val + element.BoosterExtraValue.postfix;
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
            string val = df.instance.toString(element.__originalStats.__NextSubLevelUpgradeCost * element.upgradecostValue.displayMultiplier);
            element.upgradecostValue.ValueField.text = element.upgradecostValue.prefix + val + element.upgradecostValue.postfix;
        }
        else
        {
            mWarning("For the element '" + element.__originalStats.name + "' a textfield is missing ");
        }
        // Affordability only sets interactable. Reaching the cap hides the button entirely,
        // whatever the balance, and shows the maxUpgradeReached marker if one is linked.
        if (element.upgradebutton != null)
        {
            if (element.__enoughMoney)
            {
                element.upgradebutton.interactable = true;
            }
            else
            {
                element.upgradebutton.interactable = false;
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

   

}

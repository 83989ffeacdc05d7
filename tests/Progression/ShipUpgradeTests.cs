/*
 * Tests the ship upgrade menu built by MenuScene. Buying a stat sublevel withdraws coins, saves
 * the sublevel and updates the texts, missions and achievements. Buying a ship level resets the
 * sublevels and respawns the hangar model, and a stat at its maximum hides its button. The third
 * test loads a registered hangar scene twice to check that the marker shows the newly listed ship
 * exactly once, even though two callers ask for it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

public class ShipUpgradeTests : EngineTest
{
    [Fact]
    public void P1_an_upgrade_click_withdraws_its_cost_raises_the_saved_sublevel_and_is_refused_without_coins()
    {
        MenuScene s = MenuScene.Build();
        Mission_UpgradeShip mission = s.Mission<Mission_UpgradeShip>(5);
        achievement_UpgradeShip achievement = s.Achievement<achievement_UpgradeShip>(new[] { 1, 10 }, new[] { 5, 20 });
        CoinBank.addCoins(250);
        s.Activate();
        Assert.Equal("Ship1", s.planeName.text);
        Assert.Equal("10.0 ", s.healthValue.text);
        Assert.Equal("100 ", s.healthCost.text);
        Assert.True(s.healthButton.interactable);

        // 250 − 100 leaves 150 coins. The next sublevel costs 200, more than the balance, so the
        // button turns non-interactable.
        s.healthButton.onClick.Invoke();

        Assert.Equal(150, CoinBank.getCoins());
        Assert.Equal(1, SecurePlayerPrefs.GetInt("health_sublevel"));
        Assert.Equal(15, s.plane.getPlaneHealth());
        Assert.Equal("15.0 ", s.healthValue.text);
        Assert.Equal("200 ", s.healthCost.text);
        Assert.False(s.healthButton.interactable);
        // The mission, the achievement and the saved counter each count this one upgrade.
        Assert.Equal(1f, mission._cState.__numberReached);
        Assert.Equal(1, achievement.trackedValue);
        Assert.Equal(1, SecurePlayerPrefs.GetInt("shipUpgradeCounter"));

        s.healthButton.onClick.Invoke();   // 150 coins against a cost of 200
        Assert.Equal(150, CoinBank.getCoins());
        Assert.Equal(1, SecurePlayerPrefs.GetInt("health_sublevel"));
        Assert.Equal(1f, mission._cState.__numberReached);

        CoinBank.addCoins(5000);
        // The balance changed outside a click, so the buttons are recalculated by hand before the
        // ship-level button is checked.
        s.ship.UI_recalculateButtonLogic();
        Assert.True(s.planeLevelButton.interactable);
        // Read before the click, because the upgrade changes the next cost.
        double planeCost = s.plane.__nextPlaneUpgradeCost;
        s.planeLevelButton.onClick.Invoke();
        Loop.Frames(2);
        // 150 + 5000 gives 5150 before the ship level is paid.
        Assert.Equal(5150 - planeCost, CoinBank.getCoins());
        Assert.Equal(2, SecurePlayerPrefs.GetInt("planeLevel"));
        Assert.Equal(0, SecurePlayerPrefs.GetInt("health_sublevel"));
        Assert.Equal("150 ", s.healthCost.text);   // sublevel costs grow by 1.5 per ship level
        Assert.Equal("Ship2", s.planeName.text);
        Assert.Equal("Ship2", s.marker.__spawnedElement.GetComponent<PlaneConfiguration>().planeName);
        Loop.Run(1.1f);   // the achievement's pending pick-up adds nothing more
        Assert.Equal(1, achievement.trackedValue);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void A_maxed_stat_hides_its_button_and_the_ship_level_costs_the_missing_sublevels_and_is_refused_without_coins()
    {
        MenuScene s = MenuScene.Build();
        // Health can only reach sublevel 2, so two purchases max it out.
        s.ship.planeHealth.maxSublevels = 2;
        Mission_MaxValue maxOut = s.Mission<Mission_MaxValue>(1);
        maxOut.typeOfMaxOut = CharacterConfig.modifier.armor;
        s.managers.GetComponent<Mission_MaxValue_Collector>().armor = maxOut;
        CoinBank.addCoins(300);
        s.Activate();
        // 2000 for level 2, plus the 50 cheapest sublevels not yet bought (70 of the other stats at 10 each)
        Assert.Equal(2500, s.plane.__nextPlaneUpgradeCost);

        s.healthButton.onClick.Invoke();
        Assert.False(maxOut._cState.isCompleted);
        Assert.False(s.maxHealth.activeSelf);
        // The second purchase costs 200 after the first's 100, using up all 300 coins. It reaches
        // the maximum, and only then does the mission set as the collector's armor entry complete.
        s.healthButton.onClick.Invoke();
        Assert.Equal(0, CoinBank.getCoins());
        Assert.True(maxOut._cState.isCompleted);
        Assert.False(s.healthButton.gameObject.activeSelf);
        Assert.True(s.maxHealth.activeSelf);
        // 20 less than before the two health sublevels were bought.
        Assert.Equal(2480, s.plane.__nextPlaneUpgradeCost);
        // no upgrade achievement in this scene: both upgrades wait for its next start
        Assert.Equal(2, globalCryptoKeyManager.getIntValue(globalCryptoKeyManager.achievementsKey_trackShipUpgrade));
        Assert.Equal("2.48 e1", s.planeLevelCost.text);

        Assert.False(s.planeLevelButton.interactable);
        // With 0 coins against 2480 the click is refused: the level stays 1 and health keeps its
        // bought sublevels instead of being reset.
        s.planeLevelButton.onClick.Invoke();
        Assert.Equal(1, s.plane.__planeLevel);
        Assert.Equal(2, SecurePlayerPrefs.GetInt("health_sublevel"));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void P1_each_loaded_hangar_shows_its_own_ship_where_the_marker_allows_no_respawn()
    {
        // The scene builder reads this variable on each load, so changing it picks the ship for
        // the next load.
        string model = "Ship1";
        MenuScene s = null;
        SceneManager.RegisterScene("Hangar", () =>
        {
            s = MenuScene.Build();
            s.Mission<Mission_UpgradeShip>(5);
            // With respawn off, the two requests within one load must still leave a single ship;
            // the count of "Jet(Clone)" objects checks this.
            s.marker.allowRespawn = false;
            GameObject ship = Loop.Prefab(model);
            ship.AddComponent<PlaneConfiguration>().planeName = model;
            s.marker.transform.parent.GetComponent<PlaneList>().planes = new[] { ship };
            s.managers.SetActive(true);
            s.menu.SetActive(true);
        });
        SceneManager.LoadScene("Hangar");   // sceneLoaded, then the marker's Start: both ask for the ship
        Loop.Frames(2);
        Assert.True(s.marker.__spawnedElement != null);
        Assert.Equal("Ship1", s.planeName.text);

        model = "Jet";
        SceneManager.LoadScene("Hangar");   // the first hangar's list is gone with its scene
        Loop.Frames(2);
        Assert.Equal("Jet", s.marker.__spawnedElement.GetComponent<PlaneConfiguration>().planeName);
        Assert.Equal(1, Named("Jet(Clone)"));
        Assert.Empty(Loop.Errors);
    }
}

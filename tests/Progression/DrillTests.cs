/*
 * Tests the menu drill. Taps push a needle along a tap bar, progress grows while the needle stays
 * in the optimal zone, and a full bar pays the drill head's value in coins. Steady tapping
 * overheats the drill and freezes progress until it cools. Time away, set through a saved timer
 * before the menu activates, fills a warehouse that is capped at its capacity and can be
 * collected. The last two tests cover a paid head upgrade, a relocation that needs a world level,
 * and the refusals when coins or level are short.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class DrillTests : EngineTest
{
    /// <summary>A player who taps while the needle is below the middle of the optimal zone, one tap a fixed step.</summary>
    static void TapAlong(DrillManager drill, float seconds)
    {
        // The frame count is seconds / 0.02 rounded, so 3 s is 150 frames of 0.02 s each.
        for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++)
        {
            // Tapping only below the zone's centre keeps the needle hovering around it instead of
            // driving it into overheating.
            if (drill.tapBarSlider.value < drill.__optRangeCenter) drill.drillTap();
            Loop.Frame(0.02f);
        }
    }

    static void AwayFor(double hours)
    {
        // Saves the current time minus the given hours as a DateTime binary under the timer key;
        // it must run before Activate, which is when the elapsed time is turned into stored money.
        SecurePlayerPrefs.SetString("outOfGameTimer1", DateTime.Now.AddHours(-hours).ToBinary().ToString());
    }

    [Fact]
    public void P2_taps_drive_the_drill_to_100_percent_and_pay_its_coins()
    {
        MenuScene s = MenuScene.Build();
        Mission_multibleDrills mission = s.Mission<Mission_multibleDrills>(3);
        s.Activate();
        DrillManager drill = s.drillManager;
        Loop.Run(9f);   // idle: the drill rests at its minimum speed and keeps its progress
        // Without taps the increment stays at 0, so nine idle seconds add no progress.
        Assert.Equal(0f, drill.__progressIncrement);

        TapAlong(drill, 3f);
        Assert.Equal(0, CoinBank.getCoins());
        Assert.InRange(drill.progressSlider.value, 0.2f, 0.9f);
        Assert.False(drill.__isOverheated);
        Assert.True(drill.__isOptimal);
        Quaternion turned = s.drillModel.rotation;
        // The rotation speed is expected to be 5000 times the needle's value, compared to two
        // decimal places.
        Assert.Equal(5000 * drill.tapBarSlider.value, rotateSpeedDependant.instance.__speed, 2);

        TapAlong(drill, 3f);
        Assert.Equal(100, CoinBank.getCoins());   // the drill head's value
        // One full drill counts one of the mission's 3, shown as "1/3".
        Assert.Equal(1f, mission._cState.__numberReached);
        Assert.Equal("1/3", s.missionValue.text);
        // The payout spawns a combat text clone that shows the amount and fires its "dmg" trigger.
        Text combat = GameObject.Find("CombatText(Clone)").GetComponent<Text>();
        Assert.Equal("$ 100 ", combat.text);
        Assert.Contains("dmg", combat.GetComponent<Animator>().firedTriggers);
        Assert.False(s.drillModel.rotation == turned);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void Steady_tapping_overheats_the_drill_which_then_stops_progressing_until_it_cools_down()
    {
        MenuScene s = MenuScene.Build();
        s.Mission<Mission_multibleDrills>(3);
        s.Activate();
        DrillManager drill = s.drillManager;

        // Taps on every 0.02 s frame without waiting for the needle, stopping at the first
        // overheat or after 200 taps.
        for (int i = 0; i < 200 && !drill.__isOverheated; i++)
        {
            drill.drillTap();
            Loop.Frame(0.02f);
        }
        Assert.True(drill.__isOverheated);
        Assert.True(s.overheat.activeSelf);
        Assert.True(drill.overheatFX.isPlaying);
        float progress = drill.progressSlider.value;
        // Fifty more taps while overheated must leave the progress exactly where it was.
        for (int i = 0; i < 50; i++)
        {
            drill.drillTap();
            Loop.Frame(0.02f);
        }
        Assert.Equal(progress, drill.progressSlider.value);

        // Two and a half seconds without taps cool the drill and let the needle fall below 0.5.
        Loop.Run(2.5f, 0.02f);
        Assert.False(drill.__isOverheated);
        Assert.False(s.overheat.activeSelf);
        Assert.True(drill.tapBarSlider.value < 0.5f);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void P3_time_away_fills_the_warehouse_and_collecting_pays_it()
    {
        MenuScene s = MenuScene.Build();
        s.Mission<Mission_multibleDrills>(3);
        AwayFor(1);
        s.Activate();

        // 100 a second (the drill head) / 1000 (the divisor) over 3600 s, of a warehouse of 1000
        Assert.Equal("$ 360 ", s.drillManager.storageText.text);
        // 360 of a 1000 capacity is 36.0 %, and the slider holds the same fraction, 0.36.
        Assert.Equal("36.0 %", s.drillManager.storageFullValue.text);
        Assert.Equal(0.36f, s.drillManager.storageFullValueSlider.value, 3);

        s.drillManager.UI_getStorageMoney();
        // The range allows for the time that passes between AwayFor and the collection, which can
        // add up to one more coin.
        Assert.InRange(CoinBank.getCoins(), 360, 361);
        Assert.Equal("$ 0", s.drillManager.storageText.text);
        // Collecting also zeroes the saved warehouse value, so the money cannot be paid twice.
        Assert.Equal(0, SecurePlayerPrefs.GetDouble(DrillManager.warehouseKey));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void An_uncollected_warehouse_adds_up_over_starts_and_stops_at_its_capacity()
    {
        MenuScene s = MenuScene.Build();
        s.Mission<Mission_multibleDrills>(3);
        AwayFor(1);
        s.Activate();
        Assert.Equal("$ 360 ", s.drillManager.storageText.text);

        // The first run ends with its 360 left uncollected in the warehouse.
        s.Quit();
        Loop.Reset();   // the next start, two hours later, nothing collected
        AwayFor(2);
        s = MenuScene.Build();
        s.Mission<Mission_multibleDrills>(3);
        s.Activate();
        // 360 plus two more hours at 360 an hour would be 1080, so the warehouse stops at its 1000
        // capacity, shows "FULL" and takes the warehouseFull colour.
        Assert.Equal("$ 1.00 e1", s.drillManager.storageText.text);
        Assert.Equal("FULL", s.drillManager.storageFullValue.text);
        Assert.Equal(s.drillManager.warehouseFull, s.drillManager.storageColorImage.color);

        s.drillManager.UI_getStorageMoney();
        Assert.Equal(1000, CoinBank.getCoins());
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void P4_a_drill_upgrade_and_a_relocation()
    {
        MenuScene s = MenuScene.Build();
        Mission_MoveMiningPlace mission = s.Mission<Mission_MoveMiningPlace>(1);
        achievement_upgradeMining achievement = s.Achievement<achievement_upgradeMining>(new[] { 3 }, new[] { 5 });
        // 150 coins cover one head upgrade costing 100, leaving the 50 checked below; world level
        // 30 is what enables relocation.
        CoinBank.addCoins(150);
        GameLevelManager.save(30);
        s.Activate();
        Loop.Frames(3);
        // The head at sublevel 0 is worth 100; the upgrade to sublevel 1 raises it to 150.
        Assert.Equal("$ 100 ", s.drillManager.drillRewardValue.text);
        Assert.Equal("Head0(Clone)", s.headSpot.__spawnedElement.name);
        Assert.Equal("Desert(Clone)", s.environment.__spawnedElement.name);

        s.headButton.onClick.Invoke();
        Loop.Frames(2);
        Assert.Equal(50, CoinBank.getCoins());
        Assert.Equal(1, SecurePlayerPrefs.GetInt("drillHead_sublevel"));
        Assert.Equal("$ 150 ", s.drillManager.drillRewardValue.text);
        Assert.Equal("150 ", s.headValue.text);
        Assert.Equal("Head1(Clone)", s.headSpot.__spawnedElement.name);
        Assert.Equal(1, SecurePlayerPrefs.GetInt("miningUpgradeCounter"));
        Loop.Run(1.1f);
        Assert.Equal(1, achievement.trackedValue);   // counted once, not again by the pending pick-up

        Assert.True(s.relocateButton.interactable);   // world level 30 reached
        // Relocating moves to location 2, resets the head sublevel to 0, raises the reward to 200,
        // spawns the Ice environment with its fog and light colours, completes the mission and
        // sets the next target to "60".
        s.relocateButton.onClick.Invoke();
        Loop.Frames(2);
        Assert.Equal(2, SecurePlayerPrefs.GetInt("locationLevel"));
        Assert.Equal(0, SecurePlayerPrefs.GetInt("drillHead_sublevel"));
        Assert.Equal("$ 200 ", s.drillManager.drillRewardValue.text);
        Assert.Equal(150, s.drill.drillHead.__NextSubLevelUpgradeCost);
        Assert.Equal("Ice(Clone)", s.environment.__spawnedElement.name);
        Assert.Equal(s.environment.DrillEnvironments[1].fogColor, RenderSettings.fogColor);
        Assert.Equal(s.environment.DrillEnvironments[1].lightColor, s.environment.mainLight.color);
        Assert.Equal("DesertPreview", s.environment.levelImage.sprite.name);
        Assert.True(mission._cState.isCompleted);
        Assert.Equal("60", s.relocateTarget.text);
        Assert.False(s.relocateButton.interactable);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void A_drill_upgrade_is_refused_without_coins_and_relocation_waits_for_the_world_level()
    {
        MenuScene s = MenuScene.Build();
        s.Mission<Mission_multibleDrills>(3);
        // Each value is one short of what the previous test needed: 99 coins against the 100
        // upgrade, and world level 29 against 30.
        CoinBank.addCoins(99);
        GameLevelManager.save(29);
        s.Activate();
        Loop.Frames(3);
        Assert.False(s.headButton.interactable);
        Assert.False(s.relocateButton.interactable);

        // Invoking the click directly, even though the button is non-interactable, must change
        // neither coins, sublevel nor the upgrade counter.
        s.headButton.onClick.Invoke();
        Assert.Equal(99, CoinBank.getCoins());
        Assert.Equal(0, s.drill.drillHead.__sublevel);
        Assert.Equal(0, SecurePlayerPrefs.GetInt("miningUpgradeCounter"));
        Assert.Empty(Loop.Errors);
    }
}

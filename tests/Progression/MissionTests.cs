/*
 * Tests daily missions on MenuScene. The first test takes a ship-upgrade mission through progress,
 * completion, the game-over display and the claim. The second rebuilds the scene several times:
 * progress must survive a restart on the same day, reset on a new day, and be replaced when an ad
 * is watched.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class MissionTests : EngineTest
{
    static challengeImplementation Active(MenuScene s)
    {
        // Fails unless exactly one challenge component on the managers object is active, and
        // returns that one.
        return Assert.Single(s.managers.GetComponents<challengeImplementation>(), c => c._cState.active);
    }

    [Fact]
    public void P5_a_mission_progresses_from_play_completes_and_its_claim_pays_the_rolled_reward()
    {
        MenuScene s = MenuScene.Build();
        Mission_UpgradeShip mission = s.Mission<Mission_UpgradeShip>(2);
        CoinBank.addCoins(300);
        // The game-over panel and its texts are set on the revenue manager before Activate, and
        // the panel starts hidden, so only OnGameover can show it.
        GameObject over = s.revenue.GameoverPanel = MenuScene.Child(s.menu, "GameOver");   // the game-over panel's mission part
        over.SetActive(false);
        s.revenue.Achievement_Text = MenuScene.Add<Text>(over, "MissionName");
        s.revenue.Achievement_Value = MenuScene.Add<Text>(over, "MissionValue");
        s.revenue.Achievement_RevenueValue = MenuScene.Add<Text>(over, "Reward");
        s.revenue.Achievement_RevenueValue_GO = MenuScene.Child(over, "RewardPanel");
        s.Activate();
        Assert.Same(mission, Active(s));
        s.revenue.OnGameover();
        Assert.True(over.activeSelf);
        Assert.Equal("Mission_UpgradeShip", s.revenue.Achievement_Text.text);
        Assert.True(s.revenue.Achievement_Value.gameObject.activeSelf);
        Assert.False(s.revenue.Achievement_RevenueValue_GO.activeSelf);
        Assert.Equal("Mission_UpgradeShip", s.shownMission.text);
        Assert.Equal("0/2", s.missionValue.text);

        // Each health upgrade counts one step. The second reaches the target of 2 and completes
        // the mission, and by then all 300 coins are spent.
        s.healthButton.onClick.Invoke();
        Loop.Frames(1);
        Assert.Equal("1/2", s.shownValue.text);
        s.healthButton.onClick.Invoke();
        Assert.True(mission._cState.isCompleted);
        Assert.True(s.revenue.__challengeFinished);
        Assert.Equal("$ 120 ", s.missionPanel.revenuValue.text);   // 100 × 1.2 ^ world level 1
        Assert.Equal(0, CoinBank.getCoins());
        // Once the mission is complete, game-over shows the reward panel in place of the progress
        // value.
        s.revenue.OnGameover();
        Assert.False(s.revenue.Achievement_Value.gameObject.activeSelf);
        Assert.True(s.revenue.Achievement_RevenueValue_GO.activeSelf);

        // The 120 coins are expected only after 1.2 seconds have run, not at the click.
        s.claimButton.onClick.Invoke();
        Loop.Run(1.2f);
        Assert.Equal(120, CoinBank.getCoins());
        Assert.False(s.revenue.__challengeFinished);
        Assert.Equal(1, SecurePlayerPrefs.GetInt("missionsCompletedsCounter"));
        challengeImplementation next = Active(s);
        Assert.False(next._cState.isCompleted);
        Assert.Equal(0f, next._cState.__numberReached);
        Assert.Equal("0/2", s.missionValue.text);
        Assert.Empty(Loop.Errors);
    }

    static MenuScene Start(MenuScene previous, bool dayStarted)
    {
        previous?.Quit();
        Loop.Reset();
        // Writing yesterday's date under last_ch, in the dd/MM/yyyy format, before Build is how
        // the test makes this start fall on a new day.
        if (dayStarted) PlayerPrefs.SetString("last_ch", DateTime.Now.AddDays(-1).ToString("dd/MM/yyyy"));
        MenuScene s = MenuScene.Build();
        s.challenges.resetOnNewDay = true;
        s.Mission<Mission_UpgradeShip>(3);
        s.Activate();
        return s;
    }

    [Fact]
    public void Mission_progress_lasts_through_the_day_and_a_new_day_or_an_ad_gives_a_new_mission()
    {
        CoinBank.addCoins(1000);
        MenuScene s = Start(null, false);
        s.healthButton.onClick.Invoke();
        Assert.Equal("1/3", s.missionValue.text);

        s = Start(s, false);   // later the same day
        Assert.Equal(1f, Active(s)._cState.__numberReached);

        s = Start(s, true);    // the next day
        Assert.Equal(0f, Active(s)._cState.__numberReached);
        Assert.True(Active(s)._cState.active);

        s.healthButton.onClick.Invoke();
        Assert.Equal("1/3", s.missionValue.text);
        // The ad path needs an AdManager, and the watch button is wired by hand. After 0.6 seconds
        // the button must be clickable.
        s.managers.AddComponent<AdManager>();
        newMissionByAd byAd = MenuScene.Add<newMissionByAd>(s.menu, "NewMissionByAd");
        byAd.watchAdButton = byAd.gameObject.AddComponent<Button>();
        byAd.watchAdButton.onClick.AddListener(byAd.showAd);
        Loop.Run(0.6f);
        Assert.True(byAd.watchAdButton.interactable);

        // Watching the ad must bring a fresh mission at 0/3 and deactivate the ad object.
        byAd.watchAdButton.onClick.Invoke();
        Loop.Frames(1);
        Assert.Equal(0f, Active(s)._cState.__numberReached);
        Assert.Equal("0/3", s.missionValue.text);
        Assert.False(byAd.gameObject.activeSelf);
        Assert.Empty(Loop.Errors);
    }
}

/*
 * Tests that counts of claimed daily challenges take an achievement through its stages, that the
 * unclaimed reward is shown by a notifier and an inform object and paid in keys, and that progress
 * survives a restart. The achievement gets stages at 2 and 4 with rewards of 10 and 25. Two counts
 * reach the first stage worth 10, and six reach the last worth 10 + 25 = 35, with the slider held
 * at 1. Start builds the menu with a separate count button, so counts can be made without the
 * mission.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class AchievementTests : EngineTest
{
    [Fact]
    public void P6_claimed_daily_missions_bring_an_achievement_to_a_stage_and_its_claim_adds_keys()
    {
        MenuScene s = MenuScene.Build();
        s.Mission<Mission_UpgradeShip>(1);
        // The first array gives the counts at which stages are reached and the second the reward
        // each stage adds, as the later checks on 10, 25 and 35 bear out.
        var daily = s.Achievement<achievement_compl_daily_challenges>(new[] { 2, 4 }, new[] { 10, 25 });
        // the mission's claim button also counts for the achievement
        var counter = s.claimButton.gameObject.AddComponent<countButtonForChallengeAchievement>();
        // Listeners run in the order they were added, so each claim both pays the mission and
        // counts one daily challenge.
        s.claimButton.onClick.AddListener(counter.countForChallengeAchievement);
        var notifier = MenuScene.Add<achivement_notifier>(s.menu, "Notifier");
        notifier.achievementsToTest = new ingameAchievement[] { daily };
        notifier.notificationObject = MenuScene.Child(s.menu, "NotifierBadge");
        notifier.notificationText = MenuScene.Add<Text>(s.menu, "NotifierText");
        var inform = MenuScene.Add<staticInformForAchievementReward>(s.menu, "Inform");
        inform.achievementList = new ingameAchievement[] { daily };
        inform.AchievementRewardValue = MenuScene.Add<Text>(s.menu, "InformText");
        inform.AchievementAvailableInformObject = MenuScene.Child(s.menu, "InformBadge");
        CoinBank.addCoins(300);
        s.Activate();
        // Each badge check follows a wait of just over a second, the pacing this test gives the
        // notifier and the inform object to update.
        Loop.Run(1.1f);
        Assert.False(notifier.notificationObject.activeSelf);

        // Two rounds of completing and claiming the mission give a progress of 2, the first stage,
        // worth 10.
        for (int i = 0; i < 2; i++)
        {
            s.healthButton.onClick.Invoke();   // completes the mission
            s.claimButton.onClick.Invoke();
            Loop.Run(1.2f);
        }
        Assert.Equal(1, daily.__LastReachedLevel);
        Assert.Equal(10, daily.__actualRewardValue);
        Assert.Equal("2/4", daily.achievementProgressText.text);
        Button claim = daily.collectAchievementReward;
        Assert.True(claim.gameObject.activeSelf);
        Loop.Run(1.1f);
        Assert.True(notifier.notificationObject.activeSelf);
        Assert.Equal("10", notifier.notificationText.text);
        Assert.Equal("10", inform.AchievementRewardValue.text);
        Assert.True(inform.AchievementAvailableInformObject.activeSelf);

        // Claiming pays the 10 keys and hides the claim button; after the next wait the notifier
        // is hidden with empty text and the inform object shows "0".
        claim.onClick.Invoke();
        Assert.Equal(10, KeyBank.getKeys());
        Assert.False(claim.gameObject.activeSelf);
        Loop.Run(1.1f);
        Assert.False(notifier.notificationObject.activeSelf);
        Assert.Equal("", notifier.notificationText.text);
        Assert.Equal("0", inform.AchievementRewardValue.text);
        Assert.Empty(Loop.Errors);
    }

    /// <summary>
    /// Shared set-up for the restart test; the count button calls countForChallengeAchievement
    /// directly, so no mission claim is needed to count.
    /// </summary>
    static achievement_compl_daily_challenges Start(out Button count)
    {
        MenuScene s = MenuScene.Build();
        s.Mission<Mission_UpgradeShip>(1);
        var daily = s.Achievement<achievement_compl_daily_challenges>(new[] { 2, 4 }, new[] { 10, 25 });
        var counter = MenuScene.Add<countButtonForChallengeAchievement>(s.menu, "Count");
        count = counter.gameObject.AddComponent<Button>();
        count.onClick.AddListener(counter.countForChallengeAchievement);
        s.Activate();
        return daily;
    }

    [Fact]
    public void Achievement_progress_and_unclaimed_rewards_last_across_starts_and_stop_at_the_last_stage()
    {
        var daily = Start(out Button count);
        count.onClick.Invoke();
        count.onClick.Invoke();
        Loop.Run(1.1f);
        Assert.Equal(10, daily.__actualRewardValue);

        // Loop.Reset starts a new run without clearing saved prefs, so the rebuilt achievement
        // must restore progress 2 and the unclaimed reward of 10 from them.
        Loop.Reset();
        daily = Start(out count);
        Assert.Equal(2, daily.__actualAchievementProgress);
        Assert.Equal(10, daily.__actualRewardValue);
        Assert.True(daily.collectAchievementReward.gameObject.activeSelf);

        // Four more counts make 6, past the last stage of 4, so the reward becomes 10 + 25 = 35,
        // the text reads "6/4" and the slider stops at 1.
        for (int i = 0; i < 4; i++) count.onClick.Invoke();
        Loop.Run(1.1f);
        Assert.Equal(2, daily.__LastReachedLevel);
        Assert.Equal(35, daily.__actualRewardValue);
        Assert.Equal("6/4", daily.achievementProgressText.text);
        Assert.Equal(1f, daily.achivementSlider.value);

        // A further count after the last stage adds no reward, and claiming pays the whole 35 in
        // keys at once.
        count.onClick.Invoke();
        Loop.Run(1.1f);
        Assert.Equal(35, daily.__actualRewardValue);
        daily.collectAchievementReward.onClick.Invoke();
        Assert.Equal(35, KeyBank.getKeys());
        Assert.Empty(Loop.Errors);
    }
}

/*
 * Checks the continue panel after the player dies. Paying the cost in coins, or watching a
 * rewarded ad to the end, revives the player, while a finished countdown, too few coins or a
 * second death end the game. Fly builds and wires the panel and flies for 1.5 s, and Die sets
 * health below zero and triggers death; each test calls them in that order. The tests expect the
 * game level to drop while the player is dead, come back on revive, and level coins to be banked
 * once.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class ContinueTests : EngineTest
{
    LevelScene level;
    ContinueController cc;
    GameObject payButton, adButton;

    /// <summary>A level at gameLevel with coins in the bank, its continue panel wired, flown for 1.5 s.</summary>
    void Fly(int gameLevel, double coins, bool withAds)
    {
        // The game level is saved before the level is built, and the continue cost grows with it.
        GameLevelManager.save(gameLevel);
        CoinBank.addCoins(coins);
        level = LevelScene.Build();
        level.managers.AddComponent<df>();
        if (withAds) level.managers.AddComponent<AdManager>();
        GameObject panel = level.continuePanel;
        cc = panel.AddComponent<ContinueController>();
        cc.countDownValue = panel.GetComponent<Text>();
        cc.countDuration = 3;
        cc.continueCostValue = ShooterKit.TextObject("Cost", panel);
        payButton = ShooterKit.TextObject("PayButton", panel).gameObject;
        adButton = ShooterKit.TextObject("AdButton", panel).gameObject;
        cc.contineCostButton = payButton;
        cc.AdvertisementButton = adButton;
        cc.coinDisplay = ShooterKit.TextObject("Coins").gameObject.AddComponent<showIngameCoins>();
        Loop.Frames(2);
        level.gameState.triggerStart();
        Loop.Run(1.5f);
    }

    void Die()
    {
        level.health.health = -1;
        level.gameState.triggerDeath();
        Loop.Frame();
    }

    [Fact]
    public void R4_continue_with_coins_withdraws_the_cost_and_revives()
    {
        Fly(3, 1000, false);
        Die();
        Assert.Equal(GameStateManager.gState.playerDead, level.gameState.gameState);
        Assert.True(level.continuePanel.activeSelf);
        Assert.True(payButton.activeSelf);
        Assert.False(adButton.activeSelf);
        double cost = cc.__continueCostCalc;
        Assert.True(cost > 0);
        // At level 3 the cost is 100 × 1.2³ = 172.8, scaled by the level timer's percentage after
        // 1.5 s of flight.
        Assert.Equal(100 * Math.Pow(1.2, 3) * level.levelTimer.__Percentage, cost, 9);
        Assert.Equal(df.instance.toString(cost), cc.continueCostValue.text);
        Assert.Equal(2, GameLevelManager.getGameLevel());          // lowered while dead
        Loop.Run(1.2f);
        // The game is paused while the panel is open; 1.2 s of the 3 s countdown have passed, so
        // it shows 2.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("2", cc.countDownValue.text);

        cc.continueWithCoins();
        Assert.Equal(1000 - cost, CoinBank.getCoins(), 9);
        Assert.Equal(GameStateManager.gState.flyingAround, level.gameState.gameState);
        // Continuing gives back the level taken at death and restores full health.
        Assert.Equal(3, GameLevelManager.getGameLevel());
        Assert.False(level.continuePanel.activeSelf);
        Assert.Equal(level.health.maxHealth, level.health.health);
        Loop.Run(3.5f);                                             // the 3-2-1 countdown, then on
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameStateManager.gState.flyingAround, level.gameState.gameState);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R4_the_countdown_ends_in_game_over_with_the_level_lowered_and_the_coins_banked()
    {
        Fly(3, 1000, false);
        levelCoinCounter.instance.addCoins(50);
        int overs = 0;
        level.gameState._OnGameover.AddListener(() => overs++);
        GameObject world = new GameObject("World");
        world.AddComponent<SetSubElementsDeactivated>();
        GameObject rock = new GameObject("Rock");
        rock.transform.SetParent(world.transform, false);
        BoxCollider rockCollider = rock.AddComponent<BoxCollider>();
        Die();

        // After 3.5 s the 3 s countdown has run out; the game over event fires once and the
        // game-over panel replaces the continue panel.
        Loop.Run(3.5f);
        Assert.Equal(GameStateManager.gState.gameOver, level.gameState.gameState);
        Assert.Equal(1, overs);
        Assert.True(level.gameOverPanel.activeSelf);
        Assert.False(level.continuePanel.activeSelf);
        Assert.Equal(2, GameLevelManager.getGameLevel());
        Assert.Equal(1050, CoinBank.getCoins(), 9);                 // banked once, at death
        Assert.Equal(1f, Time.timeScale);
        // At game over the rock under the SetSubElementsDeactivated world still has its collider
        // on; it is only switched off after 5 s more.
        Assert.True(rockCollider.enabled);
        Loop.Run(5f);
        Assert.False(rockCollider.enabled);                         // the world is switched off
        Assert.Equal(1050, CoinBank.getCoins(), 9);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R4_an_ad_revives_only_when_watched_to_the_end_and_a_second_death_has_no_continue()
    {
        // At level 1 with no coins, the pay button stays hidden and only the ad is offered.
        Fly(1, 0, true);
        Die();
        Assert.False(payButton.activeSelf);
        Assert.True(adButton.activeSelf);

        Advertisement.result = ShowResult.Skipped;
        // A skipped ad keeps the player dead and hides the ad button.
        cc.showAd();
        Assert.Equal(GameStateManager.gState.playerDead, level.gameState.gameState);
        Assert.False(adButton.activeSelf);
        Loop.Run(1.2f);                                             // the countdown goes on after a skipped ad
        Assert.Equal("2", cc.countDownValue.text);
        Advertisement.ready = false;
        cc.showAd();                                                // and after an ad that is not ready
        Loop.Run(1.2f);
        Assert.Equal("1", cc.countDownValue.text);
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        cc.showAd();
        // Only two ads were shown, the skipped one and the finished one; the call made while no ad
        // was ready showed none.
        Assert.Equal(new[] { "rewardedVideo", "rewardedVideo" }, Advertisement.shown);
        Assert.Equal(GameStateManager.gState.flyingAround, level.gameState.gameState);
        Assert.False(level.continuePanel.activeSelf);
        Assert.Equal(0, CoinBank.getCoins());
        Loop.Run(3.5f);

        // The one continue is spent, so this death goes straight to game over with no panel.
        Die();
        Assert.Equal(GameStateManager.gState.gameOver, level.gameState.gameState);
        Assert.False(level.continuePanel.activeSelf);
        Assert.True(level.gameOverPanel.activeSelf);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R4_without_coins_for_the_cost_and_without_an_ad_the_game_is_over_at_once_for_good()
    {
        // 10 coins cannot pay 28.8 and without an AdManager there is no ad, so death ends the game
        // at once and the bank stays at 10.
        Fly(2, 10, false);                                          // cost 100 × 1.2² × 0.2 = 28.8
        Die();
        Assert.Equal(GameStateManager.gState.gameOver, level.gameState.gameState);
        Assert.False(payButton.activeSelf);
        Assert.Equal(1, GameLevelManager.getGameLevel());
        Assert.Equal(10, CoinBank.getCoins(), 9);

        // Once the game is over, revive, start and win are all ignored, and the level stays
        // lowered at 1.
        level.gameState.triggerRevive();
        level.gameState.triggerStart();
        level.gameState.triggerWin();
        Loop.Frames(3);
        Assert.Equal(GameStateManager.gState.gameOver, level.gameState.gameState);
        Assert.Equal(1, GameLevelManager.getGameLevel());
        Assert.Empty(Loop.Errors);
    }
}

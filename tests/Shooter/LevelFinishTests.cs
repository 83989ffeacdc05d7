/*
 * Checks how a level is won. The level timer moves the state to waiting for boss, the boss delay
 * then clears the level, and the completed canvas rolls a reward from the table given to Build.
 * Build sets a 3 s level and a 1 s boss delay, and RunUntil steps frames until a wanted state is
 * reached or its frame limit runs out. The tests also expect triggers given out of order to be
 * ignored and a win to count only once.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;
using Reward = LevelRewardManager.reward;
using Kind = LevelRewardManager.rewardTyp;
using State = GameStateManager.gState;

public class LevelFinishTests : EngineTest
{
    LevelScene level;
    LevelRewardManager rewards;

    /// <summary>A level whose completed canvas carries the reward roll (it rolls when the canvas shows).</summary>
    void Build(params Reward[] table)
    {
        level = LevelScene.Build(levelDuration: 3f, delayToBoss: 1f);
        level.managers.AddComponent<df>();
        GameObject panel = new GameObject("RewardPanel");
        panel.transform.SetParent(level.levelCompletedCanvas.transform, false);
        rewards = panel.AddComponent<LevelRewardManager>();
        rewards.rewardValueText = ShooterKit.TextObject("RewardText", panel);
        rewards.rewards = table;
        Loop.Frames(2);
    }

    State RunUntil(State wanted, float seconds)
    {
        // At most seconds × 60 frames are stepped; the state reached is returned so the caller can
        // assert that it is the wanted one.
        for (int i = 0; i < seconds * 60 && level.gameState.gameState != wanted; i++) Loop.Frame();
        return level.gameState.gameState;
    }

    [Fact]
    public void R5_the_level_timer_wins_the_level_the_game_level_rises_and_a_reward_is_paid()
    {
        GameObject keysWon = Inactive("KeysWon");
        // With probability 0 for none and 1 for keys, the test expects the roll to land on keys.
        Build(new Reward { type = Kind.none, propability = 0 },
              new Reward { type = Kind.keys, propability = 1, rewardGameobject = keysWon });
        int completed = 0;
        level.gameState._OnLevelComplete.AddListener(() => completed++);
        level.gameState.triggerStart();
        levelCoinCounter.instance.addCoins(40);

        Assert.Equal(State.waitingForBoss, RunUntil(State.waitingForBoss, 6f));   // past the 3 s
        Assert.False(level.levelCompletedCanvas.activeSelf);
        Assert.Equal(State.levelClear, RunUntil(State.levelClear, 2f));            // the boss delay
        // Six more frames let the completed canvas show and the roll pay out.
        Loop.Frames(6);

        Assert.True(level.levelCompletedCanvas.activeSelf);
        Assert.Equal(1, completed);
        Assert.True(level.movement.__clickDisabled);
        Assert.Equal(2, GameLevelManager.getGameLevel());
        // The 40 level coins are banked at the win.
        Assert.Equal(40, CoinBank.getCoins(), 9);
        Assert.Equal(Kind.keys, rewards.__rolledReward.type);
        int keys = KeyBank.getKeys();
        // The keys reward pays between 5 and 25, and the text repeats that number.
        Assert.InRange(keys, 5, 25);
        Assert.Equal(keys + " KEYS", rewards.rewardValueText.text);
        Assert.True(keysWon.activeSelf);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R5_nothing_wins_before_the_start_or_after_death_even_when_the_boss_delay_ends()
    {
        Build(new Reward { type = Kind.none });
        // With no continues left, a later death ends the game at once; the three triggers given
        // before start are all ignored.
        level.gameState.nrOfContinues = 0;
        level.gameState.triggerWin();
        level.gameState.triggerWaitingForBoss();
        level.gameState.triggerDeath();
        Assert.Equal(State.waitingForStart, level.gameState.gameState);

        level.gameState.triggerStart();
        Assert.Equal(State.waitingForBoss, RunUntil(State.waitingForBoss, 6f));
        level.gameState.triggerDeath();                      // no continue left: over at once
        Loop.Run(2f);
        Assert.Equal(State.gameOver, level.gameState.gameState);
        Assert.False(level.levelCompletedCanvas.activeSelf);
        // A lost level leaves the game level at 1.
        Assert.Equal(1, GameLevelManager.getGameLevel());
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R5_a_won_level_stays_won_once_and_a_money_reward_grows_with_the_level()
    {
        GameLevelManager.save(2);
        Build(new Reward { type = Kind.keys, propability = 0 }, new Reward { type = Kind.money, propability = 1 });
        level.gameState.triggerStart();
        level.gameState.triggerWaitingForBoss();
        level.gameState.triggerWin();
        // The second win, and the death and game over after it, are ignored, so the level rises
        // only once, from 2 to 3.
        level.gameState.triggerWin();
        level.gameState.triggerDeath();
        level.gameState.triggerGameover();
        Loop.Frames(6);

        Assert.Equal(State.levelClear, level.gameState.gameState);
        Assert.Equal(3, GameLevelManager.getGameLevel());
        Assert.Equal(100 * 1.44, CoinBank.getCoins(), 9);       // base 100 × 1.2^level played
        Assert.Equal("$ " + df.instance.toString(144), rewards.rewardValueText.text);
        Assert.Equal(0, KeyBank.getKeys());
        Assert.False(level.gameOverPanel.activeSelf);
        Assert.Empty(Loop.Errors);
    }
}

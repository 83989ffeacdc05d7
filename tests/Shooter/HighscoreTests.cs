/*
 * Checks highscore mode. Kills are counted and shown, a new-highscore object appears once the
 * saved maximum is passed, and death goes straight to game over, saving the last and the maximum
 * kill counts. BuildHighscoreLevel stores the old maximum and sets the mode before any frame runs,
 * so the kill counter and the mode switches see highscore mode when they start. Kill spawns and
 * kills enemies one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class HighscoreTests : EngineTest
{
    LevelScene level;
    LevelKillCounter kills;
    GameObject newHighscore, highscoreOnly, normalOnly;
    Text killText;

    // a level whose mode a menu button set to highscore before its scripts started; the kill counter with its
    // new-highscore object, the kill display and the mode-dependent objects
    void BuildHighscoreLevel(int oldMax)
    {
        EnergyCoreBank.getCores();
        SecurePlayerPrefs.SetInt(LevelKillCounter.KillCounterKeyMax, oldMax);
        level = LevelScene.Build();
        level.stats.planeHealth.HighScoreModeOverallValue = 10;
        level.managers.GetComponent<GameTypeManager>().setHighscoreMode();

        GameObject counter = Inactive("KillCounter");
        kills = counter.AddComponent<LevelKillCounter>();
        newHighscore = new GameObject("NewHighscore");
        newHighscore.SetActive(false);
        kills.ActivateOnNewHighscore = newHighscore;
        counter.SetActive(true);
        var label = new GameObject("Kills");
        killText = label.AddComponent<Text>();
        label.AddComponent<ShowKillCount>().show = ShowKillCount.showMode.actualValue;
        highscoreOnly = new GameObject("HighscoreOnly");
        normalOnly = new GameObject("NormalOnly");
        // One EnableGameTypDependant is created per object, each told which mode keeps its object
        // active.
        foreach (var (dependency, go) in new[] { (EnableGameTypDependant.gameTypDependency.highscoreModeOnly, highscoreOnly),
            (EnableGameTypDependant.gameTypDependency.normalModeOnly, normalOnly) })
        {
            var e = new GameObject("ModeSwitch").AddComponent<EnableGameTypDependant>();
            e.GameTypDependency = dependency;
            e.modeDependantGameObjects = new[] { go };
        }
        Loop.Frames(2);
        level.gameState.triggerStart();
    }

    double Kill(int n)
    {
        double health = 0;
        for (int i = 0; i < n; i++)
        {
            EnemyHealth enemy = ShooterParts.Enemy(new Vector3(40, 0, i));
            // One frame before reading __startHealth lets the enemy set up its health; the value
            // read from the last enemy is returned.
            Loop.Frame();
            health = enemy.__startHealth;
            enemy.kill();
        }
        Loop.Frame();
        return health;
    }

    [Fact]
    public void R9_in_highscore_mode_kills_are_counted_and_the_maximum_is_saved_at_death()
    {
        BuildHighscoreLevel(oldMax: 2);
        Assert.True(highscoreOnly.activeSelf);
        Assert.False(normalOnly.activeSelf);

        // Two kills only equal the old maximum of 2, so there is no new highscore yet; the third
        // kill passes it.
        Assert.Equal(System.Math.Pow(1.2, 5), Kill(2), 6); // enemies of pseudo level 5, whatever the game level
        Assert.Equal("2", killText.text);
        Assert.False(newHighscore.activeSelf);
        Kill(1);
        Assert.True(newHighscore.activeSelf);
        // Kills in highscore mode earn no level coins.
        Assert.Equal(0, levelCoinCounter.instance.__coinsEarned);

        level.gameState.triggerDeath();
        Assert.Equal(GameStateManager.gState.gameOver, level.gameState.gameState);
        Assert.True(level.gameOverPanel.activeSelf);
        Assert.False(level.continuePanel.activeSelf);
        Assert.Equal(3, SecurePlayerPrefs.GetInt(LevelKillCounter.KillCounterKeyMax));
        Assert.Equal(3, SecurePlayerPrefs.GetInt(LevelKillCounter.KillCounterKey));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R9_a_weaker_run_keeps_the_saved_maximum_and_a_normal_death_saves_no_kills()
    {
        BuildHighscoreLevel(oldMax: 5);
        Kill(1);
        level.gameState.triggerDeath();
        Assert.False(newHighscore.activeSelf);
        Assert.Equal(5, SecurePlayerPrefs.GetInt(LevelKillCounter.KillCounterKeyMax));
        // The run's count of 1 is saved, while the maximum stays at 5.
        Assert.Equal(1, SecurePlayerPrefs.GetInt(LevelKillCounter.KillCounterKey));

        // The engine and saved prefs are cleared so the second level starts from nothing.
        Loop.Reset();
        PlayerPrefs.DeleteAll();
        BuildHighscoreLevel(oldMax: 0);
        // After switching to normal mode, death leads to playerDead rather than game over, and no
        // kill maximum is saved.
        level.managers.GetComponent<GameTypeManager>().setNormalMode();
        Kill(1);
        level.gameState.triggerDeath();
        Assert.Equal(GameStateManager.gState.playerDead, level.gameState.gameState);
        Assert.Equal(0, SecurePlayerPrefs.GetInt(LevelKillCounter.KillCounterKeyMax));
        Assert.Empty(Loop.Errors);
    }
}

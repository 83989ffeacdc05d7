using System;
using UnityStandIn;

// The start: plays the host's part for one run of the shooter. It builds a level scene, starts the run,
// runs frames until the level is won, and prints the game level and coins before and after. Progress is
// kept in the prefs file, so a second start goes on from what the first one saved.
static class Program
{
    static int Main()
    {
        Loop.Reset();
        double coinsBefore = CoinBank.getCoins();
        int levelBefore = GameLevelManager.getGameLevel();
        Console.WriteLine("Game level " + levelBefore + ", coins " + coinsBefore.ToString("0"));

        LevelScene level = LevelScene.Build();
        Loop.Frames(2);
        level.gameState.triggerStart();
        Console.WriteLine("Run started: " + level.gameState.gameState);

        float seconds = 0f;
        while (level.gameState.gameState != GameStateManager.gState.levelClear && seconds < 120f)
        {
            Loop.Frame(1f / 30f);
            seconds += 1f / 30f;
        }
        Loop.Frames(10);
        Console.WriteLine("After " + seconds.ToString("0.0") + " s the state is " + level.gameState.gameState
            + "; the player flew " + level.player.transform.position.x.ToString("0.0") + " units");
        Console.WriteLine("Game level " + GameLevelManager.getGameLevel() + ", coins " + CoinBank.getCoins().ToString("0"));
        return level.gameState.gameState == GameStateManager.gState.levelClear ? 0 : 1;
    }
}

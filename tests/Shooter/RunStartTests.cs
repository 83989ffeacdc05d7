using UnityEngine;
using UnityStandIn;
using Xunit;

public class RunStartTests : EngineTest
{
    [Fact]
    public void R1_triggerStart_starts_the_run_and_the_player_flies()
    {
        LevelScene level = LevelScene.Build();
        Loop.Frames(2);
        Assert.Equal(GameStateManager.gState.waitingForStart, level.gameState.gameState);
        Assert.True(level.movement.__clickDisabled);

        level.gameState.triggerStart();
        float startX = level.player.transform.position.x;
        Loop.Run(2f);

        Assert.Equal(GameStateManager.gState.flyingAround, level.gameState.gameState);
        Assert.False(level.movement.__clickDisabled);
        Assert.False(level.health.__gameDone);
        Assert.True(level.player.transform.position.x > startX + 5f);
        Assert.Empty(Loop.Errors);
    }
}

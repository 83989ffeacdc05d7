using System.IO;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class WalletTests : EngineTest
{
    [Fact]
    public void P12_wallets_last_across_starts_and_are_stored_encrypted()
    {
        var bank = new GameObject("Banks");
        bank.AddComponent<CoinBank>();
        bank.AddComponent<KeyBank>();
        bank.AddComponent<GameLevelManager>();
        CoinBank.addCoins(12345);
        KeyBank.addKeys(77);
        GameLevelManager.increaseGameLevel();
        GameLevelManager.increaseGameLevel();
        Loop.Frames(1);

        Loop.Reset();   // a new start: no objects, prefs read back from their file
        var again = new GameObject("Banks");
        again.AddComponent<CoinBank>();
        again.AddComponent<KeyBank>();
        again.AddComponent<GameLevelManager>();

        Assert.Equal(12345, CoinBank.getCoins());
        Assert.Equal(77, KeyBank.getKeys());
        Assert.Equal(3, GameLevelManager.getGameLevel());
        string stored = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"));
        Assert.DoesNotContain("12345", stored);
        Assert.DoesNotContain("coins", stored);
        Assert.DoesNotContain("GameLevel", stored);
    }
}

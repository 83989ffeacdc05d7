/*
 * Tests three things: the banks and the game level survive a restart, they are shown through their
 * text components, and they are stored encrypted in the prefs file. It also tests eFloat's
 * comparison by sign and its division by zero.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class WalletTests : EngineTest
{
    /// <summary>
    /// Builds the bank objects inactive and activates them once all components and the unit list
    /// are in place, so their start-up code sees the full setup; each new start calls it again.
    /// </summary>
    static GameObject Banks()
    {
        GameObject banks = Inactive("Banks");
        banks.AddComponent<CoinBank>();
        banks.AddComponent<KeyBank>();
        banks.AddComponent<EnergyCoreBank>();
        banks.AddComponent<LotteryBank>();
        banks.AddComponent<GameLevelManager>();
        banks.AddComponent<df>().units = new[] { "K", "M" };
        banks.SetActive(true);
        return banks;
    }

    [Fact]
    public void P12_wallets_last_across_starts_are_shown_and_are_stored_encrypted()
    {
        Banks();
        CoinBank.addCoins(12345);
        KeyBank.addKeys(77);
        EnergyCoreBank.addCores(4);
        LotteryBank.addTickets(3);
        // Two level-ups from the starting level 1 give the level 3 checked after the restart.
        GameLevelManager.increaseGameLevel();
        GameLevelManager.increaseGameLevel();
        Loop.Frames(1);

        Loop.Reset();   // a new start: no objects, prefs read back from their file
        Banks();
        GameObject coinsText = Inactive("Coins");
        Text coins = coinsText.AddComponent<Text>();
        coinsText.AddComponent<showUpgradeCoins>();
        GameObject coresText = Inactive("Cores");
        Text cores = coresText.AddComponent<Text>();
        coresText.AddComponent<showEnegyCores>().showCalculation = true;
        coinsText.SetActive(true);
        coresText.SetActive(true);
        // Five seconds give the coin counter time to ease up to the balance.
        Loop.Run(5f);

        Assert.Equal(12345, CoinBank.getCoins());
        Assert.Equal(77, KeyBank.getKeys());
        Assert.Equal(4, EnergyCoreBank.getCores());
        Assert.Equal(3, LotteryBank.getTickets());
        Assert.Equal(3, GameLevelManager.getGameLevel());
        Assert.Equal(df.instance.toString(12345), coins.text);   // eased up to the balance, never past it
        Assert.Equal("12.3 K", coins.text);
        // With showCalculation set, 4 cores show as 20 %, the same 5 % per core that the prestige
        // rewards use.
        Assert.Equal("20%", cores.text);
        Assert.Equal("1.50 M", df.instance.toString(1500000));   // the last unit is used too
        Assert.Equal("2.00 e3", df.instance.toString(2e9));       // past the units: an exponent
        Assert.Equal("999 ", df.instance.toString(999));
        // 12345 coins cannot cover 20000, so that withdrawal is refused; 77 keys cover 70 and
        // leave 7.
        Assert.False(CoinBank.withdrawCoins(20000));
        Assert.True(KeyBank.withdrawKeys(70));
        Assert.Equal(7, KeyBank.getKeys());
        string stored = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"));
        Assert.DoesNotContain("12345", stored);
        Assert.DoesNotContain("coins", stored);
        Assert.DoesNotContain("GameLevel", stored);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void P12_big_numbers_compare_by_sign_and_a_division_by_zero_ends()
    {
        eFloat debt = new eFloat(-5000f);   // -5 e1
        Assert.False(debt > eFloat.zero());
        Assert.True(new eFloat(2f) > debt);
        Assert.True(new eFloat(-5f) > debt);
        // The division runs on a worker task, so a division that never returns fails after 2 s
        // instead of blocking the test run.
        var quotient = System.Threading.Tasks.Task.Run(() => new eFloat(5f) / eFloat.zero());
        Assert.True(quotient.Wait(2000), "dividing by zero never ends");
    }
}

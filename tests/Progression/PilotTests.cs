/*
 * Tests the pilot menu and the hangar of the next start. LoadMenu saves earlier unlocks through a
 * separate playerCryptoManager, then builds the menu by loading a registered scene. Lottery tests
 * press the lottery button and wait with Spin, while selection tests use the arrow buttons or a
 * mouse swipe. Two tests rebuild a Hangar after Loop.Reset to check that the pilot picked in the
 * menu is seated with its modifiers applied.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

public class PilotTests : EngineTest
{
    /// <summary>Loads the pilot menu of a game in which the pilots `won` were unlocked before.</summary>
    static PilotScenes.Menu LoadMenu(params string[] won)
    {
        // The unlocks are written before the scene exists, so the menu starts with them already
        // saved.
        var earlier = new GameObject("EarlierSession").AddComponent<playerCryptoManager>();
        foreach (string name in won) earlier.setUnlock(name);
        PilotScenes.Menu menu = null;
        // The factory fills menu, which stays null until LoadScene runs it.
        SceneManager.RegisterScene("Menu", () => menu = PilotScenes.Menu.Build());
        SceneManager.LoadScene("Menu");
        Loop.Frames(2);
        return menu;
    }

    /// <summary>Runs frames until the carousel lottery has stopped and the lottery button is back.</summary>
    static void Spin(PilotScenes.Menu m)
    {
        // Allows at most 60 × 60 = 3600 frames and stops as soon as the button is interactable
        // again.
        for (int i = 0; i < 60 * 60 && !m.lotteryButton.interactable; i++) Loop.Frame();
        Assert.True(m.lotteryButton.interactable, "the lottery never finished");
    }

    [Fact]
    public void P8_two_coin_lotteries_in_a_row_with_the_balance_shown()
    {
        // The lottery costs 100, so 250 drops to 150 on the first click and to 50, shown as 50.0,
        // on the second.
        CoinBank.addCoins(250);
        var m = LoadMenu();
        Assert.Equal("250 ", m.lm.coinValue.text);

        m.lotteryButton.onClick.Invoke();
        Assert.Equal("150 ", m.lm.coinValue.text);
        Assert.False(m.lotteryButton.interactable);
        Assert.False(m.upgradeButton.interactable);
        Assert.False(m.shopPanel.activeSelf);
        Spin(m);
        Assert.Equal("Hunter", m.ps.getSelectedSnakeName());   // where the seeded spin stops
        Assert.True(m.pcm.getUnlock("Hunter"));
        Assert.True(m.play.gameObject.activeSelf);
        Assert.True(m.upgradeButton.interactable);
        Assert.True(m.shopPanel.activeSelf);
        Assert.Equal(new[] { "locked", "unlocked" }, m.lm.buttonAnim.firedTriggers);

        m.lotteryButton.onClick.Invoke();
        Assert.Equal("50.0 ", m.lm.coinValue.text);
        Spin(m);
        Assert.Equal("Ace", m.ps.getSelectedSnakeName());
        Assert.True(m.pcm.getUnlock("Ace"));
        // Both spins landed on pilots not yet owned, so the loss counter stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt("failcnt"));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void Coin_lottery_is_refused_without_coins_and_a_spin_onto_an_owned_pilot_counts_a_loss()
    {
        // Rookie, Hunter and Ace are owned and Ghost cannot be won, so every possible stop is an
        // owned pilot and the spin counts as a loss.
        CoinBank.addCoins(150);
        var m = LoadMenu("Hunter", "Ace");

        m.lotteryButton.onClick.Invoke();
        Spin(m);
        Assert.NotEqual("Ghost", m.ps.getSelectedSnakeName());   // never won: the spin goes on past it
        Assert.Equal(1, PlayerPrefs.GetInt("failcnt"));
        Assert.True(m.failCanvas.activeSelf);
        // The fail canvas must hide again within 3.5 seconds.
        Loop.Run(3.5f);
        Assert.False(m.failCanvas.activeSelf);
        Assert.False(m.pcm.getUnlock("Ghost"));

        m.lotteryButton.onClick.Invoke();   // 50 coins left, the lottery costs 100
        Assert.Equal(50, CoinBank.getCoins());
        // A refused lottery leaves the balance at 50, keeps the button usable and leaves
        // ms.randomActive false.
        Assert.True(m.lotteryButton.interactable);
        Assert.False(m.ms.randomActive);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void P9_the_chosen_pilot_is_loaded_at_the_next_start_and_raises_the_stats()
    {
        var m = LoadMenu("Ace");
        // Rookie is index 0, so there is no pilot to the left.
        Assert.Equal("Rookie", m.ps.getSelectedSnakeName());
        Assert.False(m.left.interactable);

        m.right.onClick.Invoke();   // Hunter is locked: straight on to Ace
        Loop.Run(1.5f);
        Assert.Equal("Ace", m.ps.characterNameValue.text);
        Assert.Equal("+3 DAMAGE", m.ps.ai.abilityDisplays[0].abilityText.text);
        Assert.True(m.play.gameObject.activeSelf);
        // Right is disabled at Ace because only locked Ghost lies beyond it.
        Assert.False(m.right.interactable);
        Assert.True(m.left.interactable);
        m.play.onClick.Invoke();

        // The choice made with Play must outlast Loop.Reset and reach the new hangar.
        Loop.Reset();   // the next start
        var h = PilotScenes.Hangar.Build();
        Loop.Frames(2);
        Assert.Equal("Ace", h.SeatedPilot());
        Assert.Equal(3, h.ship.weaponDamage.__CharSublevel);
        Assert.Equal(13, h.ship.weaponDamage.__OverallValue);   // 10 + 3 extra sublevels of +1
        Assert.Equal(10, h.ship.planeHealth.__OverallValue);
        Assert.Equal(7, h.drill.drillHead.__OverallValue);      // 5 + 2
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void A_swipe_shows_a_locked_pilot_without_play_and_buying_it_selects_it_for_the_next_start()
    {
        var m = LoadMenu();
        Assert.False(m.right.interactable);   // no unlocked pilot to the right

        Input.SetMousePosition(new Vector3(700, 900, 0));
        Input.SetMouseButton(0, true);
        // Drags the pointer left from x 700 to 420 in 15 steps of 20 pixels, one frame each, then
        // releases. Unlike the arrow buttons, the swipe can center locked Hunter.
        for (int x = 700; x > 400; x -= 20) { Input.SetMousePosition(new Vector3(x, 900, 0)); Loop.Frame(); }
        Input.SetMouseButton(0, false);
        Loop.Run(2f);
        Assert.Equal("Hunter", m.ps.getSelectedSnakeName());
        Assert.Equal("SELDOM", m.ps.sr.RarityValue.text);
        Assert.False(m.play.gameObject.activeSelf);

        // Buying returns true the first time and false once the pilot is owned.
        Assert.True(m.ps.unlockPlayerByName("Hunter"));   // the shop's buy button
        Assert.True(m.pcm.getUnlock("Hunter"));
        Assert.False(m.ps.unlockPlayerByName("Hunter"));

        Loop.Reset();
        var h = PilotScenes.Hangar.Build();
        Loop.Frames(2);
        Assert.Equal("Hunter", h.SeatedPilot());
        // 12 is 10 plus Hunter's crit modifier of 2.
        Assert.Equal(12, h.ship.critChance.__OverallValue);
        Assert.Equal(10, h.ship.weaponDamage.__OverallValue);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void P9_a_pilot_whose_name_is_inside_an_unlocked_name_stays_locked_until_bought()
    {
        // Only Space Ace is saved. Ace must stay locked even though its name is contained in that
        // one.
        var m = LoadMenu("Space Ace");
        Assert.False(m.pcm.getUnlock("Ace"));
        Assert.False(m.right.interactable);   // no unlocked pilot to the right
        Assert.True(m.ps.unlockPlayerByName("Ace"));
        Assert.True(m.pcm.getUnlock("Ace"));
        Assert.Empty(Loop.Errors);
    }
}

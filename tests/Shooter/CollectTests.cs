/*
 * Checks pickups collected by the player in a built level. A key raises the key bank and its
 * mission, money raises the level coins by the level multiplier, and a kill adds coins plus a
 * head-hunter share. Key and Money place a pickup at the player's position, and the tests switch
 * it on so the player's collider meets it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class CollectTests : EngineTest
{
    LevelScene level;

    // the player carries a collider and the collectible handler; 1000 coins are in the bank already
    void BuildLevel()
    {
        EnergyCoreBank.getCores();
        CoinBank.addCoins(1000);
        level = LevelScene.Build(levelDuration: 60f);
        new GameObject("Df").AddComponent<df>();
        // A kinematic rigidbody lets Unity report trigger contacts with the pickups without
        // physics moving the player.
        level.player.AddComponent<Rigidbody>().isKinematic = true;
        level.player.AddComponent<BoxCollider>();
        level.player.AddComponent<collectibleEvents>();
    }

    GameObject Key(int keys)
    {
        GameObject go = ShooterParts.Pickup("Key", level.player.transform.position);
        go.AddComponent<KeyConfig>().NrOfKeys = keys;
        return go;
    }

    GameObject Money(double baseMoney)
    {
        GameObject go = ShooterParts.Pickup("Money", level.player.transform.position);
        go.AddComponent<CollectMoneyConfig>().baseMoney = baseMoney;
        return go;
    }

    static Text Label<T>(string name) where T : Component
    {
        // The Text is added before T, so T already has a Text beside it when it is attached.
        var go = new GameObject(name);
        Text t = go.AddComponent<Text>();
        go.AddComponent<T>();
        return t;
    }

    [Fact]
    public void R8_a_key_and_a_money_pickup_raise_the_key_bank_and_level_coins()
    {
        BuildLevel();
        level.stats.moneyMultiplier.baseValue = 0.5; // head hunter: +50 % on kills
        level.stats.recalculateAll();
        var mission = ShooterParts.Mission<Mission_collectIngameKeys>();
        Text keys = Label<ShowKeys>("Keys"), earned = Label<showEarnedMoney>("Earned"), ingame = Label<showIngameCoins>("IngameCoins");
        var hunted = new GameObject("Headhunted").AddComponent<ShowHeadhuntedMoney>();
        hunted.headHunterValue = new GameObject("HeadhuntedValue").AddComponent<Text>();
        level.gameState.triggerStart();

        Key(2).SetActive(true);
        Money(100).SetActive(true);
        Loop.Frames(3);
        Assert.Equal(2, KeyBank.getKeys());
        Assert.Equal(1f, mission._cState.__numberReached);
        Assert.Equal(120, levelCoinCounter.instance.__coinsEarned); // 100 × 1.2 at level 1
        Assert.Equal("2", keys.text);
        Assert.Equal("$" + df.instance.toString(120), earned.text);
        // Nothing has been killed yet, so there is no head-hunter share to show.
        Assert.Equal("", hunted.headHunterValue.text);

        EnemyHealth enemy = ShooterParts.Enemy(Vector3.one * 50, 10);
        Loop.Frame();
        enemy.kill(); // 12 coins and 6 head-hunted
        Loop.Run(2f);
        // The 120 from the money, plus 12 for the kill, plus 6 head-hunted (half of 12 at
        // multiplier 0.5), makes 138.
        Assert.Equal(138, levelCoinCounter.instance.__coinsEarned, 6);
        Assert.Equal("(Headhunted $" + df.instance.toString(6) + ")", hunted.headHunterValue.text);
        // The in-game display adds the 1000 banked coins to the 138 earned, giving 1138.
        Assert.Equal(df.instance.toString(1138), ingame.text);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R8_a_pickup_pays_once_and_only_for_its_own_tag()
    {
        BuildLevel();
        GameObject key = Key(3), money = Money(100);
        int keyEvents = 0;
        key.GetComponent<KeyConfig>().OnCollect.AddListener(() => keyEvents++);
        // Once untagged, the money pickup must pay nothing even though it touches the player.
        money.tag = "Untagged";
        key.SetActive(true);
        money.SetActive(true);
        Loop.Frames(3);
        Assert.Equal(0, levelCoinCounter.instance.__coinsEarned);

        // the key passes by again
        key.transform.position += Vector3.up * 100;
        Loop.Frames(3);
        key.transform.position = level.player.transform.position;
        Loop.Frames(3);
        // After moving away and back there are still 3 keys and one OnCollect event, so the key
        // pays only on its first contact.
        Assert.Equal(3, KeyBank.getKeys());
        Assert.Equal(1, keyEvents);
        Assert.Empty(Loop.Errors);
    }
}

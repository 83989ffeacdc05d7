/*
 * Tests damage dealt to enemies by weapon shots, crits, a crit zone and the laser. It checks the
 * visible effects: the enemy HP bar, combat texts with their animator triggers, explosion clones,
 * level coins and the kill count. Level adds three components to the managers object: df, whose
 * formatting the combat text is compared against, SettingsConfig and LevelKillCounter. CombatTexts
 * finds the combat-text clones by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class ShootingTests : EngineTest
{
    static LevelScene Level()
    {
        LevelScene level = LevelScene.Build();
        level.managers.AddComponent<df>();
        level.managers.AddComponent<SettingsConfig>();
        level.managers.AddComponent<LevelKillCounter>();
        return level;
    }

    static Animator[] CombatTexts()
    {
        return Object.FindObjectsOfType<Animator>().Where(a => a.name == "CombatText(Clone)").ToArray();
    }

    [Fact]
    public void R2_weapon_shots_kill_an_enemy_and_the_level_coins_and_kills_rise()
    {
        LevelScene level = Level();
        GameObject weapon = Inactive("Weapon", "Weapon");
        weapon.transform.SetParent(level.player.transform, false);
        spawnShots gun = weapon.AddComponent<spawnShots>();
        gun.SpawnObject = ShooterKit.ShotPrefab();
        gun.startDelay = 0.2f;
        weapon.SetActive(true);
        // a wide enemy ahead of the weapon (health 3 × 1.2^level 1 = 3.6; shots do about 1)
        EnemyHealth enemy = ShooterKit.Enemy(new Vector3(0, 0, 6), 3, new Vector3(400, 2, 1));
        // The enemy's first child is its HP bar, which stays hidden until the first hit.
        GameObject bar = enemy.transform.GetChild(0).gameObject;
        Loop.Frames(2);
        Assert.False(bar.activeSelf);

        level.gameState.triggerStart();
        // Steps up to 300 frames until the first shot lands, then one more so the bar and text can
        // update.
        for (int i = 0; i < 300 && enemy.__health == enemy.__startHealth; i++) Loop.Frame();
        Loop.Frame();
        Assert.True(bar.activeSelf);                       // the first hit shows the bar
        // The slider shows the remaining share of start health.
        Assert.Equal((float)(enemy.__health / enemy.__startHealth), bar.GetComponent<Slider>().value, 4);
        Animator first = CombatTexts().Single();
        Assert.Equal(new[] { "dmg" }, first.firedTriggers);
        // The text is the damage dealt, formatted by df.
        Assert.Equal(df.instance.toString(enemy.__startHealth - enemy.__health), first.GetComponent<Text>().text);
        Assert.Equal(0, LevelKillCounter.getKillsEarned());

        Loop.Run(4f);
        Assert.True(enemy.__health <= 0);
        Assert.Equal(1, ShooterKit.CountClones("EnemyExplosion"));
        // The coins paid equal the enemy's start health of 3.6.
        Assert.Equal(3.6, levelCoinCounter.instance.__coinsEarned, 6);
        Assert.Equal(1, LevelKillCounter.getKillsEarned());
        // Death pushes the wreck away along z.
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.z >= 20f);  // pushed away on death
        int hits = CombatTexts().Length;
        Assert.True(hits >= 4);
        Assert.Equal(hits, ShooterKit.CountClones("ShotExplosion"));     // each hitting shot burst
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R2_crits_multiply_shots_and_show_as_crits_a_crit_zone_and_the_laser_deal_their_own_damage()
    {
        LevelScene level = Level();
        // A crit chance of 1 makes every normal shot a crit, at 3 times its damage.
        level.stats.critChance.baseValue = 1;
        level.stats.critDamageMultiplier.baseValue = 3;
        level.stats.recalculateAll();
        Vector3 at = new Vector3(0, 0, 10);
        EnemyHealth enemy = ShooterKit.Enemy(at, 100, Vector3.one);    // 120 at level 1
        GameObject zone = Inactive("Cockpit", "CritBox");
        zone.transform.SetParent(enemy.transform, false);
        zone.transform.localPosition = new Vector3(5, 0, 0);
        zone.AddComponent<BoxCollider>();
        CritHitZone chz = zone.AddComponent<CritHitZone>();
        chz.eh = enemy;
        zone.SetActive(true);
        Loop.Frames(2);

        ShooterKit.Shot(at, 2);                                       // always a crit: 2 × 3
        Loop.Frames(2);
        // 120 − 6 = 114.
        Assert.Equal(114, enemy.__health, 6);
        Assert.Equal(new[] { "crit" }, CombatTexts().Single().firedTriggers);

        ShooterKit.Shot(at + new Vector3(5, 0, 0), 2);                // the zone: 2 × 10, no crit roll
        Loop.Frames(2);
        // 114 − 20 = 94. This text fires "dmg", not "crit".
        Assert.Equal(94, enemy.__health, 6);
        Assert.Equal(2, CombatTexts().Length);
        Assert.Equal(1, CombatTexts().Count(a => a.firedTriggers.SequenceEqual(new[] { "dmg" })));

        laserWeapon laser = ShooterKit.Laser(at);
        Loop.Frames(10);
        Assert.Equal(94, enemy.__health, 6);                          // off: it touches, no damage
        laser.enableLaser(true);
        Loop.Frames(10);                                              // weapon damage 1 every fixed step
        // Below 90 and a whole number, so each laser step takes a whole amount.
        Assert.True(enemy.__health < 90 && enemy.__health == System.Math.Floor(enemy.__health));
        Assert.True(laser.syncActiveGameobject.activeSelf);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R2_a_kill_pays_once_scaled_by_level_and_head_hunter_and_without_the_setting_no_numbers_show()
    {
        // Saved level 3: 1.2^3 = 1.728, so the enemy starts at 2 × 1.728 = 3.456.
        GameLevelManager.save(3);
        // With this setting off, no combat text shows and the HP bar stays hidden.
        SecurePlayerPrefs.SetBool("showHPbarDmg", false);
        LevelScene level = Level();
        level.stats.moneyMultiplier.baseValue = 0.5;
        level.stats.recalculateAll();
        Vector3 at = new Vector3(0, 0, 10);
        EnemyHealth enemy = ShooterKit.Enemy(at, 2, Vector3.one);
        Loop.Frames(2);
        Assert.Equal(2 * 1.728, enemy.__startHealth, 9);

        ShooterKit.Shot(at, 10);
        Loop.Frames(2);
        ShooterKit.Shot(enemy.transform.position, 10);               // the falling wreck is hit again
        Loop.Frames(2);

        // 3.456 − 20 falls below −10, yet the kill pays only once.
        Assert.True(enemy.__health < -10);
        // The payout is 3.456 × 1.5, and the head-hunter part of 1.728 is its 0.5 share.
        Assert.Equal(3.456 * 1.5, levelCoinCounter.instance.__coinsEarned, 9);
        Assert.Equal(1.728, levelCoinCounter.instance.__headHunterCoins, 9);
        // One kill and one explosion, despite the second hit on the wreck.
        Assert.Equal(1, LevelKillCounter.getKillsEarned());
        Assert.Equal(1, ShooterKit.CountClones("EnemyExplosion"));
        Assert.Empty(CombatTexts());
        Assert.False(enemy.transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Loop.Errors);
    }
}

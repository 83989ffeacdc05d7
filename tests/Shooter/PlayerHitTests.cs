/*
 * Tests how the player takes damage from touching enemies, obstacles and enemy bullets. Shield
 * absorbs hits before health does, and the two bars and a low-health smoke effect follow the
 * values. At zero health the player is dead: the state changes, the continue panel shows and the
 * game pauses. Further checks: no damage before the start or while invulnerable, each enemy hurts
 * only once, and obstacle hits need a gap between them. Fly builds the level and gives the player
 * a body. StartAndOutlastInvulnerability starts the run and waits past the start invulnerability
 * before hits are tried.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class PlayerHitTests : EngineTest
{
    LevelScene level;
    PlayerHealth ph;

    /// <summary>
    /// Enemies need the player's collider and kinematic Rigidbody to reach it.
    /// </summary>
    void Fly()
    {
        level = LevelScene.Build();
        ShooterKit.GiveBody(level.player);
        ph = level.health;
        Loop.Frames(2);
    }

    void StartAndOutlastInvulnerability()
    {
        level.gameState.triggerStart();
        // 2.5 s outlasts the start invulnerability, as the next assertion checks.
        Loop.Run(2.5f);
        Assert.False(ph.__isInvulnerable);
    }

    Vector3 AtPlayer { get { return level.player.transform.position; } }

    /// <summary>
    /// The object stays inactive until the RectTransform, Scrollbar and T are all added, so T finds
    /// the bar when it is enabled.
    /// </summary>
    static Scrollbar Bar<T>(string name) where T : Component
    {
        GameObject go = Inactive(name);
        go.AddComponent<RectTransform>();
        Scrollbar bar = go.AddComponent<Scrollbar>();
        go.AddComponent<T>();
        go.SetActive(true);
        return bar;
    }

    /// <summary>
    /// An enemy shot: an "Enemy"-tagged kinematic trigger that moves, deals damage and bursts into
    /// a BulletExplosion clone.
    /// </summary>
    static GameObject EnemyBulletPrefab()
    {
        GameObject bullet = Loop.Prefab("EnemyBullet");
        bullet.tag = "Enemy";
        bullet.AddComponent<SphereCollider>().isTrigger = true;
        bullet.AddComponent<Rigidbody>().isKinematic = true;
        bullet.AddComponent<EnemyBulletDamage>();
        bullet.AddComponent<EnemyBulletHealth>().explosionParticles = Loop.Prefab("BulletExplosion");
        bullet.AddComponent<MoveEnemyShot>();
        return bullet;
    }

    [Fact]
    public void R3_hits_lower_shield_then_health_and_at_zero_the_player_is_dead()
    {
        Fly();
        Scrollbar hpBar = Bar<ShowPlayerHP>("HpBar"), shieldBar = Bar<ShowPlayerShield>("ShieldBar");
        ParticleSystem smoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
        smoke.gameObject.AddComponent<LowPlayerHealthParticleController>();
        StartAndOutlastInvulnerability();

        ShooterKit.Hurter("Enemy", AtPlayer, 4, 0.1f);             // 4 + 0.1 × (10 + 10) = 6
        Loop.Frames(3);
        // Shield 10 minus 6 leaves 4 and health stays 10, so the shield bar reads 4 / 10 = 0.4.
        Assert.Equal(4, ph.shield, 6);
        Assert.Equal(10, ph.health, 6);
        Assert.Equal(0.4f, shieldBar.size, 4);
        Assert.Equal(1f, hpBar.size, 4);

        // This hit also takes 6: 4 from the remaining shield and 2 from health (10 to 8). The
        // percentage part therefore does not shrink with the shield lost.
        ShooterKit.Hurter("Enemy", AtPlayer, 4, 0.1f);
        Loop.Frames(3);
        Assert.Equal(0, ph.shield, 6);
        Assert.Equal(8, ph.health, 6);
        // Smoke is still off at 8 health.
        Assert.False(smoke.isPlaying);

        // a boss gun ahead fires a bullet worth 0.25 of its trigger damage 24 toward the player
        GameObject gun = Inactive("BossGun");
        gun.transform.position = AtPlayer + new Vector3(6, 0, 0);
        EnemyBulletSpawner spawner = gun.AddComponent<EnemyBulletSpawner>();
        spawner.td = gun.AddComponent<Triggerdamage>();
        spawner.td.baseDamageValue = 24;
        spawner.SpawnObject = EnemyBulletPrefab();
        // A 0.1 s start delay with a 100 s repeat fires exactly one bullet within the one-second
        // run.
        spawner.startDelay = 0.1f;
        spawner.spawnDelay = 100f;
        gun.SetActive(true);
        Loop.Run(1f);
        // 0.25 × 24 = 6, so health drops from 8 to 2 and the bar reads 2 / 10 = 0.2, low enough
        // for the smoke to start.
        Assert.Equal(2, ph.health, 6);
        Assert.Empty(Object.FindObjectsOfType<EnemyBulletHealth>());   // the bullet ended on the player
        Assert.Equal(1, ShooterKit.CountClones("BulletExplosion"));
        Assert.Equal(0.2f, hpBar.size, 4);
        Assert.True(smoke.isPlaying);

        // Another 6 takes health below zero, which moves the game to playerDead.
        ShooterKit.Hurter("Enemy", AtPlayer, 4, 0.1f);
        Loop.Frames(3);
        Assert.Equal(GameStateManager.gState.playerDead, level.gameState.gameState);
        Assert.True(level.continuePanel.activeSelf);
        Assert.True(level.pause.paused);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R3_no_damage_before_the_start_or_while_invulnerable_an_enemy_hurts_once_and_obstacle_hits_are_spaced()
    {
        Fly();
        ph.explosionParticles = Loop.Prefab("Sparks");
        // This hit comes before triggerStart, so the shield must stay full.
        ShooterKit.Hurter("Enemy", AtPlayer, 3);
        Loop.Frames(3);
        Assert.Equal(10, ph.shield, 6);                          // waiting for the start: no damage
        StartAndOutlastInvulnerability();

        Triggerdamage enemy = ShooterKit.Hurter("Enemy", AtPlayer, 3);
        Loop.Frames(3);
        Assert.Equal(7, ph.shield, 6);
        // The same enemy leaves and touches the player again, and must not hurt a second time.
        enemy.transform.position = AtPlayer + new Vector3(0, 5, 0);
        Loop.Frames(3);
        enemy.transform.position = AtPlayer;                      // the same enemy touches again
        Loop.Frames(3);
        Assert.Equal(7, ph.shield, 6);

        // While invulnerable, neither a new enemy nor a bullet lowers the shield.
        ph.setInvulnerability(true);
        ShooterKit.Hurter("Enemy", AtPlayer, 3);
        GameObject bullet = Object.Instantiate(EnemyBulletPrefab());
        bullet.transform.position = AtPlayer;
        bullet.GetComponent<EnemyBulletDamage>().damage = 3;
        Loop.Frames(3);
        Assert.Equal(7, ph.shield, 6);
        Assert.True(bullet == null);                              // the bullet still ends
        ph.setInvulnerability(false);

        ShooterKit.Hurter("Obstacle", AtPlayer, 3);
        Loop.Frames(3);
        ShooterKit.Hurter("Obstacle", AtPlayer, 3);               // within 0.25 s of the last: ignored
        Loop.Frames(3);
        Assert.Equal(4, ph.shield, 6);
        // 0.3 s is past the 0.25 s gap, so this obstacle hit counts and the shield drops from 4 to
        // 1.
        Loop.Run(0.3f);
        ShooterKit.Hurter("Obstacle", AtPlayer, 3);
        Loop.Frames(3);
        Assert.Equal(1, ph.shield, 6);
        Assert.Equal(2, ShooterKit.CountClones("Sparks"));
        // With shield still at 1, the run continues in flyingAround.
        Assert.Equal(GameStateManager.gState.flyingAround, level.gameState.gameState);
        Assert.Empty(Loop.Errors);
    }
}

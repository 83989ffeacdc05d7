/*
 * Checks the boss fight in a built level. A spawner at x 30 puts the boss prefab into play once
 * the game state reaches the boss fight, the boss flies to its fight position at x 20, and a boss
 * bar follows its health. BuildBossLevel runs first in each test, and the state is then stepped
 * through start, waiting for boss and boss fight, since the tests expect other orders to be
 * ignored. The bar and its hp text are kept in fields so the assertions can read them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class BossTests : EngineTest
{
    LevelScene level;
    Scrollbar bar;
    Text hpText;
    GameObject bossPrefab;

    // the level with a boss spawner, its fight position, and the boss bar; the boss prefab carries health, boss
    // movement, the boss tag, its damage, a gun with an enrage timer, and an orbiting helper as a child
    void BuildBossLevel()
    {
        level = LevelScene.Build();
        new GameObject("Df").AddComponent<df>();

        GameObject shot = Loop.Prefab("EnemyShot");
        shot.AddComponent<EnemyBulletDamage>();
        bossPrefab = Loop.Prefab("Boss");
        bossPrefab.tag = "Boss";
        bossPrefab.AddComponent<Rigidbody>();
        var health = bossPrefab.AddComponent<EnemyHealth>();
        health.baseHealth = 100;
        health.explosionParticles = Loop.Prefab("Explosion");
        var move = bossPrefab.AddComponent<EnemyMovement>();
        move.isBoss = true;
        move.timeToTargetPos = 2f;
        bossPrefab.AddComponent<BossTag>().pseudoCenter = bossPrefab.transform;
        var td = bossPrefab.AddComponent<Triggerdamage>();
        td.baseDamageValue = 8;
        var gun = bossPrefab.AddComponent<EnemyBulletSpawner>();
        gun.SpawnObject = shot;
        gun.td = td;
        gun.startDelay = 1f;
        gun.spawnDelay = 1f;
        var enrage = bossPrefab.AddComponent<EnrageTimer>();
        enrage.ebs = gun;
        enrage.timeToEnrage = 3f;
        GameObject helper = Loop.Prefab("Helper");
        helper.tag = "Enemy";
        // With the helper parented under the prefab, each boss spawned from it brings its own
        // helper along.
        helper.transform.SetParent(bossPrefab.transform);
        helper.transform.localPosition = new Vector3(0, 3, 0);
        helper.AddComponent<EnemyHealth>().explosionParticles = Loop.Prefab("Explosion");
        helper.AddComponent<Rigidbody>();
        helper.AddComponent<EnemyBossHelper>().rotateDistance = 4f;

        // The spawner is built inactive and switched on only after its prefab and fight position
        // are set, so whatever it runs on activation already sees them.
        GameObject spawner = Inactive("BossSpawner");
        spawner.transform.position = new Vector3(30, 0, 0);
        var bs = spawner.AddComponent<BossSpawner>();
        bs.bossPrefab = bossPrefab;
        bs.bossFightPos = new GameObject("BossFightPos");
        bs.bossFightPos.transform.position = new Vector3(20, 0, 0);
        spawner.SetActive(true);

        GameObject barGo = Inactive("BossBar");
        bar = barGo.AddComponent<Scrollbar>();
        var show = barGo.AddComponent<ShowBossHP>();
        hpText = new GameObject("BossHpValue").AddComponent<Text>();
        show.bossHpValue = hpText;
        barGo.SetActive(true);
        Loop.Frames(2);
    }

    [Fact]
    public void R6_boss_spawns_moves_to_its_place_and_the_bar_follows_its_health()
    {
        BuildBossLevel();
        // The spawner needs this order of triggers; the second test shows that a boss fight
        // trigger from any other state is ignored.
        level.gameState.triggerStart();
        level.gameState.triggerWaitingForBoss();
        level.gameState.triggerBossFight();

        Assert.Equal(GameStateManager.gState.bossFight, level.gameState.gameState);
        Assert.False(level.progressBar.activeSelf);
        GameObject boss = GameObject.FindGameObjectWithTag("Boss");
        Assert.NotNull(boss);
        Assert.Same(GarbageTag.garbageTransform, boss.transform.parent);
        EnemyHealth health = boss.GetComponent<EnemyHealth>();

        Loop.Run(1f);
        // With timeToTargetPos 2 s, the flight from x 30 to x 20 is only partway done after 1 s,
        // so the boss sits strictly between the two.
        Assert.InRange(boss.transform.position.x, 21f, 29f);
        Assert.Equal(1f, bar.size);
        Assert.Equal(df.instance.toString(health.__health), hpText.text);

        Loop.Run(1.5f);
        // After 2.5 s in all, the 2 s flight is over and the boss rests at x 20; its helper
        // circles at its rotateDistance of 4.
        Assert.Equal(20f, boss.transform.position.x, 3);
        GameObject helper = boss.GetComponentInChildren<EnemyBossHelper>().gameObject;
        Assert.Equal(4f, (helper.transform.position - boss.transform.position).magnitude, 3);

        // Taking a quarter of the start health from full leaves 75 %, which the bar shows one
        // frame later as size 0.75.
        health.damage(health.__startHealth / 4);
        Loop.Frame();
        Assert.Equal(0.75f, bar.size, 3);
        Assert.Equal(df.instance.toString(health.__health), hpText.text);

        // the gun fires every second from 1 s on; after 3 s the boss enrages: double damage, half the delay
        EnemyBulletDamage[] before = Object.FindObjectsOfType<EnemyBulletDamage>();
        Assert.Equal(2, before.Length);
        Assert.All(before, b => Assert.Equal(2.0, b.damage));
        // Another 1.1 s takes the boss past its 3 s timeToEnrage.
        Loop.Run(1.1f);
        Assert.True(boss.GetComponent<EnrageTimer>().__isEnraged);
        Loop.Run(1f);
        EnemyBulletDamage[] all = Object.FindObjectsOfType<EnemyBulletDamage>();
        // By now at least five bullets should exist, some with twice the earlier 2.0 damage.
        Assert.True(all.Length >= 5, "bullets: " + all.Length);
        Assert.Contains(all, b => b.damage == 4.0);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R6_a_boss_fight_starts_only_from_waiting_for_boss_and_the_bar_shows_hp_only_during_it()
    {
        BuildBossLevel();
        // The first trigger comes before start and the third from flyingAround; neither is taken,
        // and no boss is spawned.
        level.gameState.triggerBossFight();
        level.gameState.triggerStart();
        level.gameState.triggerBossFight();
        Assert.Equal(GameStateManager.gState.flyingAround, level.gameState.gameState);
        Assert.Null(GameObject.FindGameObjectWithTag("Boss"));

        level.gameState.triggerWaitingForBoss();
        level.gameState.triggerBossFight();
        // A repeated trigger while the fight is on must not spawn a second boss.
        level.gameState.triggerBossFight();
        Loop.Frame();
        Assert.Single(GameObject.FindGameObjectsWithTag("Boss"));
        Assert.NotEqual("", hpText.text);

        // After the win the bar still tracks health, reaching 0.5 after half damage, but the hp
        // text is cleared because the fight is over.
        level.gameState.triggerWin();
        GameObject.FindGameObjectWithTag("Boss").GetComponent<EnemyHealth>().damage_perc(0.5);
        Loop.Frame();
        Assert.Equal(GameStateManager.gState.levelClear, level.gameState.gameState);
        Assert.Equal("", hpText.text);
        Assert.Equal(0.5f, bar.size, 3);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R6_killing_the_boss_advances_the_defeat_bosses_mission_and_a_common_kill_does_not()
    {
        BuildBossLevel();
        var mission = ShooterParts.Mission<Mission_DefeatBosses>();
        level.gameState.triggerStart();
        // A common enemy killed during the flight leaves the mission count at 0.
        ShooterParts.Enemy(Vector3.one * 50).kill();
        Assert.Equal(0f, mission._cState.__numberReached);
        level.gameState.triggerWaitingForBoss();
        level.gameState.triggerBossFight();
        Loop.Frame();
        // damage_perc(1) takes all of the boss's health, and the mission should count that as one
        // boss defeated.
        GameObject.FindGameObjectWithTag("Boss").GetComponent<EnemyHealth>().damage_perc(1);
        Loop.Frame();

        Assert.Equal(1f, mission._cState.__numberReached);
        Assert.Empty(Loop.Errors);
    }
}

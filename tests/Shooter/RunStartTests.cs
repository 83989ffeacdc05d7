/*
 * Checks in one test what triggerStart changes in a built level. The level holds a player weapon
 * and a world with slide movement. It also has a world-set prefab component with its rastered and
 * side-scroll spawners, and a progress bar. Before the start, nothing fires, spawns or moves, yet
 * the world set's foreground, light colour and clouds are already placed. After the start, the run
 * flies and the player advances. Shots carry the stats' weapon damage, a Drone and a Bird appear
 * under the world at the spawn point, and the bar follows the level timer.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class RunStartTests : EngineTest
{
    [Fact]
    public void R1_triggerStart_starts_the_run_the_weapons_the_world_and_its_spawners()
    {
        LevelScene level = LevelScene.Build(levelDuration: 30f);
        GameObject shot = Loop.Prefab("Shot");
        // The prefab's damage is 0. The later check expects every fired shot to carry
        // getWeaponDamage, so the gun must set it on each shot.
        shot.AddComponent<BulletDamage>().damage = 0;
        GameObject weapon = Inactive("Weapon", "Weapon");
        weapon.transform.SetParent(level.player.transform, false);
        spawnShots gun = weapon.AddComponent<spawnShots>();
        gun.SpawnObject = shot;
        gun.startDelay = 0.1f;
        // With no randomness, each shot's damage equals the stats value exactly.
        gun.damageRandomness = 0f;

        GameObject spawnPoint = new GameObject("SpawnPoint");
        spawnPoint.transform.position = new Vector3(40f, 0f, 0f);
        GameObject world = Inactive("World");
        EnvironmentSlideMove slide = world.AddComponent<EnvironmentSlideMove>();
        slide.Objectparent = world.transform;
        RasteredSpawner raster = world.AddComponent<RasteredSpawner>();
        raster.lt = level.levelTimer;
        raster.flyingOnly = true;
        // Waves and the first spawn are both 0.5 s apart, so the single wave falls well inside the
        // 3 s run.
        raster.timeBetweenWaves = raster.timeToSpawnDelay = 0.5f;
        raster.spawnPoints = new[] { spawnPoint.transform };
        raster.spawnParent = world.transform;
        // The wave's one element uses spawn point 0. The prefab is not named here; the test
        // expects the Drone from the world set's EnemiesNormal.
        raster.waves = new[] { new RasteredSpawner.enemyWave {
            waveElements = new[] { new RasteredSpawner.enemySpawn { SpawnPointID = 0, timeAfterSpawn = 5f } } } };
        WorldLeveBasedPrefabs prefabs = world.AddComponent<WorldLeveBasedPrefabs>();
        prefabs.foregroundSlideMove = slide;
        // The world-set component is handed both the slide and the raster spawner that its prefabs
        // feed.
        prefabs.rasterEnemySpawner = raster;
        prefabs.directionalLight = new GameObject("Sun").AddComponent<Light>();
        prefabs.CloudsParent = new GameObject("CloudsParent");
        prefabs.WorldSets = new[] { new WorldLeveBasedPrefabs.worldSet {
            ForeGroundElements = new[] { Loop.Prefab("Hills"), Loop.Prefab("Town") },
            EnemiesNormal = new[] { Loop.Prefab("Drone") }, EnemiesBlocker = new GameObject[0], EnemiesShooter = new GameObject[0],
            CloudsParticlePrefab = Loop.Prefab("Clouds"), directionalLightColor = new Color(1f, 0f, 0f), fogColor = Color.white } };
        SideScrollSpawner side = world.AddComponent<SideScrollSpawner>();
        side.flyingOnly = true;
        side.startDelay = side.minRandomTime = side.maxRandomTime = 0.5f;
        // spawnMin and spawnMax are the same point, so birds appear at exactly that position.
        side.spawnMin = side.spawnMax = spawnPoint;
        side.spawnParent = world.transform;
        side.spawnElements = new[] { Loop.Prefab("Bird") };
        GameObject progress = Inactive("Progress");
        Scrollbar bar = progress.AddComponent<Scrollbar>();
        progress.AddComponent<ShowLevelProgress>();
        // The three objects are activated only after all their fields are set.
        weapon.SetActive(true);
        world.SetActive(true);
        progress.SetActive(true);

        Loop.Run(2f);   // waiting for the start: no shots, no enemies, the player held
        Assert.Equal(GameStateManager.gState.waitingForStart, level.gameState.gameState);
        Assert.True(level.movement.__clickDisabled);
        Assert.Empty(Object.FindObjectsOfType<BulletDamage>());
        // Before the start, the world's only children are the two foreground clones, in set order.
        Assert.Equal(new[] { "Hills(Clone)", "Town(Clone)" }, Children(world).Take(2));
        Assert.Equal(2, world.transform.childCount);
        // The world set's red light colour is applied before the start.
        Assert.Equal(new Color(1f, 0f, 0f), prefabs.directionalLight.color);
        Assert.Equal(1, prefabs.CloudsParent.transform.childCount);

        level.gameState.triggerStart();
        float startX = level.player.transform.position.x;
        Loop.Run(3f);

        Assert.Equal(GameStateManager.gState.flyingAround, level.gameState.gameState);
        Assert.False(level.movement.__clickDisabled);
        Assert.False(level.health.__gameDone);
        // After 3 s the player must have flown more than 10 units forward.
        Assert.True(level.player.transform.position.x > startX + 10f);
        BulletDamage[] shots = Object.FindObjectsOfType<BulletDamage>();
        Assert.True(shots.Length >= 4);   // 2 shots a second from the weapon's fire rate
        Assert.All(shots, s => Assert.Equal(level.stats.getWeaponDamage(), s.damage, 6));
        Assert.Contains("Drone(Clone)", Children(world));
        // The drone is placed exactly at the spawn point.
        Assert.Equal(spawnPoint.transform.position, world.transform.Cast<Transform>().First(t => t.name == "Drone(Clone)").position);
        Assert.Contains("Bird(Clone)", Children(world));
        Loop.Frame();   // the bar reads the level timer's share in Update
        Assert.Equal(level.levelTimer.__Percentage, bar.size);
        Assert.True(bar.size > 0f);
        Assert.Empty(Loop.Errors);
    }

    /// <summary>
    /// Returns the names of the direct children, in transform order.
    /// </summary>
    static string[] Children(GameObject go)
    {
        return go.transform.Cast<Transform>().Select(t => t.name).ToArray();
    }
}

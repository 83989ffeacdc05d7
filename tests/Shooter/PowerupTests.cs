/*
 * Tests pickups collected by the PowerupManager: coin doubler, bomb, companion and laser. Each
 * pickup also counts toward a collect-powerups mission, and nothing is collected after game over.
 * BuildLevel raises the powerup-duration base to 1, so every timed power-up gets one extra second.
 * It gives the managers object a kinematic body that meets pickup triggers, and wires a shared
 * timer bar that starts hidden. Pickup places a trigger at the manager's own position and lets one
 * fixed step collect it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class PowerupTests : EngineTest
{
    LevelScene level;
    PowerupManager pm;
    Scrollbar bar;
    Mission_CollectPowerups mission;

    // the power-up manager gets a collider to meet pickups, the shared timer bar, and the plane's
    // power-up upgrade of +1 s
    void BuildLevel()
    {
        EnergyCoreBank.getCores();
        level = LevelScene.Build(levelDuration: 60f);
        level.stats.powerupDuration.baseValue = 1;
        // recalculateAll follows each base-value change here, so the derived stats take up the new
        // base.
        level.stats.recalculateAll();
        level.managers.AddComponent<Rigidbody>().isKinematic = true;
        level.managers.AddComponent<BoxCollider>();
        pm = level.managers.GetComponent<PowerupManager>();
        var barObject = new GameObject("PowerupTimer");
        bar = barObject.AddComponent<Scrollbar>();
        barObject.SetActive(false);
        pm.powerupTime = bar;
        pm.powerupTimeObject = barObject;
        // The mission helper runs 0.3 s of loop before returning, so the mission is active before
        // any pickup.
        mission = ShooterParts.Mission<Mission_CollectPowerups>();
        level.gameState.triggerStart();
        Loop.Run(2.1f); // the start invulnerability (2 s, no upgrade) ends and hides the bar
        Assert.False(level.health.__isInvulnerable);
        Assert.False(barObject.activeSelf);
    }

    PowerupConfig Pickup(PowerupConfig.powerupTyp type)
    {
        GameObject go = ShooterParts.Pickup("PowerUp", pm.transform.position);
        var config = go.AddComponent<PowerupConfig>();
        config.Powerup = type;
        go.SetActive(true);
        Loop.Frames(2); // one fixed step meets them
        return config;
    }

    [Fact]
    public void R7_a_coin_doubler_pickup_doubles_coins_until_its_time_is_up()
    {
        BuildLevel();
        pm.CoinDoublerDuration = 2f;
        PowerupConfig config = Pickup(PowerupConfig.powerupTyp.CoinDoubler);

        Assert.True(pm.powerupTimeObject.activeSelf);
        // After collection the pickup's collider is off, and the mission counts one.
        Assert.False(config.GetComponent<Collider>().enabled);
        Assert.Equal(1f, mission._cState.__numberReached);
        // While doubling, 10 coins earn 20.
        levelCoinCounter.instance.addCoins(10, true);
        Assert.Equal(20, levelCoinCounter.instance.__coinsEarned);

        Loop.Run(1.5f); // 2 s + 1 s upgrade
        // Halfway through the 3 s total, the remaining share is just under 0.5 after the frames
        // already run.
        Assert.InRange(bar.size, 0.45f, 0.5f);
        // 1.5 + 1.6 = 3.1 s passes the 3 s end, so the bar hides and 10 coins add only 10, making
        // 30.
        Loop.Run(1.6f);
        Assert.False(pm.powerupTimeObject.activeSelf);
        levelCoinCounter.instance.addCoins(10, true);
        Assert.Equal(30, levelCoinCounter.instance.__coinsEarned);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R7_the_bomb_kills_enemies_in_its_radius_and_hits_the_boss_once()
    {
        BuildLevel();
        pm.bombRadius = 50f;
        EnemyHealth near = ShooterParts.Enemy(new Vector3(30, 0, 0));
        EnemyHealth far = ShooterParts.Enemy(new Vector3(80, 0, 0));
        // A "Boss"-tagged enemy with 100 base health.
        EnemyHealth boss = ShooterParts.Enemy(new Vector3(0, 10, 0), 100, "Boss");
        Loop.Frame();

        Pickup(PowerupConfig.powerupTyp.Bomb);
        Loop.Run(1.2f);
        Assert.True(near.__health <= 0);
        Assert.True(far.__health > 0);
        // The boss is not killed but keeps 0.75 of its health, so the bomb hits it once.
        Assert.Equal(0.75, boss.__healthPercentage, 6);
        Assert.True(pm.powerupTimeObject.activeSelf);
        Loop.Run(1f);
        Assert.False(pm.powerupTimeObject.activeSelf);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R7_the_companion_comes_and_goes_and_nothing_is_collected_after_game_over()
    {
        BuildLevel();
        GameObject drone = Inactive("Companion");
        var companion = drone.AddComponent<CompanionMovement>();
        companion.player = level.player;
        companion.companionSub = new GameObject("Drone");
        companion.companionSub.SetActive(false);
        companion.companionSub.transform.SetParent(drone.transform);
        companion.AnimatedTransform = companion.companionSub.transform;
        drone.SetActive(true);
        // The manager's drone events reach the companion only through these listeners.
        pm._OnDroneIn.AddListener(() => companion.companionEnable(true));
        pm._OnDroneOut.AddListener(() => companion.companionEnable(false));
        // 1 s plus the 1 s upgrade gives 2 s, so the drone is still out at 1.9 s and gone after
        // 2.1 s.
        pm.companionDuration = 1f;

        Pickup(PowerupConfig.powerupTyp.CompanionRocketShooter);
        Loop.Frame();
        Assert.True(companion.companionSub.activeSelf);
        Loop.Run(1.9f);
        Assert.True(companion.companionSub.activeSelf);
        Loop.Run(0.2f);
        Assert.False(companion.companionSub.activeSelf);

        // Death and then game over must be triggered in that order to reach gameOver.
        level.gameState.triggerDeath();
        level.gameState.triggerGameover();
        Assert.Equal(GameStateManager.gState.gameOver, level.gameState.gameState);
        PowerupConfig late = Pickup(PowerupConfig.powerupTyp.Booster);
        // After game over the Booster is ignored: its collider stays on, booster time stays 0 and
        // the mission count stays 1.
        Assert.True(late.GetComponent<Collider>().enabled);
        Assert.Equal(0f, pm.__boosterTime);
        Assert.Equal(1f, mission._cState.__numberReached);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R7_a_second_laser_pickup_refreshes_the_running_laser_to_its_full_time()
    {
        BuildLevel();
        // The laser sits far from the enemies, so only its on or off state is checked.
        laserWeapon laser = ShooterKit.Laser(new Vector3(0, 100, 0));
        pm.laserDuration = 2f;
        Pickup(PowerupConfig.powerupTyp.Laser);
        Loop.Run(1.5f);
        Assert.True(laser.__weaponEnabled);
        Pickup(PowerupConfig.powerupTyp.Laser);     // 2 s + 1 s upgrade again, from now
        // 4 s after the first pickup, past its 3 s end, the laser is still on because the second
        // pickup restarted the time.
        Loop.Run(2.5f);
        Assert.True(laser.__weaponEnabled);
        Assert.True(pm.powerupTimeObject.activeSelf);
        // 2.5 + 0.6 = 3.1 s after the refresh passes the new 3 s end, so the laser, its flag and
        // the bar all go off.
        Loop.Run(0.6f);
        Assert.False(laser.__weaponEnabled);
        Assert.False(pm.__laserActive);
        Assert.False(pm.powerupTimeObject.activeSelf);
        // Both laser pickups count toward the mission.
        Assert.Equal(2f, mission._cState.__numberReached);
        Assert.Empty(Loop.Errors);
    }
}

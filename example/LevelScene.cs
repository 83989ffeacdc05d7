/*
 * Builds one shooter level scene in code for the host. The scene has a Managers object that
 * carries the game's manager components, a Player object with movement and health, and the panels
 * the game state manager is given. Build fills in every inspector field the scripts need while
 * their objects are still inactive. The returned LevelScene keeps references to the objects and
 * components the host drives and checks, such as gameState and levelTimer. Panel makes each of the
 * three panels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using UnityStandIn;

/// <summary>
/// The host's part for a level of the shooter: the objects a level scene holds, with the inspector fields
/// they need, built inactive and then activated, as the engine loads a scene.
/// </summary>
public class LevelScene
{
    /// <summary>
    /// Build sets every one of these fields before it returns, so none of them is null for the
    /// host.
    /// </summary>
    public GameObject managers, player, levelCompletedCanvas, gameOverPanel, continuePanel, progressBar;
    public GameStateManager gameState;
    public LevelTimer levelTimer;
    public PlayerMovement movement;
    public PlayerHealth health;
    public planeStats stats;
    public PauseScript pause;

    /// <summary>Builds the level; levelDuration and delayToBoss are the level timer's seconds.</summary>
    public static LevelScene Build(float levelDuration = 5f, float delayToBoss = 1f)
    {
        var s = new LevelScene();
        // The pilot is the only character. characterList gets it both as actualElement and as the
        // one entry of players, and its CharacterConfig names it.
        GameObject pilot = Loop.Prefab("Pilot");
        pilot.AddComponent<CharacterConfig>().characterName = "Pilot";

        s.managers = new GameObject("Managers");
        // Managers is switched off before any component is added. The components' Awake and
        // OnEnable therefore wait until every field below is filled in, at the SetActive(true)
        // near the end.
        s.managers.SetActive(false);
        s.managers.AddComponent<GameLevelManager>();
        s.managers.AddComponent<CoinBank>();
        s.managers.AddComponent<EnergyCoreBank>();
        s.managers.AddComponent<GameTypeManager>().GameTypePreset = GameTypeManager.gameType.normal;
        s.managers.AddComponent<GarbageTag>();
        s.pause = s.managers.AddComponent<PauseScript>();
        s.managers.AddComponent<levelCoinCounter>();
        s.managers.AddComponent<PowerupManager>().powerUpImage = new GameObject("PowerUpImage").AddComponent<Image>();
        characterList characters = s.managers.AddComponent<characterList>();
        characters.actualElement = pilot;
        characters.players = new[] { pilot };
        s.stats = s.managers.AddComponent<planeStats>();
        s.stats.cl = characters;
        // Names and parameters pair up by position, so both arrays must keep the same length and
        // order. The loop runs over names.Length, which is eight here.
        string[] names = { "health", "damage", "fireRate", "crit", "critDamage", "mass", "powerupTime", "money" };
        planeStats.planeParameters[] parameters = { s.stats.planeHealth, s.stats.weaponDamage, s.stats.weaponFireRate,
            s.stats.critChance, s.stats.critDamageMultiplier, s.stats.planeMass, s.stats.powerupDuration, s.stats.moneyMultiplier };
        for (int i = 0; i < names.Length; i++) parameters[i].name = names[i];
        // Only health, damage and fire rate get base values here. The other five parameters keep
        // whatever planeStats gives them.
        s.stats.planeHealth.baseValue = 10;
        s.stats.weaponDamage.baseValue = 1;
        s.stats.weaponFireRate.baseValue = 2;

        s.levelCompletedCanvas = Panel("LevelCompletedCanvas");
        s.gameOverPanel = Panel("GameOverPanel");
        s.continuePanel = Panel("ContinuePanel");
        // Unlike the three panels, the progress bar has no Text and stays active.
        s.progressBar = new GameObject("LevelProgressBar");
        // GameStateManager is added after the panels exist, so its four fields point at them
        // before managers is activated.
        s.gameState = s.managers.AddComponent<GameStateManager>();
        s.gameState.levelCompletedCanvas = s.levelCompletedCanvas;
        s.gameState.gameOverPanel = s.gameOverPanel;
        s.gameState.continuePanel = s.continuePanel;
        s.gameState.levelProgressBar = s.progressBar;
        s.levelTimer = s.managers.AddComponent<LevelTimer>();
        s.levelTimer.levelDuration = levelDuration;
        s.levelTimer.delayToBoss = delayToBoss;
        s.levelTimer.levelTimeSegments = new[] {
            new LevelTimer.LevelSegment { time = 1f, playerSpeed = 5f, LerpDuration = 0.5f },
            new LevelTimer.LevelSegment { time = 2f, playerSpeed = 10f, LerpDuration = 0.5f } };

        // the car runner's collision script, whose invulnerability flags PlayerHealth reads; idle here
        var crashFlags = new GameObject("CrashFlags");
        crashFlags.SetActive(false);
        s.player = new GameObject("Player");
        // Player is made inactive for the same reason as managers, before its components are
        // added.
        s.player.SetActive(false);
        s.player.tag = "Player";
        s.movement = s.player.AddComponent<PlayerMovement>();
        s.health = s.player.AddComponent<PlayerHealth>();
        s.health.oca = crashFlags.AddComponent<OnCollisionActivate>();

        // Managers go live first, then the player. The manager components have run Awake and
        // OnEnable before PlayerMovement and PlayerHealth do.
        s.managers.SetActive(true);
        s.player.SetActive(true);
        return s;
    }

    static GameObject Panel(string name)
    {
        // Each panel carries a Text and is returned inactive, so it stays hidden until something
        // activates it.
        var go = new GameObject(name);
        go.AddComponent<Text>();
        go.SetActive(false);
        return go;
    }
}

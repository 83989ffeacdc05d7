/*
 * Assembles the car runner scene in code. Its four main roots (scripts, camera rig, player and UI)
 * are created inactive, every component and reference is wired, and only then are the roots
 * activated in that order. As a result, each component's start-up code already finds its
 * references. The public fields give tests direct handles on the parts they drive or read. Traffic
 * builds a frozen, tagged obstacle car that tests place on the road.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;
using UnityStandIn;

/// <summary>
/// The host's part for the car runner's game scene: the player car with its driving, power-up and crash
/// scripts, the lanes, the follow camera rig, the "scripts" object with the screen shake, the start button,
/// the distance score with its combo display and the pause button, built inactive and then activated.
/// </summary>
public class CarScene
{
    /// <summary>
    /// The car drives along +z, so the two lanes lie 6 apart across x.
    /// </summary>
    public const float LeftLane = -3f, RightLane = 3f;

    public GameObject player, body, camRig, scripts, ui, startFx, engineFx, bombPickup;
    public CarController car;
    public carGameController drive;
    public SteerPosition lanes;
    public TransformSideMove side;
    public PowerUpBoost boost;
    public PowerUpTimeSlow timeSlow;
    public OnCollisionActivate crash;
    public holdInAirLane air;
    public PowerUpBomb bomb;
    public AutoCamRoadRush cam;
    public screenShake shake;
    public UIPressBottonToStart start;
    public SoundOnDriveEnabled sound;
    public AudioSource engine;
    public TransformXtoText score;
    public Text scoreText, comboText, pauseCount;
    public Animator comboAnimator, crashAnimator;
    public Canvas pauseCanvas;
    public ParticleSystem timeSlowOverFx;

    public static CarScene Build()
    {
        var s = new CarScene();

        // The scripts root carries the screen shake and a GarbageTag. ShakeTarget is the child the
        // shake moves; the event fact compares its local position with originalPosition.
        s.scripts = EngineTest.Inactive("Scripts", "scripts");
        s.scripts.AddComponent<GarbageTag>();
        var shakeTarget = new GameObject("ShakeTarget");
        shakeTarget.transform.SetParent(s.scripts.transform);
        s.shake = s.scripts.AddComponent<screenShake>();
        s.shake.shakeTarget = shakeTarget;

        // The camera rig starts behind and above the car at (0, 5, -7.5).
        s.camRig = EngineTest.Inactive("GameCam", "GameCam");
        s.camRig.transform.position = new Vector3(0f, 5f, -7.5f);
        s.cam = s.camRig.AddComponent<AutoCamRoadRush>();

        // The player car has a rigidbody and a 2 x 1 x 4 box, the same size Traffic gives
        // obstacles.
        s.player = EngineTest.Inactive("Player", "Player");
        s.player.AddComponent<Rigidbody>();
        s.player.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);
        s.car = s.player.AddComponent<CarController>();
        s.drive = s.player.AddComponent<carGameController>();
        // The car drives along +z toward targetSpeed 30. Lane changes go from the OnChangeSpur
        // event to SteerPosition.changeLane, which moves between x -3 and 3.
        s.drive.driveDirection = new Vector3(0f, 0f, 1f);
        s.drive.Spur = new Vector3(0f, 0f, 10f);
        s.drive.targetSpeed = 30f;
        s.lanes = s.player.AddComponent<SteerPosition>();
        s.lanes.leftLaneX = LeftLane;
        s.lanes.rightLaneX = RightLane;
        s.drive.steering = s.lanes;
        s.drive.OnChangeSpur.AddListener(s.lanes.changeLane);

        s.body = new GameObject("Body");
        s.body.transform.SetParent(s.player.transform);
        s.side = s.body.AddComponent<TransformSideMove>();
        // A straight curve from (-1, -1) to (1, 1), scaled by 0.5, shifts the body sideways with
        // steering: steerNormated -1 gives local x -0.5, and 1 gives 0.5.
        s.side.sidemove = new AnimationCurve(new Keyframe(-1f, -1f), new Keyframe(1f, 1f));
        s.side.curveScale = 0.5f;
        s.drive.tsm = s.side;

        s.boost = s.player.AddComponent<PowerUpBoost>();
        s.boost._screenShake = s.shake;
        s.crash = s.player.AddComponent<OnCollisionActivate>();
        s.crashAnimator = s.player.AddComponent<Animator>();
        s.crash.crashAnim = s.crashAnimator;
        s.crash.crashAnimTrigger = new[] { "crashA", "crashB" };
        // holdInAirLane is given both the drive script and the car controller, and a -10° pitch
        // while airborne.
        s.air = s.player.AddComponent<holdInAirLane>();
        s.air.cGC = s.drive;
        s.air.cC = s.car;
        s.air.inAirRotation = new Vector3(-10f, 0f, 0f);
        s.air.maxHeight = 4f;
        s.bomb = s.player.AddComponent<PowerUpBomb>();
        s.bomb._screenShake = s.shake;
        // The bomb prefab is tagged Bomb and has a trigger, matching the bomb fact's pickup;
        // ActionBomb is given it as bombPrefab.
        s.bombPickup = Loop.Prefab("BombPickup");
        s.bombPickup.tag = "Bomb";
        s.bombPickup.AddComponent<BoxCollider>().isTrigger = true;
        s.player.AddComponent<ActionBomb>().bombPrefab = s.bombPickup;

        s.timeSlow = s.player.AddComponent<PowerUpTimeSlow>();
        // Slow motion lasts 2 s. The two sprites are named so tests can read the pause button's
        // state from sprite.name.
        s.timeSlow.DurationOfTimeSlow = 2f;
        s.timeSlow.timeSlowOverFx = new GameObject("TimeSlowOverFx").AddComponent<ParticleSystem>();
        s.timeSlowOverFx = s.timeSlow.timeSlowOverFx;
        s.timeSlow.PauseSprite = new Sprite { name = "pause" };
        s.timeSlow.PlaySprite = new Sprite { name = "play" };

        var engineObj = new GameObject("Engine");
        engineObj.transform.SetParent(s.player.transform);
        s.engine = engineObj.AddComponent<AudioSource>();
        // A one-second looping clip gives the engine source something to play. engineFx, handed to
        // SoundOnDriveEnabled, is expected active once the run starts.
        s.engine.clip = new AudioClip("engine", 1f);
        s.engine.loop = true;
        s.sound = engineObj.AddComponent<SoundOnDriveEnabled>();
        s.engineFx = new GameObject("DrivingFx");

        s.ui = EngineTest.Inactive("UI");
        s.ui.AddComponent<Canvas>();
        // The start effect begins inactive; the start button only pulses it, so it is off again
        // soon after startGame.
        s.startFx = new GameObject("StartFx");
        s.startFx.SetActive(false);
        s.start = s.ui.AddComponent<UIPressBottonToStart>();
        s.start.acrr = s.cam;
        s.start.startFxGameobject = s.startFx;
        s.sound.drivingFx = s.engineFx;

        // The pause canvas starts disabled and is shown while paused; PauseCount shows the resume
        // countdown.
        s.pauseCanvas = new GameObject("PauseText").AddComponent<Canvas>();
        s.pauseCanvas.enabled = false;
        s.timeSlow.PauseTextCanvas = s.pauseCanvas;
        s.timeSlow.PauseButtonImage = new GameObject("PauseButton").AddComponent<Image>();
        s.pauseCount = new GameObject("PauseCount").AddComponent<Text>();
        s.timeSlow.PauseTimeLeft = s.pauseCount;

        // The ComboText prefab has its own Text and Animator, so each spawned clone shows its
        // factor and fires its own trigger. CrateCombatText is what TransformXtoText is given as
        // cct.
        GameObject combatText = Loop.Prefab("ComboText");
        combatText.AddComponent<Text>();
        combatText.AddComponent<Animator>();
        var cct = s.ui.AddComponent<CrateCombatText>();
        cct.combatTextPrefab = combatText;
        s.score = s.ui.AddComponent<TransformXtoText>();
        // The score reads the player's transform for the distance; the text and animator fields
        // are the handles tests check.
        s.score.playerPosition = s.player.transform;
        s.score.cct = cct;
        s.scoreText = new GameObject("Score").AddComponent<Text>();
        s.score.textDisplay = s.scoreText;
        s.comboText = new GameObject("Combo").AddComponent<Text>();
        s.score.comboTextDisplay = s.comboText;
        s.comboAnimator = new GameObject("ComboTime").AddComponent<Animator>();
        s.score.comboTimeAnimator = s.comboAnimator;

        // The roots are activated last, in this order, after every reference is set.
        s.scripts.SetActive(true);
        s.camRig.SetActive(true);
        s.player.SetActive(true);
        s.ui.SetActive(true);
        return s;
    }

    /// <summary>Traffic: a car on the road at `position`, driven by moveScriptXYZ, with the given tag.</summary>
    public static GameObject Traffic(Vector3 position, string tag = "Obstacle", float speed = 0f)
    {
        // The car is tagged Obstacle unless told otherwise, and all rigidbody motion is frozen
        // until something releases it. moveScriptXYZ moves it along +z at `speed`, so 0 keeps it
        // still.
        GameObject go = EngineTest.Inactive("Traffic", tag);
        go.transform.position = position;
        var rb = go.AddComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeAll;
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);
        var move = go.AddComponent<moveScriptXYZ>();
        move.speed = new Vector3(0f, 0f, speed);
        move.direction = new Vector3(0f, 0f, 1f);
        // isExecuted is what the crash fact checks after a hit.
        go.AddComponent<isExecuted>();
        go.SetActive(true);
        return go;
    }
}

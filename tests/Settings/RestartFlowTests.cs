/*
 * Tests the restart flow of the car game. CarScene builds a player car, a camera rig, a
 * press-to-start prompt, a body manager and the exit, back and restart components, and the test
 * loads it as the "Game" scene. setRestart reloads the scene, and the fresh restartScript then
 * starts the race without player input. It enables back navigation instead of exit, releases the
 * car, applies the body's speed and switches the canvases. restartScript.Restart is static, so the
 * test clears it first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;
using UnityStandIn;
using Xunit;

// restartScript needs the car runner's classes (carBodyManager, UIPressBottonToStart, CarConfig).
public class RestartFlowTests : EngineTest
{
    class CarScene
    {
        public ExitScript exit;
        public BackRestartScript back;
        public restartScript restart;
        public Rigidbody body;
        public carGameController driver;
        public CarController car;
        public Animator intro;
        public Canvas hud, title;

        public CarScene()
        {
            GameObject player = Inactive("Player", "Player");
            body = player.AddComponent<Rigidbody>();
            car = player.AddComponent<CarController>();
            driver = player.AddComponent<carGameController>();
            driver.enabled = false;                // not driving here: only started
            player.SetActive(true);

            var rig = Inactive("CameraRig").AddComponent<AutoCamRoadRush>();
            var press = Inactive("PressToStart").AddComponent<UIPressBottonToStart>();
            press.acrr = rig;

            GameObject body0 = Loop.Prefab("Body0");
            var config = body0.AddComponent<CarConfig>();
            config.maxSpeed = 120f;
            config.maxBoostSpeed = 180f;
            var cbm = Inactive("Bodies").AddComponent<carBodyManager>();
            // A single pool holds one body, whose CarConfig sets a top speed of 120; the started
            // game applies it to both the car and the driver's target speed.
            cbm.skyCarPool = new[] { new carBodyManager.CarPools { poolName = "", key = "", pool = new[] { new carBodyManager.CarGameObject { car = body0 } } } };
            cbm.carControllerScript = car;
            cbm.carGameControllerScript = driver;

            hud = new GameObject("Hud").AddComponent<Canvas>();
            hud.enabled = false;
            title = new GameObject("Title").AddComponent<Canvas>();
            intro = new GameObject("Intro").AddComponent<Animator>();

            GameObject flow = Inactive("Flow");
            exit = flow.AddComponent<ExitScript>();
            back = flow.AddComponent<BackRestartScript>();
            // Back navigation starts disabled; only a restarted game turns it on.
            back.enabled = false;
            restart = flow.AddComponent<restartScript>();
            restart.uiPressButtonToStart = press;
            restart.cbm = cbm;
            restart.StartAnimator = new[] { intro };
            // Applied when the game starts: the HUD is enabled and the title hidden.
            restart.canvasConfiguration = new[]
            {
                new restartScript.CanvasActivation { canvas = hud, enabled = true },
                new restartScript.CanvasActivation { canvas = title, enabled = false },
            };
            // Activating restart's object also activates the exit and back components, which share
            // it.
            foreach (MonoBehaviour b in new MonoBehaviour[] { rig, press, cbm, restart }) b.gameObject.SetActive(true);
        }
    }

    [Fact]
    public void N3_setRestart_reloads_the_scene_and_the_new_instance_starts_the_game_with_back_navigation()
    {
        restartScript.Restart = false;
        CarScene scene = null;
        SceneManager.RegisterScene("Game", () => scene = new CarScene());
        SceneManager.RegisterScene("MainMenu", () => { });
        SceneManager.LoadScene("Game");
        // The builder reassigns scene on each load, so this keeps the first instance for
        // comparison.
        CarScene first = scene;
        Loop.Run(2f);
        Assert.True(first.exit.enabled);               // an ordinary start waits for the player
        Assert.True(first.body.isKinematic);

        Time.timeScale = 0f;                           // restarting from the pause menu
        first.restart.setRestart();
        Loop.Run(1.1f);
        Assert.NotSame(first, scene);                  // reloaded
        // The new instance has consumed the flag and, like an ordinary start, still shows exit for
        // now.
        Assert.False(restartScript.Restart);
        Assert.True(scene.exit.enabled);
        // After a further 1.1 s the restarted game has begun without any player input.
        Loop.Run(1.1f);
        Assert.False(scene.exit.enabled);
        Assert.True(scene.back.enabled);
        Assert.False(scene.body.isKinematic);          // game started
        Assert.True(scene.driver.driveEnable);
        Assert.Contains("startgame", scene.intro.firedTriggers);
        Assert.True(scene.hud.enabled);
        Assert.False(scene.title.enabled);
        Assert.Equal(120f, scene.car.m_Topspeed);
        Assert.Equal(120f, scene.driver.targetSpeed);

        Input.SetKey(KeyCode.Escape, true);            // back goes to the menu instead of quitting
        Loop.Frames(2);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(Application.quitRequested);
        Assert.Empty(Loop.Errors);
    }
}

/*
 * Plays the car runner scene through xUnit facts. Each fact builds a fresh CarScene and advances
 * the engine loop, in whole frames with Loop.Frames or in spans of seconds with Loop.Run. Between
 * steps it reads positions, speeds, time scale, texts and fired animator triggers. Several facts
 * start the run through the start button's startGame, mostly via Driving. Pickups, traffic and
 * event objects are placed ahead of the car so that its own motion reaches them, and input is set
 * through key and mouse calls. Most facts end by checking that Loop.Errors is empty, so an error
 * recorded during the run fails them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

// The car runner's jobs C1–C4 on the game scene (CarScene), played from their starts.
public class CarRunnerTests : EngineTest
{
    /// <summary>
    /// Lane x positions from the scene, -3 and 3, the same values SteerPosition is given in
    /// CarScene.Build.
    /// </summary>
    const float L = CarScene.LeftLane, R = CarScene.RightLane;

    /// <summary>
    /// Sideways (x) and forward (z) position of the player car: the lane is told apart by x and the
    /// distance driven by z.
    /// </summary>
    static float X(CarScene s) { return s.player.transform.position.x; }
    static float Z(CarScene s) { return s.player.transform.position.z; }

    /// <summary>A pickup of the given tag (a trigger) on the road at `position`.</summary>
    static GameObject Pickup(string tag, Vector3 position)
    {
        // The pickup is built inactive with its tag, gets its trigger collider, and is activated
        // only at the end, so it enters the scene complete.
        GameObject go = Inactive(tag + "Pickup", tag);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Builds the scene and lets two frames pass before startGame, so the components have run their
    /// first frames. It then drives for `seconds` (2.5 by default), so the car is already moving in
    /// the left lane when the fact begins.
    /// </summary>
    static CarScene Driving(float seconds = 2.5f)
    {
        CarScene s = CarScene.Build();
        Loop.Frames(2);
        s.start.startGame();
        Loop.Run(seconds);
        return s;
    }

    [Fact]
    public void C1_startGame_drives_along_the_lanes_and_scores_distance_with_combo()
    {
        CarScene s = CarScene.Build();
        Loop.Run(0.5f);
        // Before startGame the car is held kinematic at z 0, and the camera sits at its start
        // offset of -10.
        Assert.True(s.player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0f, Z(s));
        Assert.Equal(-10f, s.cam.m_distanceOffset);

        s.start.startGame();
        Loop.Run(3f);
        Assert.InRange(s.car.CurrentSpeed, 28f, 32f);        // toward targetSpeed 30
        // The run starts in the left lane: x must be within half a unit of -3.
        Assert.InRange(X(s), L - 0.5f, L + 0.5f);
        Assert.Equal(-0.5f, s.body.transform.localPosition.x, 3);   // TransformSideMove at steerNormated -1
        Assert.False(s.startFx.activeSelf);                  // the start effect was a pulse
        Assert.True(s.engineFx.activeSelf);
        Assert.True(s.engine.pitch > 0.5f);                  // the motor sound winds up

        s.drive.changeLane();                                // a tap: OnChangeSpur → SteerPosition
        Loop.Run(3f);
        Assert.InRange(X(s), R - 0.6f, R + 0.6f);
        Assert.Equal(0.5f, s.body.transform.localPosition.x, 3);
        Assert.Equal(1f, s.lanes.steerNormated);
        Assert.Equal(0f, s.cam.m_distanceOffset);            // the camera came in behind the car
        Assert.Equal(Z(s), s.camRig.transform.position.z, 3);
        // The score is the distance times 0.1, truncated, and the range also accepts one less.
        // Example: at z 95 the product is 9.5, so the text may read 8 or 9.
        Assert.InRange(int.Parse(s.scoreText.text), (int)(Z(s) * 0.1f) - 1, (int)(Z(s) * 0.1f));

        Input.SetKey(KeyCode.LeftArrow, true);               // the steering axis changes lane too, once
        Loop.Run(3f);
        Input.SetKey(KeyCode.LeftArrow, false);
        Assert.InRange(X(s), L - 0.6f, L + 0.6f);
        Assert.Equal(-1f, s.lanes.steerNormated);

        // z0 and points0 mark the start of the combo window, so only the distance and points
        // gained during it are compared.
        float z0 = Z(s);
        int points0 = s.score.i_x;
        s.score.activateMultiplier();
        Loop.Run(2f);
        // Single fails unless activateMultiplier spawned exactly one ComboText clone.
        Text combo = Object.FindObjectsOfType<Text>().Single(t => t.name == "ComboText(Clone)");
        Assert.Equal("*3", combo.text);
        Assert.Equal(new[] { "dmg" }, combo.GetComponent<Animator>().firedTriggers);
        Assert.Equal("3", s.comboText.text);
        Assert.Equal(new[] { "show" }, s.comboAnimator.firedTriggers);
        // Plain distance scoring gives 0.1 points per unit, and the combo should give about three
        // times that. Example: 60 units make 6 plain points, so the gain must lie between 15.6 and
        // 19.2.
        float distancePoints = (Z(s) - z0) * 0.1f;
        Assert.InRange(s.score.i_x - points0, 2.6f * distancePoints, 3.2f * distancePoints);   // three times the points

        Loop.Run(1.5f);                                      // the combo ran out
        Assert.Equal("1", s.comboText.text);
        Assert.Equal(new[] { "show", "hide" }, s.comboAnimator.firedTriggers);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void C1_the_combo_factor_grows_with_each_running_combo()
    {
        CarScene s = Driving(1f);
        s.score.activateMultiplier();
        Loop.Run(0.5f);
        // A second activateMultiplier while the first combo still runs raises the shown factor
        // from 3 to 5 and spawns its own ComboText clone. The combo panel's show trigger still
        // fires only once.
        s.score.activateMultiplier();
        Loop.Frames(2);
        Assert.Equal("5", s.comboText.text);
        var texts = Object.FindObjectsOfType<Text>().Where(t => t.name == "ComboText(Clone)").Select(t => t.text);
        // The texts are ordered so the check does not depend on the order in which
        // FindObjectsOfType returns the clones.
        Assert.Equal(new[] { "*3", "*5" }, texts.OrderBy(t => t));
        Assert.Equal(new[] { "show" }, s.comboAnimator.firedTriggers);   // shown once while combos overlap
    }

    [Fact]
    public void C2_boost_jump_slow_motion_and_pause()
    {
        CarScene s = CarScene.Build();
        // These speeds are set before the scene's first frames: top speed 60, boost speed 90 for 3
        // s, and 1 s of boost while in the air.
        s.car.m_Topspeed = 60f;
        s.boost.ActiveBoostSpeed = 90f;
        s.boost.boostTime = 3f;
        s.air.boostTimeInAir = 1f;
        Loop.Frames(2);
        s.start.startGame();
        Loop.Run(5f);                                        // the start's camera move is over

        // Boost: a "Boost" pickup raises the speeds for its time, then the originals come back
        GameObject boostPickup = Pickup("Boost", new Vector3(L, 0f, Z(s) + 10f));
        // A pickup 10 ahead is reached well within 1.5 s at about 30 units a second. It is
        // destroyed when taken, which the engine's overloaded == null reports.
        Loop.Run(1.5f);
        Assert.True(boostPickup == null);
        Assert.True(s.boost.__boostActive);
        Assert.True(s.crash.boosting);
        Assert.True(s.car.m_Topspeed > 75f);
        Assert.True(s.drive.targetSpeed > 75f);
        Assert.True(s.car.CurrentSpeed > 45f);
        Assert.True(s.cam.m_distanceOffset < -5f);
        // This is 1.5 + 2.5 = 4 s after the pickup, past boostTime 3, so top speed is back at 60
        // and targetSpeed at 30.
        Loop.Run(2.5f);
        Assert.False(s.boost.__boostActive);
        Assert.Equal(60f, s.car.m_Topspeed);
        Assert.Equal(30f, s.drive.targetSpeed);
        Assert.Equal(0f, s.cam.m_distanceOffset);

        // Jump: the car leaves the ground (a ramp), holds its lane in the air and lands
        Loop.Run(1f);
        var rb = s.player.GetComponent<Rigidbody>();
        float laneX = X(s);
        // Lifting the car to y 5 in its current lane puts it in the air as a ramp would. laneX is
        // kept to check that it lands in the same lane.
        s.player.transform.position = new Vector3(laneX, 5f, Z(s));
        Loop.Frames(3);
        Assert.False(s.air.grounded);
        Assert.False(s.car.grounded);
        // While airborne only x is frozen, which holds the lane; after landing the constraints are
        // cleared to None.
        Assert.Equal(RigidbodyConstraints.FreezePositionX, rb.constraints);
        Assert.True(s.boost.__boostActive);                  // the jump boost
        Loop.Run(1.5f);
        Assert.True(s.air.grounded);
        Assert.True(s.car.grounded);
        Assert.Equal(RigidbodyConstraints.None, rb.constraints);
        Assert.InRange(s.player.transform.position.y, -0.5f, 0.3f);
        Assert.Equal(laneX, X(s), 1);
        Loop.Run(1f);
        Assert.InRange(s.player.transform.position.y, -0.5f, 0.3f);   // it stays down

        // Slow motion: an "Explosion" pickup slows time for DurationOfTimeSlow real seconds, then it recovers
        Pickup("Explosion", new Vector3(laneX, 0f, Z(s) + 10f));
        Loop.Run(1f);
        // The Explosion pickup halves the time scale. At 2.5 real s, past DurationOfTimeSlow 2,
        // the end effect plays, and by 4.5 s time runs at 1 again.
        Assert.Equal(0.5f, Time.timeScale);
        Loop.Run(1.5f);
        Assert.True(s.timeSlowOverFx.isPlaying);
        Loop.Run(2f);
        Assert.Equal(1f, Time.timeScale);

        // Pause: time stops; the second press resumes after a countdown of real seconds
        s.timeSlow.doPauseToggle();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(s.pauseCanvas.enabled);
        Assert.Equal("play", s.timeSlow.PauseButtonImage.sprite.name);
        float zPaused = Z(s);
        Loop.Run(1f);
        // At time scale 0, one real second moves the car not at all.
        Assert.Equal(zPaused, Z(s));
        s.timeSlow.doPauseToggle();
        Loop.Run(1.2f);
        // 1.2 real seconds into the resume countdown it shows 2 and time is still stopped; by 3.2
        // s the game runs again.
        Assert.Equal("2", s.pauseCount.text);
        Assert.Equal(0f, Time.timeScale);
        Loop.Run(2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(s.pauseCanvas.enabled);
        Assert.Equal("pause", s.timeSlow.PauseButtonImage.sprite.name);
        Loop.Run(1f);
        Assert.True(Z(s) > zPaused + 10f);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void C2_a_pause_inside_slow_motion_holds_its_countdown_and_returns_to_it()
    {
        CarScene s = Driving();
        // The pickup is placed on the car itself, so it is taken within the next frames.
        Pickup("Explosion", s.player.transform.position);
        Loop.Run(0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        s.timeSlow.doPauseToggle();
        Loop.Run(5f);                                        // longer than the slow motion itself
        Assert.Equal(0f, Time.timeScale);
        // instantUnpause skips the countdown. One frame later the time scale is 0.5 again, so the
        // 5 paused seconds did not use up the slow motion, which then ends within 4 s.
        s.timeSlow.instantUnpause();
        Loop.Frames(1);
        Assert.Equal(0.5f, Time.timeScale);                  // back in slow motion, not at full speed
        Loop.Run(4f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void C3_hitting_an_obstacle_flings_it_and_doGameOver_stops_the_car()
    {
        CarScene s = Driving();
        // Assigning a prefab as explosionPrefab lets the hit be counted by its clone's name.
        GameObject explosion = Loop.Prefab("Explosion");
        s.crash.explosionPrefab = explosion.transform;
        // The frozen traffic car 12 ahead in the car's lane is reached within 0.6 s: about 18
        // units at 30 a second.
        GameObject obstacle = CarScene.Traffic(new Vector3(L, 0f, Z(s) + 12f));
        Loop.Run(0.6f);
        // The hit turns off the obstacle's movement, clears its frozen constraints, throws it
        // above y 1 and sets isExecuted.
        Assert.False(obstacle.GetComponent<moveScriptXYZ>().enabled);
        Assert.Equal(RigidbodyConstraints.None, obstacle.GetComponent<Rigidbody>().constraints);
        Assert.True(obstacle.transform.position.y > 1f);
        Assert.True(obstacle.GetComponent<isExecuted>().executed);
        Assert.Equal(1, Named("Explosion(Clone)"));

        s.crash.doGameOver();
        Loop.Run(0.3f);
        // 0.3 s after doGameOver the drive is off and the speed is 0; z then stays fixed over the
        // next second.
        Assert.False(s.drive.driveEnable);
        Assert.Equal(0f, s.car.CurrentSpeed);
        float z = Z(s);
        Loop.Run(1f);
        Assert.Equal(z, Z(s));
        Assert.True(s.player.GetComponent<Rigidbody>().isKinematic);   // held for the crash cinematic
        Assert.Single(s.crashAnimator.firedTriggers);
        // Exactly one trigger fired, and it may be either of the two names in crashAnimTrigger.
        Assert.Contains(s.crashAnimator.firedTriggers[0], new[] { "crashA", "crashB" });
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void C3_doGameOver_without_animation_stops_the_car_but_skips_the_crash_animation()
    {
        CarScene s = Driving();
        // Passing false still stops the car and holds it kinematic, but no crash trigger fires.
        s.crash.doGameOver(false);
        Loop.Run(1.5f);
        Assert.Equal(0f, s.car.CurrentSpeed);
        Assert.True(s.player.GetComponent<Rigidbody>().isKinematic);
        Assert.Empty(s.crashAnimator.firedTriggers);
    }

    [Fact]
    public void C3_a_bomb_pickup_flings_traffic_within_its_growing_radius_and_dismounts_it()
    {
        CarScene s = CarScene.Build();                       // the car waits at the start
        Loop.Frames(2);
        // Three traffic cars sit in the right lane at z 6, 60 and 400 around the waiting car at z
        // 0. The first is inside the blast's start radius, the second is reached as the radius
        // grows, and the third never is.
        GameObject near = CarScene.Traffic(new Vector3(R, 0f, 6f));
        GameObject ahead = CarScene.Traffic(new Vector3(R, 0f, 60f), "Enemy");
        GameObject far = CarScene.Traffic(new Vector3(R, 0f, 400f));
        // The wreck collider is added after the one Traffic added, so index 0 below is the driving
        // collider. The dismount is expected to turn the driving collider off and the wreck
        // collider on.
        var wreck = ahead.AddComponent<BoxCollider>();
        wreck.enabled = false;
        var dismount = ahead.AddComponent<dismount_traffic>();
        BoxCollider driving = ahead.GetComponents<BoxCollider>()[0];
        dismount.deactivationBoxCollider = new[] { driving };
        dismount.activationBoxCollider = new[] { wreck };

        // A Bomb pickup on the car is taken within two frames. Flung traffic loses its tag
        // (Untagged) and gets a forward velocity.
        GameObject pickup = Pickup("Bomb", s.player.transform.position);
        Loop.Frames(2);
        Assert.True(pickup == null);
        Assert.Equal("Untagged", near.tag);                  // inside the start radius at once
        Assert.True(near.GetComponent<Rigidbody>().velocity.z > 0f);
        Assert.Equal("Enemy", ahead.tag);
        Loop.Run(1f);
        Assert.Equal("Untagged", ahead.tag);                 // reached by the growing blast
        Assert.False(ahead.GetComponent<moveScriptXYZ>().enabled);
        Assert.False(driving.enabled);
        Assert.True(wreck.enabled);
        Loop.Run(2f);
        Assert.Equal("Obstacle", far.tag);                   // out of reach before the blast ended
        Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void C3_pushTraffic_knocks_an_obstacle_away_once()
    {
        CarScene s = Driving();
        var shield = new GameObject("BoostShield");
        shield.transform.SetParent(s.player.transform, false);
        shield.AddComponent<BoxCollider>().isTrigger = true;
        shield.GetComponent<BoxCollider>().size = new Vector3(3f, 1f, 8f);   // reaches past the car's body
        var push = shield.AddComponent<pushTraffic>();
        // The obstacle's velocity is checked between these two vectors, y from 5 to 8 and z from
        // 10 to 20; x is not checked.
        push.minimalExplosionValues = new Vector3(-1f, 5f, 10f);
        push.maximalExplosionValues = new Vector3(1f, 8f, 20f);
        push.explosionPrefab = Loop.Prefab("Crash").transform;
        // The obstacle stands 10 ahead in the left lane, where the car drives.
        GameObject obstacle = CarScene.Traffic(new Vector3(L, 0f, Z(s) + 10f));
        Loop.Run(1f);
        Assert.Equal("Untagged", obstacle.tag);
        Assert.False(obstacle.GetComponent<moveScriptXYZ>().enabled);
        Vector3 v = obstacle.GetComponent<Rigidbody>().velocity;
        Assert.InRange(v.y, 5f, 8f);
        Assert.InRange(v.z, 10f, 20f);
        // A single Crash clone shows the push happened once.
        Assert.Equal(1, Named("Crash(Clone)"));
    }

    [Fact]
    public void C4_a_tap_on_a_shown_event_button_runs_the_roadside_event()
    {
        CarScene s = CarScene.Build();                       // the car waits beside the event
        Loop.Frames(2);
        // The button is a child of an inactive road segment. randomEnableEventTrigger on the
        // segment shows or hides it on activation, and the fact expects it shown.
        GameObject segment = Inactive("RoadSegment");
        GameObject button = Inactive("EventButton", "EventButton");
        button.transform.SetParent(segment.transform);
        button.transform.position = new Vector3(8f, 1f, Z(s) + 20f);
        button.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        var anim = button.AddComponent<Animator>();
        var ev = button.AddComponent<eventButton>();
        ev.anim = anim;
        // The event uses the player's ActionBomb and waits _delayToBomb, 1 s of game time, before
        // the bomb.
        ev._actionBombScript = s.player.GetComponent<ActionBomb>();
        ev._delayToBomb = 1f;
        segment.AddComponent<randomEnableEventTrigger>().environmentButtonObject = button;
        segment.SetActive(true);
        Loop.Frames(2);
        Assert.True(button.activeSelf);                      // shown by the segment's roll

        // Traffic at x -6, z 8 is the bomb's target; the car is not started in this fact.
        GameObject traffic = CarScene.Traffic(new Vector3(-6f, 0f, 8f));
        // The camera stands at the button's x and height, 20 units behind it. The mouse is put on
        // the button's projected screen point, so clickRaycaster's ray from this camera meets the
        // button's 2 x 2 x 2 box.
        GameObject camObj = Inactive("TapCam");
        camObj.transform.position = new Vector3(8f, 1f, Z(s));
        Camera cam = camObj.AddComponent<Camera>();
        camObj.AddComponent<clickRaycaster>().my_camera = cam;
        camObj.SetActive(true);
        Loop.Frames(1);
        Input.SetMousePosition(cam.WorldToScreenPoint(button.transform.position));
        Input.SetMouseButton(0, true);
        Loop.Frames(2);

        Assert.Equal(new[] { "action" }, anim.firedTriggers);
        Assert.True(s.crash.invulnerable2);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.NotEqual(s.shake.originalPosition, s.shake.shakeTarget.transform.localPosition);
        Assert.Equal("Obstacle", traffic.tag);               // the bomb waits for its delay
        // At time scale 0.5 the 1 s bomb delay takes 2 real seconds. At 1.5 s the traffic is
        // untouched; at 2.2 s it is flung upward at 10 or more.
        Loop.Run(1.5f);                                      // 0.75 s of slowed game time
        Assert.Equal("Obstacle", traffic.tag);
        Loop.Run(0.7f);
        Assert.Equal("Untagged", traffic.tag);
        Assert.True(traffic.GetComponent<Rigidbody>().velocity.y >= 10f);
        Loop.Run(2.5f);
        Assert.False(s.crash.invulnerable2);                 // 3 s of game time
        Loop.Run(3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(s.timeSlowOverFx.isPlaying);            // an event's slow motion ends without it

        // Releasing and pressing again over the same button must not fire the action a second
        // time.
        Input.SetMouseButton(0, false);
        Loop.Frames(2);
        Input.SetMouseButton(0, true);
        Loop.Frames(2);
        Assert.Single(anim.firedTriggers);                   // a tapped event runs once
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void C4_the_car_shows_an_event_and_runs_it_when_it_reaches_it()
    {
        CarScene s = Driving(1f);
        // The player carries a trigger tagged EventTrigger. The zone 15 ahead and the button 45
        // ahead react when it reaches them.
        var trigger = new GameObject("EventTrigger");
        trigger.tag = "EventTrigger";
        trigger.transform.SetParent(s.player.transform, false);
        trigger.AddComponent<BoxCollider>().isTrigger = true;

        GameObject zone = Inactive("EventZone");
        zone.transform.position = new Vector3(L, 0f, Z(s) + 15f);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        GameObject button = Inactive("EventButton", "EventButton");
        button.transform.position = new Vector3(L, 0f, Z(s) + 45f);
        button.AddComponent<BoxCollider>().isTrigger = true;
        var anim = button.AddComponent<Animator>();
        button.AddComponent<eventButton>().anim = anim;
        var show = zone.AddComponent<enableEventButton>();
        show.environmentButtonObject = button;
        zone.SetActive(true);

        // At about 30 units a second the car passes the zone within 0.8 s, so the button is shown.
        // One second later it has reached the button, which runs and hides itself.
        Loop.Run(0.8f);
        Assert.True(button.activeSelf);
        Loop.Run(1f);
        Assert.Equal(new[] { "action" }, anim.firedTriggers);
        Assert.False(button.activeSelf);                     // run and put away
        Assert.True(s.crash.invulnerable2);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Empty(Loop.Errors);
    }
}

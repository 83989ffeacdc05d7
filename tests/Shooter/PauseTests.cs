/*
 * Tests of pausing and slow motion against a built level. The first test has an Escape press,
 * through BackDeActivate, swap the HUD for the pause menu and stop time; the countdown unpause
 * then steps "3", "2", "1" before time runs again. The second test checks that slow-motion entries
 * combine by their lowest factor, and that pausing again halts a running countdown. The third test
 * checks that time-scaled audio goes silent while paused, and that a scene loaded during a pause
 * restarts time through UnpauseOnStart. Every test begins with BuildLevel and ends by expecting no
 * logged errors.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class PauseTests : EngineTest
{
    LevelScene level;
    Text countdown;

    /// <summary>
    /// Gives the pause script its countdown Text before any frame runs. Frames are run on both
    /// sides of triggerStart, so each test starts with the run already going.
    /// </summary>
    void BuildLevel()
    {
        level = LevelScene.Build(levelDuration: 60f);
        countdown = new GameObject("Countdown").AddComponent<Text>();
        level.pause.countdownText = countdown;
        Loop.Frames(2);
        level.gameState.triggerStart();
        Loop.Frames(2);
    }

    [Fact]
    public void R10_pause_stops_time_and_the_countdown_resumes_it()
    {
        BuildLevel();
        GameObject pauseMenu = new GameObject("PauseMenu"), hud = new GameObject("Hud");
        pauseMenu.SetActive(false);
        // The button object stays inactive until all its fields are set, so the component is fully
        // wired when it first runs.
        GameObject back = Inactive("PauseButton");
        var button = back.AddComponent<BackDeActivate>();
        button.deactivateGO = hud;
        button.activateGO = pauseMenu;
        button.ps = level.pause;
        back.SetActive(true);
        Loop.Frame();

        // The test expects the held key to make the button hide the HUD, show the pause menu and
        // pause through the script it was given.
        Input.SetKey(KeyCode.Escape, true);
        Loop.Frames(2);
        Assert.True(pauseMenu.activeSelf);
        Assert.False(hud.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        float x = level.player.transform.position.x;
        // With a time scale of 0, a whole second of loop must leave the player's x unchanged.
        Loop.Run(1f);
        Assert.Equal(x, level.player.transform.position.x);

        level.pause.CoundDownUnPause();
        // The countdown shows "3" as soon as it is called, before any frame.
        Assert.Equal("3", countdown.text);
        // Each step waits 1.05 s rather than 1 s, which leaves a margin over every one-second
        // tick.
        Loop.Run(1.05f);
        Assert.Equal("2", countdown.text);
        Loop.Run(1.05f);
        Assert.Equal("1", countdown.text);
        // The time scale is still 0 at "1", so the countdown must run on real time rather than
        // scaled time.
        Assert.Equal(0f, Time.timeScale);
        Loop.Run(1.05f);
        Assert.Equal("", countdown.text);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(level.player.transform.position.x > x);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R10_slow_motion_takes_the_lowest_factor_for_its_real_time_and_a_pause_stops_the_countdown()
    {
        BuildLevel();
        level.pause.TimeslowLerpFactor = 1000f; // reach the factor at once
        var slow = new GameObject("Slow").AddComponent<AddTimeslow>();
        slow.ps = level.pause;
        // Worked case: a 0.5 factor lasting 2 s from AddTimeslow, plus a 0.25 factor lasting 1 s.
        // The lowest factor wins, so the scale reads 0.25, then 0.5, then 1. Both durations count
        // real seconds; at 0.25, one second of game time would take four.
        slow.factors = new PauseScript.timeSlowFactor { duration = 2f, factor = 0.5f };
        slow.addTimeslowToPauseScript();
        level.pause.setTimeSlow(1f, 0.25f);
        Loop.Frames(2);
        Assert.Equal(0.25f, Time.timeScale, 3);
        Loop.Run(1f);
        Assert.Equal(0.5f, Time.timeScale, 3);
        Loop.Run(1f);
        Assert.Equal(1f, Time.timeScale, 3);

        level.pause.Pause();
        // The second Pause, 1.5 s into the countdown, must cancel it. Three more seconds pass the
        // point where it would have finished, yet the text stays cleared and time stays stopped.
        level.pause.CoundDownUnPause();
        Loop.Run(1.5f);
        level.pause.Pause();
        Loop.Run(3f);
        Assert.Equal("", countdown.text);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void R10_time_scaled_audio_mutes_while_paused_and_a_new_scene_starts_unpaused()
    {
        BuildLevel();
        GameObject music = Inactive("Music");
        var source = music.AddComponent<AudioSource>();
        source.clip = new AudioClip("Music", 60f);
        source.loop = true;
        var scaled = music.AddComponent<TimeScaledAudio>();
        scaled.aSource = source;
        // A time scale of 0 lies below this 0.5 limit, so the test expects the pause to disable
        // the source.
        scaled.deactivationLimit = 0.5f;
        music.SetActive(true);
        Loop.Frame();

        level.pause.Pause();
        Loop.Frames(2);
        Assert.False(source.enabled);
        // Unpausing must re-enable the source and have the looping clip playing again.
        level.pause.unPause();
        Loop.Frames(2);
        Assert.True(source.enabled);
        Assert.True(source.isPlaying);

        // a pause left by loading another scene: its UnpauseOnStart sets time going again
        level.pause.Pause();
        Loop.Frame();
        SceneManager.RegisterScene("Menu", () => new GameObject("Unpause").AddComponent<UnpauseOnStart>());
        SceneManager.LoadScene("Menu");
        // Loading the scene alone does not reset the scale; the scene's UnpauseOnStart does so
        // only once frames run.
        Assert.Equal(0f, Time.timeScale);
        Loop.Frames(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Loop.Errors);
    }
}

/*
 * Tests the options and menu components against the prefs. OptionsScene builds music, shadow,
 * resolution, colour and first-start components, and is built again after Loop.Reset to check that
 * the chosen values are read back. Further tests cover several areas: the wrap-around of
 * resolution and colour steps, smaller prefs-backed options, the crossfade of background music
 * with a shortened private fadeDuration, and scene flow from splash to menu to game and back.
 * Components are wired while inactive and activated afterwards, so their start-up code sees the
 * full setup.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class SettingsTests : EngineTest
{
    static readonly Color Red = new Color(1f, 0f, 0f), Green = new Color(0f, 1f, 0f), Blue = new Color(0f, 0f, 1f);

    // The options menu as a scene file would hold it; built anew for each start of the game.
    class OptionsScene
    {
        public Toggle music, shadow;
        public AudioSource audio;
        public Light sun;
        public resolutionManager res;
        public Image[] images;
        public canvasImageColorManager colors;
        public Canvas menu, tutorial;

        public OptionsScene()
        {
            GameObject go = Inactive("MusicToggle");
            music = go.AddComponent<Toggle>();
            var st = go.AddComponent<SettingsToggle>();
            st.key = "musicEnabled";
            st.standardState = true;
            music.onValueChanged.AddListener(st.setToggle);
            audio = Add<AudioSource>("Music");
            var toAudio = Inactive("MusicSetting").AddComponent<SettingToAudioSource>();
            toAudio.audio = audio;

            shadow = Add<Toggle>("ShadowToggle");
            sun = Add<Light>("Sun");
            var sm = Inactive("Shadows").AddComponent<ShadowManager>();
            sm.Shadow_toggle = shadow;
            sm.mylight = sun;
            shadow.onValueChanged.AddListener(_ => sm.changeShadow());

            res = Inactive("Resolution").AddComponent<resolutionManager>();
            // Native resolution is 1080 × 1920, so the factors give LOW 540 × 960 and MID 810 ×
            // 1440; native itself is shown as FULL.
            res.uniResolutions = new[]
            {
                new resolutionManager.uniResolution { displayedText = "LOW", factorFromInitialResolution = 0.5f },
                new resolutionManager.uniResolution { displayedText = "MID", factorFromInitialResolution = 0.75f },
            };
            res.uniResolutionText = Add<Text>("ResText");

            images = new[] { Add<Image>("Panel"), Add<Image>("Header") };
            colors = Inactive("Colors").AddComponent<canvasImageColorManager>();
            colors.preSetColors = new[] { Red, Green, Blue };
            colors.dependentImages = images;

            menu = Add<Canvas>("Menu");
            tutorial = Add<Canvas>("Tutorial");
            tutorial.enabled = false;
            // On the first start the menu canvas is hidden and the tutorial shown; later starts
            // leave both as built.
            var first = Inactive("FirstStart").AddComponent<firstStartCanvasSetter>();
            first.canvasToDeactivate = new[] { menu };
            first.canvasToActivate = tutorial;

            foreach (MonoBehaviour b in new MonoBehaviour[] { st, toAudio, sm, res, colors, first }) b.gameObject.SetActive(true);
            // Two frames let all components run their start-up code and apply the saved or default
            // values.
            Loop.Frames(2);
        }
    }

    [Fact]
    public void N1_settings_are_saved_and_read_back_at_the_next_start()
    {
        var first = new OptionsScene();
        // First-start defaults: music on, no shadows, native width, images still white and the
        // tutorial shown.
        Assert.True(first.audio.enabled);
        Assert.Equal(LightShadows.None, first.sun.shadows);
        Assert.Equal(1080, Screen.width);
        Assert.Equal(Color.white, first.images[0].color);
        Assert.True(first.tutorial.enabled);
        Assert.False(first.menu.enabled);

        first.music.isOn = false;
        first.shadow.isOn = true;
        Assert.Equal(LightShadows.Soft, first.sun.shadows);
        // From native, the next higher step is the first entry, LOW: 1080 × 0.5 = 540.
        first.res.nextHigherResolution();
        Assert.Equal(540, Screen.width);
        // From the unset state, the first step selects index 0 (Red) and the second index 1
        // (Green).
        first.colors.nextColorIndex();
        first.colors.nextColorIndex();
        Assert.Equal(Green, first.images[1].color);

        Loop.Reset();                              // a new start of the game
        // Every value below comes only from the prefs saved before the reset.
        var again = new OptionsScene();
        Assert.False(again.audio.enabled);
        // The toggles themselves are restored too, not only their effects.
        Assert.False(again.music.isOn);
        Assert.Equal(LightShadows.Soft, again.sun.shadows);
        Assert.True(again.shadow.isOn);
        Assert.Equal((540, 960), (Screen.width, Screen.height));
        Assert.Equal("LOW", again.res.uniResolutionText.text);
        // The saved colour index reaches every dependent image, not only the one checked before.
        Assert.Equal(Green, again.images[0].color);
        Assert.True(again.menu.enabled);           // the first-start canvases only once
        Assert.False(again.tutorial.enabled);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void N1_resolution_and_colour_steps_wrap_around()
    {
        var s = new OptionsScene();
        s.res.nextLowerResolution();               // below native -> the last entry
        // MID is 0.75 of native: 810 × 1440.
        Assert.Equal((810, 1440), (Screen.width, Screen.height));
        Assert.Equal("MID", s.res.uniResolutionText.text);
        s.res.nextHigherResolution();              // past the last entry -> native
        Assert.Equal((1080, 1920), (Screen.width, Screen.height));
        Assert.Equal("FULL", s.res.uniResolutionText.text);

        for (int i = 0; i < 4; i++) s.colors.nextColorIndex();   // 0,1,2, then back to 0
        Assert.Equal(Red, s.images[0].color);
        s.colors.setColorIndex(7);                 // out of range: falls back to 0
        Assert.Equal(0, PlayerPrefs.GetInt("actualColorIndex"));
        // With overwrite off, setColors only records the colour; the images keep Red.
        s.colors.enableOverwrite = false;
        s.colors.setColors(Blue);
        Assert.Equal(Red, s.images[1].color);
        Assert.Equal(Blue, s.colors.__lastSetColor);
    }

    [Fact]
    public void N1_prefs_toggles_volume_and_shadow_levels()
    {
        GameObject go = Inactive("Vibration");
        var tp = go.AddComponent<togglePlayerPrefs>();
        tp.prefsKey = "vibrate";
        // With no saved value, the key is created as on, 1.
        tp.enabledOnFirstStartup = true;
        tp.optToggleShowState = Add<Toggle>("VibToggle");
        tp.optTextForState = Add<Text>("VibText");
        tp.translatedOffText = Add<Text>("Aus");
        tp.translatedOffText.text = "AUS";
        go.SetActive(true);
        Loop.Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt("vibrate"));
        Assert.Equal("Prefs value is on", tp.optTextForState.text);
        // Inverting saves 0 and shows the text taken from translatedOffText.
        tp.btnOnly_invertPrefsState();
        Assert.Equal(0, PlayerPrefs.GetInt("vibrate"));
        Assert.Equal("AUS", tp.optTextForState.text);
        Assert.False(tp.optToggleShowState.isOn);

        var slider = Add<Slider>("Volume");
        slider.maxValue = 10f;
        var stv = Add<sliderToVolume>("VolumeSetter");
        stv.volumeSlider = slider;
        slider.onValueChanged.AddListener(stv.setVolume);
        // The volume is the slider's share of its maximum: 5 / 10 = 0.5.
        slider.value = 5f;
        Assert.Equal(0.5f, AudioListener.volume, 3);

        var cfg = Add<SettingsConfig>("Config");
        Loop.Frames(1);
        Assert.True(cfg.__showHealthbarsAndDamage);   // default on, and saved
        SecurePlayerPrefs.SetBool("showHPbarDmg", false);
        // Kept across the load, so this same object must reread the changed option.
        Object.DontDestroyOnLoad(cfg.gameObject);
        SceneManager.RegisterScene("Next", () => { });
        SceneManager.LoadScene("Next");                // each loaded scene reads the option again
        // Checked right after LoadScene, with no frame run in between.
        Assert.False(SettingsConfig.instance.__showHealthbarsAndDamage);

        // shadowsManager: only the chosen level's light is on, with its text; the level cycles, is saved and restored clamped
        PlayerPrefs.SetInt("shadowLevel", 9);
        GameObject sgo = Inactive("ShadowLevels");
        var sh = sgo.AddComponent<shadowsManager>();
        // Two lights, one per shadow level; only the selected one stays enabled.
        var lights = new[] { Add<Light>("L1"), Add<Light>("L2") };
        sh.DirectionalLightObject = new[]
        {
            new shadowsManager.LightObject { light = lights[0], QualityText = "HIGH" },
            new shadowsManager.LightObject { light = lights[1], QualityText = "LOW" },
        };
        sh.ShadowButtonText = Add<Text>("ShadowText");
        sgo.SetActive(true);
        Loop.Frames(1);
        // The saved level 9 is past the two entries and is clamped to the last index, 1.
        Assert.Equal(1, sh.__shadowConfigID);
        Assert.True(!lights[0].enabled && lights[1].enabled);
        Assert.Equal("SHADOWS    LOW", sh.ShadowButtonText.text);
        // Cycling past the last index wraps to 0, which is saved.
        sh.changeShadowSetting();
        Assert.Equal(0, PlayerPrefs.GetInt("shadowLevel"));
        Assert.True(lights[0].enabled && !lights[1].enabled);
        Assert.Equal("SHADOWS    HIGH", sh.ShadowButtonText.text);

        // ShadowManagerToggling shares ShadowManager's saved value
        var smt = Inactive("OptionsShadow").AddComponent<ShadowManagerToggling>();
        smt.mylight = Add<Light>("OptionsSun");
        smt.Shadow_toggle = Add<Toggle>("OptionsShadowToggle");
        smt.Shadow_toggle.onValueChanged.AddListener(_ => smt.changeShadow());
        // Set before activation, so the start-up code reads 1 and turns on soft shadows.
        PlayerPrefs.SetInt("ShadowEnabled", 1);
        smt.gameObject.SetActive(true);
        Loop.Frames(1);
        Assert.Equal(LightShadows.Soft, smt.mylight.shadows);
        // Unticking the toggle saves 0 at once.
        smt.Shadow_toggle.isOn = false;
        Assert.Equal(0, PlayerPrefs.GetInt("ShadowEnabled"));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void N2_music_crossfades_to_the_next_song_as_the_first_nears_its_end()
    {
        GameObject go = Inactive("BackgroundMusic");
        var bm = go.AddComponent<backgroundMusic>();
        var a = Add<AudioSource>("SongA");
        var b = Add<AudioSource>("SongB");
        a.clip = new AudioClip("a", 5f);
        b.clip = new AudioClip("b", 10f);
        bm._audioSources = new[] { a, b };
        // fadeDuration is private, so reflection sets it to 2 s before activation; with song A
        // lasting 5 s, its fade begins at 3 s.
        typeof(backgroundMusic).GetField("fadeDuration", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bm, 2f);
        go.SetActive(true);
        // One frame in, song A plays at full volume and B waits.
        Loop.Frames(1);
        Assert.True(a.isPlaying);
        Assert.Equal(1f, a.volume);
        Assert.False(b.isPlaying);

        Loop.Run(2.5f);
        Assert.False(b.isPlaying);                 // no fade while more than fadeDuration is left
        Loop.Run(1.5f);                            // 4 s: 1 s left of song A, fading
        Assert.True(a.isPlaying && b.isPlaying);
        Assert.InRange(b.volume, 0.2f, 0.8f);
        Assert.InRange(a.volume, 0.2f, 0.8f);
        // At 5.5 s song A has ended: B plays at full volume, and A is silent and stopped.
        Loop.Run(1.5f);
        Assert.Equal(1f, b.volume);
        Assert.Equal(0f, a.volume);
        Assert.False(a.isPlaying);
        Assert.True(b.isPlaying);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void N2_a_single_song_fades_back_in_when_it_nears_its_end()
    {
        GameObject go = Inactive("BackgroundMusic");
        var bm = go.AddComponent<backgroundMusic>();
        var a = Add<AudioSource>("SongA");
        a.clip = new AudioClip("a", 5f);
        // With one source, the same song is its own successor.
        bm._audioSources = new[] { a };
        typeof(backgroundMusic).GetField("fadeDuration", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bm, 2f);
        go.SetActive(true);
        Loop.Run(4f);                              // 3 s: the song restarts at zero volume and fades in
        Assert.True(a.isPlaying);
        Assert.InRange(a.volume, 0.2f, 0.8f);
        Loop.Run(1.5f);
        Assert.True(a.isPlaying);
        // By 5.5 s the fade-in has finished at full volume.
        Assert.Equal(1f, a.volume);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void N3_scenes_load_back_returns_to_the_menu_and_escape_in_the_menu_quits()
    {
        GUILoadScene play = null;
        GameObject keeper = null;
        // Splash loads MainMenu by itself and creates an object marked to survive scene loads.
        SceneManager.RegisterScene("Splash", () =>
        {
            new GameObject("Loader").AddComponent<autoLoad>().levelName = "MainMenu";
            keeper = new GameObject("Keeper");
            keeper.AddComponent<dontDestroy>();
        });
        SceneManager.RegisterScene("MainMenu", () =>
        {
            var flow = new GameObject("Flow");
            flow.AddComponent<ExitScript>();
            // Back is off in the menu, so Escape there reaches ExitScript; the game scene's
            // enabled BackRestartScript returns to the menu instead.
            flow.AddComponent<BackRestartScript>().enabled = false;
            play = flow.AddComponent<GUILoadScene>();
            play.LevelToLoad = "Game";
        });
        SceneManager.RegisterScene("Game", () => new GameObject("Back").AddComponent<BackRestartScript>());

        SceneManager.LoadScene("Splash");
        Loop.Run(0.2f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        Time.timeScale = 0f;                       // paused: the menu still loads (real-time wait)
        var button = new GameObject("PlayButton").AddComponent<Button>();
        button.onClick.AddListener(play.levelload);
        button.onClick.Invoke();
        Loop.Run(0.2f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);

        // In the game, Escape goes back to the menu; in the menu, the next Escape requests
        // quitting.
        Escape();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(Application.quitRequested);
        Escape();
        Assert.True(Application.quitRequested);
        Assert.True(keeper != null && keeper.activeSelf);   // kept through every load
        Assert.Empty(Loop.Errors);
    }

    /// <summary>
    /// Holds Escape for exactly one frame and then releases it, so consecutive calls count as
    /// separate presses.
    /// </summary>
    static void Escape()
    {
        Loop.Frames(1);
        Input.SetKey(KeyCode.Escape, true);
        Loop.Frames(1);
        Input.SetKey(KeyCode.Escape, false);
        Loop.Frames(1);
    }
}

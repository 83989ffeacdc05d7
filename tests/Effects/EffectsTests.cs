/*
 * Tests small scene-effect components by building them with their fields set, running frames
 * through Loop and checking what they have changed. The first test builds one inactive scene
 * object holding followers, shakers, random pickers, text copiers, a trigger zone, a menu button
 * and a blinking label. It activates them all at once, calls their entry methods, and checks the
 * results at set times. The second test checks that UniversalFx destroys a colliding object only
 * when its tag matches the filter. The third checks that an endless colour fade with no colours
 * returns within a time limit and leaves the camera on the background colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class EffectsTests : EngineTest
{
    /// <summary>
    /// Adds a T and runs set on it before returning it, so each component is configured in one
    /// expression; on an inactive object the fields are therefore in place before its Awake runs.
    /// </summary>
    static T Add<T>(GameObject go, System.Action<T> set) where T : Component
    {
        T c = go.AddComponent<T>();
        set(c);
        return c;
    }

    /// <summary>
    /// When go is null the Text goes on a new object named "Label", so each call without go gives a
    /// separate label.
    /// </summary>
    static Text Label(string text, GameObject go = null)
    {
        Text t = (go ?? new GameObject("Label")).AddComponent<Text>();
        t.text = text;
        return t;
    }

    [Fact]
    public void F1_effects_do_what_their_headers_say_from_their_starts()
    {
        // The tag and collider let the trigger zone below, which fires only for "Player", react
        // when the two colliders overlap at the origin.
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<BoxCollider>();
        GameObject scene = Inactive("Effects"); // followers and shakers read their targets in Awake
        Animator anim = scene.AddComponent<Animator>();
        GameObject rig = new GameObject("CamRig");
        rig.transform.SetParent(scene.transform);
        rig.transform.position = new Vector3(-10, 5, -20);
        // The modulation curve holds 1 for its first half second and has no key after it; by the
        // final checks the rig is expected back at (0, 5, -20) with no shake left.
        var curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1));
        Add<FollowAndShake>(rig, f => { f.targetObject = player.transform; f.shakeConfig.screenShakeModulation = curve; });
        GameObject zFollower = new GameObject("ZFollower"), lerper = new GameObject("Lerper"), shakeCam = new GameObject("ShakeCam");
        foreach (GameObject go in new[] { zFollower, lerper, shakeCam }) go.transform.SetParent(scene.transform);
        // After the player moves to (10, 0, 3), this follower is expected at (0, 2, 8): it keeps x
        // and y and moves in z by the player's 3 on top of its own 5.
        zFollower.transform.position = new Vector3(0, 2, 5);
        // Starting at y 10, the lerper is expected to reach the player's x of 10 and come within 1
        // above its y of 0 by the first timed check.
        lerper.transform.position = new Vector3(0, 10, 0);
        // (0, 1, 0) is the rest position the later checks compare against: displaced during the 1
        // s shake, restored after it.
        shakeCam.transform.localPosition = new Vector3(0, 1, 0);
        Add<followObject>(zFollower, f => f.targetObject = player.transform);
        Add<followLerping>(lerper, f => { f.targetPosition = player.transform; f.lerpFollowing = 0.5f; });
        var shaker = Add<screenShake>(scene, s => s.shakeTarget = shakeCam);
        // A 1 s shake of strength 0.2 through the shaker above; the camera is expected to stay
        // within 0.18 of rest while it runs.
        var addShake = Add<AddScreenshake>(scene, a => { a.ss = shaker; a.duration = 1f; a.strength = 0.2f; });
        var sparks = scene.AddComponent<ParticleSystem>();
        // With playOnAwake off, the source is playing at the later check only because playUFX
        // started it.
        var sound = Add<AudioSource>(scene, a => { a.playOnAwake = false; a.clip = new AudioClip("Boom", 5f); });
        // The Light marks the spawned copy; the check expects exactly one Light in the scene, at
        // the lerper's position, which is the FXspawnTarget.
        GameObject fxPrefab = Loop.Prefab("Fx");
        fxPrefab.AddComponent<Light>();
        var pop = new AudioClip("Pop", 1f);
        // Each field set here is checked after playUFX: the "fx" trigger on the animator, the
        // particles and sound playing, the prefab spawned at the lerper, and a source playing the
        // pop clip.
        var fx = Add<UniversalFx>(scene, u =>
        {
            u.animatorConfig.anim = anim;
            u.animatorConfig.startTrigger = "fx";
            u.fxConfig.particlePlay = sparks;
            u.fxConfig.spawnFxPrefab = fxPrefab;
            u.fxConfig.FXspawnTarget = lerper;
            u.audioConfig.playAudio = sound;
            u.audioConfig.spawnClip = pop;
            u.screenShake.doScreenShake = true;
            u.screenShake.useOriginalShakeSettings = true;
        });
        // Both start inactive; the final check expects exactly one of them active once the 1 s
        // start time has passed.
        GameObject a1 = new GameObject("A"), a2 = new GameObject("B");
        a1.SetActive(false);
        a2.SetActive(false);
        Add<randomActivateGameobject>(scene, r =>
        {
            r.startTime = 1f;
            r.objects = new[] { new randomActivateGameobject.goObjects { go = a1 }, new randomActivateGameobject.goObjects { go = a2 } };
        });
        // idle2 is given probability 3 and idle1 keeps the default; the test only checks that one
        // of the two fired.
        Add<randomAnimatorTrigger>(scene, r =>
        {
            r.anim = anim;
            r.startTime = 1f;
            r.triggers = new[] { new ProbabilityString { trigger = "idle1" }, new ProbabilityString { trigger = "idle2", probability = 3 } };
        });
        // Starts empty, so finding "Hi" or "Ho" after the first frames shows RandomTextScript
        // copied one of its base texts.
        Text randomText = Label("");
        Add<RandomTextScript>(scene, r => { r.baseTexts = new[] { Label("Hi"), Label("Ho") }; r.targetText = randomText; });
        var select = Add<RandomTriggerSelect>(scene, r => { r.anim = anim; r.triggers = new[] { "left", "right" }; });
        Text copy = Label("", new GameObject("Copy"));
        copy.gameObject.AddComponent<copyText>().sourceText = Label("Score 12");
        Add<StaticCameraAnimator>(scene, s => s.anim = anim);
        GameObject zone = new GameObject("Zone");
        zone.transform.SetParent(scene.transform);
        // A kinematic rigidbody with a trigger collider is what lets the overlapping player
        // collider raise trigger events on this zone.
        zone.AddComponent<Rigidbody>().isKinematic = true;
        zone.AddComponent<BoxCollider>().isTrigger = true;
        Add<TriggerAnimation>(zone, t => { t.CameraAnimator = anim; t.triggerSets = new[] { new TriggerAnimation.triggers { TagText = "Player", TriggerText = "enter" } }; });
        GameObject button = new GameObject("Button");
        // With a multiplier of 1, the caption is expected to take the pressed red of 0.5 after the
        // pointer goes down, and the disabled red of 0.2 once the button is made non-interactable.
        var btn = Add<Button>(button, b => b.colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white,
            pressedColor = new Color(0.5f, 0.5f, 0.5f, 1f), disabledColor = new Color(0.2f, 0.2f, 0.2f, 1f), colorMultiplier = 1f });
        var menu = button.AddComponent<MenuButton>();
        Text caption = Label("Play", new GameObject("Caption"));
        caption.transform.SetParent(button.transform);
        Text blink = Label("Tap", new GameObject("Blink"));
        // The label is expected to switch between its own "Tap" and "", and to show no other value
        // over the 1.3 s of frames.
        blink.gameObject.AddComponent<BlinkTextContent>();
        // Activating the parent last runs every component's Awake together, after all references
        // above are set.
        scene.SetActive(true);
        Loop.Frames(3);

        Assert.Contains(randomText.text, new[] { "Hi", "Ho" });
        Assert.Equal("Score 12", copy.text);
        Assert.Contains("enter", anim.firedTriggers);
        // These calls come after the start frames; the checks right after them cover only effects
        // that appear at once.
        addShake.addShake();
        fx.playUFX();
        select.trigger();
        // instance refers to the single StaticCameraAnimator added to the scene; the value is read
        // back as the animator's "Blend" float.
        StaticCameraAnimator.instance.setAnimatorBlendTree(0.7f);
        menu.OnPointerDown(new PointerEventData());
        Assert.Equal(0.5f, caption.color.r);
        btn.interactable = false;
        // Moved after the calls, so the followers track (10, 0, 3) from the next frame on.
        player.transform.position = new Vector3(10, 0, 3);
        // The newest trigger is expected to be select's, because select.trigger runs after playUFX
        // fires "fx".
        Assert.Contains(anim.firedTriggers[^1], new[] { "left", "right" });
        Assert.Equal(0.7f, anim.GetFloat("Blend"));
        Assert.Contains("fx", anim.firedTriggers);
        Assert.True(sparks.isPlaying && sound.isPlaying);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip == pop && s.isPlaying);
        Light spawned = Assert.Single(Object.FindObjectsOfType<Light>());
        Assert.Equal(lerper.transform.position, spawned.transform.position);

        // The shake lasts 1 s, so at 0.3 s the camera is still displaced, and by 1.3 s it must be
        // back at rest.
        var blinkSeen = new HashSet<string>();
        for (int i = 0; i < 18; i++) { Loop.Frame(); blinkSeen.Add(blink.text); } // 0.3 s
        Assert.Equal(0.2f, caption.color.r);
        Assert.NotEqual(new Vector3(0, 1, 0), shakeCam.transform.localPosition);
        Assert.InRange((shakeCam.transform.localPosition - new Vector3(0, 1, 0)).magnitude, 0f, 0.18f);
        Assert.InRange(rig.transform.position.x, -1f, 1f); // follows the player's x, shaken by up to 1
        Assert.Equal(new Vector3(0, 2, 8), zFollower.transform.position);
        Assert.Equal(10f, lerper.transform.position.x);
        Assert.InRange(lerper.transform.position.y, 0f, 1f);

        for (int i = 0; i < 60; i++) { Loop.Frame(); blinkSeen.Add(blink.text); } // 1.3 s
        Assert.True(blinkSeen.SetEquals(new[] { "Tap", "" }));
        Assert.Equal(new Vector3(0, 1, 0), shakeCam.transform.localPosition);
        Assert.Equal(new Vector3(0, 5, -20), rig.transform.position);
        Assert.True(a1.activeSelf ^ a2.activeSelf);
        Assert.Contains(anim.firedTriggers, t => t == "idle1" || t == "idle2");
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void F1_universal_fx_destroys_only_objects_with_its_filter_tag()
    {
        GameObject zone = new GameObject("Zone");
        zone.AddComponent<Rigidbody>().isKinematic = true;
        zone.AddComponent<BoxCollider>().isTrigger = true;
        // Both the enemy and the player overlap the zone at the origin, so the tag filter alone
        // decides which one is destroyed.
        Add<UniversalFx>(zone, u => { u.PlayOn.tagFilter = "Player"; u.destroyEvent.onTriggerEnter = true; u.destroyEvent.otherObject = true; });
        GameObject enemy = new GameObject("Enemy"), player = new GameObject("Player");
        enemy.tag = "Enemy";
        player.tag = "Player";
        enemy.AddComponent<BoxCollider>();
        player.AddComponent<BoxCollider>();
        Loop.Frames(2);
        // UnityEngine.Object overloads ==, so a destroyed object compares equal to null while one
        // left in place does not.
        Assert.True(enemy != null);
        Assert.True(player == null);
    }

    [Fact]
    public void F1_an_endless_fade_without_colours_returns_to_the_background()
    {
        // The "MainCamera" tag is how the shaker can find the camera whose background colour it
        // fades.
        Camera cam = Add<Camera>(new GameObject("Cam"), c => c.gameObject.tag = "MainCamera");
        var shaker = Add<screenShake>(new GameObject("Shaker"), s => { s.endlessFading = true; s.bgColor = Color.white; });
        // with no colours the cycle used to repeat without a yield, hanging inside colorFade
        Assert.True(System.Threading.Tasks.Task.Run(() => shaker.colorFade(0.5f)).Wait(2000));
        // The fade then runs on the loop for 1 s, after which the background is expected to equal
        // bgColor.
        Loop.Run(1f);
        Assert.Equal(Color.white, cam.backgroundColor);
        Assert.Empty(Loop.Errors);
    }
}

/*
 * Tests the service components. These cover key purchases through the in-app store, rewarded ads,
 * and leaderboard and achievement submission when the result canvas opens. They also cover
 * screenshot sharing through an Android send intent, gameplay recording with its saved on/off
 * option, and the global message receiver. Static state that outlives a test, the store controller
 * and the receiver registry, is reached through reflection, to clear it before a test or to
 * inspect it. The helpers wire components while inactive and activate them only when the test
 * wants their start-up code to run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class ServicesTests : EngineTest
{
    /// <summary>
    /// Runs the action with Console.Out redirected to a string writer and returns what was written.
    /// The old writer is restored in finally, so a throwing action does not leave the console
    /// redirected.
    /// </summary>
    static string CaptureLog(Action act)
    {
        TextWriter old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    // KeyPurchaser keeps the store controller in static fields, which outlive a test: a fresh start has none.
    static KeyPurchaser Shop(out Button b500, out Button b1500, out Text price500)
    {
        foreach (string f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(KeyPurchaser).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        new GameObject("Banks").AddComponent<KeyBank>();
        GameObject go = Inactive("Shop");
        var shop = go.AddComponent<KeyPurchaser>();
        b500 = shop.k500Button = Add<Button>("500");
        b1500 = shop.k1500Button = Add<Button>("1500");
        price500 = shop.k500ButtonPrice = Add<Text>("500 price");
        shop.k1500ButtonPrice = Add<Text>("1500 price");
        // Both buttons start non-interactable so the tests can see whether store initialisation
        // enables them.
        b500.interactable = b1500.interactable = false;
        b500.onClick.AddListener(shop.BuyConsumable500Keys);
        b1500.onClick.AddListener(shop.BuyConsumable1500Keys);
        return shop;
    }

    [Fact]
    public void S1_key_pack_click_grants_nothing_unpaid_and_the_pack_once_paid()
    {
        KeyPurchaser shop = Shop(out Button b500, out Button b1500, out Text price);
        shop.gameObject.SetActive(true);
        // Two frames let Start initialise the store, which enables both buttons and fills the
        // price text.
        Loop.Frames(2);
        Assert.True(b500.interactable && b1500.interactable);
        Assert.Equal("0.99 USD", price.text);

        // The store reports the payment as declined: no keys are granted, and the failure is
        // logged with the product id and reason.
        string log = CaptureLog(() => b500.onClick.Invoke());
        Assert.Equal(0, KeyBank.getKeys());
        Assert.Contains("OnPurchaseFailed", log);
        Assert.Contains("keys_500", log);
        Assert.Contains("PaymentDeclined", log);

        UnityPurchasing.standInPaid = true;   // only the test pays
        b1500.onClick.Invoke();
        Assert.Equal(1500, KeyBank.getKeys());
        b500.onClick.Invoke();
        Assert.Equal(2000, KeyBank.getKeys());
        // Two paid purchases give 1500 + 500 = 2000 keys, and the saved purchase count is 2.
        Assert.Equal(2, SecurePlayerPrefs.GetInt("pkeysCount"));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void S1_no_purchase_before_the_store_is_initialised_and_no_pay_after_a_reset()
    {
        // The shop stays inactive, so its Start never runs.
        KeyPurchaser shop = Shop(out Button b500, out _, out _);
        UnityPurchasing.standInPaid = true;
        b500.onClick.Invoke();                 // Start has not run: the store is not initialised
        Assert.Equal(0, KeyBank.getKeys());
        // Without initialisation the button is never enabled either.
        Assert.False(b500.interactable);

        Loop.Reset();                          // a new start: the store answers unpaid again
        Shop(out b500, out _, out _).gameObject.SetActive(true);
        Loop.Frames(2);
        b500.onClick.Invoke();
        Assert.Equal(0, KeyBank.getKeys());
    }

    [Fact]
    public void S2_rewarded_ad_calls_back_true_when_finished_and_false_otherwise()
    {
        var ads = new GameObject("Ads").AddComponent<AdManager>();
        var results = new List<bool>();
        // Each shown ad reports through this callback; the list records the results in order.
        ads.setAdCallback(ok => results.Add(ok));

        // The first ad uses the default result and is reached through the static instance, which
        // already refers to the new component.
        AdManager.instance.ShowRewardedAd();
        Advertisement.result = ShowResult.Skipped;
        ads.ShowRewardedAd();
        Advertisement.result = ShowResult.Failed;
        ads.ShowRewardedAd();
        Assert.Equal(new[] { true, false, false }, results);
        // Every call asked for the same rewarded placement.
        Assert.Equal(new[] { "rewardedVideo", "rewardedVideo", "rewardedVideo" }, Advertisement.shown);

        Advertisement.ready = false;           // no ad ready: nothing shown, no callback
        Assert.False(ads.advertisementAvailable());
        ads.ShowRewardedAd();
        Assert.Equal(3, results.Count);
        Assert.Equal(3, Advertisement.shown.Count);
    }

    [Fact]
    public void S3_opening_the_result_canvas_submits_counted_scores_and_reached_achievements_once()
    {
        var gl = new GameObject("Leaderboard").AddComponent<GoogleLeaderboard>();
        gl.leaderboardValues = new[]
        {
            new GoogleLeaderboard.LeaderboardValue { counterKey = "shipUpgradeCounter", leaderboardID = "lb_ship" },
            new GoogleLeaderboard.LeaderboardValue { counterKey = "missionsCompletedsCounter", leaderboardID = "lb_missions" },
        };
        gl.achievementValues = new[]
        {
            new GoogleLeaderboard.AchievementValue { counterKey = "shipUpgradeCounter", targetValue = 2, achievementID = "ach_ship2" },
            new GoogleLeaderboard.AchievementValue { counterKey = "shipUpgradeCounter", targetValue = 10, achievementID = "ach_ship10" },
        };
        // The result canvas starts disabled; submission is tied to the canvas becoming enabled,
        // not to the counters changing.
        GameObject result = Inactive("ResultCanvas");
        var canvas = result.AddComponent<Canvas>();
        canvas.enabled = false;
        var av = result.AddComponent<autoTransmitScoresAV>();
        av.GL = gl;
        var watcher = result.AddComponent<test_for_achivement>();
        watcher.aTSAV = av;
        watcher.GL = gl;
        result.SetActive(true);

        GoogleLeaderboardValueCounter.increaseCount("shipUpgradeCounter");
        GoogleLeaderboardValueCounter.increaseCount("shipUpgradeCounter");
        GoogleLeaderboardValueCounter.increaseCount("missionsCompletedsCounter");
        // Counter changes while the canvas is closed send nothing.
        Loop.Frames(3);
        Assert.Empty(Social.scores);

        canvas.enabled = true;
        Loop.Frames(5);
        // On opening, both boards receive their counter in array order. Only the achievement whose
        // target 2 is reached by the ship counter is reported, at 100 %.
        Assert.Equal(new[] { ("lb_ship", 2L), ("lb_missions", 1L) }, Social.scores);
        Assert.Equal(new[] { ("ach_ship2", 100.0) }, Social.progress);

        canvas.enabled = false;
        Loop.Frames(1);
        GoogleLeaderboardValueCounter.increaseCount("shipUpgradeCounter");
        canvas.enabled = true;
        Loop.Frames(2);
        // Reopening after one more ship upgrade resends both boards, the ship board now with 3,
        // and adds one progress entry.
        Assert.Equal(("lb_ship", 3L), Social.scores[2]);
        Assert.Equal(4, Social.scores.Count);
        Assert.Equal(2, Social.progress.Count);

        av.enabled = false;                    // disabled: openings send nothing
        canvas.enabled = false;
        Loop.Frames(1);
        canvas.enabled = true;
        Loop.Frames(2);
        Assert.Equal(4, Social.scores.Count);
        Assert.Equal(2, Social.progress.Count);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void S4_screenshare_writes_a_png_and_starts_a_send_intent_carrying_it()
    {
        // Files already in the folder are listed first so the one new screenshot can be picked
        // out.
        var before = Directory.GetFiles(Application.persistentDataPath, "*.png");
        var share = new GameObject("ShareButton").AddComponent<Share>();
        share.Screenshare();
        Loop.Frames(2);

        string file = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png").Except(before));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
        // The activity records its calls; there must be exactly one, a startActivity carrying the
        // built intent.
        var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        var started = Assert.Single(activity.calls);
        Assert.Equal("startActivity", started.method);
        var intent = (AndroidJavaObject)started.args[0];
        Assert.Equal("android.content.Intent", intent.className);
        Assert.Contains(intent.calls, c => c.method == "setAction" && (string)c.args[0] == "android.content.Intent.ACTION_SEND");
        var stream = intent.calls.Single(c => c.method == "putExtra" && (string)c.args[0] == "android.content.Intent.EXTRA_STREAM");
        Assert.Equal("file://" + file, ((AndroidJavaObject)stream.args[1]).args[0]);
        Assert.Empty(Loop.Errors);
    }

    /// <summary>
    /// Builds the recorder with the given first-start default and runs one frame, so its start-up
    /// code sets the status text and the buttons.
    /// </summary>
    static EveryplayManager Recorder(bool defaultOn, out Button share, out Button play, out Text status)
    {
        GameObject go = Inactive("Everyplay");
        var em = go.AddComponent<EveryplayManager>();
        em.everyPlayDefaultOn = defaultOn;
        status = em.recordStatusText = Add<Text>("Status");
        share = em.EveryplayShareButton = Add<Button>("Share");
        play = em.EveryplayPlayButton = Add<Button>("Play");
        em.recordingIndicator = new GameObject("Indicator");
        go.SetActive(true);
        Loop.Frames(1);
        return em;
    }

    [Fact]
    public void S5_with_recording_on_a_round_is_recorded_and_shareable_after_game_over()
    {
        EveryplayManager em = Recorder(true, out Button share, out Button play, out Text status);
        Assert.Equal("ON", status.text);
        Assert.False(share.interactable);

        em.startRecordingIfConfigured();
        Assert.True(Everyplay.isRecording);
        Assert.True(em.recordingIndicator.activeSelf);
        em.showSharingModal();                 // mid-round: stops the recording, then opens the modal
        Assert.Equal(1, Everyplay.sharingModalShown);
        // A second recording starts, since the modal ended the first.
        em.startRecordingIfConfigured();

        PlayerPrefs.SetInt("score", 120);
        em.__gameover = true;
        Loop.Frames(1);
        Assert.False(share.interactable || play.interactable);
        Assert.True(Everyplay.isRecording);    // recording goes on for additionalRecordingTime, buttons locked
        // After 1.1 s the extra recording time is over: recording stops and both buttons unlock.
        Loop.Run(1.1f);
        Assert.False(Everyplay.isRecording);
        Assert.True(share.interactable && play.interactable);
        // Two recordings: the one stopped by the mid-round modal and the final round's.
        Assert.Equal(2, Everyplay.recordingsMade);
        // The saved score 120 is written into the score_text metadata.
        Assert.Equal("120points replay. #rrr", Everyplay.metadata["score_text"]);
        em.showLastVideo();
        em.showSharingModal();
        Assert.Equal(1, Everyplay.replaysShown);
        Assert.Equal(2, Everyplay.sharingModalShown);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void S5_with_recording_off_nothing_is_recorded_and_the_option_is_saved()
    {
        EveryplayManager em = Recorder(false, out Button share, out _, out Text status);
        Assert.Equal("OFF", status.text);
        em.startRecordingIfConfigured();
        em.__gameover = true;
        Loop.Run(1.2f);
        // Even after game over nothing was recorded, so sharing stays locked and the modal is not
        // opened.
        Assert.Equal(0, Everyplay.recordingsMade);
        Assert.False(share.interactable);
        em.showSharingModal();
        Assert.Equal(0, Everyplay.sharingModalShown);

        em.nextRecordOption();                 // OFF -> ON, saved
        Assert.Equal("ON", status.text);
        Loop.Reset();
        Recorder(false, out _, out _, out status);
        Assert.Equal("ON", status.text);       // the saved choice beats the first-start default
    }

    // The manager's registry is private (its callers only register and unregister).
    static bool Registered(GlobalMessageEventReceiver r)
    {
        // Compares by reference, so the check finds this exact receiver object.
        var list = (List<GlobalMessageEventReceiver>)typeof(GlobalMessageEventManager)
            .GetField("receivers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return list.Any(x => ReferenceEquals(x, r));
    }

    [Fact]
    public void S6_global_message_fires_matching_events_and_the_receiver_unregisters_when_destroyed()
    {
        GameObject go = Inactive("Receiver");
        var receiver = go.AddComponent<GlobalMessageEventReceiver>();
        var fired = new List<string>();
        // Three events with triggers win, lose and win; each listener records its trigger and
        // index, so a firing shows which entry ran.
        receiver.MessageEvents = new[] { "win", "lose", "win" }.Select((t, i) =>
        {
            var e = new GlobalMessageEventReceiver.MessageEvent { trigger = t, _event = new GlobalMessageEventReceiver.mEvent() };
            e._event.AddListener(() => fired.Add(t + i));
            return e;
        }).ToArray();
        // Adding the component to an inactive object does not register it; activation does.
        Assert.False(Registered(receiver));
        go.SetActive(true);
        Loop.Frames(1);
        Assert.True(Registered(receiver));

        receiver.globalMessage("win");
        receiver.globalMessage("Win");
        receiver.globalMessage("draw");
        // Matching is exact and case-sensitive: "win" fires both win entries in order, while "Win"
        // and "draw" fire nothing.
        Assert.Equal(new[] { "win0", "win2" }, fired);

        UnityEngine.Object.Destroy(go);
        Loop.Frames(1);
        // Destroying the object removes the receiver from the registry within one frame.
        Assert.False(Registered(receiver));
        Assert.Empty(Loop.Errors);
    }
}

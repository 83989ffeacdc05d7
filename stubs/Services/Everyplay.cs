// Stand-in for the video-recording SDK (Everyplay): nothing is recorded or uploaded. StartRecording and
// StopRecording raise RecordingStarted and RecordingStopped; the other calls keep what they were asked
// (metadata, and how often the hub, the sharing modal and the last recording were shown), for the host to see.
using System.Collections.Generic;

public static class Everyplay
{
    public delegate void RecordingStartedDelegate();
    public delegate void RecordingStoppedDelegate();
    public delegate void UploadDidStartDelegate(int videoId);
    public delegate void UploadDidProgressDelegate(int videoId, float progress);
    public delegate void UploadDidCompleteDelegate(int videoId);

    public static event RecordingStartedDelegate RecordingStarted;
    public static event RecordingStoppedDelegate RecordingStopped;
    public static event UploadDidStartDelegate UploadDidStart;
    public static event UploadDidProgressDelegate UploadDidProgress;
    public static event UploadDidCompleteDelegate UploadDidComplete;

    /// <summary>Stand-in only: what the game asked for since the last reset.</summary>
    public static bool isRecording;
    public static int recordingsMade, hubShown, sharingModalShown, replaysShown;
    public static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

    static Everyplay()
    {
        UnityStandIn.Loop.OnReset += () =>
        {
            RecordingStarted = null; RecordingStopped = null;
            UploadDidStart = null; UploadDidProgress = null; UploadDidComplete = null;
            isRecording = false;
            recordingsMade = hubShown = sharingModalShown = replaysShown = 0;
            metadata.Clear();
        };
    }

    public static void SetMetadata(string key, object val) { metadata[key] = val; }

    public static void StartRecording()
    {
        isRecording = true;
        RecordingStarted?.Invoke();
    }

    public static void StopRecording()
    {
        if (!isRecording) return;
        isRecording = false;
        recordingsMade++;
        RecordingStopped?.Invoke();
    }

    public static void Show() { hubShown++; }
    public static void ShowSharingModal() { sharingModalShown++; }
    public static void PlayLastRecording() { replaysShown++; }
}

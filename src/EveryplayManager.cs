/*
 * Drives Everyplay gameplay recording around a round. A saved on/off option sets the user flags,
 * and recording starts on request. When the public __gameover flag rises, Update waits
 * additionalRecordingTime seconds, then stops the recording and enables the share and replay
 * buttons. Recording state is set only by the RecordingStarted and RecordingStopped events, which
 * the sharing and replay methods check. Subscriptions made in Start are removed in OnDestroy under
 * the same condition, so the two must stay matched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class EveryplayManager : MonoBehaviour {
    /// <summary>
    /// Current record option, saved under keyRecord; 0 means off and 1 means on, and values above
    /// maxStati wrap back to 0.
    /// </summary>
    private int recordSet;
    public Text recordStatusText;

    public Button EveryplayShareButton;
    public Button EveryplayShareButton2;
    public Button EveryplayPlayButton;

    private bool gameover;
    public GameObject recordingIndicator;
    public bool __user_recording_enabled;
    public bool __user_facecam_enabled;

    public bool __gameover;
    private bool __old_gameover;

    public int __score;
    string keyRecord = "recordLevel";

    /// <summary>
    /// These mirror Everyplay's recording state and are set only by the RecordingStarted and
    /// RecordingStopped handlers, not by the start and stop calls.
    /// </summary>
    bool isRecording;
    bool isRecordingFinished;
    public bool showUploadStatus = true;
    public Text uploadStatusLabel;
    Texture2D previousThumbnail;

    int maxStati = 1;
    /// <summary>
    /// gameoverReq latches the first rise of __gameover so the countdown starts once; gameoverExec
    /// keeps onGameover from running more than once.
    /// </summary>
    bool gameoverExec, gameoverReq;
    /// <summary>
    /// Seconds the recording continues after game over; Update counts this field down in place, so
    /// it is used up and not restored.
    /// </summary>
    public float additionalRecordingTime = 1.0f;

    bool showThumbnail;
    public bool makeThumbnail;
    public string NormScoreKey = "score";


    int firstStartOfEveryplay;
    public bool everyPlayDefaultOn;
    void Awake(){
        if(enabled && showUploadStatus){
            CreateUploadStatusLabel();
        }
    }

    /// <summary>
    /// Reads the saved score into the video metadata, so a score of 120 gives the text "120points
    /// replay. #rrr".
    /// </summary>
    void getMetatagScore(){
        __score = PlayerPrefs.GetInt(NormScoreKey);
        Everyplay.SetMetadata("score_text", "" + __score.ToString() + "points replay. #rrr");
    }

    /// <summary>
    /// Runs once, after the post-gameover delay: it tags the video with the score, stops recording
    /// and, only if recording is enabled, unlocks sharing and replay.
    /// </summary>
    void onGameover(){
        getMetatagScore();
        if(makeThumbnail){
        }

        stopRecording();

        if(__user_recording_enabled){
            if(EveryplayShareButton != null)
                EveryplayShareButton.interactable = true;

            if(EveryplayShareButton2 != null)
                EveryplayShareButton2.interactable = true;

            if(EveryplayPlayButton != null)
                EveryplayPlayButton.interactable = true;
        }
    }
	void Start () {
        // PlayerPrefs returns 0 for a missing key, so 0 means this setup has never run; the first
        // run seeds the record option from everyPlayDefaultOn, and later runs keep the player's
        // choice.
        firstStartOfEveryplay = PlayerPrefs.GetInt("firstTimeAccessEveryplay");
        if (firstStartOfEveryplay == 0)
        {
            if (everyPlayDefaultOn)
            {
                PlayerPrefs.SetInt("firstTimeAccessEveryplay", 1);
                PlayerPrefs.SetInt(keyRecord, 1);
            }
            else
            {
                PlayerPrefs.SetInt("firstTimeAccessEveryplay", 1);
                PlayerPrefs.SetInt(keyRecord, 0);
            }
        }
        recordSet = PlayerPrefs.GetInt(keyRecord);
        // A stored value outside the option range falls back to off.
        if (recordSet > maxStati) recordSet = 0;

        setStatusText();
        // The upload handlers write to uploadStatusLabel, so they are attached only when it
        // exists; OnDestroy detaches them under the same test.
        if (uploadStatusLabel != null)
        {
            Everyplay.UploadDidStart += UploadDidStart;
            Everyplay.UploadDidProgress += UploadDidProgress;
            Everyplay.UploadDidComplete += UploadDidComplete;
        }

        Everyplay.RecordingStarted += RecordingStarted;
        Everyplay.RecordingStopped += RecordingStopped;

        // The buttons are disabled after setStatusText, which overrides its enabling, so share and
        // replay stay locked until game over.
        stopRecording();
        if (EveryplayShareButton != null) EveryplayShareButton.interactable = false;
        if (EveryplayShareButton2 != null) EveryplayShareButton2.interactable = false;
        if (EveryplayPlayButton != null) EveryplayPlayButton.interactable = false;
        if (recordingIndicator != null) recordingIndicator.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        // Fires on the first frame __gameover is set; the buttons open at once only when no
        // recording runs, else onGameover opens them after additionalRecordingTime.
        if(__gameover && !__old_gameover && !gameoverReq){

            if(__user_recording_enabled && !isRecording){
                if(EveryplayShareButton != null)
                    EveryplayShareButton.interactable = true;

                if(EveryplayShareButton2 != null)
                    EveryplayShareButton2.interactable = true;

                if(EveryplayPlayButton != null)
                    EveryplayPlayButton.interactable = true;
            }

            gameoverReq = true;

        }

        if(gameoverReq){
            // At 60 frames per second, the default 1.0 seconds lasts about 60 frames before
            // onGameover runs.
            additionalRecordingTime -= Time.deltaTime;
            if(additionalRecordingTime < 0.0f){
                if(!gameoverExec){
                    onGameover();
                    gameoverExec = true;
                }
            }
        }

        __old_gameover = gameover;
	}

    void OnDestroy(){
        if(uploadStatusLabel != null){
            Everyplay.UploadDidStart -= UploadDidStart;
            Everyplay.UploadDidProgress -= UploadDidProgress;
            Everyplay.UploadDidComplete -= UploadDidComplete;
        }

        Everyplay.RecordingStarted -= RecordingStarted;
        Everyplay.RecordingStopped -= RecordingStopped;
    }

    void RecordingStarted(){
        isRecording = true;
        isRecordingFinished = false;
    }

    void RecordingStopped(){
        isRecording = false;
        isRecordingFinished = true;
    }
    
    void CreateUploadStatusLabel(){
    }
    
    void UploadDidStart(int videoId){
        uploadStatusLabel.text = "Upload " + videoId + " started.";
    }
    
    void UploadDidProgress(int videoId, float progress){
        // Progress is a 0 to 1 fraction; 0.456 becomes 45.6 and rounds to 46%.
        uploadStatusLabel.text = "Upload " + videoId + " is " + Mathf.RoundToInt(progress * 100f) + "% completed.";
    }
    
    void UploadDidComplete(int videoId){
        uploadStatusLabel.text = "Upload " + videoId + " completed.";
        // The label goes back to "Not uploading" two seconds after completion.
        StartCoroutine(ResetUploadStatusAfterDelay(2));
    }
    
    IEnumerator ResetUploadStatusAfterDelay(float time){
        yield return new WaitForSeconds(time);
        uploadStatusLabel.text = "Not uploading";
    }

    public void everyplayShow(){
        Everyplay.Show();
    }

    /// <summary>
    /// The buttons lock while a round records; the isRecording check keeps a second StartRecording
    /// from being issued while a recording is reported as running.
    /// </summary>
    public void startRecordingIfConfigured(){
        if (EveryplayShareButton != null) EveryplayShareButton.interactable = false;
        if (EveryplayShareButton2 != null) EveryplayShareButton2.interactable = false;
        if (EveryplayPlayButton != null) EveryplayPlayButton.interactable = false;

        if (!isRecording){
            if(__user_recording_enabled){
                Everyplay.StartRecording();
                if (recordingIndicator != null) recordingIndicator.SetActive(true);
            }
        }
    }

    public void stopRecording(){
        // Acts only while the RecordingStarted event has marked a recording as running; the flag
        // itself is cleared by the RecordingStopped handler.
        if (isRecording){
            Everyplay.StopRecording();
            if (recordingIndicator != null) recordingIndicator.SetActive(false);
        }
    }

    public void showSharingModal(){
        if (isRecording) {
            stopRecording();
        }

        // The modal opens only after a RecordingStopped event has set isRecordingFinished, and
        // only when a recording mode is enabled.
        if(isRecordingFinished){
            if (__user_facecam_enabled || __user_recording_enabled)
                Everyplay.ShowSharingModal();
        }
    }

    public void showLastVideo(){
        if (isRecordingFinished){
            if (__user_facecam_enabled || __user_recording_enabled)
                Everyplay.PlayLastRecording();
        }
    }

    public void nextRecordOption(){
        // Cycles the option and saves it: with maxStati at 1, 0 goes to 1, and 1 goes to 2, which
        // wraps to 0.
        recordSet ++;
        if (recordSet > maxStati) recordSet = 0;
        PlayerPrefs.SetInt(keyRecord, recordSet);
        setStatusText();
    }

    void setStatusText(){
        // Maps the option to the label text, the button state and the user flags that gate
        // recording, sharing and replay.
        switch (recordSet){
        case 0:
            recordStatusText.text = "OFF";
            if (EveryplayShareButton != null) EveryplayShareButton.interactable = false;
            if (EveryplayShareButton2 != null) EveryplayShareButton2.interactable = false;
            if (EveryplayPlayButton != null) EveryplayPlayButton.interactable = false;
            __user_facecam_enabled = false;
            __user_recording_enabled = false;
            break;
        case 1:
            recordStatusText.text = "ON";
            if (EveryplayShareButton != null) EveryplayShareButton.interactable = true;
            if (EveryplayShareButton2 != null) EveryplayShareButton2.interactable = true;
            if (EveryplayPlayButton != null) EveryplayPlayButton.interactable = true;
            __user_facecam_enabled = false;
            __user_recording_enabled = true;
            break;
        case 2:
            recordStatusText.text = "Facecam";
            if (EveryplayShareButton != null) EveryplayShareButton.interactable = true;
            if (EveryplayShareButton2 != null) EveryplayShareButton2.interactable = true;
            if (EveryplayPlayButton != null) EveryplayPlayButton.interactable = false;
            __user_facecam_enabled = true;
            __user_recording_enabled = false;
            break;
        }
    }
}

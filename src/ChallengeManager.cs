/*
 * Keeps exactly one of the scene's challenges active, picked at random with each challenge's
 * propability as its weight, and colours a progress slider. Start runs startBootUp once at once
 * and again 0.2 real seconds later. Each run rescans the scene for challenges, calls init on each,
 * rerolls when resetOnNewDay is set and the stored day differs from today, and rerolls whenever
 * the active count is not exactly one. A reroll resets every challenge before activating the
 * chosen one. The static instance lives from Awake until OnDestroy, which first asks every
 * challenge to save.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallengeManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this component's lifetime.
    /// </summary>
    public static ChallengeManager instance;

    //could save as long
    public DateTime timer;
    /// <summary>
    /// PlayerPrefs key holding the last day a challenge was checked, stored as a "dd/MM/yyyy"
    /// string.
    /// </summary>
    string challengeKey = "last_ch";

    bool isInitialized;
    public bool reset;
    public bool resetOnNewDay;

    public Slider challengePercentage_Slider;
    public Image sliderImage;
    public Color sliderColorNormal;
    public Color sliderColorFinished;

    /// <summary>
    /// day challenges
    /// </summary>
    public challengeImplementation[] __challenges;
    public challengeImplementation __activeChallenge;

    public bool challengesEnabled = true;
    public bool activateNextAfterClaim = true;

    void Initialize()
    {
        // Captured on every boot; checkForNewChallenge compares its date with the stored day.
        timer = System.DateTime.Now;
        isInitialized = true;
    }

    public void setPercentageBar(float percentage)
    {
        if (challengePercentage_Slider != null)
        {
            challengePercentage_Slider.value = percentage;

            if (sliderImage != null)
            {
                // Approximately lets a float progress that lands a hair off 1.0, such as
                // 0.9999999, still show the finished colour.
                if (Mathf.Approximately(percentage, 1.0f))
                {
                    sliderImage.color = sliderColorFinished;
                }
                else
                {
                    sliderImage.color = sliderColorNormal;
                }
            }
        }
    }

    void Awake()
    {
        
        instance = this;
    }

    void OnLoad(Scene s, LoadSceneMode l)
    {
    }

	// Use this for initialization
	void Start () 
    {
        startBootUp();
        // The second boot after 0.2 s of real time rescans the scene, so challenges found only
        // then are included; WaitForSecondsRealtime also elapses while the time scale is 0.
        StartCoroutine(delayedLoad());
	}

    IEnumerator delayedLoad()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        startBootUp();
    }

    void startBootUp()
    {
        Initialize();
        // Must run first, because init, the day check and the active count all iterate
        // __challenges.
        checkAvailableChallenges();
        initializeChallenges();

        if (resetOnNewDay)
        {
            checkForNewChallenge();
        }
        else
        {

        }

        int activeCount = countActiveChallenges();
        // Zero active or two or more both trigger a reroll, which resets all and activates exactly
        // one.
        if (activeCount != 1)
        {
            setRandomChallangeActive();
        }
        

        challengesEnabled = true;
    }

    /// <summary>
    /// just finished the challenge, have to claim success!
    /// </summary>
    public void OnChallangeWasFinished()
    {
    }


    /// <summary>
    /// grabs all challenges in the current scene
    /// </summary>
    void checkAvailableChallenges()
    {
        // FindObjectsOfType only returns components on active GameObjects.
        __challenges = GameObject.FindObjectsOfType<challengeImplementation>();
    }

    int countActiveChallenges()
    {
        int cnt = 0;
        foreach (var challenge in __challenges)
        {
            if (challenge._cState.active == true)
            {
                cnt++;
            }
        }

        return cnt;
    }

    public void setChallengesEnabled(bool _enabled)
    {
        challengesEnabled = _enabled;
    }

    void setChallengeKeys()
    {
        int cnt = 0;
        foreach (var ch in __challenges)
        {
            // Keys follow array position, giving "ch0", "ch1" and so on.
            ch._cState.challengeKey = "ch" + cnt;
            cnt++;
        }
    }


	void Update () 
    {
        //debug
        if (reset)
        {
            // Inspector toggle; cleared after one reroll so it fires only once.
            setRandomChallangeActive();
            reset = false;
        }
	}

    void UpdateUI()
    { 
    }

    void checkForNewChallenge()
    {
        string lastDay = PlayerPrefs.GetString(challengeKey);
        // Any stored value that is not today's date string, including none at all, rerolls the
        // challenge.
        if (lastDay != timer.Date.ToString("dd/MM/yyyy"))
        {
            setRandomChallangeActive();
        }

        // Written after the check, so later boots on the same day keep the current challenge.
        PlayerPrefs.SetString(challengeKey, DateTime.Now.Date.ToString("dd/MM/yyyy"));
    }

    int getRandomMission()
    {
        float val = 0;

        foreach (var challenge in __challenges)
        {
            val += challenge.propability;
        }

        // Weighted pick: with weights 1 and 3, val is 4; rand 2.5 becomes 1.5 after the first,
        // then -1.5 after the second, so index 1 wins, with a 3 in 4 chance.
        float rand = UnityEngine.Random.Range(0, val);
        int cnt = 0;
        foreach (var challenge in __challenges)
        {
            rand -= challenge.propability;
            if (rand < 0)
            { 
                return cnt;
            }
            cnt++;
        }

        Debug.LogWarning("MB: should not reach here! Something in my logic is faulty!");
        return 0;
    }

    void displayDay()
    {
        
    }

    public void setRandomChallangeActive()
    {
        int randChallenge = getRandomMission();

        //deactivate all

        foreach (var ch in __challenges)
        {
            // Every challenge is reset first so only the chosen one ends up active.
            ch.resetCallenge();
        }

        __challenges[randChallenge].setActive();
        __activeChallenge = __challenges[randChallenge];
    }

    /// <summary>
    /// Inspector group of the animator and the trigger and bool names used to drive challenge
    /// animations.
    /// </summary>
    [Serializable]
	public class challengeAnimator
	{
		public Animator challengesAnimator;
		public bool sendUpdate;
		public float timeTillStartTrigger = 2;
        public string startTrigger = "start";
        public string updateTrigger = "update";
        public string finishedBool = "finished";
	}

	[Serializable]
	public class challengeSounds
	{
		public AudioClip challengeUpdateSound;
		public AudioClip challengeFinishedSound;
		public Transform soundPosition;
	}

	[Serializable]
	public class challengeProgressDisplay
	{
		public Text challengeNameText;
		public Text challengeProgressValue;
	}

	public challengeAnimator Anim;
	public challengeSounds Sounds;
	public challengeProgressDisplay _challengeProgressTexts;
	public Text challengeCanvasText;
	public ParticleSystem challengeCompleteParticleSystem;

    void OnDestroy()
    {
        // Saving runs before the instance is cleared, while __challenges is still filled.
        tellChallengesToSaveTheirState();

        instance = null;
    }

    void tellChallengesToLoadTheirState()
    {
        foreach (var item in __challenges)
        {
            item.load();   
        }
    }

    void tellChallengesToSaveTheirState()
    {
        foreach (var item in __challenges)
        {
            item.save();
        }
    }

    void initializeChallenges()
    {
        foreach (var item in __challenges)
        {
            item.init();
        }
    }
}

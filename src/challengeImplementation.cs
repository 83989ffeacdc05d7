/*
 * Base behaviour for one persistent challenge. Callers feed progress through increase, then call
 * calculatePercentage, which turns the reached count into a 0 to 1 completion, fires animator
 * triggers and sounds, and runs the reward once the target is met. State lives in _cState and is
 * written to SecurePlayerPrefs under keys built from the challenge key. Most methods end by
 * refreshing the progress texts and the challenge_RevenueManager singleton. init must run first,
 * because it fetches the ChallengeManager on the same GameObject and copies its animator, sounds,
 * texts and particle system into the state that the other methods use.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The base for all challenge implementations.</summary>
public class challengeImplementation : MonoBehaviour
{
    /// <summary>
    /// Every challenge can have extra state information.
    /// Group them here.
    /// </summary>
    [System.Serializable]
    public class challengeState
    {
        public bool active;
        /// <summary>
        /// Ratio of __numberReached to numberToReach. It is written by calculatePercentage (capped
        /// at 1), by load, and by resetCallenge (set to 0).
        /// </summary>
        public float completionStatus;

        /// <summary>
        /// Once true, increase and calculatePercentage ignore further progress until resetCallenge
        /// clears it.
        /// </summary>
        public bool isCompleted;
        /// <summary>
        /// Divisor in calculatePercentage and the right-hand number of the 'reached/target' text.
        /// </summary>
        public float numberToReach;

        /// <summary>Defines if the reward Action
        /// has to be triggered manually if challenge done.
        /// If set to false, the reward is executed automatically.
        /// Use 'challengeImplementation.manualReward OPTIONAL Delegate
        /// for it.</summary>
        public bool manualRewardMode = true;

        /// <summary>Defines if the animator gets the update trigger
        /// on every progress calculation.</summary>
        public bool updateAnimatorOnUpdate = true;

        /// <summary>
        /// Persisted under '_rew'. While true, the challenge does not register itself as active or
        /// finished with the revenue manager, and challengeTargetReached skips its reward, sound
        /// and finish steps.
        /// </summary>
        public bool rewardExecuted;
        [Tooltip("Defines the extra-reward.\n0: normal Reward\ne.g. 2: additional 2 reward => Reward x 3")]
        public int rewardExtra;

        /// <summary>Database key for the challenge implementation values.</summary>
        public string challengeKey = "PleaseEnterUniqueNumberHere.";

        /// <summary> Saving the values here, so we avoid additional Read-Write management.</summary>
        public float __numberReached
        { get; set; }

        /// <summary>
        /// Filled from ChallengeManager in init. Unity does not serialize these auto-properties, so
        /// they stay empty until init runs.
        /// </summary>
        public ChallengeManager.challengeAnimator Anim
        { get; set; }

        public ChallengeManager.challengeSounds Sounds
        { get; set; }

        public Text challengeCanvasText
        { get; set; }

        public ParticleSystem challengeCompleteParticleSystem
        { get; set; }

        public ChallengeManager challengeManager
        { get; set; }
    }

    /// <summary>
    /// Simple groups some useful Text fields.
    /// </summary>
    [System.Serializable]
    public class challengeProgressDisplay
    {
        /// <summary>
        /// Auto-properties that Unity does not serialize. init copies the name and progress texts
        /// from ChallengeManager and the base text from this component's translatedBaseText field.
        /// </summary>
        public Text translatedBaseText
        { get; set; }

        public Text challengeNameText
        { get; set; }

        public Text challengeProgressValue
        { get; set; }
    }

    [System.Serializable]
    public class challengeAnimator
    {
        public Animator challengesAnimator;
        public bool sendUpdate;
        public float timeTillStartTrigger = 2f;
        public string startTrigger = "start";
        public string updateTrigger = "update";
        public string finishedBool = "finished";
    }

    [System.Serializable]
    public class challengeSounds
    {
        public AudioClip challengeUpdateSound;
        public AudioClip challengeFinishedSound;
        public Transform soundPosition;
    }

    /// <summary> Remark: just setting it to "challenge public variables" will not work.
    /// We have troublings with unity serialization then ...</summary>
    public challengeState _cState;

    /// <summary>
    /// Stored by calculatePercentage each time its gate passes. challengeTargetReached invokes it
    /// only when manualRewardMode is false.
    /// </summary>
    protected reward rewardCallback;

    // UI storing
    public Text translatedBaseText;
    public challengeProgressDisplay _challengeProgressTexts;

    /// <summary>
    /// Invoked by challengeTargetReached only when manualRewardMode is true. Calling
    /// calculatePercentage without a manual callback replaces any earlier one with null.
    /// </summary>
    protected manualReward manualRewardCallback;

    /// <summary>
    /// Limits the missing-text warning to one log per component instance; the fallback text is
    /// still pushed on every call.
    /// </summary>
    private bool textErrorThrown = false;

    [Range(0.01f, 1f)]
    public float propability = 0.5f;

    /// <summary>Resets all challenges states and limit the described values to their basis.
    /// </summary>
    public void resetCallenge()
    {
        _cState.active = false;
        _cState.isCompleted = false;
        _cState.completionStatus = 0f;
        _cState.__numberReached = 0f;
        _cState.rewardExecuted = false;
        // With active now false, actualizeUI only hides the canvas text, and save overwrites all
        // five stored values so a later load sees the reset. Clearing rewardExecuted lets the
        // reward run again if the challenge is reactivated and completed.
        actualizeUI();
        save();
    }

    /// <summary>Defines the extension onto 'ChallengeNameString'.</summary>
    public virtual string getKeyNameExtenstion()
    {
        return string.Empty;
    }

    /// <summary>Starts the challenge for the player.</summary>
    public void setActive()
    {
        // active is set first because showInitialUI, actualizeUI, setRevenueManagerActive and save
        // all branch on it.
        _cState.active = true;

        if (_cState.challengeCanvasText != null)
        {
            _cState.challengeCanvasText.enabled = true;
        }

        if (_cState.Anim.challengesAnimator != null
            && _cState.Anim.sendUpdate)
        {
            _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.updateTrigger);
        }
        showInitialUI();
        actualizeUI();
        setRevenueManagerActive();
        save();
    }

    /// <summary>Initial setup.
    /// Remains in the object and will not be lost on level changes.
    /// Requires some Callback-Functions to do some 'Sounds', 'Animation' and 'UI' management.</summary>
    public void init()
    {
        // initialisation of static exterals
        _cState.challengeKey = GetType().Name + getKeyNameExtenstion();

        // GetComponent returns null without a ChallengeManager on this GameObject, and the next
        // line then throws when it reads Anim.
        _cState.challengeManager = gameObject.GetComponent<ChallengeManager>();
        _cState.Anim = _cState.challengeManager.Anim;
        _cState.Sounds = _cState.challengeManager.Sounds;

        _challengeProgressTexts.challengeNameText = _cState.challengeManager._challengeProgressTexts.challengeNameText;
        _challengeProgressTexts.challengeProgressValue = _cState.challengeManager._challengeProgressTexts.challengeProgressValue;
        _challengeProgressTexts.translatedBaseText = translatedBaseText;

        _cState.challengeCanvasText = _cState.challengeManager.challengeCanvasText;

        _cState.challengeCompleteParticleSystem = _cState.challengeManager.challengeCompleteParticleSystem;

        // load reads keys built from challengeKey above, so the key must be derived first. For a
        // subclass named Foo with an empty extension, the entries are 'Foo_active',
        // 'Foo_completion', 'Foo_completed', 'Foo_reached' and 'Foo_rew'.
        load();

        actualizeUI();

        // A challenge completed in an earlier session whose reward never ran is handed back to the
        // revenue manager as finished, so the pending reward survives a restart.
        if (_cState.active && _cState.isCompleted && !_cState.rewardExecuted)
        {
            setRevenueMangerFinished();
        }

        // An active, unfinished challenge with an animator is registered again and its start
        // trigger is set; load's showInitialUI may already have set the same trigger.
        if (_cState.Anim.challengesAnimator != null
            && _cState.active
            && !_cState.isCompleted
            && !_cState.rewardExecuted)
        {
            setRevenueManagerActive();
            _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.startTrigger);
        }
    }

    /// <summary>Executes all stuff to do if a challenge is complete.
    /// </summary>
    public void challengeTargetReached()
    {
        // The reward, sound and finish steps run only while rewardExecuted is false; actualizeUI
        // below still runs on every call.
        if (!_cState.rewardExecuted)
        {
            if (rewardCallback != null
                && !_cState.manualRewardMode)
            {
                rewardCallback();
                _cState.rewardExecuted = true;
            }

            // In manual mode rewardExecuted is not set here, so every call made before it is set
            // elsewhere invokes the manual callback again.
            if (manualRewardCallback != null
                && _cState.manualRewardMode)
            {
                manualRewardCallback();
            }

            // With no sound position configured, the main camera's transform is stored and reused
            // by later calls.
            if (_cState.Sounds.soundPosition == null)
            {
                _cState.Sounds.soundPosition = Camera.main.gameObject.transform;
            }

            if (_cState.Sounds.challengeFinishedSound != null)
            {
                AudioSource.PlayClipAtPoint(_cState.Sounds.challengeFinishedSound,
                    _cState.Sounds.soundPosition.position);
            }

            setRevenueMangerFinished();
        }

        actualizeUI();
    }

    /// <summary>Saves all Challenge information to SecurePlayerPrefs.</summary>
    public void save()
    {
        // Booleans are stored as 1 or 0 ints; load treats any nonzero value as true.
        if (_cState.active == true)
        {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_active", 1);
        }
        else
        {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_active", 0);
        }
        SecurePlayerPrefs.SetFloat(_cState.challengeKey + "_completion", _cState.completionStatus);
        if (_cState.isCompleted == true)
        {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_completed", 1);
        }
        else
        {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_completed", 0);
        }
        SecurePlayerPrefs.SetFloat(_cState.challengeKey + "_reached", _cState.__numberReached);
        if (_cState.rewardExecuted == true)
        {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_rew", 1);
        }
        else
        {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_rew", 0);
        }
        actualizeUI();
    }

    /// <summary>Loads the Challenge information from SecurePlayerPrefs if exist.</summary>
    public void load()
    {
        if (SecurePlayerPrefs.GetInt(_cState.challengeKey + "_active") != 0)
        {
            _cState.active = true;
        }
        else
        {
            _cState.active = false;
        }
        _cState.completionStatus = SecurePlayerPrefs.GetFloat(_cState.challengeKey + "_completion");
        if (SecurePlayerPrefs.GetInt(_cState.challengeKey + "_completed") != 0)
        {
            _cState.isCompleted = true;
        }
        else
        {
            _cState.isCompleted = false;
        }
        _cState.__numberReached = SecurePlayerPrefs.GetFloat(_cState.challengeKey + "_reached");

        if (SecurePlayerPrefs.GetInt(_cState.challengeKey + "_rew") != 0)
        {
            _cState.rewardExecuted = true;
        }
        else
        {
            _cState.rewardExecuted = false;
        }

        // Sets the 'enable' trigger and shows the initial UI only for an active challenge below
        // full completion.
        if (_cState.active && _cState.completionStatus < 1f)
        {
            if (_cState.Anim.challengesAnimator != null)
            {
                _cState.Anim.challengesAnimator.SetTrigger("enable");
            }
            showInitialUI();
        }
    }

    /// <summary>Event should be called from the event trigger object.
    /// It affects the challenge-values to describe the values
    /// correct.</summary>
    public void increase(float value)
    {
        // Progress is added only while the challenge is active and unfinished and the manager has
        // challenges enabled. The completion ratio is not recomputed here; that happens in
        // calculatePercentage.
        if (_cState.active
            && !_cState.isCompleted
            && _cState.challengeManager != null
            && _cState.challengeManager.challengesEnabled
            && _cState.active
            && !_cState.isCompleted)
        {
            _cState.__numberReached += value;
        }
        // Runs even when the gate above rejected the value, though it still does nothing unless
        // the challenge is active and its reward has not run.
        setRevenueManagerActive();
    }

    /// <summary>Actualizes the UI information if a challenge is
    /// active or not.</summary>
    private void actualizeUI()
    {
        if (_cState.active == true)
        {
            // Requires init to have run, since challengeManager and challengeProgressValue are
            // used here without null checks.
            _cState.challengeManager.setPercentageBar(_cState.completionStatus);
            if (_cState.challengeCanvasText != null)
            {
                _cState.challengeCanvasText.enabled = true;
            }
            // Rounded to whole numbers, e.g. 2.6 reached of 10 shows '3/10'.
            _challengeProgressTexts.challengeProgressValue.text =
                Mathf.RoundToInt(_cState.__numberReached).ToString()
                + "/"
                + Mathf.RoundToInt(_cState.numberToReach).ToString();
            updateRevenueManager();
        }
        else
        {
            if (_cState.challengeCanvasText != null)
            {
                _cState.challengeCanvasText.enabled = false;
            }
        }
    }

    /// <summary>Shows the Initial values of the challenge.</summary>
    private void showInitialUI()
    {
        if (_cState.active == true)
        {
            if (_challengeProgressTexts.translatedBaseText != null
                && _challengeProgressTexts.challengeNameText != null)
            {
                _challengeProgressTexts.challengeNameText.text = _challengeProgressTexts.translatedBaseText.text;
            }

            updateRevenueManager();

            if (_cState.Anim.challengesAnimator != null)
            {
                _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.startTrigger);
            }
        }
    }

    /// <summary>Update the Challenge progress values while game.</summary>
    private void Update()
    {
        // Copies the base text every frame, so later changes to translatedBaseText's content reach
        // the name text and the revenue manager without a new progress event.
        updateChallengeTextUI();
    }

    /// <summary>Update the Challenge progress values.</summary>
    private void updateChallengeTextUI()
    {
        if (_cState.active == true)
        {
            if (_challengeProgressTexts.translatedBaseText != null
                && _challengeProgressTexts.challengeNameText != null)
            {
                _challengeProgressTexts.challengeNameText.text = _challengeProgressTexts.translatedBaseText.text;
            }

            // Update Revenue Manager
            if (challenge_RevenueManager.instance != null
                && _cState.active)
            {
                if (_challengeProgressTexts.translatedBaseText != null)
                {
                    challenge_RevenueManager.instance.setAchievement_Text(
                        _challengeProgressTexts.translatedBaseText.text);
                }
                else
                {
                    // MissingText
                    if (!textErrorThrown)
                    {
                        Debug.LogWarning("MB: Missing 'translatedBaseText' for '" + ToString() + "' Mission.");
                        textErrorThrown = true;
                    }

                    challenge_RevenueManager.instance.setAchievement_Text(
                        "Missing 'translatedBaseText'.");
                }
            }
        }
    }

    /// <summary>Simple helper.
    /// Access to the RevenueManagers challenge UI.</summary>
    private void updateRevenueManager()
    {
        // Pushes the name text, the rounded 'reached/target' value and rewardExtra to the revenue
        // manager. An inactive challenge pushes nothing.
        if (challenge_RevenueManager.instance != null
                && _cState.active)
        {
            if (_challengeProgressTexts.translatedBaseText != null)
            {
                challenge_RevenueManager.instance.setAchievement_Text(
                    _challengeProgressTexts.translatedBaseText.text);
            }
            else
            {
                // MissingText
                if (!textErrorThrown)
                {
                    Debug.LogWarning("MB: Missing 'translatedBaseText' for '" + ToString() + "' Mission.");
                    textErrorThrown = true;
                }

                challenge_RevenueManager.instance.setAchievement_Text(
                        "Missing 'translatedBaseText'.");
            }

            challenge_RevenueManager.instance.setAchievement_Value(
                Mathf.RoundToInt(_cState.__numberReached).ToString()
                + "/"
                + Mathf.RoundToInt(_cState.numberToReach).ToString());

            challenge_RevenueManager.instance.setAchievement_RevenueValue(
                _cState.rewardExtra);
        }
        else if (challenge_RevenueManager.instance == null)
        {
            // Logged on every call while the singleton is absent, not only once.
            Debug.LogError("Missing Revenue Manager");
        }
    }

    /// <summary>Simple helper.
    /// Access to the RevenueManagers challenge stuff.</summary>
    private void setRevenueManagerActive()
    {
        // Guarded by rewardExecuted, so the challenge does not register as active again while its
        // reward stays marked as executed.
        if (challenge_RevenueManager.instance != null
            && _cState.active
            && !_cState.rewardExecuted)
        {
            challenge_RevenueManager.instance.setChallengeActive(this);
        }
    }

    /// <summary>Simple helper.
    /// Set the RevenueManager fixed if Challenge is done.</summary>
    private void setRevenueMangerFinished()
    {
        if (challenge_RevenueManager.instance != null
            && _cState.active
            && !_cState.rewardExecuted)
        {
            challenge_RevenueManager.instance.setChallengeFinished(this);
        }
    }

    // Delegates and communication stuff
    public delegate void manualReward();

    /// <summary>
    /// For:
    /// INSTANT REWARD
    /// </summary>
    public delegate void reward();

    /// <summary>Calculate the percentage and store the values to SecurePlayerPrefs.
    /// Requires a callback for the reward.
    /// Requires a manual trigger for the reward.</summary>
    public void calculatePercentage(reward _rewardCallback,
        manualReward _manualRewardCallback = null)
    {
        // The whole calculation is skipped unless init linked a manager with challenges enabled
        // and the challenge is active and unfinished, so callbacks passed outside that state are
        // not stored.
        if (_cState.challengeManager != null
            && _cState.challengeManager.challengesEnabled
            && _cState.active
            && !_cState.isCompleted)
        {
            rewardCallback = _rewardCallback;
            manualRewardCallback = _manualRewardCallback;

            // E.g. 7 reached of 10 gives 0.7, and 12 of 10 gives 1.2, which the next branch caps
            // to 1.
            _cState.completionStatus = _cState.__numberReached / _cState.numberToReach;

            if (_cState.completionStatus >= 1.0)
            {
                _cState.completionStatus = 1.0f;

                if (!_cState.isCompleted
                    && _cState.Anim.challengesAnimator != null)
                {
                    _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.finishedBool);
                }

                // Set before challengeTargetReached, so later calls fail the gate above and the
                // completion path runs at most once until resetCallenge.
                _cState.isCompleted = true;

                if (!_cState.rewardExecuted)
                {
                    challengeTargetReached();
                }

                if (_cState.challengeCompleteParticleSystem != null)
                {
                    _cState.challengeCompleteParticleSystem.Play();
                }
            }
            else if (_cState.Anim.challengesAnimator != null
                && _cState.Anim.sendUpdate
                && _cState.updateAnimatorOnUpdate)
            {
                _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.updateTrigger);
            }

            // The update sound plays on every accepted call. On the completing call it follows the
            // finished sound played in challengeTargetReached.
            if (_cState.Sounds.soundPosition == null)
            {
                _cState.Sounds.soundPosition = Camera.main.gameObject.transform;
            }

            if (_cState.Sounds.challengeUpdateSound != null)
            {
                AudioSource.PlayClipAtPoint(
                    _cState.Sounds.challengeUpdateSound,
                    _cState.Sounds.soundPosition.position);
            }

            // Nothing here calls save, so the new completion is stored only when save next runs.
            _cState.challengeManager.setPercentageBar(_cState.completionStatus);
            actualizeUI();
        }
    }
}

/*
 * Runs the slow-motion pickup and the pause menu, which both write Time.timeScale. An
 * "Explosion"-tagged trigger sets a countdown in scaled seconds. Update holds the time scale at
 * GameSpeedOnTimeSlow while the countdown runs and, at zero, starts a recovery that FixedUpdate
 * eases back to 1. Pausing sets the time scale to 0, and the __isPaused flag blocks the
 * slow-motion code. Resuming waits out a countdown measured in real time, since scaled time stands
 * still while paused.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    public class PowerUpTimeSlow : MonoBehaviour
    {
        public bool timeSlowIsStacking = false;

        public AudioClip soundOnTimeSlow;

        float scaledDuration;
        public float GameSpeedOnTimeSlow = 0.5f;
        /// <summary>
        /// Given in real seconds; OnTriggerEnter turns it into scaled seconds.
        /// </summary>
        public float DurationOfTimeSlow = 10f;

        public GameObject activateOnTimeSlow;
        public ParticleSystem timeSlowOverFx;

        private bool __timeSlowActive = false;
        private float __timeSlowTimeLeft = 0f;

        /// <summary>
        /// While set, the end of a slow motion skips timeSlowOverFx once and clears the flag.
        /// </summary>
        private bool __externalTriggered = false;

        float realTimeLeft;

        public bool lerpEnable = true;
        public float lerpSpeed = 0.05f;
        private bool __lerpToFast = false;
        private float __timeScaleLerp = 0f;

        //Pauser Variables
        public Image PauseButtonImage;
        public Sprite PauseSprite;
        public Sprite PlaySprite;

        public Text timeLeftDisplay;

        public Transform TimeSlowCollectPrefab;

        public bool canTimeslow = true;

        void Start()
        {
            if (timeLeftDisplay != null)
            {
                timeLeftDisplay.text = "";
            }
        }

        void Update()
        {
            if (triggerBackFromPause)
            {
                // Real time is needed here because scaled time does not advance at a time scale of
                // 0.
                float hereTime = Time.realtimeSinceStartup;
                float timeLeft = TimeUntilPauseDeactivation - hereTime;
                if (hereTime > TimeUntilPauseDeactivation)
                {
                    // This resets the time scale to 1 even during slow motion; the block below
                    // sets GameSpeedOnTimeSlow again in the same frame, since __isPaused is
                    // already false.
                    Time.timeScale = 1;
                    triggerBackFromPause = false;
                    PauseTextCanvas.enabled = false;
                    __isPaused = false;
                    PauseButtonImage.sprite = PauseSprite;
                }
                if (PauseTimeLeft != null)
                {
                    // Casting truncates, so adding one shows a rounded-up count: 2.4 seconds left
                    // shows "3", and 0.3 shows "1".
                    int count = (int)timeLeft+1;
                    PauseTimeLeft.text = count.ToString();                    
                }
            }

            if (!__isPaused) //GAME NA BASE NOT PAUSE
            {
                if (__timeSlowTimeLeft > 0)
                {

                    __timeSlowTimeLeft -= Time.deltaTime;
                    __timeSlowActive = true;
                    // Written every frame, so it overrides any other change to the time scale for
                    // as long as the countdown runs.
                    Time.timeScale = GameSpeedOnTimeSlow;
                    if (timeLeftDisplay != null)
                    {
                        // Converts scaled seconds back to real ones: 5 seconds left at 0.5 speed
                        // shows 10.
                        realTimeLeft = __timeSlowTimeLeft / GameSpeedOnTimeSlow;
                        timeLeftDisplay.text = realTimeLeft.ToString(".##");
                    }
                }
                else if (__timeSlowActive)
                {
                    if (!__externalTriggered)
                    {
                        if (timeSlowOverFx != null)
                        {
                            timeSlowOverFx.Play();
                        }
                    }
                    else
                    {
                        __externalTriggered = false;
                    }

                    __lerpToFast = true;
                    // Recovery starts from the slow speed, not from the current time scale.
                    __timeScaleLerp = GameSpeedOnTimeSlow; //for lerp !!
                    __timeSlowActive = false;

                    if (timeLeftDisplay != null)
                    {
                        timeLeftDisplay.text = "";
                    }

                    if (activateOnTimeSlow != null)
                    {
                        activateOnTimeSlow.SetActive(false);
                    }
                }
            }


          


        }

        void FixedUpdate()
        {
            if (!__isPaused) //GAME NA BASE NOT PAUSE
            {
                if (__lerpToFast)
                {
                    if (lerpEnable)
                    {
                        // With lerpSpeed 0.05 starting from 0.5, the scale reads 0.525, 0.549,
                        // 0.571 and so on, one step per physics step.
                        __timeScaleLerp = Mathf.Lerp(__timeScaleLerp, 1, lerpSpeed);
                        Time.timeScale = __timeScaleLerp;
                    }
                    else
                    {
                        // Without easing, the value jumps to 1 and the check below sets the time
                        // scale at once.
                        __timeScaleLerp = 1;
                    }
                }

                // Lerp only approaches 1, so the recovery snaps to 1 once the value passes 0.95,
                // and then ends.
                if (__timeScaleLerp > 0.95f && __lerpToFast)
                {
                    __timeScaleLerp = 1;
                    __lerpToFast = false;
                    Time.timeScale = 1;
                }
            }
        }




        void OnCollisionEnter(Collision collision)
        {

        }

        void OnTriggerEnter(Collider collider)
        {
            if (canTimeslow == true)
            {
                if (collider.gameObject.tag == "Explosion")
                {
                    startTimeslow();

                    if (TimeSlowCollectPrefab != null)
                    {
                        Quaternion rotation = Quaternion.identity;
                        Vector3 pos = collider.gameObject.transform.position;
                        Transform pfx = Instantiate(TimeSlowCollectPrefab, pos, rotation);
                    }
                    Destroy(collider.gameObject);
                }
            }
        }

        public void externalTimeslow()
        {
            startTimeslow();
            __externalTriggered = true;
        }

        void startTimeslow()
        {
            // Example: 10 real seconds at 0.5 speed become 5 scaled seconds, which last 10
            // real seconds.
            scaledDuration = DurationOfTimeSlow * GameSpeedOnTimeSlow;

            if (timeSlowIsStacking == false)
            {
                __timeSlowTimeLeft = scaledDuration;
            }
            else
            {
                __timeSlowTimeLeft += scaledDuration;
            }
            __timeSlowActive = true;
            // Cancels any recovery in progress, so a new pickup returns straight to slow
            // motion.
            __lerpToFast = false;

            if (activateOnTimeSlow != null)
            {
                activateOnTimeSlow.SetActive(true);
            }
        }

        //Pauser

        public Canvas PauseTextCanvas;

        public float timeBackFromPauseToGame = 3f;
        public Text PauseTimeLeft;
        bool triggerBackFromPause = false;
        float TimeUntilPauseDeactivation;

        public bool __isPaused = false;
        public PowerUpBoost PUB;

        public bool speedPlayerUpOnTimeSlow=true;


        /// <summary>
        /// Needs PauseTextCanvas and PauseButtonImage assigned; Update keeps running at a time
        /// scale of 0, so the resume countdown still works.
        /// </summary>
        public void doPause()
        {
            PauseTextCanvas.enabled=true;

            __isPaused = true;
            triggerBackFromPause = false;
            PauseButtonImage.sprite = PlaySprite;
            Time.timeScale = 0f;
            if (PauseTimeLeft != null)
            {
                PauseTimeLeft.text = "";
            }
        }

        /// <summary>
        /// A second press does not resume at once but arms a countdown of timeBackFromPauseToGame
        /// real seconds; pressing again during the countdown restarts it.
        /// </summary>
        public void doPauseToggle()
        {
            if(__isPaused == false)
            {
                PauseTextCanvas.enabled=true;

                __isPaused = true;
                PauseButtonImage.sprite = PlaySprite;
                Time.timeScale = 0f;
                if (PauseTimeLeft != null)
                {
                    PauseTimeLeft.text = "";
                }
            }
            else
            {
                triggerBackFromPause = true;
                TimeUntilPauseDeactivation = Time.realtimeSinceStartup + timeBackFromPauseToGame;
            }
        }

        /// <summary>
        /// A deadline of now lets the next Update resume the game.
        /// </summary>
        public void instantUnpause()
        {
            triggerBackFromPause = true;
            TimeUntilPauseDeactivation = Time.realtimeSinceStartup;
        }


    }
}

/*
 * Runs a timed speed boost for the car this component sits on. A "Boost" pickup touched by
 * collision or trigger, or a call to jumpBoost, externalBoost or speedUpOnly, sets __boostActive
 * and a countdown in seconds. Update counts the countdown down, shows it and, at zero, clears the
 * flag and the boost effects. FixedUpdate eases the speeds and the camera distance offset toward
 * the boost values, eases them back in the last brakeBevoreEndTime seconds, and restores the saved
 * originals once the flag drops. Start needs a "GameCam"-tagged object with AutoCamRoadRush, plus
 * carGameController and CarController on this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;


namespace UnityStandardAssets.Vehicles.Car
{
    public class PowerUpBoost : MonoBehaviour
    {
        /// <summary>
        /// When true, each new boost adds its time to what is left instead of replacing it.
        /// </summary>
        public bool boostTimeIsStacking = false;
        public float boostTime = 5.0f;
        /// <summary>
        /// Seconds of boost remaining, counted down in Update by scaled time.
        /// </summary>
        public float __boostTimeLeft = 0f;
        public float ActiveBoostSpeed = 200.0f;
        public bool __boostActive = false;
        /// <summary>
        /// True once the original speeds and camera offset are restored; FixedUpdate clears it
        /// while boosting, so the restore runs only once after each boost.
        /// </summary>
        private bool __boostDone = true;
        /// <summary>
        /// Gates only the collision and trigger pickups; the public boost methods ignore it.
        /// </summary>
        public bool canBoost = true;
        public AudioClip soundOnBoost;

        /// <summary>
        /// Switched on when a boost starts (except through speedUpOnly) and switched off when the
        /// countdown ends.
        /// </summary>
        public GameObject[] activateOnBoost;

        private AutoCamRoadRush autocam;
        private float originalCameraDistance = 0;
        public float actualDistance = 0;
        public float CameraDistanceOnBoost = -10;
        public float CameraDistanceLerpSpeed = 0.1f;

        private carGameController carGameControl;
        public float __originalTopspeed;
        private CarController m_car;    
        public float __originalCarMaxSpeed;


        /// <summary>
        /// Length of the final stretch, in boost seconds, during which speed and camera ease back
        /// to normal.
        /// </summary>
        public float brakeBevoreEndTime = 1f;
        /// <summary>
        /// Eased speed written to both the target speed and the car's top speed; it starts at the
        /// normal target speed.
        /// </summary>
        private float actualBoostSpeed;
        public float SpeedBoostLerpSpeed = 0.1f;

        public Text timeLeftDisplay;

        public Transform BoostCollectPrefab;

        public OnCollisionActivate __OCA;
        private float timeUntilBoostEnd = 0f;

        public float shakeStrength = 0.2f;
        public screenShake _screenShake;

        // Use this for initialization
        void Start()
        {
            if (timeLeftDisplay != null)
            {
                timeLeftDisplay.text = "";
            }

            __OCA = this.gameObject.GetComponent<OnCollisionActivate>();
            // FindGameObjectWithTag returns null when nothing has the tag, so a missing "GameCam"
            // object makes this line throw.
            autocam = GameObject.FindGameObjectWithTag("GameCam").GetComponent<AutoCamRoadRush>();
            originalCameraDistance = 0f;
            actualDistance = 0;


            carGameControl = this.gameObject.GetComponent<carGameController>();
            __originalTopspeed = carGameControl.targetSpeed;
            m_car = this.gameObject.GetComponent<CarController>();
            __originalCarMaxSpeed = m_car.m_Topspeed;

            actualBoostSpeed = __originalTopspeed;

            StartCoroutine(shakeLoop());
        }

        /// <summary>
        /// Runs for the object's lifetime, checking every 0.3 seconds of scaled time and shaking
        /// only while a boost is active; at a time scale of 0.5 the checks come every 0.6 real
        /// seconds.
        /// </summary>
        IEnumerator shakeLoop()
        {
            while (true)
            {
                if(__boostActive)
				{
                    _screenShake.camShake(0.3f,shakeStrength);                
                }
                yield return new WaitForSeconds(0.3f);;                
            }
        }



        // Update is called once per frame
        void Update()
        {
            // Scaled deltaTime means slow motion stretches the boost: 5 boost seconds at a time
            // scale of 0.5 last 10 real seconds.
            if (__boostTimeLeft > 0)
            {
                __boostTimeLeft -= Time.deltaTime;
                
                if (timeLeftDisplay != null)
                {
                    // With ".##", 3.456 shows as "3.46" and 0.5 as ".5".
                    timeLeftDisplay.text = __boostTimeLeft.ToString(".##");
                }
            }
            else if (__boostActive)
            {   
                if (timeLeftDisplay != null)
                {
                    timeLeftDisplay.text = "";
                }                 

                carGameControl.targetSpeed = __originalTopspeed;
                __boostActive = false;              
                __OCA.boosting = false;

                if (activateOnBoost != null)
                {
                    foreach (var item in activateOnBoost)
                    {
                        item.SetActive(false);
                    }
                }
            }
        }

        void FixedUpdate()
        {
            if (__boostActive)
            {
                // Each physics step closes SpeedBoostLerpSpeed of the remaining gap, so the ramp
                // follows the fixed timestep rather than the frame rate: going from 100 toward 200
                // at 0.1, the speed reads 110, 119, 127.1. With boostTime 5 and brakeBevoreEndTime
                // 1, four seconds ramp up and the last second eases back.
                if (__boostTimeLeft > brakeBevoreEndTime)
                {
                    //Very nice Lerping not depending on deltaTime but on FixedUpdate only!!!!
                    actualBoostSpeed = Mathf.Lerp(actualBoostSpeed, ActiveBoostSpeed, SpeedBoostLerpSpeed);
                    carGameControl.targetSpeed = actualBoostSpeed;

                    m_car.m_Topspeed = actualBoostSpeed;

                    // Eases the camera offset toward CameraDistanceOnBoost, for example from 0
                    // toward -10.
                    actualDistance = Mathf.Lerp(actualDistance, CameraDistanceOnBoost, CameraDistanceLerpSpeed);
                    autocam.m_distanceOffset = actualDistance;
                }
                else
                {
                    actualBoostSpeed = Mathf.Lerp(actualBoostSpeed, __originalTopspeed, SpeedBoostLerpSpeed);
                    carGameControl.targetSpeed = actualBoostSpeed;
                    m_car.m_Topspeed = actualBoostSpeed;

                    actualDistance = Mathf.Lerp(actualDistance, originalCameraDistance, CameraDistanceLerpSpeed);
                    autocam.m_distanceOffset = actualDistance;
                }

                __boostDone = false;
            }
            else
            {
                // The restore runs once; the top speed goes back to the car's own saved maximum,
                // while the target speed returns to the saved carGameController value.
                if (!__boostDone)
                {
                    autocam.m_distanceOffset = originalCameraDistance;
                    carGameControl.targetSpeed = __originalTopspeed;
                    m_car.m_Topspeed = __originalCarMaxSpeed;
                    __boostDone = true;
                }
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (canBoost == true)
            {
                if (collision.gameObject.tag == "Boost")
                {
                    __boostActive = true;
                    __OCA.boosting = true;

                    // Example with stacking on: 2 seconds left plus boostTime 5 gives 7; with
                    // stacking off, the timer resets to 5.
                    if (boostTimeIsStacking == false)
                    {
                        __boostTimeLeft = boostTime;
                    }
                    else
                    {
                        __boostTimeLeft += boostTime;
                    }

                    if (soundOnBoost != null)
                    {
                        AudioSource.PlayClipAtPoint(soundOnBoost, transform.position);
                    }

                    if (activateOnBoost != null)
                    {
                        foreach (var item in activateOnBoost)
                        {
                            item.SetActive(true);
                        }
                    }


                    // The collect effect spawns unrotated where the pickup was.
                    if (BoostCollectPrefab != null)
                    {                       
                        Quaternion rotation = Quaternion.identity;
                        Vector3 pos = collision.gameObject.transform.position;
                        Transform pfx = Instantiate(BoostCollectPrefab, pos, rotation);
                    }
                    // Destroying the pickup stops it from being collected again.
                    Destroy(collision.gameObject);
                }
            }
        }

        /// <summary>
        /// Same pickup handling as OnCollisionEnter, for pickups that use trigger colliders.
        /// </summary>
        void OnTriggerEnter(Collider collider)
        {
            if (canBoost == true)
            {
                if (collider.gameObject.tag == "Boost")
                {
                    __boostActive = true;
                    __OCA.boosting = true;

                    if (boostTimeIsStacking == false)
                    {
                        __boostTimeLeft = boostTime;
                    }
                    else
                    {
                        __boostTimeLeft += boostTime;
                    }

                    if (soundOnBoost != null)
                    {
                        AudioSource.PlayClipAtPoint(soundOnBoost, transform.position);
                    }


                    if (activateOnBoost != null)
                    {
                        foreach (var item in activateOnBoost)
                        {
                            item.SetActive(true);
                        }
                    }


                    if (BoostCollectPrefab != null)
                    {                        
                        Quaternion rotation = Quaternion.identity;
                        Vector3 pos = collider.gameObject.transform.position;
                        Transform pfx = Instantiate(BoostCollectPrefab, pos, rotation);
                    }
                    Destroy(collider.gameObject);
                }
            }
        }

        /// <summary>
        /// Boosts for a caller-given duration and skips the canBoost check; it honours stacking,
        /// plays the sound and spawns the effect at the car instead of destroying a pickup.
        /// </summary>
        public void jumpBoost(float time)
        {
            __boostActive = true;
            __OCA.boosting = true;

            if (boostTimeIsStacking == false)
            {
                __boostTimeLeft = time;
            }
            else
            {
                __boostTimeLeft += time;
            }

            if (soundOnBoost != null)
            {
                AudioSource.PlayClipAtPoint(soundOnBoost, transform.position);
            }

            if (activateOnBoost != null)
            {
                foreach (var item in activateOnBoost)
                {
                    item.SetActive(true);
                }
            }


            if (BoostCollectPrefab != null)
            {
                Quaternion rotation = Quaternion.identity;
                Vector3 pos = transform.position;
                Transform pfx = Instantiate(BoostCollectPrefab, pos, rotation);
            }
        }

        /// <summary>
        /// Always replaces the remaining time, with no sound or collect effect.
        /// </summary>
        public void externalBoost(float time)
        {
            __boostActive = true;
            __OCA.boosting = true;
            __boostTimeLeft = time;

            if (activateOnBoost != null)
            {
                foreach (var item in activateOnBoost)
                {
                    item.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Sets only the flag and the timer, so the effects and __OCA.boosting are not switched on,
        /// though Update still switches them off when the countdown ends.
        /// </summary>
        public void speedUpOnly(float time)
        {
            __boostActive = true;
            __boostTimeLeft = time;
        }
    }
}

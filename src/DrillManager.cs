/*
 * Runs the tap-driven drill minigame and its idle warehouse. FixedUpdate turns taps into
 * acceleration, which is clamped and decays between taps. The acceleration drives a drill speed
 * between an upgrade-based floor and 1. Passing 1, or rising above a moving optimal band, causes
 * an overheat that blocks taps and progress for a while. Progress grows with speed, plus a bonus
 * inside the band. Each full bar pays the drill head value, sometimes doubled, then updates
 * missions and buttons and fires _DrillReward. At start, the warehouse accrues money for elapsed
 * time, capped by its capacity and kept in SecurePlayerPrefs until claimed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DrillManager : MonoBehaviour
{
    public static string warehouseKey = "warehouseStored";

    public float minAudioPitch = 0.5f;

    public Slider tapBarSlider;
    public Slider progressSlider;

    public Scrollbar optRangeScrollbar;

    public Slider storageFullValueSlider;
    public Image storageColorImage;
    public Image drillBackgroundImage;

    public Text storageFullValue;

    public GameObject overHeatObject;

    public GameObject CombatTextPrefab;
    public Transform CompatTextSpawnPosition;

    public Text drillRewardValue;
    public Text drillSpeedValue;

    public AudioSource drillSound;
    public ParticleSystem overheatFX;

    public Text storageText;

    private float __RotSpeed = 1000;

    float __drillSpeed = 0;
    float __minDrillSpeed = 0;

    float __drillAcceleration = 0;
    public float drillAccelerationDrag = 0.1f;
    public float minAcceleration = -0.5f;
    public float maxAcceleration = 0.5f;
    public float accelerationPerTap = 50;
    public float overheatDuration = 2f;

    float __doubleMoneyPropability = 0;

    public float maxDrehzahl = 0.75f;

    float __progressValue = 0;
    float overheatRestTime = 0;

    public OutOfGameTimer storageTimer;
    public double storageTimeDivisor = 1000;
    double storageClaim = 0;
    double storageClaimStored = 0;

    public RectTransform __tapBarSlider_T;
    public RectTransform __optRangeScrollbar_T;

    public float adjustFactorForSliderSizes = 0.1f;

    bool tapped = false;
    public Color normalColor;
    public Color optRangeStartColor;
    public Color optRangeMidColor;
    public Color optRangeEndColor;
    public Color overHeatColor;

    public DrillStatsButtons dsb;
    public planeStatsButtons psb;

    [Serializable]
    public class mEvent : UnityEvent { };
    public mEvent _DrillReward;

    // Use this for initialization
    void Start ()
    {
        actualizeUI();
        actualizeStats();

        actualizeWareHouse();
    }

    public void drillTap()
    {
        // Several taps between two fixed steps count as one, since this only sets a flag that
        // FixedUpdate consumes.
        tapped = true;
    }


    private void actualizeWareHouse()
    {
        double DrillHead = DrillStats.instance.getDrillHead();
        // Elapsed earnings are the drill head value times the seconds since the timer's last
        // reset, divided by storageTimeDivisor: 5 × 3600 / 1000 = 18, added to the amount already
        // stored.
        storageClaim = DrillHead * storageTimer.getSecondsSinceReset() / storageTimeDivisor;

        storageClaimStored = SecurePlayerPrefs.GetDouble(warehouseKey);
        storageClaim += storageClaimStored;

        bool full = false;

        double warehouse = DrillStats.instance.getDrillWarehouse();
        if (storageClaim > warehouse)
        {
            storageClaim = warehouse;
            full = true;
        }

        // The capped total is stored and the timer reset together, so the same seconds are not
        // counted again on the next start.
        SecurePlayerPrefs.SetDouble(warehouseKey, storageClaim);
        storageTimer.reset();

        storageText.text = "$ " + df.instance.toString(storageClaim);

        // This fill ratio from 0 to 1 picks the bar colour at thirds; the text shows it as a
        // percentage, or FULL when capped.
        float percentageF = (float)(storageClaim / warehouse);
        storageFullValueSlider.value = percentageF;

        if (percentageF < 0.33f)
            storageColorImage.color = warehouseLow;
        else if (percentageF < 0.66f)
            storageColorImage.color = warehouseMed;
        else
            storageColorImage.color = warehouseFull;

        if (!full)
            storageFullValue.text = df.instance.toString(percentageF * 100f) + "%";
        else
            storageFullValue.text = "FULL";

        if(warehousePanel != null)
        {
            // The panel is only switched on here, once the fill reaches warehouseMinShowPerc.
            if(percentageF >= warehouseMinShowPerc)
            {
                warehousePanel.SetActive(true);
            }
        }

    }

    private void OnDestroy()
    {
        storageTimer.reset();
    }

    public void UI_getStorageMoney()
    {
        // Pays out the current claim, then zeroes both the in-memory and the stored claim, so
        // accrual restarts from now.
        CoinBank.addCoins(storageClaim);
        storageTimer.reset();
        storageClaim = 0;
        storageText.text = "$ 0";
        SecurePlayerPrefs.SetDouble(warehouseKey, 0);
    }

    public float warehouseMinShowPerc = 0.1f;

    private void actualizeStats()
    {
        // Stats are reread from DrillStats every fixed step, so upgrades apply at once: gearing
        // sets the band width, automatic the speed floor, sensors the double-money chance and
        // motor the rotation speed.
        optRange = (float) DrillStats.instance.getDrillGearing();
        __minDrillSpeed = (float)DrillStats.instance.getDrillAutomatic();
        __doubleMoneyPropability = (float)DrillStats.instance.getDrillSensors();

        __RotSpeed = (float)DrillStats.instance.getDrillMotor();
    }

	// Update is called once per frame
	void Update ()
    {
        actualizeUI();
	}

    float optRange = 0.2f;
    public float optRangeMoveFrequency  = 1;
    public float optRangeMoveRange = 0.2f;
    public AnimationCurve optRangeRandomMovement;
    public float __optRangeCenter = 0;

    float timeInOptrange = 0f;

    public float colorLerpSpeed = 0.5f;

    public bool __isOverheated = false;
    public bool __isOptimal = false;

    bool __isOverheated_old = false;

    [Range(1.1f,20)]
    public float drillOptMultiplier = 3f;
    [Range(0, 1)]
    public float __drillOptimalHit = 0;
    [Range(10, 100)]
    public float ProgressReduction = 50f;
    public float __progressSpeed = 0;
    public float __progressIncrement = 0;

    public Color warehouseLow;
    public Color warehouseMed;
    public Color warehouseFull;

    public GameObject warehousePanel;

    public Image progressImagaColorOpt;
    public Color optColorProgress;
    public Color normalColorProgress;

    void FixedUpdate()
    {
		actualizeStats();

        overheatRestTime -= Time.fixedDeltaTime;
        if (overheatRestTime < 0) __isOverheated = false;

        if(tapped)
        {
            tapped = false;
            // Each tap adds accelerationPerTap times the fixed step, 50 × 0.02 = 1 by default,
            // which the clamp then cuts to maxAcceleration; an overheated drill ignores taps.
            if(__isOverheated == false) __drillAcceleration += accelerationPerTap * Time.fixedDeltaTime;   
        } else
        {
            // The drag is subtracted once per fixed step without scaling by time, so the decay per
            // second depends on the fixed timestep.
            __drillAcceleration -= drillAccelerationDrag;
        }

        if (__drillAcceleration < minAcceleration) __drillAcceleration = minAcceleration;
        if (__drillAcceleration > maxAcceleration) __drillAcceleration = maxAcceleration;

        //adjust Drilldrive
        __drillSpeed += __drillAcceleration * Time.fixedDeltaTime;
        // The floor set by the automatic upgrade keeps the drill turning without taps.
        if(__drillSpeed < __minDrillSpeed) __drillSpeed = __minDrillSpeed;

        // Passing full speed overheats the drill and pins its speed at 1.
        if(__drillSpeed > 1)
        {
            setOverheat();
            __drillSpeed = 1;
        } 

        // The band centre swings around maxDrehzahl by a sine of amplitude optRangeMoveRange at
        // optRangeMoveFrequency cycles per second, plus a curve-driven offset.
        __optRangeCenter = maxDrehzahl + optRangeMoveRange * Mathf.Sin(2 * Mathf.PI * optRangeMoveFrequency * Time.time) + optRangeRandomMovement.Evaluate(Time.time);

        //adjust optimal area
        optRangeScrollbar.size = optRange;
        // A scrollbar handle of size s starts at value × (1 − s), so centre c maps to (c − 0.5)/(1
        // − s) + 0.5; with c 0.75 and s 0.2 that is 0.8125, which places the handle from 0.65 to
        // 0.85.
        float rangeStart = (__optRangeCenter - 0.5f) / (1 - optRange) + 0.5f;
        optRangeScrollbar.value = rangeStart;

        tapBarSlider.value = __drillSpeed;

        //adjust sound
        drillSound.pitch = minAudioPitch + (__drillSpeed * (1 - minAudioPitch));

        if (__isOverheated == false)
        {
            setDrillImageColor(__drillSpeed, __optRangeCenter, optRange);
            drillSound.volume = 0.3f;
        }
        else
        {
            drillBackgroundImage.color = overHeatColor;

            __isOptimal = false;
            drillSound.volume = 0;
        }

        // Effects switch off only on the step where the overheat has just ended, found by
        // comparing with the previous step's flag.
        if (!__isOverheated && __isOverheated_old)
        {
            overHeatObject.SetActive(false);
            overheatFX.Stop();
        }
        __isOverheated_old = __isOverheated;

        // Example: speed 0.7 plus an optimal hit of 0.5 times a multiplier of 3 gives 2.2.
        __progressSpeed = __drillSpeed + __drillOptimalHit * drillOptMultiplier;

        // Per fixed step the bar grows by progressSpeed × step × rotation speed ÷
        // (ProgressReduction × 1000): 2.2 × 0.02 × 1000 / 50000 = 0.00088, so about 1136 steps
        // fill it.
        if (__isOverheated == false) __progressIncrement += __progressSpeed * Time.fixedDeltaTime * __RotSpeed / (ProgressReduction * 1000);

        progressSlider.value = __progressIncrement;

            if (rotateSpeedDependant.instance != null)
            {
                rotateSpeedDependant.instance.__speed = __RotSpeed * __drillSpeed;
            }


        // A full bar resets to 0 without carrying over the excess and pays once; the payout is
        // doubled when a uniform draw falls below the sensors chance.
        if (__progressIncrement >= 1)
        {
            __progressIncrement = 0;

            bool doubleMoney = false;
            float prop = UnityEngine.Random.Range(0f, 1f);
            if(prop < __doubleMoneyPropability)
            {
                doubleMoney = true;

                Mission_multibleDoubleMoneyDrills.Static_addChVal(1);
            }
            giveReward(doubleMoney);
            spawnCombatText(doubleMoney);
            actualizeUI();

            dsb.UI_recalculateButtonLogic();
            psb.UI_recalculateButtonLogic();

            _DrillReward.Invoke();

            Mission_multibleDrills.Static_addChVal(1);
        }

        if(__isOptimal)
        {
            progressImagaColorOpt.color = Color.Lerp(progressImagaColorOpt.color, optColorProgress, colorLerpSpeed * Time.fixedDeltaTime);

            timeInOptrange += Time.fixedDeltaTime;
            // Each full second spent in the band adds one to the optimal-area mission.
            if (timeInOptrange > 1)
            {
                timeInOptrange = 0;
                Mission_withinOptimalArea.Static_addChVal(1);
            }
        } else
        {
            progressImagaColorOpt.color = Color.Lerp(progressImagaColorOpt.color, normalColorProgress, colorLerpSpeed * Time.fixedDeltaTime);
        }
    }

    void setOverheat()
    {
        overheatRestTime = overheatDuration;
        overHeatObject.SetActive(true);
        overheatFX.Play();
        __isOverheated = true;
        // Only forward acceleration is cancelled; a drill that is already slowing keeps its
        // negative value.
        if(__drillAcceleration > 0) __drillAcceleration = 0;
    }
    void setDrillImageColor(float speed, float optCenter, float optRange)
    {
        // The band is optCenter ± optRange/2. Below it nothing is scored and above it the drill
        // overheats. Inside, the hit rises linearly from 0 at either edge to 1 at the centre: with
        // centre 0.75, range 0.2 and speed 0.7, the hit is (0.7 − 0.65)/0.1 = 0.5.
        float oRSize = optRange / 2;
        float minOptRange = optCenter - oRSize;
        float maxOptRange = optCenter + oRSize;

        if (speed < minOptRange)
        {
            drillBackgroundImage.color = normalColor;

            __drillOptimalHit = 0;
            __isOptimal = false;

        } else if (speed > maxOptRange)
        {
            drillBackgroundImage.color = overHeatColor;

            __drillOptimalHit = 0;
            __isOptimal = false;

            setOverheat();

        } else if (speed < optCenter)
        {
            float disFromLow = speed - minOptRange;
            float disPerc = disFromLow / oRSize;

            drillBackgroundImage.color = optRangeMidColor;

            __isOptimal = true;
            __drillOptimalHit = disPerc;

        } else
        {
            float disFromCenter = speed - optCenter;
            float disPerc = disFromCenter / oRSize;

            drillBackgroundImage.color = optRangeMidColor;
            __isOptimal = true;
            __drillOptimalHit = 1 - disPerc;
        }
    }

    public void actualizeUI()
    {
        double DrillHead = DrillStats.instance.getDrillHead();
        drillRewardValue.text = "$ " + df.instance.toString(DrillHead);

        // The shown speed is rotation speed × drill speed, rounded down to hundreds: 1000 × 0.73 =
        // 730 displays as 700.
        drillSpeedValue.text = ((int)((__RotSpeed * __drillSpeed)/100)*100).ToString();

        Vector2 sizeDeltaData = __optRangeScrollbar_T.sizeDelta;
        Vector2 newData = Vector2.zero;
        // Both bars get widths proportional to the motor's rotation speed, and their heights are
        // kept.
        newData.x = adjustFactorForSliderSizes * __RotSpeed;
        newData.y = sizeDeltaData.y;
        __optRangeScrollbar_T.sizeDelta = newData;
        

        sizeDeltaData = __tapBarSlider_T.sizeDelta;
        newData = Vector2.zero;
        newData.x = adjustFactorForSliderSizes * __RotSpeed;
        newData.y = sizeDeltaData.y;
        __tapBarSlider_T.sizeDelta = newData;
    }

    void giveReward(bool doubleMoney)
    {
        double reward = DrillStats.instance.getDrillHead();
        if(doubleMoney)
        {
            reward *= 2;
        }
        CoinBank.addCoins(reward);
    }

    void spawnCombatText(bool doubleMoney)
    {
        GameObject go = Instantiate(CombatTextPrefab);
        go.transform.position = CompatTextSpawnPosition.position;
        // The reward is recomputed as in giveReward, so the text matches the amount paid while the
        // drill head value is unchanged.
        double reward = DrillStats.instance.getDrillHead();
        if (doubleMoney)
        {
            reward *= 2;
        }
        Text text = go.GetComponentInChildren<Text>();
        text.text = "$ " + df.instance.toString(reward);

        Animator an = go.GetComponentInChildren<Animator>();
        if (doubleMoney)
        {
            // The crit animation marks a doubled payout.
            an.SetTrigger("crit");
        }
        else
        {
            an.SetTrigger("dmg");
        }
            
    }
}

/*
 * Runs the continue screen. On enable it prices a revive from the level factor and LevelTimer's
 * percentage, shows the coin button only if the balance covers that price, offers a rewarded ad
 * when one is available, and starts a realtime countdown that ends the game at zero. Paying with
 * coins or finishing an ad triggers a revive. A failed or unavailable ad resumes the countdown. If
 * neither coins nor an ad can pay, game over is triggered at once. Disabling the object stops the
 * coroutines and restores the countdown length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContinueController : MonoBehaviour
{
    public Text countDownValue;
    public int countDuration = 10;
    private int originalCountDuration;

    public GameObject AdvertisementButton;

    public Text continueCostValue;
    public double continueCostFactor = 100;
    public GameObject contineCostButton;
    public double __continueCostCalc;

    public showIngameCoins coinDisplay;

    public static ContinueController instance;

    bool continuePossible = false;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void reset()
    {
        // Stops the countdown and restores countDuration from the value run saved before counting
        // began.
        StopAllCoroutines();
        countDuration = originalCountDuration;
    }

    // Use this for initialization
    void Start ()
    {		
	}

    void OnEnable()
    {
        StartCoroutine(run());
    }

    private void OnDisable()
    {
        reset();
    }

    public void showAd()
    {
        // The countdown pauses while the ad plays; addCallback restarts it if the ad fails.
        StopAllCoroutines();

        if (AdManager.instance != null)
        {
            if (AdManager.instance.advertisementAvailable())
            {
                AdManager.instance.ShowRewardedAd();
            } else
            {
                Debug.Log("Ad not ready.");
                StartCoroutine(downCounter());
            }
        }
      
    }

    public void continueWithCoins()
    {
        // The displayed coin total and the stored balance are both reduced by the same price
        // before the revive is triggered.
        coinDisplay.subtractFromStartMoney(__continueCostCalc);

        StopAllCoroutines();
        CoinBank.withdrawCoins(__continueCostCalc);
        GameStateManager.instance.triggerRevive();
    }

    IEnumerator run()
    {
        calculateContinueCost();

        continueCostValue.text = df.instance.toString(__continueCostCalc);

        double actCoins = CoinBank.getCoins();

        if(actCoins >= __continueCostCalc)
        {
            contineCostButton.SetActive(true);
            continuePossible = true;
        } else
        {
            contineCostButton.SetActive(false);
            continuePossible = false;
        }

        // Saved before downCounter starts decrementing, so reset can restore the full length for
        // the next opening.
        originalCountDuration = countDuration;

        StartCoroutine(downCounter());

        bool showAddButton = false;
        if (AdManager.instance != null)
        {
            if (AdManager.instance.advertisementAvailable())
            {
                showAddButton = true;
            }

            AdManager.instance.setAdCallback(addCallback);
        }

        if (AdvertisementButton != null)
        {
            AdvertisementButton.SetActive(showAddButton);
          
        }

        if(showAddButton == true)
        {
            continuePossible = true;
        }

        if(continuePossible == false)
        {
            StopAllCoroutines();
            GameStateManager.instance.triggerGameover();
        }
            
        yield return null;
    }

    void calculateContinueCost()
    {
        double enemyLevelFactor = Mathd.Pow(GameLevelManager.instance.enemyLevelStrengthFactor, GameLevelManager.lastLoadedLevel);

        // Example: a cost factor of 100, a strength of 1.5 at level 2 (giving 2.25) and a
        // percentage of 0.4 make a price of 90.
        __continueCostCalc = continueCostFactor * enemyLevelFactor * LevelTimer.instance.__Percentage;
    }

    void addCallback(bool success)
    {
        if(success)
        {
            GameStateManager.instance.triggerRevive();
        } else
        {
            StartCoroutine(downCounter());
        }

        if (AdvertisementButton != null)
        {
            AdvertisementButton.SetActive(false);

        }
    }

    IEnumerator downCounter()
    {
        countDownValue.text = countDuration.ToString();

        // WaitForSecondsRealtime keeps counting while Time.timeScale is zero.
        while (countDuration > 0)
        {
            yield return new WaitForSecondsRealtime(1f);
            countDuration--;
            countDownValue.text = countDuration.ToString();
        }

        GameStateManager.instance.triggerGameover();
    }
	// Update is called once per frame
	void Update ()
    {
		
	}
}

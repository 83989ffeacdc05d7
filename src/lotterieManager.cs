/*
 * Runs a coin-paid lottery screen. It shows the coin count, refreshed every 0.2 s, and charges
 * lotterieCosts to start a spin on PlayerSelector. While the spin runs it locks the listed buttons
 * and objects. The swipe controller reports the outcome: setUnlockSuccess plays effects and, on
 * failure, briefly shows the fail canvas and counts the failure. setLotterieDone sets a flag that
 * the next Update turns into re-enabling the UI. With __testLotterieLoop set, each finished spin
 * starts the next.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class lotterieManager : MonoBehaviour 
{
    public Button startLotterieButton;
    public Text coinValue;
    public string unlockedString = "unlocked";
    public string lockedString = "locked";
    double actCoins;
    public double lotterieCosts = 100;
    public bool cheatCoins;
    public PlayerSelector ps;
    public Button[] ButtonsToDeaktWhileLotterie;
    public GameObject[] objectsToDeaktWhileLotterie;
    public Animator buttonAnim;

    public ParticleSystem fxOnUnlock;
    public AudioClip soundOnUnlock;

    public ParticleSystem fxOnFail;
    public AudioClip soundOnFail;

    public float timeToShowFail = 3;
    public GameObject failCanvas;
    public bool __testLotterieLoop;

    bool __MassSwipeLotterieDone;

	// Use this for initialization
	void Start ()
    {
        actCoins = CoinBank.getCoins();
        actualizeUI();

        // Loops for as long as the coroutine keeps running, keeping the display in step with
        // outside changes.
        StartCoroutine(cyclicUI());
	}
	
    IEnumerator cyclicUI()
    {
        while (true)
        {
            actualizeUI();
            yield return new WaitForSeconds(0.2f);
        }
    }
	// Update is called once per frame
	void Update () 
    {
        if (cheatCoins)
        {
            cheatCoins = false;
            // The value returned by CoinBank.addCoins becomes the displayed count.
            actCoins = CoinBank.addCoins(1500);
            actualizeUI();

        }

        // The done flag set from the swipe controller's physics step is handled here, once, in the
        // frame update.
        if (__MassSwipeLotterieDone)
        {
            enableNextLotterie();
        }
	}

    public void CheatCoins()
    {
        cheatCoins = true;
    }

    public void startLotterie()
    {
        // withdrawCoins is evaluated first, so coins are taken whenever possible; the test loop
        // starts the spin even when the withdrawal fails.
        if (CoinBank.withdrawCoins(lotterieCosts) || __testLotterieLoop)
        {
            ps.startLotterie();
            // Shows the balance CoinBank last loaded, after the withdrawal.
            actCoins = CoinBank.getLastLoadedCoins();
            actualizeUI();
            startLotterieButton.interactable = false;
            setButtonStateWhileLotterie(false);

            setButtonAnimator(false);
        }
        else
        {

        }

        
    }

    /// <summary>
    /// Same as startLotterie without payment; the swipe controller calls it when the spin settles
    /// on an entry that cannot be unlocked, so the spin repeats.
    /// </summary>
    public void startFreeLotterie()
    {
        ps.startLotterie();
        actCoins = CoinBank.getLastLoadedCoins();
        actualizeUI();
        startLotterieButton.interactable = false;
        setButtonStateWhileLotterie(false);

        setButtonAnimator(false);

        
    }

    void actualizeUI()
    { 
        coinValue.text = df.instance.toString(actCoins);
    }

    private void setButtonStateWhileLotterie(bool state)
    {
        // Null or empty arrays are skipped.
        if (ButtonsToDeaktWhileLotterie != null && ButtonsToDeaktWhileLotterie.Length > 0)
        { 
            foreach (var button in ButtonsToDeaktWhileLotterie)
            {
                button.interactable = state;    
            }
        }

        if (objectsToDeaktWhileLotterie != null && objectsToDeaktWhileLotterie.Length > 0)
        {
            foreach (var go in objectsToDeaktWhileLotterie)
            {
                // Objects are switched off for the spin and back on by enableNextLotterie.
                go.SetActive(state);
            }
        }
       
    }

    IEnumerator delayedRemoveFailstring()
    {
        yield return new WaitForSeconds(timeToShowFail);
        if (failCanvas != null)
        {
            failCanvas.SetActive(false);    
        }
    }

    public void setUnlockSuccess(bool success)
    {
        if (success)
        {
            playUnlockSuccess(true);
        }
        else
        {
            playUnlockSuccess(false);
        }
    }

    public void playUnlockSuccess(bool success)
    {
        if (success)
        {
            if (fxOnUnlock != null)
            {
                fxOnUnlock.Play();
            }

            if (soundOnUnlock != null)
            {
                // Played at the main camera's position so it is heard at full level.
                AudioSource.PlayClipAtPoint(soundOnUnlock, Camera.main.transform.position);
            }
        }
        else //FAIL
        {
            if (fxOnFail != null)
            {
                fxOnFail.Play();
            }

            if (soundOnFail != null)
            {
                AudioSource.PlayClipAtPoint(soundOnFail, Camera.main.transform.position);
            }

            // Only failures are counted.
            incrementFailCounter();

            if (failCanvas != null)
            {
                failCanvas.SetActive(true);
                // The canvas hides itself after timeToShowFail seconds; changedTarget can hide it
                // sooner.
                StartCoroutine(delayedRemoveFailstring());
            }
        }
    }

    IEnumerator asynchronAbilitRandom()
    {
        yield return new WaitForSeconds(0.5f);
        
        yield return null;
    }

    public void changedTarget()
    {
        if (failCanvas != null)
        {
            failCanvas.SetActive(false);
        }
    }

    void setButtonAnimator(bool interactable)
    {
        if (buttonAnim != null)
        {
            if (interactable)
            {
                // Trigger names come from the inspector strings, so they must match the animator's
                // parameters.
                buttonAnim.SetTrigger(unlockedString);
            }
            else
            {
                buttonAnim.SetTrigger(lockedString);
            }
        }
    }

    public void setLotterieDone()
    {
        __MassSwipeLotterieDone = true;
    }

    void enableNextLotterie()
    {
        // Cleared first so Update runs this only once per finished spin.
        __MassSwipeLotterieDone = false;
        actualizeUI();
        setButtonStateWhileLotterie(true);
        startLotterieButton.interactable = true;
        setButtonAnimator(true);

        if (__testLotterieLoop)
        {
            // Test loop: the next paid spin starts at once.
            startLotterie();
        }
    }

    public void incrementFailCounter()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first failure stores 1.
        int failCounter = PlayerPrefs.GetInt("failcnt");
        failCounter++;

        PlayerPrefs.SetInt("failcnt", failCounter);
    }
}

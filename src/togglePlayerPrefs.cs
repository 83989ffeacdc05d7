/*
 * Keeps a boolean option in PlayerPrefs under prefsKey as 1 or 0 and mirrors it on an optional
 * Toggle and status Text. Awake loads the value, or writes enabledOnFirstStartup when the key does
 * not exist yet, and both setters save immediately. The UI is refreshed every frame, so translated
 * on and off texts that change later are picked up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class togglePlayerPrefs : MonoBehaviour {


    public string prefsKey = "prefsKey";
    public bool enabledOnFirstStartup;
    public string onText = "Prefs value is on";
    public string offText = "Prefs value is  off"; 
    public Toggle optToggleShowState;
    public Text optTextForState;
    public Text translatedOnText;
    public Text translatedOffText;
    public bool __prefsValueOn;

    void Awake()
    {
        // Writing the default on first startup means later runs take the load branch and read the
        // stored value.
        if (PlayerPrefs.HasKey(prefsKey)==false)
        {
            __prefsValueOn = enabledOnFirstStartup; 
            savePrefsState();
        }
        else
        {
            loadPrefsState();
        }
    }


    void Start()
    {
        actualizeUI();
    }

    // Update is called once per frame
    void Update()
    {
        actualizeUI();
    }

    public void setPrefsState(bool enabled)
    {
        __prefsValueOn = enabled;
        savePrefsState();
        actualizeUI();
    }
    public void btnOnly_invertPrefsState()
    {
        __prefsValueOn = !__prefsValueOn;
        savePrefsState();
        actualizeUI();
    }

    void savePrefsState()
    {
        if (__prefsValueOn)
        {
            PlayerPrefs.SetInt(prefsKey, 1);
        }
        else
        {
            PlayerPrefs.SetInt(prefsKey, 0);
        }
    }


    void loadPrefsState()
    {
        // Any nonzero stored value reads as on. Awake calls this only once the key exists.
        int load = PlayerPrefs.GetInt(prefsKey);
        if (load == 0)
        {
            __prefsValueOn = false;
        }
        else
        {
            __prefsValueOn = true;
        }
    }

    IEnumerator actualize_cyclic()
    {
        while (true)
        {
            actualizeUI();
            yield return new WaitForSeconds(0.1f);
        }
    }

    void actualizeUI()
    {
        // A linked translated Text takes precedence over the fixed onText and offText strings.
        if (optTextForState != null)
        {
            if (__prefsValueOn)
            {
                if (translatedOnText != null)
                {
                    optTextForState.text = translatedOnText.text;
                }
                else
                {
                    optTextForState.text = onText;
                }
            }
            else
            {
                if (translatedOffText != null)
                {
                    optTextForState.text = translatedOffText.text;
                }
                else
                {
                    optTextForState.text = offText;
                }
            }
        }
        if (optToggleShowState != null)
        {
            optToggleShowState.isOn = __prefsValueOn;
        }
    }
}

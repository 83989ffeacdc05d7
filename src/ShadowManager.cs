/*
 * Loads the saved shadow choice on Start, applies it to mylight as soft shadows or none, and
 * mirrors it into the optional toggles and status text. changeShadow reads Shadow_toggle, saves 1
 * or 0 under the same key and reapplies the setting.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShadowManager : MonoBehaviour
{
    /// <summary>
    /// Same key as ShadowManagerToggling, so both components read and write one saved value.
    /// </summary>
    private string keyShadow = "ShadowEnabled";
    private int ShadowsSet;
    public Toggle Shadow_toggle;
    private bool __ShadowOn = false;

    public Light mylight;

    public Toggle optToggleShowState;
    public Text optTextForState;
    public string onText = "ON";
    public string offText = "OFF";

    void Start()
    {
        computeSettings();
    }


    void setShadow()
    {
        if (__ShadowOn == true)
        {
            mylight.shadows = LightShadows.Soft;
        }
        else
        {
            mylight.shadows = LightShadows.None;
        }

        actualizeUI(__ShadowOn);
    }


    public void changeShadow() /////---- Config Load ---- Exc_ShadowLVL----------------------
    {
        // With no toggle assigned, nothing is saved or applied.
        if (Shadow_toggle != null)
        {
            if (Shadow_toggle.isOn)
            {
                __ShadowOn = true;
                PlayerPrefs.SetInt(keyShadow, 1);
            }
            else
            {
                __ShadowOn = false;
                PlayerPrefs.SetInt(keyShadow, 0);
            }

            setShadow();
        }

    }


    private void computeSettings() /////---- Config Load ---- Exc_ShadowLVL----------------------
    {
        // GetInt returns 0 for a missing key, so shadows start off on the first run; any nonzero
        // value counts as on.
        ShadowsSet = PlayerPrefs.GetInt(keyShadow);

        if (ShadowsSet == 0)
        {
            __ShadowOn = false;
            if (Shadow_toggle != null)
            {
                // Setting isOn raises the Toggle's onValueChanged when the value changes, so a
                // changeShadow listener would run and save the same value again.
                Shadow_toggle.isOn = false;
            }
        }
        else
        {
            __ShadowOn = true;
            if (Shadow_toggle != null)
            {
                Shadow_toggle.isOn = true;
            }
        }

        setShadow();
    }

    private void actualizeUI(bool onOff)
    {
        if (optToggleShowState != null)
        {
            // Same rule: changing isOn here notifies that toggle's listeners.
            optToggleShowState.isOn = onOff;
        }

        if (optTextForState != null)
        {
            if (onOff == true)
            {
                optTextForState.text = onText;
            }
            else
            {
                optTextForState.text = offText;
            }
        }
    }





}

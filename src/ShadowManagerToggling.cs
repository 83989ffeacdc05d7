/*
 * Works with the same saved shadow setting as ShadowManager, loading it on Start and saving it
 * through changeShadow, but it only sets mylight's shadows and updates no status UI.
 */
using UnityEngine;
using UnityEngine.UI;

//Repeat :) For the OptionsMenu!
public class ShadowManagerToggling : MonoBehaviour
{
    /// <summary>
    /// Shared PlayerPrefs key, so a change here is seen by ShadowManager the next time it loads.
    /// </summary>
    private string keyShadow = "ShadowEnabled";
    private int ShadowsSet;
    public Toggle Shadow_toggle;
    private bool __ShadowOn = false;

    public Light mylight;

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
    }


    public void changeShadow() /////---- Config Load ---- Exc_ShadowLVL----------------------
    {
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
        // Returns 0 when nothing is saved, which means shadows off.
        ShadowsSet = PlayerPrefs.GetInt(keyShadow);

        if (ShadowsSet == 0)
        {
            __ShadowOn = false;
            if (Shadow_toggle != null)
            {
                // Setting isOn fires onValueChanged when the value changes, which can call
                // changeShadow and save the value again.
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
}

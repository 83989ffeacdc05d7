/*
 * Maps the slider value to AudioListener.volume by dividing by the slider maximum. Value 5 on a
 * 0–10 slider sets the volume to 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class sliderToVolume : MonoBehaviour {

    public Slider volumeSlider;

    public void setVolume(float value)
    {
        AudioListener.volume = value / volumeSlider.maxValue;
    }
}

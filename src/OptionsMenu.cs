/*
 * Backs a settings menu. Start fills the resolution dropdown from Screen.resolutions and selects
 * the entry matching the current screen size. The public handlers apply the chosen resolution,
 * quality level, fullscreen flag and slider volume. SetResolution relies on dropdown indices
 * matching the cached resolutions array, so Start must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{
    public TMP_Dropdown resolutionDropdown;
    Resolution[] resolutions;

    [SerializeField]
    Slider volumeSlider;

    private void Start()
    {
        resolutions = Screen.resolutions;

        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        // Stays 0, the first option, if no entry matches the current size; if several match, the
        // last match wins.
        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            // Produces labels such as "1920 x 1080"; refresh rate is not shown, so entries can
            // look identical.
            string option = resolutions[i].width.ToString() + " x " + resolutions[i].height.ToString();
            options.Add(option);

            if(resolutions[i].width == Screen.currentResolution.width)
            {
                if(resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i;
                }
            }
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();
    }

    public void SetResolution(int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex];
        // The current fullscreen state is kept; only the size changes.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }

    public void ChangeVolume()
    {
        // AudioListener.volume is a global gain over all audio, from 0 for silent to 1 for full.
        AudioListener.volume = volumeSlider.value;
    }
}

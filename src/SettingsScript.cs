/*
 * Lists the resolutions and refresh rates the screen reports and lets player one cycle through
 * them on two buttons with the horizontal stick. The button labels hold the chosen values: cycling
 * only rewrites their text. SetDisplaySettings parses the numbers back out of that text and
 * applies them together with the fullscreen toggle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityStandardAssets.CrossPlatformInput;

public class SettingsScript : MonoBehaviour
{
    /// <summary>
    /// Latch so that one stick push moves one entry; it is released once both axes rest inside the
    /// dead zone.
    /// </summary>
    bool p1Moved = false;
    const float DEAD_ZONE = 0.25f;

    [Header("Display")]
    public Button resolutionButton;
    public Button refreshRateButton;
    public Toggle displayToggle;
    int resolutionIndex = 0;
    int refreshIndex = 0;

    List<string> possibleResolutions = new List<string>();
    List<string> possibleRefreshRates = new List<string>();

    void Start ()
    {
        FillDisplayFields();
	}

	void Update ()
    {
        DisplayUpdate();
	}

    /// <summary>
    /// Builds "WxH" and "Nhz" strings, then sets each index and label to the entry matching the
    /// current resolution; with no match the index stays 0 and the label is left unchanged.
    /// </summary>
    public void FillDisplayFields()
    {
        Resolution[] resolutions = Screen.resolutions;

        foreach (Resolution resolution in resolutions)
        {
            possibleResolutions.Add(resolution.width.ToString() + "x" + resolution.height.ToString());
            possibleRefreshRates.Add(resolution.refreshRate.ToString() + "hz");
        }
        // A numeric sort followed by Reverse puts the highest rate first: 60hz, 144hz, 75hz become
        // 144hz, 75hz, 60hz. Resolutions only have Screen.resolutions' order reversed.
        possibleRefreshRates = possibleRefreshRates.OrderBy(rate => int.Parse(rate.Replace("hz", ""))).ToList();
        possibleResolutions.Reverse();
        possibleRefreshRates.Reverse();

        // Distinct keeps first occurrences, so 1920x1080 listed at both 60 and 144 Hz appears
        // once.
        possibleResolutions = possibleResolutions.Distinct().ToList();
        possibleRefreshRates = possibleRefreshRates.Distinct().ToList();

        int i = 0;
        foreach (string resolution in possibleResolutions)
        {
            if (resolution == Screen.currentResolution.width.ToString() + "x" + Screen.currentResolution.height.ToString())
            {
                resolutionIndex = i;
                resolutionButton.GetComponentInChildren<Text>().text = resolution;
            }
            i++;
        }
        i = 0;
        foreach (string refreshRate in possibleRefreshRates)
        {
            if (refreshRate == Screen.currentResolution.refreshRate.ToString() + "hz")
            {
                refreshIndex = i;
                refreshRateButton.GetComponentInChildren<Text>().text = refreshRate;
            }
            i++;
        }
        displayToggle.isOn = Screen.fullScreen;
    }

    public void SetDisplaySettings()
    {
        // Splitting on runs of non-digits turns "1920x1080" into 1920 and 1080, and "144hz" into
        // "144" plus an empty tail, so the rate is element 0.
        string[] resolution = Regex.Split(resolutionButton.GetComponentInChildren<Text>().text, @"\D+");
        int width = int.Parse(resolution[0]);
        int height = int.Parse(resolution[1]);
        resolution = Regex.Split(refreshRateButton.GetComponentInChildren<Text>().text, @"\D+");
        int refreshRate = int.Parse(resolution[0]);
        bool fullscreen = displayToggle.isOn;
        Screen.SetResolution(width, height, fullscreen, refreshRate);
    }

    private void DisplayUpdate()
    {
        #region P1 Controls
        if (CrossPlatformInputManager.GetAxis("Horizontal_P1") < -DEAD_ZONE && !p1Moved)
        {
            // Input only acts while one of the two buttons is selected in EventSystem.current.
            if (EventSystem.current.currentSelectedGameObject == resolutionButton.gameObject)
            {
                p1Moved = true;
                // Left steps back and wraps: from index 0 of five entries it goes to 4.
                if (resolutionIndex > 0)
                {
                    resolutionIndex -= 1;
                }
                else
                {
                    resolutionIndex = possibleResolutions.Count - 1;
                }
                resolutionButton.GetComponentInChildren<Text>().text = possibleResolutions[resolutionIndex];
            }
            else if (EventSystem.current.currentSelectedGameObject == refreshRateButton.gameObject)
            {
                p1Moved = true;
                if (refreshIndex > 0)
                {
                    refreshIndex -= 1;
                }
                else
                {
                    refreshIndex = possibleRefreshRates.Count - 1;
                }
                refreshRateButton.GetComponentInChildren<Text>().text = possibleRefreshRates[refreshIndex];
            }
        }
        if (CrossPlatformInputManager.GetAxis("Horizontal_P1") > DEAD_ZONE && !p1Moved)
        {
            if (EventSystem.current.currentSelectedGameObject == resolutionButton.gameObject)
            {
                p1Moved = true;
                // Right wraps the other way, from the last entry back to 0.
                if (resolutionIndex < possibleResolutions.Count - 1)
                {
                    resolutionIndex += 1;
                }
                else
                {
                    resolutionIndex = 0;
                }
                resolutionButton.GetComponentInChildren<Text>().text = possibleResolutions[resolutionIndex];
            }
            else if (EventSystem.current.currentSelectedGameObject == refreshRateButton.gameObject)
            {
                p1Moved = true;
                if (refreshIndex < possibleRefreshRates.Count - 1)
                {
                    refreshIndex += 1;
                }
                else
                {
                    refreshIndex = 0;
                }
                refreshRateButton.GetComponentInChildren<Text>().text = possibleRefreshRates[refreshIndex];
            }
        }


        // Both axes must lie strictly within ±0.25 before another step is allowed.
        if ((CrossPlatformInputManager.GetAxis("Vertical_P1") < DEAD_ZONE && CrossPlatformInputManager.GetAxis("Vertical_P1") > -DEAD_ZONE) &&
            (CrossPlatformInputManager.GetAxis("Horizontal_P1") < DEAD_ZONE && CrossPlatformInputManager.GetAxis("Horizontal_P1") > -DEAD_ZONE))
        {
            p1Moved = false;
        }
        #endregion
    }
}

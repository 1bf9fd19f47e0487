/*
 * Drives the options scene, where buttons open and close the settings, rules and controls panels.
 * Start fills the settings widgets from StaticGameManager and the screen. It also fills the
 * resolution dropdown from Screen.resolutions and picks the saved or the current entry. The Update
 * methods write a value only when it differs from the current one. They store it in
 * StaticGameManager and, for volume, time warp and resolution, in PlayerPrefs. Back saves
 * PlayerPrefs and returns to MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Rewired;
using Rewired.UI.ControlMapper;

public class OptionController : MonoBehaviour
{
    public GameObject settingsButton;
    public GameObject controlsButton;
    public GameObject rulesButton;
    public CanvasGroup buttonsGroup;
    public GameObject settingsPanel;
    public GameObject rulesPanel;
    public GameObject controlsPanel;
    public GameObject firstSelected;
    public Slider volumeSlider;
    public Toggle timeWarpToggle;
    public Toggle fullscreenToggle;
    public Dropdown resDropdown;

    int currentOption;
    /// <summary>
    /// Filled in Start from Screen.resolutions; dropdown value i is read as resolutions[i].
    /// </summary>
    List<Resolution> resolutions;


    void Start()
    {
        // Clearing first makes firstSelected receive selection even when it is already the
        // selected object.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstSelected);

        Cursor.visible = true;

        volumeSlider.value = StaticGameManager.volume;
        fullscreenToggle.isOn = Screen.fullScreen;
        timeWarpToggle.isOn = StaticGameManager.timeWarp;

        if(!MusicController._instance.playingMenuMusic) MusicController._instance.PlayMenuMusic();

        rulesPanel.SetActive(false);
        controlsPanel.SetActive(false);
        settingsPanel.SetActive(false);

        resolutions = Screen.resolutions.ToList();
        for (int i = 0; i < resolutions.Count; i++)
        {
            // Options are appended in list order, so indices line up with resolutions only while
            // the dropdown starts with no other entries.
            resDropdown.options.Add(new Dropdown.OptionData(resolutions[i].width + " x " + resolutions[i].height));
        }

        // If the machine now lists fewer resolutions than the saved index, the current one is shown.
        int index = StaticGameManager.resDropdownValue < resolutions.Count ? StaticGameManager.resDropdownValue : FindCurrentRes();
        resDropdown.value = index;
        resDropdown.captionText.text = resDropdown.options[index].text;
    }

    public void rulesSelect()
    {
        rulesPanel.SetActive(true);
        settingsPanel.SetActive(false);
        controlsPanel.SetActive(false);
    }

    public void settingsSelect()
    {
        rulesPanel.SetActive(false);
        settingsPanel.SetActive(true);
        controlsPanel.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(volumeSlider.gameObject);
        // Dims the option buttons while the settings panel has focus; settingsBack and
        // controlsBack restore full alpha.
        buttonsGroup.alpha = 0.25f;
    }

    public void settingsBack()
    {
        rulesPanel.SetActive(false);
        settingsPanel.SetActive(false);
        controlsPanel.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(settingsButton);
        buttonsGroup.alpha = 1f;
    }

    public void controlsSelect()
    {
        rulesPanel.SetActive(false);
        settingsPanel.SetActive(false);
        controlsPanel.SetActive(true);
    }

    public void controlsBack()
    {
        rulesPanel.SetActive(false);
        settingsPanel.SetActive(false);
        controlsPanel.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(controlsButton);
        buttonsGroup.alpha = 1f;
    }

    public void UpdateTimeWarp()
    {
        if (timeWarpToggle.isOn != StaticGameManager.timeWarp)
        {
            PlayerPrefs.SetInt("TimeWarp", timeWarpToggle.isOn ? 1 : 0);
            // Saved at once so the choice outlasts the scene.
            PlayerPrefs.Save();
            StaticGameManager.timeWarp = timeWarpToggle.isOn;
        }
    }

    public void UpdateVolume()
    {
        if (volumeSlider.value != StaticGameManager.volume)
        {
            PlayerPrefs.SetFloat("Volume", volumeSlider.value);
            PlayerPrefs.Save();

            StaticGameManager.volume = volumeSlider.value;
            // AudioListener.volume scales all audio, so the new level is heard immediately.
            AudioListener.volume = StaticGameManager.volume;
        }
    }

    public void UpdateResolution()
    {
        Resolution res = resolutions[resDropdown.value];

        // Nothing is stored or applied when the chosen entry already matches the screen size.
        if (Screen.width != res.width || Screen.height != res.height)
        {
            StaticGameManager.resDropdownValue = resDropdown.value;
            // Not saved here; the PlayerPrefs.Save call in Back persists it.
            PlayerPrefs.SetInt("ResDropValue", resDropdown.value);
            // Passes the fullscreen toggle state, so a changed resolution also applies the
            // toggle's mode.
            Screen.SetResolution(res.width, res.height, fullscreenToggle.isOn);
        }
    }

    public void UpdateFullscreen()
    {
        if(fullscreenToggle.isOn != Screen.fullScreen)
        {
            Screen.fullScreen = fullscreenToggle.isOn;
        }
    }

    public void ApplySettings()
    {
        // Resolution is applied before fullscreen, and UpdateResolution carries the toggle state
        // with it.
        UpdateVolume();
        UpdateResolution();
        UpdateFullscreen();
    }

    public void Back()
    {
        // Copies the widget values into StaticGameManager before leaving the scene.
        StaticGameManager.volume = volumeSlider.value;
        StaticGameManager.fullscreen = fullscreenToggle.isOn;
        PlayerPrefs.Save();

        SceneManager.LoadScene("MainMenu");
    }

    int FindCurrentRes()
    {
        // Returns the first entry that matches both the current width and height, or 0 when none
        // does; for example, a 1000 x 700 window that is not in the list gives 0.
        for (int i = 0; i < resolutions.Count(); i++)
        {
            if (resolutions[i].width == Screen.width)
            {
                if (resolutions[i].height == Screen.height)
                {
                    return i;
                }
            }
        }
        return 0;
    }

}

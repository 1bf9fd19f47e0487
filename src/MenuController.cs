/*
 * Runs the main menu scene by switching between a start screen, where AssignController accepts
 * player assignment, and the main menu, where it does not. Start loads four settings from
 * PlayerPrefs into StaticGameManager and writes defaults for missing keys. It also copies the
 * default colours into Setup.playerColors. Each frame, Update keeps a button selected and handles
 * the hide-canvas, particle demo and cancel inputs. It then records the selection so it can be
 * restored. Buttons call the scene-loading methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Rewired;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Points at the most recently awoken instance.
    /// </summary>
    public static MenuController instance;
    public ColorPalette colorPalette;
    public ParticleSystem ps;
    public GameObject firstButton;
    public GameObject mainMenu;
    public GameObject startMenu;
    public GameObject canvas;
    public Color[] defaultColors;
    /// <summary>
    /// Selection from the previous frame, which Update restores when nothing is selected.
    /// </summary>
    GameObject lastActiveButton;

    private void Awake()
    {
        instance = this;

        // switchMenus toggles, so with one or more assigned players this opens on the main menu
        // only if the scene begins with mainMenu inactive.
        if (AssignController.Instance) // not null
        {
            if (AssignController.Instance.GetPlayerCount() >= 1)
            {
                switchMenus();
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // When more than one player is mapped, they are reset through ResetPlayers.
        if (AssignController.Instance.playerMap.Count > 1)
        {
            AssignController.Instance.ResetPlayers();
        }
        Cursor.visible = true;
        Time.timeScale = 1.0f;

        if (PlayerPrefs.HasKey("Volume"))
        {
            StaticGameManager.volume = PlayerPrefs.GetFloat("Volume");
            AudioListener.volume = StaticGameManager.volume;
        }
        else
        {
            PlayerPrefs.SetFloat("Volume", 1);
            StaticGameManager.volume = 1;
        }

        if (PlayerPrefs.HasKey("Fullscreen"))
        {
            StaticGameManager.fullscreen = PlayerPrefs.GetInt("Fullscreen") == 1 ? true : false;
        }
        else
        {
            PlayerPrefs.SetInt("Fullscreen", 0);
            StaticGameManager.fullscreen = false;
        }

        if (PlayerPrefs.HasKey("ResDropValue"))
        {
            StaticGameManager.resDropdownValue = PlayerPrefs.GetInt("ResDropValue");
        }
        else
        {
            PlayerPrefs.SetInt("ResDropValue", 0);
            StaticGameManager.resDropdownValue = 0;
        }

        if (PlayerPrefs.HasKey("TimeWarp"))
        {
            StaticGameManager.timeWarp = PlayerPrefs.GetInt("TimeWarp") == 1 ? true : false;
        }
        else
        {
            PlayerPrefs.SetInt("TimeWarp", 1);
            StaticGameManager.timeWarp = true;
        }

        // Saves once after all four keys so any written defaults persist.
        PlayerPrefs.Save();

        // Setup.playerColors has four slots, so defaultColors must hold at most four colours.
        for(int i = 0; i < defaultColors.Length; i++)
        {
            Setup.playerColors[i] = defaultColors[i];
        }

        if (!MusicController._instance.playingMenuMusic) MusicController._instance.PlayMenuMusic();
    }

    // Update is called once per frame
    void Update()
    {
        // Restores the last selection when nothing is selected, so controller navigation keeps a
        // target on the main menu.
        if (EventSystem.current.currentSelectedGameObject == null && mainMenu.activeSelf)
        {
            EventSystem.current.SetSelectedGameObject(lastActiveButton);
        }

        if (ReInput.players.GetSystemPlayer().GetButtonDown("HideCanvas"))
        {
            canvas.SetActive(!canvas.activeSelf);
        }
        if (ReInput.players.GetSystemPlayer().GetButtonDown("DemoParticles"))
        {
            SceneManager.LoadScene("ColorSelector", LoadSceneMode.Single);
        }

        // Player 0's cancel toggles between the two screens through switchMenus.
        if (ReInput.players.GetPlayer(0).GetButtonDown("UICancel"))
        {
            switchMenus();
        }
        
        // Read after the input handling, so next frame restores this frame's final selection.
        lastActiveButton = EventSystem.current.currentSelectedGameObject;
    }

    public void StartGame()
    {
        SceneManager.LoadScene("LevelSelect");
    }

    public void GoToColorPalette()
    {
        SceneManager.LoadScene("ColorSelector");
    }

    public void GoToHowToPlay()
    {
        SceneManager.LoadScene("HowToPlay");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void switchMenus()
    {
        // Entering the main menu stops further assignment and selects firstButton.
        if (!mainMenu.activeSelf)
        {
            AssignController.Instance.acceptAssignment = false;
            
            mainMenu.SetActive(true);
            startMenu.SetActive(false);

            if (EventSystem.current != null)
            {
                // Clearing first makes firstButton get selected again even if it already was,
                // since EventSystem ignores a request to select the current object.
                EventSystem.current.SetSelectedGameObject(null);
                EventSystem.current.SetSelectedGameObject(firstButton);
                lastActiveButton = EventSystem.current.currentSelectedGameObject;
            }
        }
        else if (mainMenu.activeSelf)
        {
            // Returning to the start screen drops every assigned player and reopens assignment.
            AssignController.Instance.ClearPlayers();
            AssignController.Instance.acceptAssignment = true;

            mainMenu.SetActive(false);
            startMenu.SetActive(true);
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
                // Nulled so no old button is kept while the start screen is shown.
                lastActiveButton = null;
            }
        }
    }
}

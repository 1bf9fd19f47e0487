/*
 * Runs the level select screen. Awake publishes the menu as Instance, reopens controller
 * assignment and starts menu music if needed. Start selects the first button and shows map 0, and
 * Update reselects the last button whenever selection is lost, so controller navigation always has
 * a target. SwitchMapImage shows one map preview at a time, and TriggerWarning flashes a warning
 * for 1.5 seconds. PlayerLimitReached reports whether at least two game players are assigned, or
 * the test flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class LevelSelectMenu : MonoBehaviour
{
	public GameObject firstButton;
	public GameObject warning;
	public List<Sprite> mapImages;
	public List<GameObject> maps;
	public Image mapImage;
	public static LevelSelectMenu Instance;

	public bool test = false;

	GameObject activeMap;
	GameObject lastActiveButton;
	Coroutine warningRoutine;

    public void BackButton()
    {
        // The current count is stored in Setup before leaving, for the main menu to read.
        Setup.playerCount = AssignController.Instance.GetPlayerCount();
        SceneManager.LoadScene("MainMenu");
    }

    public bool PlayerLimitReached()
    {
        if(AssignController.Instance.gamePlayerIdCounter < 2 && test == false)
        {
            return false;
        }
        return true;
    }

    public void SwitchMapImage(int i)
    {
    	// Only the previously shown map is hidden, so exactly one preview stays active.
    	if(activeMap != null)
    	{
    		activeMap.SetActive(false);
    	}
    	maps[i].SetActive(true);
    	activeMap = maps[i];
    	
    }

    public void TriggerWarning()
    {
    	// Stopping the old timer means repeated warnings restart the 1.5 s display instead of
    	// hiding it early.
    	if(warningRoutine != null)
    	{
    		StopCoroutine(warningRoutine);
    	}
    	warning.SetActive(true);
    	warningRoutine = StartCoroutine(WarningTimer());
    }

    IEnumerator WarningTimer()
    {
    	yield return new WaitForSeconds(1.5f);
    	warning.SetActive(false);
    }

    void Awake()
    {
    	Instance = this;
        AssignController.Instance.acceptAssignment = true;

        if (!MusicController._instance.playingMenuMusic)
        {
            MusicController._instance.PlayMenuMusic();
        }
    }

    void Update()
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            // Clearing first makes the event system select lastActiveButton again.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(lastActiveButton);
        }
        else
        {
            lastActiveButton = EventSystem.current.currentSelectedGameObject;
        }
    }

    void Start()
    {
        Cursor.visible = true;
        warning.SetActive(false);
        SwitchMapImage(0);

        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(firstButton);
            lastActiveButton = EventSystem.current.currentSelectedGameObject;
        }
    }
}

/*
 * Runs a match of rounds for the players placed by Maps. Start records the full timer width, then
 * calls StartGame and SpawnPlayers. Update runs the countdown bar, which hands control to players
 * and starts the round timer. A death reaches Kill, which schedules CheckAllAlive; a lone survivor
 * scores through AddPoint. The round timer's outOfTime event reaches Stalemate. Both paths start
 * DoCountdown, which respawns everyone and restarts the countdown, or flags gameOver to show the
 * end panel. Pause, Unpause and the end screen switch each player's Rewired control maps between
 * gameplay and UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Rewired;

public class GameManager : MonoBehaviour
{
	public List<m_Player> players;
	public List<Transform> spawns;

	/// <summary>
	/// Update reads this flag. While it is true, the bar shrinks and the end of the countdown
	/// either starts play or, when gameOver is set, opens the end panel.
	/// </summary>
	private bool countingDown = false;
	public float resetTime = 3f;

	public Image[] bluePoints;
	public Image[] pinkPoints;

	public Text roundText;
	public Image roundImage;
	public GameObject endRoundPop;
	public RectTransform TimerImage;
	/// <summary>
	/// These are seconds elapsed in the current countdown, reset whenever a new countdown begins.
	/// </summary>
	private float timer = 0f;
	public float TimerFullWidth;

	public GameObject pausePanel;
    public GameObject pauseFirstActive;
    public GameObject endPanel;
    public GameObject endFirstActive;

    private bool playersSpawned = false;
    private bool isPaused = false;
    private bool gameOver = false;
    public AudioClip uiSound;

    //Background effects
    public ColorPalette colorPalette;
    public CameraShake camShake;

    //Slow-mo effect
    public float timeFreezeAmount = 0.001f;
    public float timeFreezeTime = 0.2f;
    /// <summary>
    /// This handle lets a new freeze stop the running one.
    /// </summary>
    private Coroutine timeFreeze;

    //Components
    public RoundTimer roundTimer;

    public Map currentMap;

    void StartGame()
    {
        // New controller assignments are turned off for the whole match.
        AssignController.Instance.acceptAssignment = false;
        for (int i = 0; i < AssignController.Instance.GetPlayerCount(); i++)
		{
		    // Player slot i is given the Rewired id that was assigned to game player i.
		    players[i].playerId = AssignController.Instance.GetRewiredPlayer(i);
		}

		for (int i = 0; i < AssignController.Instance.GetPlayerCount(); i++)
		{
			Debug.Log("Setting controls for player " + i);
			Player rePlayer = ReInput.players.GetPlayer(AssignController.Instance.GetRewiredPlayer(i));

		    rePlayer.controllers.maps.SetAllMapsEnabled(false);
		    rePlayer.controllers.maps.SetMapsEnabled(true, "Gameplay");
		}

        isPaused = false;
        gameOver = false;
        pausePanel.SetActive(false);
        endPanel.SetActive(false);
        playersSpawned = false;

        roundTimer.InitializeTimer();
        // The subscription makes a round timeout end the round through Stalemate.
        roundTimer.outOfTime += Stalemate;
        roundTimer.SetTimer();

        TimerImage.sizeDelta = new Vector2(TimerFullWidth, TimerImage.sizeDelta.y);
        roundText.text = "Ready";

        Time.timeScale = 1f;
        Debug.Log("Time scale change: " + Time.timeScale);

        // The pop-up shows "Ready" while the first countdown runs.
        endRoundPop.SetActive(true);
        timer = 0f;
        countingDown = true;
    }

    //Pausing
    public void Pause(m_Player pausingPlayer)
    {
        Debug.Log("Pause");
        // Every player is limited to the "default" map, and only the player who paused also gets
        // "UI" to drive the pause menu.
        isPaused = true;
        Debug.Log(isPaused);
        Debug.Log(players.Count);
        
        foreach(m_Player player in players)
        {
            player.inControl = false;
            Player rePlayer = ReInput.players.GetPlayer(player.playerId);

            rePlayer.controllers.maps.SetAllMapsEnabled(false);
            rePlayer.controllers.maps.SetMapsEnabled(true, "default");
        }
        Player pauser = ReInput.players.GetPlayer(pausingPlayer.playerId);
        pauser.controllers.maps.SetMapsEnabled(true, "UI");

        pausePanel.SetActive(true);
        // Clearing the selection first makes the event system select pauseFirstActive afresh.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(pauseFirstActive);

        // A time scale of 0 stops scaled timers and physics until Unpause sets it back to 1.
        Time.timeScale = 0;
        Debug.Log("Time scale change: " + Time.timeScale);
    }

    public void Resume()
    {
    	Unpause();
    }

    public void Unpause()
    {
        Debug.Log("Unpause");
        isPaused = false;

        Time.timeScale = 1;
        Debug.Log("Time scale change: " + Time.timeScale);

        pausePanel.SetActive(false);

        foreach(m_Player player in players)
        {
            // During a countdown the countdown gives control back; the dead get none.
            player.inControl = player.isAlive && !countingDown;
            Player rePlayer = ReInput.players.GetPlayer(player.playerId);

            rePlayer.controllers.maps.SetAllMapsEnabled(false);
            rePlayer.controllers.maps.SetMapsEnabled(true, "Gameplay");
        }
    }

    public bool IsPaused()
    {
    	return isPaused;
    }

    void SpawnPlayers()
    {
        // Velocities are zeroed so players do not keep drifting from the previous round.
        foreach (m_Player player in players)
        {
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            player.GetComponent<Rigidbody2D>().angularVelocity = 0;

            // Each spawn is indexed by the player's game-player number, so spawns must hold at
            // least as many entries as there are game players.
            player.transform.position = spawns[AssignController.Instance.GetGamePlayer(player.playerId)].transform.position;
            player.cannon.transform.rotation = spawns[AssignController.Instance.GetGamePlayer(player.playerId)].transform.rotation;

            player.SetValues();

            player.Undestroy();
            player.isAlive = true;
            // Control stays off until the countdown in Update reaches resetTime.
            player.inControl = false;
        }
        playersSpawned = true;
    }

	public void Kill(m_Player player)
	{
		Debug.Log(player.name + " was killed.");
		DoTimeFreeze(timeFreezeAmount, timeFreezeTime);
		// Checked once after this step's collisions, so players killed together all count as dead.
		CancelInvoke("CheckAllAlive");
		Invoke("CheckAllAlive", 0f);
		player.inControl = false;
		camShake.Shake(new Vector3(0f, 0.4f), 0.2f);
	}

	/// <summary>
	/// With exactly one player alive, control is removed from all players, the round timer stops,
	/// and the survivor scores.
	/// </summary>
	public void CheckAllAlive()
	{
		Debug.Log("Checking alive players");
		int players_alive = 0;
		m_Player player_survived = null;

		foreach(m_Player player in players)
		{
			if(player.isAlive == true)
			{
				players_alive++;
				player_survived = player;
			}
		}

		if(players_alive == 1)
		{
			DoTimeFreeze(timeFreezeAmount, timeFreezeTime);

            foreach(m_Player player in players)
            {
                player.inControl = false;
            }

			timer = 0f;
			TimerImage.sizeDelta = new Vector2(TimerFullWidth, TimerImage.sizeDelta.y);
			roundTimer.StopTimer();
			AddPoint(player_survived);
		}
		else
		{
			// With no one or several alive, no point is given and only a freeze a third as long
			// plays.
			DoTimeFreeze(timeFreezeAmount, timeFreezeTime/3);
		}
	}

    public void DoTimeFreeze(float freezeAmount, float freezeDuration)
    {
        // When the timeWarp setting is off, no freeze happens at all.
        if (!StaticGameManager.timeWarp) return;
        // The earlier freeze is stopped by its handle, so the shorter one can't reset time early.
        if (timeFreeze != null) StopCoroutine(timeFreeze);
        timeFreeze = StartCoroutine(TimeFreeze(freezeAmount, freezeDuration));
    }

    public IEnumerator TimeFreeze(float _freezeAmount, float _freezeDuration )
    {
        Time.timeScale = _freezeAmount;
        Debug.Log("Time scale change: " + Time.timeScale);
        // The wait runs in scaled time, so it lasts about freezeDuration in real time. For
        // example, 0.2 × 0.001 gives 0.0002 scaled seconds, which takes about 0.2 real seconds at
        // a scale of 0.001.
        yield return new WaitForSeconds(_freezeDuration * _freezeAmount);
        Time.timeScale = 1f;
        Debug.Log("Time scale change: " + Time.timeScale);
    }

	private void AddPoint(m_Player winner)
	{
		winner.score ++;
		winner.UpdatePoints();
		roundImage.color = winner.playerColor;

		// The third point wins the match (mode 0), and earlier points only end the round (mode 1).
		if (winner.score < 3)
		{
			StartCoroutine(DoCountdown(1, winner));
		}
		else if(winner.score >= 3)
		{
			StartCoroutine(DoCountdown(0, winner));
		}
	}

    void Start()
    {
        Cursor.visible = false;

        // This replaces any camShake assigned in the Inspector with the component on this object.
        camShake = GetComponent<CameraShake>();

        if(StaticGameManager.gameManager == null)
        {
            StaticGameManager.gameManager = GetComponent<GameManager>();
        }

        // The width is taken before StartGame, which resets the bar to this full width.
        TimerFullWidth = TimerImage.sizeDelta.x;
		StartGame();
		SpawnPlayers();
    }

    // Update is called once per frame
    void Update()
    {
    	if(countingDown == true)
    	{
    		// This adds exactly deltaTime, so with resetTime 3 the bar empties after 3 scaled
    		// seconds.
    		timer += (resetTime * Time.deltaTime)/resetTime;
    		TimerImage.sizeDelta = new Vector2((1 - timer/resetTime)*TimerFullWidth, TimerImage.sizeDelta.y);

    		if(gameOver != true)
    		{
    			// From 3 up to 4 seconds, this block runs every frame, giving control and starting
    			// the timer again. At 4 seconds the pop-up hides and the countdown stops.
    			if(timer >= resetTime)
    			{
    				foreach (m_Player player in players)
		            {
		                player.inControl = true;
		            }
    				roundText.text = "go!";
                    if (playersSpawned == false)
                    {
                        SpawnPlayers();
                        playersSpawned = true;
                    }
                    roundTimer.StartTimer();
    			}

    			if(timer >= resetTime + 1)
    			{
    				endRoundPop.SetActive(false);
    				countingDown = false;
    			}
    		}
    		else if(gameOver == true && timer >= resetTime/4)
    		{
    			// Game over waits only resetTime/4, which is 0.75 s by default, before opening the
    			// end panel.
    			roundTimer.StopTimer();
    			endPanel.SetActive(true);
    			EventSystem.current.SetSelectedGameObject(null);
				EventSystem.current.SetSelectedGameObject(endFirstActive);

				foreach(m_Player player in players)
                {
                    player.inControl = false;
                    Player rePlayer = ReInput.players.GetPlayer(player.playerId);

                    rePlayer.controllers.maps.SetAllMapsEnabled(false);
                    rePlayer.controllers.maps.SetMapsEnabled(true, "default");
                }

                // Only game player 0 gets the UI map, so only that player drives the end menu.
                Player uiPlayer = ReInput.players.GetPlayer(AssignController.Instance.GetRewiredPlayer(0));
                uiPlayer.controllers.maps.SetMapsEnabled(true, "UI");

    			countingDown = false;
                Time.timeScale = 1.0f;
    		}

    	}
    }

    /// <summary>
    /// Mode 0 ends the match, mode 1 starts the next round after a point, and mode 2 starts it
    /// after a draw. Modes 0 and 1 both read winner, but mode 2 does not, which is why Stalemate
    /// may pass null.
    /// </summary>
    IEnumerator DoCountdown(int i, m_Player winner)
    {
    	// The wait is in scaled time, so it is paused while time is frozen.
    	yield return new WaitForSeconds(1.25f);
    	if(i == 0)
    	{
    		roundText.text = "P" + (AssignController.Instance.GetGamePlayer(winner.playerId) + 1) + " Wins";
            roundTimer.SetTimer();
            endRoundPop.SetActive(true);
            playersSpawned = false;
            SpawnPlayers();
            countingDown = true;
            gameOver = true;
    	}
    	else if(i == 1)
    	{
    		roundText.text = "P" + (AssignController.Instance.GetGamePlayer(winner.playerId) + 1) + " Scored";
            roundTimer.SetTimer();
            endRoundPop.SetActive(true);
            playersSpawned = false;
            SpawnPlayers();
            countingDown = true;
    	}
        else if(i == 2)
        {
            roundText.text = "DRAW";
            roundTimer.SetTimer();
            endRoundPop.SetActive(true);
            playersSpawned = false;
            SpawnPlayers();
            countingDown = true;
        }
    }

    /// <summary>
    /// This ends the round with no point when the round timer runs out, then shows "DRAW" through
    /// DoCountdown mode 2.
    /// </summary>
    public void Stalemate()
    {
        DoTimeFreeze(timeFreezeAmount, timeFreezeTime/3);

        foreach(m_Player player in players)
        {
            player.inControl = false;
        }

        timer = 0f;
        TimerImage.sizeDelta = new Vector2(TimerFullWidth, TimerImage.sizeDelta.y);
        roundTimer.StopTimer();
        StartCoroutine(DoCountdown(2, null));
    }

    public void Rematch()
    {
    	SceneManager.LoadScene("2PGame");

	}
	public void Quit()
	{
		SceneManager.LoadScene("MainMenu");
	}
	public void NewArena()
	{
		SceneManager.LoadScene("LevelSelect");
	}
}

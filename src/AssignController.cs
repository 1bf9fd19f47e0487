using System.Collections.Generic;
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;


/// <summary>
///     This class uses the Rewired InputManager to detect when players join
///     and assigns them to being player objects in the game scene.
///     Reference: http://www.rewiredinput.com/demos/alien-robot-demo/
/// </summary>
public class AssignController : MonoBehaviour
{
    /// <summary>
    /// Persistent singleton; any copy loaded later destroys its own GameObject in Awake.
    /// </summary>
    public static AssignController Instance { get; private set; }

    public delegate void PlayerJoined();
    /// <summary>
    /// Raised with no arguments after each successful join.
    /// </summary>
    public PlayerJoined playerJoined;

 
    /// <summary>
    /// Maps Rewired player ids to game slots, filled in join order; reset in Awake and by
    /// ClearPlayers.
    /// </summary>
    public List<PlayerMap> playerMap;
    public int maxPlayers = 4;

    /// <summary>
    /// Doubles as the player count and the next slot to hand out, so it must only change with
    /// playerMap.
    /// </summary>
    public int gamePlayerIdCounter = 0;

    public bool acceptAssignment = false;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if(Instance != this)
        {
            // Execution continues after Destroy, so a duplicate still runs the lines below until
            // it is removed.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        playerMap = new List<PlayerMap>();
    }

    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if (acceptAssignment)
        {
            // Every Rewired player is polled, including ones already joined; a repeat JoinGame
            // press from them is only ignored if their assignment map was disabled.
            for (int i = 0; i < ReInput.players.playerCount; i++)
            {
                if (ReInput.players.GetPlayer(i).GetButtonDown("JoinGame"))
                {
                    AssignNextPlayer(i);
                }
            }
        }
        
    }

    public int GetPlayerCount()
    {
        return gamePlayerIdCounter;
    }

    /// <summary>
    /// Returns 0 when the slot is unknown, which cannot be told apart from a real mapping to
    /// Rewired player 0.
    /// </summary>
    public int GetRewiredPlayer(int gamePlayerId)
    {
        foreach(PlayerMap playerMapEntry in playerMap)
        {
            if(playerMapEntry.gamePlayerId == gamePlayerId)
            {
                return playerMapEntry.rewiredPlayerId;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns 0 when the Rewired id is unmapped, the same value as game slot 0.
    /// </summary>
    public int GetGamePlayer(int rewiredId)
    {
        foreach (PlayerMap playerMapEntry in playerMap)
        {
            if (playerMapEntry.rewiredPlayerId == rewiredId)
            {
                return playerMapEntry.gamePlayerId;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the next available game player index.
    /// </summary>
    private int GetNextGamePlayerId()
    {
        // You could get more complex and remove player id's at runtime,
        // this function could return any available game player index,
        // such as the gap if a player leaves who was index 0, and index 1 is taken.
        return gamePlayerIdCounter++; 
    }

    /// <summary>
    /// Keeps only the first joined player and rejoins them as slot 0; throws if playerMap is empty.
    /// </summary>
    public void ResetPlayers()
    {
        PlayerMap firstPlayer = playerMap[0];
        
        // Clearing first zeroes the counter so the kept player gets slot 0 again.
        ClearPlayers();

        AssignNextPlayer(firstPlayer.rewiredPlayerId);
    }

    public void ClearPlayers()
    {
        foreach (PlayerMap playerMapEntry in playerMap)
        {
            // Disable all input, then enable assignment input
            ReInput.players.GetPlayer(playerMapEntry.rewiredPlayerId).controllers.maps.SetAllMapsEnabled(false);
            // Joined players get their assignment map back so they can press JoinGame again.
            ReInput.players.GetPlayer(playerMapEntry.rewiredPlayerId).controllers.maps.SetMapsEnabled(true, "Assignment");
        }

        playerMap.Clear();

        gamePlayerIdCounter = 0;
    }

    /// <summary>
    /// Ids are handed out in join order and never reused, since the counter only grows until
    /// ClearPlayers.
    /// </summary>
    private void AssignNextPlayer(int rewiredPlayerId)
    {
        // Is there room for a new Player?
        if (playerMap.Count >= maxPlayers)
        {
            // Game is full
            Debug.LogError("Max player limit already reached!");

            return;
        }


        // Get the next game index available
        int gamePlayerId = GetNextGamePlayerId();


        // Store the Player Map between Rewired Player Id and Game Player Id
        playerMap.Add(new PlayerMap(rewiredPlayerId, gamePlayerId));


        // Get the Player object, Disable assignment input, Enable UI input
        Player player = ReInput.players.GetPlayer(rewiredPlayerId);
        // Disable assignment input
        player.controllers.maps.SetMapsEnabled(false, "Assignment");
        // Enable all UI input
        player.controllers.maps.SetMapsEnabled(true, "UI");


        // If something need to be told that the player joined, this is how.
        if (playerJoined != null)
        {
            playerJoined();
        }

        Debug.Log("Added Rewired Player id " + rewiredPlayerId + " to game player " + gamePlayerId);
        // On the main menu a join also moves the menu on; other scenes only get the playerJoined
        // event.
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            MenuController.instance.switchMenus();
        }
    }

}

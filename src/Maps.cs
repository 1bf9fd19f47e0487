/*
 * Prepares the game scene for the chosen map. It activates that map, then enables and registers
 * one player per assigned game player with the GameManager. It also hands over spawn points and
 * starts the map's music.
 */
using UnityEngine;
 
public class Maps : MonoBehaviour
{
    public GameManager gameManager;
    public Map[] maps;

    public bool useDebugMap;
    public int debugMap;

    public m_Player[] players;
    public Transform[] spawns;

 
    void Start()
    {
        if (useDebugMap == false)
        {
            // Setup.mapid is the map chosen earlier, and debugMap overrides it when useDebugMap is
            // set.
            SetupGame(Setup.mapid);
        }
        else
        {
            SetupGame(debugMap);
        }
 
    }
 
    void SetupGame(int mapId)
    {
        gameManager.players.Clear();
        gameManager.currentMap = maps[mapId];
 
        //Activate map (and all children);
        maps[mapId].gameObject.SetActive(true);
 
        //Activate players on scene and add them to game manager
        for (int i = 0; i < AssignController.Instance.gamePlayerIdCounter; i++)
        {
            players[i].gameObject.SetActive(true);
            gameManager.players.Add(players[i]);

            foreach (GameObject g in players[i].playerUI)
            {
                g.SetActive(true);
            }
        }

        // With three or more players, spawns 0 to n-1 are used. With two or fewer, spawns 0 and 3
        // are used, so the array needs at least four entries.
        if (AssignController.Instance.gamePlayerIdCounter > 2)
        {
        	for (int i = 0; i < AssignController.Instance.gamePlayerIdCounter; i++)
            {
            	gameManager.spawns.Add(spawns[i]);
            }
        }
        else if(AssignController.Instance.gamePlayerIdCounter < 3)
        {
        	gameManager.spawns.Add(spawns[0]);
        	gameManager.spawns.Add(spawns[3]);
        }
        
        MusicController._instance.PlayMapMusic(mapId);
    }
}

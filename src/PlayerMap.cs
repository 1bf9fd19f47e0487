/// <summary>
/// One entry of AssignController.playerMap: a Rewired player id and the game slot it was given.
/// </summary>
public class PlayerMap
{
    public int rewiredPlayerId;
    public int gamePlayerId;

    public PlayerMap(int rewiredPlayerId, int gamePlayerId)
    {
        this.rewiredPlayerId = rewiredPlayerId;
        this.gamePlayerId = gamePlayerId;
    }
}

/*
 * Checks that players take game slots in the order they press JoinGame, that a joined player takes
 * no second slot, and that ClearPlayers lets them join afresh.
 */
using Rewired;
using Xunit;

public class JoinTests
{
    [Fact]
    public void PlayersJoinInOrderAndOnlyOnce()
    {
        Play.Start("LevelSelect");
        AssignController assign = AssignController.Instance;
        int joined = 0;
        assign.playerJoined += () => joined++;

        Play.Press(2, "JoinGame");
        Play.Press(1, "JoinGame");
        Assert.Equal(2, joined);
        // Rewired player 2 pressed first, so it holds game slot 0; the two lookups map between the
        // numberings.
        Assert.Equal(2, assign.GetRewiredPlayer(0));
        Assert.Equal(1, assign.GetRewiredPlayer(1));
        Assert.Equal(0, assign.GetGamePlayer(2));
        Assert.Equal(1, assign.GetGamePlayer(1));

        // Joining turned player 2's Assignment map off, so a second press takes no slot.
        Play.Press(2, "JoinGame");
        Assert.Equal(2, assign.GetPlayerCount());

        assign.ClearPlayers();
        Assert.Empty(assign.playerMap);
        Play.Press(2, "JoinGame");
        Assert.Equal(1, assign.GetPlayerCount());
    }
}

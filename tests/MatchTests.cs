/*
 * Plays whole matches through Play and ReInput: joining, the countdown, rounds won by pushing one
 * player into the kill edge, time-outs, double deaths and pausing. Inputs are set directly on
 * Rewired players and time is advanced with Play.Run, so every check depends on how long a step
 * runs. Reads tells which control maps a player has enabled by setting an axis and reading it
 * back, which is how the tests see maps switch between game and UI.
 */
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    static string Shown(string name) => Play.Find<Text>(name).text;

    /// <summary>Whether the player's enabled maps read the action.</summary>
    static bool Reads(int player, string action)
    {
        // Sets the axis to 1, reads it back through the enabled maps and resets it to 0 so no
        // input lingers into the game.
        Player rePlayer = ReInput.players.GetPlayer(player);
        rePlayer.Set(action, 1f);
        bool on = rePlayer.GetAxis(action) != 0f;
        rePlayer.Set(action, 0f);
        return on;
    }

    [Fact]
    public void JoinedPlayersPlayAnArenaUntilOneWinsThreeRounds()
    {
        Play.Start("MainMenu");
        Play.Press(3, "JoinGame");
        Play.Click("StartGame");
        Play.Run(Play.Frame);
        Play.Press(1, "JoinGame");
        // Set before Level2 is clicked, so the match paints player 1 green.
        Setup.playerColors[1] = Color.green;
        Play.Click("Level2");
        Play.Run(Play.Frame * 2);
        GameManager game = StaticGameManager.gameManager;
        AudioSource music = MusicController._instance.GetComponent<AudioSource>();
        Assert.True(GameObject.Find("Arena2") && !GameObject.Find("Arena1") && !GameObject.Find("Player3"));
        Assert.True(music.isPlaying && music.clip.name == "Arena2Track");
        // Players are listed in join order, so Rewired 3, who joined first, is game.players[0].
        Assert.Equal(new[] { 3, 1 }, game.players.Select(p => p.playerId));
        Assert.Equal(GameObject.Find("Spawn4").transform.position, game.players[1].transform.position);
        Assert.Equal(Color.green, game.players[1].GetComponent<PlayerColor>().playerColor);
        Assert.Equal("Ready", Shown("RoundText"));
        Play.Run(1.5f);
        Assert.InRange(Play.Find<RectTransform>("TimerBar").sizeDelta.x, 150f, 250f);
        Assert.False(game.players[0].inControl);
        // Pausing and resuming in the countdown gives nobody control before it ends.
        Play.Press(3, "Pause");
        Play.Press(3, "Pause");
        Assert.False(game.IsPaused() || game.players[0].inControl);
        Play.Run(1.6f);
        Assert.Equal("go!", Shown("RoundText"));
        Assert.True(game.players[0].inControl);
        Play.Run(0.5f);
        Assert.Equal("59", Shown("RoundTimer"));

        // Player 2 drives itself into the kill edge each round; each match ends through another button.
        Player loser = ReInput.players.GetPlayer(1);
        string[] buttons = { "Rematch", "NewArena", "EndQuit" }, scenes = { "2PGame", "LevelSelect", "MainMenu" };
        // Each pass is one match of three rounds, all won by game.players[0]; buttons and scenes
        // pair by index, so match 0 rematches into 2PGame, match 1 returns to LevelSelect and
        // match 2 quits to MainMenu.
        for (int match = 0; match < 3; match++)
        {
            game = StaticGameManager.gameManager;
            for (int round = 1; round <= 3; round++)
            {
                loser.Set("MoveHorizontal", 1f);
                Play.Run(1f);
                loser.Set("MoveHorizontal", 0f);
                Play.Run(1.5f);
                Assert.Equal(round, game.players[0].score);
                Assert.True(game.players[0].points[round - 1].enabled);
                Assert.Equal(round < 3 ? "P1 Scored" : "P1 Wins", Shown("RoundText"));
                Assert.Equal(game.players[0].playerColor, Play.Find<Image>("RoundImage").color);
                Play.Run(4f);
            }
            Assert.NotNull(GameObject.Find("EndPanel"));
            // On the end panel only the winner, Rewired 3, reads UI input; the loser reads neither
            // UI nor movement.
            Assert.True(Reads(3, "UIHorizontal") && !Reads(1, "UIHorizontal") && !Reads(1, "MoveVertical"));
            Play.Click(buttons[match]);
            Play.Run(Play.Frame * 2);
            // The old GameManager has been destroyed, so the Unity object compares false.
            Assert.False(game);
            Assert.Equal(scenes[match], SceneManager.GetActiveScene().name);
            if (match == 1)
            {
                // After NewArena, Level2 is picked again so another match follows; the 3.6 s run
                // then covers the next countdown.
                Play.Click("Level2");
            }
            Play.Run(3.6f);
        }
    }

    [Fact]
    public void TimeOutIsADrawAndNobodyScores()
    {
        GameManager game = Play.Match();
        Text timer = Play.Find<Text>("RoundTimer");
        // From 10 seconds left the timer turns red and its scale pulses away from 1 each second,
        // returning to 1 half a second in: 48.8 + 0.15 s shows 10, and a further 0.5 + 0.5 s shows
        // 9 pulsing again.
        Play.Run(48.8f);
        Assert.Equal(("11", Color.white), (timer.text, timer.color));
        Play.Run(0.15f);
        Assert.Equal(("10", Color.red), (timer.text, timer.color));
        Assert.NotEqual(1f, timer.transform.localScale.x, 3);
        Play.Run(0.5f);
        Assert.Equal(1f, timer.transform.localScale.x, 3);
        Play.Run(0.5f);
        Assert.Equal("9", timer.text);
        Assert.NotEqual(1f, timer.transform.localScale.x, 3);
        Play.Run(12f);
        Assert.Equal("DRAW", Shown("RoundText"));
        Assert.Equal("60", timer.text);
        Assert.True(game.players.All(p => p.score == 0));
    }

    [Fact]
    public void NobodyScoresWhenTheLastTwoDieTogether()
    {
        GameManager game = Play.Match();
        // Both players are put at y ±7.6, where the test expects both to die within 2 s; with
        // nobody left alive, no one scores and the end-of-round popup stays hidden.
        game.players[0].transform.position = new Vector3(0f, 7.6f);
        game.players[1].transform.position = new Vector3(0f, -7.6f);
        Play.Run(2f);
        Assert.True(game.players.All(p => !p.isAlive && p.score == 0));
        Assert.False(game.endRoundPop.activeSelf);
    }

    [Fact]
    public void PauseHoldsEveryoneUntilResumeOrThePausersCancelOrPause()
    {
        GameManager game = Play.Match();
        Vector3 spawn = game.players[0].transform.position;
        ReInput.players.GetPlayer(0).Set("MoveHorizontal", 1f);
        Play.Press(1, "Pause");
        Play.Run(0.5f);
        Assert.True(game.IsPaused() && Time.timeScale == 0f && GameObject.Find("PausePanel"));
        // Player 0 holds right, yet stays at spawn while time is stopped.
        Assert.Equal(spawn, game.players[0].transform.position);
        // While paused only the pauser, Rewired 1, reads UI input, and player 0 still reads
        // PunchX.
        Assert.True(Reads(1, "UIHorizontal") && !Reads(0, "UIHorizontal") && Reads(0, "PunchX"));
        // Cancel from a player who did not pause is ignored.
        Play.Press(0, "UICancel");
        Assert.True(game.IsPaused());
        Play.Press(1, "UICancel");
        Play.Run(0.2f);
        Assert.False(game.IsPaused() || GameObject.Find("PausePanel"));
        Assert.NotEqual(spawn, game.players[0].transform.position);

        Play.Press(0, "Pause");
        Play.Click("Resume");
        Assert.True(!game.IsPaused() && Time.timeScale == 1f && Reads(0, "MoveVertical") && Reads(1, "MoveVertical"));
        // Two presses by the same player pause and unpause, handing control back to everyone.
        Play.Press(0, "Pause");
        Play.Press(0, "Pause");
        Assert.True(!game.IsPaused() && game.players.All(p => p.inControl));
    }
}

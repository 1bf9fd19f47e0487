using System.IO;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the start does: the start's scene builders, frames of a sixtieth of a second.</summary>
public static class Play
{
    public const float Frame = 1f / 60f;

    /// <summary>Starts afresh on a scene; the saved settings and palette stay unless fresh data is asked for.</summary>
    public static void Start(string scene, bool freshData = true)
    {
        Engine.Reset();
        if (freshData)
        {
            Application.dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        }
        SceneManager.builder = Scenes.Build;
        SceneManager.LoadScene(scene);
        Run(Frame * 2);
    }

    public static void Run(float seconds)
    {
        for (float t = 0f; t < seconds - 0.0001f; t += Frame)
        {
            Engine.Frame(Frame);
        }
    }

    /// <summary>Presses and releases a Rewired player's button, one frame each.</summary>
    public static void Press(int player, string action)
    {
        Player rePlayer = player < 0 ? ReInput.players.GetSystemPlayer() : ReInput.players.GetPlayer(player);
        rePlayer.Set(action, 1f);
        Run(Frame);
        rePlayer.Set(action, 0f);
        Run(Frame);
    }

    /// <summary>Players 0 and 1 join in level select and play arena 1 up to "go!".</summary>
    public static GameManager Match()
    {
        Start("LevelSelect");
        Press(0, "JoinGame");
        Press(1, "JoinGame");
        Click("Level1");
        Run(3.1f);
        return StaticGameManager.gameManager;
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static void Click(string name) => Find<UnityEngine.UI.Button>(name).onClick.Invoke();
}

/*
 * Walks the menus through Play: joining and leaving on the main menu, the level select, the
 * options panels, saved settings and the colour palette editor. The helpers read PlayerPrefs.txt
 * and ColorPalette.txt straight from Application.dataPath, so checks see what reached disk, and
 * Play.Start with freshData: false restarts while keeping those files to test what is restored.
 * Type stands in for typing into a palette field and Open joins player 0 and opens a main menu
 * button, so most tests begin with Play.Start("MainMenu") followed by Open.
 */
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static string Scene => SceneManager.GetActiveScene().name;
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Read from disk on every use, so each assertion sees the latest write, not values held in
    /// memory.
    /// </summary>
    static string Prefs => File.ReadAllText(Path.Combine(Application.dataPath, "PlayerPrefs.txt"));
    static string[] Palette => File.ReadAllLines(Path.Combine(Application.dataPath, "ColorPalette.txt"));

    /// <summary>Types into a ColorSet's text, as the start's "set" does.</summary>
    static void Type(string name, string hex)
    {
        // Writing the Text sends no message by itself, so OnValueChanged is sent to the object
        // with the typed hex.
        Play.Find<Text>(name).text = hex;
        GameObject.Find(name).SendMessage("OnValueChanged", hex);
    }

    /// <summary>Joins player 0 on the main menu and opens one of its buttons.</summary>
    static void Open(string button)
    {
        Play.Press(0, "JoinGame");
        Play.Click(button);
        // Two frames let the button's scene change happen before the caller checks the scene.
        Play.Run(Play.Frame * 2);
    }

    [Fact]
    public void MainMenuJoinsSwitchesAndOpensScenes()
    {
        Play.Start("MainMenu");
        Assert.True(Play.Find<AudioSource>("MusicController").isPlaying);
        Play.Press(0, "JoinGame");
        Assert.True(Shown("StartGame") && !Shown("JoinScreen") && !AssignController.Instance.acceptAssignment);
        Assert.Equal("UIMove", Play.Find<AudioSource>("UISounds").lastOneShot.name);
        Play.Press(0, "UISubmit");
        Assert.Equal("UISubmit", Play.Find<AudioSource>("UISounds").lastOneShot.name);
        // HideCanvas is pressed as player -1, not a joined player; the second press shows the
        // canvas again before Quit is clicked.
        Play.Press(-1, "HideCanvas");
        Assert.False(Shown("Canvas"));
        Play.Press(-1, "HideCanvas");
        Play.Click("Quit");
        Assert.True(Application.quitting);
        // Cancel on the main menu returns to the join screen and unassigns the joined player.
        Play.Press(0, "UICancel");
        Assert.True(Shown("JoinScreen") && AssignController.Instance.GetPlayerCount() == 0);
        Play.Press(-1, "DemoParticles");
        Assert.Equal("ColorSelector", Scene);
        foreach (var (button, scene) in new[] { ("StartGame", "LevelSelect"), ("ColorPalette", "ColorSelector"), ("HowToPlay", "HowToPlay") })
        {
            Play.Start("MainMenu");
            Open(button);
            Assert.Equal(scene, Scene);
        }
    }

    [Fact]
    public void IndicatorLightsRisesAndFollowsInput()
    {
        Play.Start("LevelSelect");
        AudioSource sound = Play.Find<AudioSource>("PlayerIndicators");
        float pitch = sound.pitch;
        Play.Press(1, "JoinGame");
        Assert.True(sound.isPlaying && sound.pitch > pitch && Shown("Indicator1") && Shown("On"));
        Transform indicator = GameObject.Find("Indicator1").transform;
        Vector3 start = indicator.position;
        Player player = ReInput.players.GetPlayer(1);
        player.Set("PunchX", 1f);
        player.Set("UIHorizontal", 0.5f);
        player.Set("PunchY", -1f);
        player.Set("UIVertical", 0.25f);
        Play.Press(1, "Punch");
        // The expected offset is 0.3 times the sum of each axis pair: 0.3 × (1 + 0.5) = 0.45 and
        // 0.3 × (−1 + 0.25) = −0.225.
        Assert.True(indicator.position == start + new Vector3(0.45f, -0.225f));
        Assert.True(indicator.localScale != Vector3.one);
    }

    [Fact]
    public void SettingsAreWrittenThenRestored()
    {
        Play.Start("MainMenu");
        // A fresh start writes the three defaults in this order and format.
        Assert.Contains("Volume=1\nFullscreen=0\nResDropValue=0", Prefs);
        PlayerPrefs.SetFloat("Volume", 0.4f);
        PlayerPrefs.SetInt("Fullscreen", 1);
        PlayerPrefs.SetInt("ResDropValue", 2);
        PlayerPrefs.Save();
        Setup.playerColors[0] = Color.red;
        // freshData: false keeps the saved files, so volume, fullscreen and the resolution index
        // come back, while player colours return to Scenes.defaultColors despite the red set
        // above.
        Play.Start("MainMenu", freshData: false);
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.True(StaticGameManager.fullscreen && StaticGameManager.resDropdownValue == 2);
        Assert.Equal(Scenes.defaultColors, Setup.playerColors);

        // A saved resolution that this display doesn't list: the options show the current one.
        PlayerPrefs.SetInt("ResDropValue", 5);
        PlayerPrefs.Save();
        Play.Start("MainMenu", freshData: false);
        Open("HowToPlay");
        Play.Click("Settings");
        Assert.Equal("1280 x 720", Play.Find<Text>("Caption").text);
    }

    [Fact]
    public void LevelSelectShowsScrollsAndStartsTheArena()
    {
        Play.Start("MainMenu");
        Open("StartGame");
        Play.Press(1, "JoinGame");
        Assert.True(Shown("MapPreview1") && !Shown("MapPreview2"));
        GameObject level2 = GameObject.Find("Level2");
        level2.SendMessage("SwitchMapImage");
        Assert.True(Shown("MapPreview2") && !Shown("MapPreview1"));
        EventSystem.current.SetSelectedGameObject(level2);
        Play.Run(Play.Frame);
        // Selecting Level2 scrolls the list to its end; a ScrollRect's normalized y of 0 is the
        // bottom.
        Assert.Equal(0f, Play.Find<ScrollRect>("LevelList").normalizedPosition.y);
        Play.Click("Level2");
        Play.Run(Play.Frame);
        Assert.Equal("2PGame", Scene);
        Assert.Equal(1, Setup.mapid);
    }

    [Fact]
    public void LevelSelectRefusesOnePlayer()
    {
        Play.Start("LevelSelect");
        Play.Press(1, "JoinGame");
        Play.Click("Level1");
        // The warning is up at 1.45 s and gone by 1.55 s, and the scene stays on LevelSelect.
        Play.Run(1.45f);
        Assert.True(Shown("Warning"));
        Play.Run(0.1f);
        Assert.False(Shown("Warning"));
        Assert.Equal("LevelSelect", Scene);
        Play.Click("Back");
        Play.Run(Play.Frame);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void OptionsPanelsAndSettings()
    {
        Play.Start("MainMenu");
        Open("HowToPlay");
        Screen.SetResolution(1280, 720, false);
        Play.Click("Settings");
        // The side buttons dim to a quarter while the settings panel is open and return to full
        // once it closes.
        Assert.Equal(0.25f, Play.Find<CanvasGroup>("SideButtons").alpha);
        Play.Find<Slider>("Volume").value = 0.5f;
        Assert.Contains("Volume=0.5", Prefs);
        Dropdown resolution = Play.Find<Dropdown>("Resolution");
        // The dropdown lists every Screen.resolutions entry as width x height, in the same order.
        Assert.Equal(Screen.resolutions.Select(r => r.width + " x " + r.height), resolution.options.Select(o => o.text));
        resolution.value = 2;
        Play.Find<Toggle>("Fullscreen").isOn = true;
        // Picking index 2 and fullscreen is expected to take effect at once, 1920 wide and
        // fullscreen.
        Assert.True(Screen.width == 1920 && Screen.fullScreen);
        Play.Click("SettingsBack");
        Assert.True(!Shown("SettingsPanel") && Play.Find<CanvasGroup>("SideButtons").alpha == 1f);
        Play.Click("Rules");
        Assert.True(Shown("Tileset"));
        Play.Click("Controls");
        Play.Run(Play.Frame);
        Assert.True(!Shown("Tileset") && Shown("KeyboardPage"));
        Play.Click("Xbox");
        Assert.True(Shown("XboxPage") && !Shown("KeyboardPage") && !Shown("PS4Page"));
        Play.Click("ControlsBack");
        Assert.False(Shown("ControlsPanel"));
        Play.Click("Back");
        Play.Run(Play.Frame * 2);
        Assert.Equal("MainMenu", Scene);
        Assert.Contains("ResDropValue=2", Prefs);
    }

    [Fact]
    public void VolumeIsSavedOnlyOnAChange()
    {
        Play.Start("MainMenu");
        File.Delete(Path.Combine(Application.dataPath, "PlayerPrefs.txt"));
        Open("HowToPlay");
        Play.Click("Settings");
        Assert.Equal(1f, Play.Find<Slider>("Volume").value);
        // The slider starts at 1 and nothing moves it, so no prefs file is written.
        Assert.False(File.Exists(Path.Combine(Application.dataPath, "PlayerPrefs.txt")));
    }

    [Fact]
    public void TimeWarpOffKeepsKillsFromFreezingTime()
    {
        Play.Start("MainMenu");
        Open("HowToPlay");
        Play.Click("Settings");
        Toggle timeWarp = Play.Find<Toggle>("TimeWarp");
        Assert.True(timeWarp.isOn);
        timeWarp.isOn = false;
        // The static is forced back on before restarting with saved data, so the off state can
        // only come from the saved setting.
        StaticGameManager.timeWarp = true;
        Play.Start("MainMenu", freshData: false);
        Open("StartGame");
        Play.Press(1, "JoinGame");
        Play.Click("Level1");
        Play.Run(Play.Frame * 2);
        m_Player player = Play.Find<m_Player>("Player1");
        ReInput.players.GetPlayer(0).Set("MoveHorizontal", -1f);
        ReInput.players.GetPlayer(0).Set("MoveVertical", 1f);
        float least = 1f;
        // Holds up-left until the player dies, capped at 900 frames, tracking the lowest time
        // scale, which must stay 1 throughout.
        for (int i = 0; i < 900 && player.isAlive; i++)
        {
            Play.Run(Play.Frame);
            least = Mathf.Min(least, Time.timeScale);
        }
        Assert.False(player.isAlive);
        Assert.Equal(1f, least);
    }

    [Fact]
    public void PaletteSavesLoadsAndResets()
    {
        Play.Start("ColorSelector");
        string[] hexes = { "#FF0000", "#00FF00", "#0000FF", "#FFFF00", "#00FFFF" };
        string[] order = { "Background", "P1Primary", "P2Primary", "P1Secondary", "P2Secondary" };
        for (int i = 0; i < 5; i++)
        {
            Type(order[i], hexes[i]);
        }
        Assert.Equal(Color.red, Play.Find<Image>("BackgroundPreview").color);
        Play.Click("Save");
        // The palette file's first five lines hold Background, P1Primary, P2Primary, P1Secondary
        // and P2Secondary in that order.
        Assert.Equal(hexes, Palette.Take(5));
        ColorPalette palette = Play.Find<ColorPalette>("ColorPalette");
        Assert.Equal(Color.green, palette.P1PrimaryMaterial.color);
        Assert.True(Play.Find<Image>("P1PrimaryImage").color == Color.green && Play.Find<Text>("P1PrimaryText").color == Color.green);
        // White is typed but never saved before leaving, so the reload brings back the saved
        // green.
        Type("P1Primary", "#FFFFFF");
        Play.Click("Back");
        Play.Run(Play.Frame);
        Assert.Equal("MainMenu", Scene);
        Play.Start("ColorSelector", freshData: false);
        palette = Play.Find<ColorPalette>("ColorPalette");
        Assert.Equal(Color.green, palette.P1PrimaryMaterial.color);
        Play.Click("Defaults");
        Assert.Equal(palette.defaultP1Primary, palette.P1PrimaryMaterial.color);
        Assert.Equal(palette.defaultBackground, palette.backgroundSprite.color);
    }

    [Fact]
    public void BadHexPaintsTheDefaultButIsSavedAsTyped()
    {
        Play.Start("ColorSelector");
        ColorPalette palette = Play.Find<ColorPalette>("ColorPalette");
        Type("P2Primary", "#FF0000");
        Play.Click("Save");
        Type("P2Primary", "zzz");
        Play.Click("Save");
        Assert.Equal(palette.defaultP2Primary, palette.P2PrimaryMaterial.color);
        Assert.Equal("zzz", Palette[2]);
    }

    [Fact]
    public void MissingPaletteFileGetsTheDefaults()
    {
        Play.Start("ColorSelector");
        ColorPalette palette = Play.Find<ColorPalette>("ColorPalette");
        ColorUtility.TryParseHtmlString(Palette[1], out Color saved);
        Assert.Equal((Color32)palette.defaultP1Primary, (Color32)saved);
        ColorUtility.TryParseHtmlString(Palette[8], out saved);
        Assert.Equal((Color32)palette.defaultP4Secondary, (Color32)saved);
        Assert.Equal(palette.defaultP1Primary, Play.Find<Image>("P1PrimaryImage").color);

        // A palette that can't be written (a folder in the file's place, as root writes anywhere)
        // still gets the defaults painted.
        File.Delete(Path.Combine(Application.dataPath, "ColorPalette.txt"));
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "ColorPalette.txt"));
        Play.Start("ColorSelector", freshData: false);
        Assert.Equal(palette.defaultP1Primary, Play.Find<Image>("P1PrimaryImage").color);
    }

    [Fact]
    public void ColorSwitcherPicksTheHueThatTheMatchPaints()
    {
        Play.Start("MainMenu");
        Open("ColorPalette");
        // Three net steps, four forward and one back, are expected to move the hue by 0.3,
        // wrapping past 1: a hue of 0.8 becomes 1.1 % 1 = 0.1.
        Color.RGBToHSV(Setup.playerColors[0], out float h, out float s, out float v);
        for (int i = 0; i < 4; i++)
        {
            Play.Press(0, "ColorForward");
        }
        Play.Press(0, "ColorBack");
        Color.RGBToHSV(Setup.playerColors[0], out float picked, out _, out _);
        Assert.Equal((h + 0.3f) % 1f, picked, 3);
        Assert.Equal(Setup.playerColors[0], Play.Find<Image>("ColorSwitcher1").color);
        // Loading the arena straight away checks that the match paints player 1's secondary
        // material with the picked colour.
        SceneManager.LoadScene("2PGame");
        Play.Run(Play.Frame * 2);
        Assert.Equal(Setup.playerColors[0], Play.Find<PlayerColor>("Player1").secondaryMat.color);
    }
}

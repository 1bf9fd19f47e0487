/*
 * Drives the game through Play and checks its audio and visual effects: the pooled sound players
 * under AudioController, menu and arena music, frame-stepped sprite animations, how long a fired
 * ball lasts, the demo scripts in the Effects scene, the shield's hit values and the input
 * manager's platform detection. Each test starts its own scene with Play.Start, so only the
 * statics a test sets itself, such as the volume and the random seed, carry the setup.
 */
using System.Linq;
using System.Reflection;
using Rewired;
using Rewired.Platforms;
using UnityEngine;
using UnityEngine.UI;
using ValraTix;
using Xunit;

public class EffectsTests
{
    static AudioController Sounds => AudioController._instance;

    /// <summary>
    /// A sound counts as playing only while its pooled child under the AudioController is active,
    /// in child order, so the tests see a sound end when its player is deactivated.
    /// </summary>
    static AudioSource[] Playing() => Enumerable.Range(0, Sounds.transform.childCount).Select(i => Sounds.transform.GetChild(i).gameObject)
        .Where(p => p.activeSelf).Select(p => p.GetComponent<AudioSource>()).ToArray();

    /// <summary>
    /// Reaches a two-player Level2 match: player 0 joins on the main menu and starts, then player 1
    /// joins on level select before Level2 is clicked, with a short run after each scene change.
    /// </summary>
    static void StartMatch()
    {
        Play.Start("MainMenu");
        Play.Press(0, "JoinGame");
        Play.Click("StartGame");
        Play.Run(0.1f);
        Play.Press(1, "JoinGame");
        Play.Click("Level2");
        Play.Run(0.1f);
    }

    [Fact]
    public void SoundsPlayByNameEndAndStop()
    {
        Play.Start("MainMenu");
        Random.InitState(1);
        StaticGameManager.volume = 0.5f;
        Sounds.PlaySound("Hit");
        AudioSource hit = Playing().Single();
        Assert.Equal("Hit", hit.clip.name);
        Assert.Equal(0.5f, hit.volume);
        Assert.InRange(hit.pitch, 0.8f, 1.2f);
        Assert.NotEqual(1f, hit.pitch);
        // Waits just past the clip's end at that pitch, so Hit must last no more than half a
        // second at pitch 1: at pitch 1.1 the wait is 0.5 / 1.1 + 0.05 ≈ 0.505 s.
        Play.Run(0.5f / hit.pitch + 0.05f);
        Assert.Empty(Playing());

        // The pooled player that played Hit at a random pitch plays Click at pitch 1.
        Sounds.PlaySound("Click");
        Assert.Equal(1f, Playing().Single().pitch);
        Sounds.KillSound(Sounds.audioPlayers.Last());
        Assert.Empty(Playing());

        // With every pooled player busy, a sound is dropped.
        for (int i = 0; i < 5; i++)
        {
            Sounds.PlaySound("Click");
        }
        Assert.Equal(4, Playing().Length);
    }

    [Fact]
    public void SoloSoundPlaysOnceAtATimeAndAgainAfterItEnds()
    {
        Play.Start("MainMenu");
        Sounds.PlaySound("Explosion");
        Play.Run(0.2f);
        // The second Explosion, 0.2 s into the first, is refused while the first still plays, yet
        // Click goes through, so the once-at-a-time rule is per sound.
        Sounds.PlaySound("Explosion");
        Sounds.PlaySound("Click");
        Assert.Equal(new[] { "Explosion", "Click" }, Playing().Select(a => a.clip.name));
        Play.Run(0.6f);
        Sounds.PlaySound("Explosion");
        Assert.Single(Playing());
    }

    [Fact]
    public void MenuMusicOnMenusArenaTrackInMatch()
    {
        StartMatch();
        AudioSource music = MusicController._instance.GetComponent<AudioSource>();
        Assert.Equal("Arena2Track", music.clip.name);
        Assert.True(music.isPlaying);
        MusicController._instance.StopMusic();
        Assert.False(music.isPlaying);

        Play.Start("MainMenu");
        music = MusicController._instance.GetComponent<AudioSource>();
        Play.Press(0, "JoinGame");
        Play.Click("StartGame");
        Play.Run(0.1f);
        Assert.Equal("MenuMusic", music.clip.name);
        Assert.True(music.isPlaying && MusicController._instance.playingMenuMusic);
    }

    [Fact]
    public void AnimationsFollowTimeAndBallsGoAfterLifetime()
    {
        Play.Start("HowToPlay");
        AnimateGifUI ui = Play.Find<AnimateGifUI>("Gif");
        Play.Run(0.4f);
        // Frames advance 24 per second and cycle through three: at Time.time 0.45, 0.45 × 24 =
        // 10.8 truncates to 10, and 10 % 3 picks frame 1.
        Assert.Same(ui.frames[(int)(Time.time * 24) % 3], ui.GetComponent<Image>().sprite);

        Play.Start("Effects");
        AnimateGif gif = Play.Find<AnimateGif>("Gif");
        Rigidbody2D faller = Play.Find<Rigidbody2D>("Faller");
        Play.Run(0.4f);
        Assert.Same(gif.frames[(int)(Time.time * 24) % 3], gif.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new Vector2(0f, -5f), faller.velocity);
        Assert.True(faller.transform.position.y < -1.5f);

        StartMatch();
        Play.Run(6f);
        Play.Press(0, "Fire");
        GameObject ball = GameObject.Find("Cannonball(Clone)");
        float fired = Time.time;
        // Pausing right after the shot holds for 4 s, and the ball must still exist afterwards, so
        // paused time does not use up its life.
        Play.Press(0, "Pause");
        Play.Run(4f);
        Assert.True(ball);
        Play.Click("Resume");
        // Steps one frame at a time until the destroyed ball compares false, capped at 600 frames;
        // Time.time does not advance at time scale 0, so the 2.9 to 3.05 s window means about
        // three seconds of play.
        for (int i = 0; i < 600 && ball; i++)
        {
            Play.Run(Play.Frame);
        }
        Assert.InRange(Time.time - fired, 2.9f, 3.05f);
    }

    [Fact]
    public void EffectScriptsDoTheirWork()
    {
        Random.InitState(2);
        Play.Start("Effects");
        Transform mover = GameObject.Find("Mover").transform;
        float travelled = 0f;
        for (int i = 0; i < 300; i++)
        {
            Vector3 last = mover.position;
            Play.Run(Play.Frame);
            travelled += Vector3.Distance(last, mover.position);
            // The mover must stay inside ±3 in x and z and ±1 in y on every frame, while its
            // summed per-frame steps over 300 frames exceed 8 units.
            Assert.True(Mathf.Abs(mover.position.x) <= 3f && Mathf.Abs(mover.position.y) <= 1f && Mathf.Abs(mover.position.z) <= 3f);
        }
        Assert.True(travelled > 8f);

        Material instanced = Play.Find<SimpleGPUInstancingExample>("Instancing").InstancedMaterial;
        MeshRenderer[] cubes = Engine.objects.Where(go => go.name == "Cube(Clone)").Select(go => go.GetComponent<MeshRenderer>()).ToArray();
        // A thousand distinct colours come from property blocks, while every cube shares the one
        // instancing-enabled material.
        Assert.Equal(1000, cubes.Select(c => c.propertyBlock.GetColor("_Color")).Distinct().Count());
        Assert.True(instanced.enableInstancing && cubes.All(c => c.sharedMaterial == instanced));

        RenderTexture screen = Play.Find<Camera>("Main Camera").targetTexture;
        // The camera's target texture must have been drawn with the post-process material during
        // the current frame; both checks sit in one tuple.
        Assert.Equal((Play.Find<PostProcessExample>("Main Camera").PostProcessMat, Time.frameCount), (screen.drawnWith, screen.drawnAt));
        GameObject bare = new GameObject("Bare");
        bare.AddComponent<Camera>();
        Assert.False(bare.AddComponent<PostProcessExample>().enabled);

        Assert.Equal(new Vector4(0.25f, 0f, 0.5f, 0.5f), Play.Find<SpriteRenderer>("SpriteMask").sharedMaterial.GetVector("_CustomUVS"));

        MeshRenderer highlight = Play.Find<MeshRenderer>("Highlight");
        highlight.gameObject.SendMessage("OnMouseEnter");
        Assert.Equal(1f, highlight.material.GetFloat("_Highlighted"));
        highlight.gameObject.SendMessage("OnMouseExit");
        Assert.Equal(0f, highlight.material.GetFloat("_Highlighted"));
        Assert.False(highlight.sharedMaterial.values.ContainsKey("_Highlighted"));
    }

    [Fact]
    public void ShieldLightsWhereTheBallHitsAndFades()
    {
        Play.Start("Effects");
        Transform shield = GameObject.Find("Shield").transform;
        // Aims the mouse and holds Fire1, then steps up to 60 frames until the shield's _HitTime
        // leaves 0, which marks the first hit.
        shield.position = new Vector3(1f, 0f, 0f);
        Material mat = shield.GetComponent<MeshRenderer>().material;
        Input.mousePosition = new Vector3(712f, 360f);
        Input.SetButton("Fire1", true);
        for (int i = 0; i < 60 && mat.GetFloat("_HitTime") == 0f; i++)
        {
            Play.Run(Play.Frame);
        }
        // Compares the printed vector, so the hit position is checked only to two decimals.
        Assert.Equal("(-0.12, 0.00, -0.99, 0.00)", mat.GetVector("_HitPosition").ToString());
        Assert.InRange(mat.GetFloat("_HitTime"), 480f, 500f);
        Play.Run(0.5f);
        Assert.Equal(0f, mat.GetFloat("_HitTime"));
        Assert.NotNull(GameObject.Find("Ball(Clone)"));
        Play.Run(5f);
        Assert.Null(GameObject.Find("Ball(Clone)"));
    }

    [Fact]
    public void InputManagerDetectsPlatformOnWaking()
    {
        Play.Start("Effects");
        InputManager manager = Play.Find<InputManager>("InputManager");
        // platform is a private field of InputManager_Base read by reflection, so renaming it
        // breaks this test at run time rather than at compile time.
        Assert.Equal(Platform.Windows, typeof(InputManager_Base).GetField("platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager));
        Assert.NotNull(ReInput.players);
    }
}

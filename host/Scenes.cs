/*
 * Builds the objects of each scene in code when a scene is loaded by name. Build first makes the
 * objects that persist across loads, if MainMenu is loading or no AssignController exists yet. It
 * then makes an EventSystem and finally the named scene; an unknown name gets no scene objects of
 * its own. Components get their fields set directly after AddComponent, and ColorSelector reaches
 * ColorPalette and ColorMenuController fields by name through reflection. Small helpers make every
 * object, button, image, label, sprite and clip. Through them every button is also an image, and
 * every image gets its own named sprite.
 */
using System.Linq;
using System.Reflection;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using ValraTix;

/// <summary>
/// Engine scenes are not written: one short builder per scene name makes just the objects and field
/// values that the scripts use, wired as the game's scenes would be. Art, sound and materials are
/// blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One color per player index 0 to 3, shared by the join indicators, player colors, score
    /// points and palette defaults. Any index used with it must stay below 4.
    /// </summary>
    public static readonly Color[] defaultColors = { new Color(0.2f, 0.4f, 1f), new Color(1f, 0.3f, 0.7f), new Color(0.3f, 0.9f, 0.3f), new Color(1f, 0.8f, 0.2f) };

    public static void Build(string name)
    {
        // The persistent objects are also made when the host starts directly in a scene other than
        // MainMenu, because AssignController is missing then. On a second MainMenu load they are
        // made again, and the new InputManager destroys itself because ReInput is already set up.
        if (name == "MainMenu" || !AssignController.Instance)
        {
            Kept();
        }
        // Every scene gets its own EventSystem, made before the scene's objects, so that selection
        // and the "selected" mark in show work.
        Make("EventSystem").AddComponent<EventSystem>();
        switch (name)
        {
            case "MainMenu": MainMenu(); break;
            case "LevelSelect": LevelSelect(); break;
            case "2PGame": Game(); break;
            case "ColorSelector": ColorSelector(); break;
            case "HowToPlay": HowToPlay(); break;
            case "Effects": Effects(); break;
        }
    }

    /// <summary>The objects of MainMenu that keep themselves through scene loads.</summary>
    static void Kept()
    {
        // An InputManager reads the input settings file once and fills ReInput.players. The host's
        // input command and GetRewiredPlayer rely on that.
        Make("InputManager").AddComponent<InputManager>();
        Make("AssignController").AddComponent<AssignController>().acceptAssignment = true;
        MusicController music = Make("MusicController").AddComponent<MusicController>();
        music.MenuMusic = Clip("MenuMusic", 120f);
        // The arena tracks are listed in map order and carry the same names as the Map songs made
        // for 2PGame.
        music.mapTracks.AddRange(new[] { Clip("Arena1Track", 120f), Clip("Arena2Track", 120f) });
        GameObject audio = Make("AudioController");
        ObjectPooler pooler = audio.AddComponent<ObjectPooler>();
        // The sound player is a prefab, so the template itself never runs. Its AudioSource and
        // m_SoundPlayer are added to the template before the pool size is set.
        pooler.pooledObject = Prefab("SoundPlayer", audio);
        pooler.pooledObject.AddComponent<AudioSource>();
        pooler.pooledObject.AddComponent<m_SoundPlayer>();
        pooler.amountToPool = 4;
        AudioController sounds = audio.AddComponent<AudioController>();
        // Three named sound clips: only Explosion is solo, and only Hit gets a random pitch. All
        // three carry the range 0.8 to 1.2.
        foreach (string clip in new[] { "Hit", "Explosion", "Click" })
        {
            m_SoundClip soundClip = ScriptableObject.CreateInstance<m_SoundClip>();
            soundClip.clipName = clip;
            soundClip.clip = Clip(clip, 0.5f);
            soundClip.solo = clip == "Explosion";
            soundClip.randomizePitch = clip == "Hit";
            soundClip.pitchMin = 0.8f;
            soundClip.pitchMax = 1.2f;
            sounds.clipList.Add(soundClip);
        }
    }

    static void MainMenu()
    {
        GameObject canvas = Make("Canvas");
        // The join screen is what shows first.
        GameObject startMenu = Make("JoinScreen", canvas);
        Indicators(startMenu);
        GameObject mainMenu = Make("MainMenu", canvas);
        // The main menu starts hidden; MenuController holds both it and the join screen.
        mainMenu.SetActive(false);
        MenuController menu = Make("MenuController").AddComponent<MenuController>();
        // StartGame is the button selected first; the other three buttons call MenuController
        // methods directly.
        menu.firstButton = Button("StartGame", mainMenu, menu.StartGame).gameObject;
        Button("ColorPalette", mainMenu, menu.GoToColorPalette);
        Button("HowToPlay", mainMenu, menu.GoToHowToPlay);
        Button("Quit", mainMenu, menu.QuitGame);
        menu.mainMenu = mainMenu;
        menu.startMenu = startMenu;
        menu.canvas = canvas;
        menu.defaultColors = defaultColors;
        UISounds uiSounds = Make("UISounds").AddComponent<UISounds>();
        uiSounds.UIMove = Clip("UIMove", 0.2f);
        uiSounds.UISubmit = Clip("UISubmit", 0.2f);
    }

    /// <summary>The join indicators: one per player, each with its on and off circles.</summary>
    static void Indicators(GameObject parent)
    {
        // The join sound lives on the holder's own AudioSource.
        GameObject holder = Make("PlayerIndicators", parent);
        holder.AddComponent<AudioSource>().clip = Clip("JoinSound", 0.5f);
        PlayerIndicators indicators = holder.AddComponent<PlayerIndicators>();
        indicators.playerIndicators = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Indicators are spaced 2 units apart by player index: x = 0*2-3 = -3 for player 0,
            // then -1, 1 and 3. Each starts inactive.
            GameObject go = Make("Indicator" + (i + 1), holder, i * 2f - 3f);
            go.SetActive(false);
            Indicator indicator = go.AddComponent<Indicator>();
            indicator.playerID = i;
            // Each indicator's "on" image takes the player's color and its "off" image is gray.
            indicator.on = Image("On", go, defaultColors[i]).gameObject;
            indicator.off = Image("Off", go, Color.gray).gameObject;
            indicators.playerIndicators[i] = go;
        }
    }

    static void LevelSelect()
    {
        GameObject canvas = Make("Canvas");
        LevelSelectMenu menu = Make("LevelSelectMenu", canvas).AddComponent<LevelSelectMenu>();
        // The warning text is visible from the start; LevelSelectMenu holds it as a GameObject.
        menu.warning = Text("Warning", canvas, "At least two players are needed").gameObject;
        menu.mapImage = Image("MapImage", canvas, Color.white);
        ScrollRect list = Make("LevelList", canvas).AddComponent<ScrollRect>();
        list.gameObject.AddComponent<EventSensitiveScrollRect>();
        // The viewport is 150 high and the content 200, so the list has 50 units to scroll.
        list.viewport = Make("Viewport", list.gameObject).GetComponent<RectTransform>();
        list.viewport.sizeDelta = new Vector2(300f, 150f);
        list.content = Make("Content", list.viewport.gameObject).GetComponent<RectTransform>();
        list.content.sizeDelta = new Vector2(300f, 200f);
        for (int i = 0; i < 2; i++)
        {
            menu.mapImages.Add(Sprite("Arena" + (i + 1) + "Image"));
            GameObject preview = Image("MapPreview" + (i + 1), canvas, Color.white).gameObject;
            preview.SetActive(false);
            menu.maps.Add(preview);
            // Level buttons get no direct action. What happens on a click is left to the OnClick
            // component below, which is given the map and image index i.
            Button level = Button("Level" + (i + 1), list.content.gameObject, null);
            // The level buttons sit at y = -50 and y = -150 and are each 100 high, so together
            // they fill the 200-high content.
            level.transform.localPosition = new Vector3(0f, -50f - 100f * i);
            level.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 100f);
            OnClick onClick = level.gameObject.AddComponent<OnClick>();
            onClick.mapId = i;
            onClick.imageId = i;
        }
        // The first child of the content is Level1, which is selected first.
        menu.firstButton = list.content.GetChild(0).gameObject;
        Button("Back", canvas, menu.BackButton);
        // Level select has its own set of join indicators.
        Indicators(canvas);
    }

    static void Game()
    {
        GameObject canvas = Make("Canvas");
        Maps maps = Make("Maps").AddComponent<Maps>();
        // Two arenas, both inactive at first.
        maps.maps = new Map[2];
        for (int i = 0; i < 2; i++)
        {
            maps.maps[i] = Make("Arena" + (i + 1), maps.gameObject).AddComponent<Map>();
            maps.maps[i].gameObject.SetActive(false);
            maps.maps[i].song = Clip("Arena" + (i + 1) + "Track", 120f);
            GameObject edge = Make("KillEdge", maps.maps[i].gameObject);
            // The kill ring uses the layer named Kill. Its ring has 33 edges, with radius 8 for
            // Arena1 and 10 for Arena2.
            edge.layer = LayerMask.NameToLayer("Kill");
            edge.AddComponent<EdgeCollider2D>();
            InitInverted2DEdges ring = edge.AddComponent<InitInverted2DEdges>();
            ring.NumEdges = 33;
            ring.Radius = 8f + 2f * i;
        }
        GameObject cameraObject = Make("Main Camera");
        // The camera sits 10 units back on z, so the scene at z = 0 lies in front of it.
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        cameraObject.AddComponent<Camera>();
        // GameManager and CameraShake share the camera object, and Maps reaches the manager
        // through its field.
        GameManager manager = cameraObject.AddComponent<GameManager>();
        manager.camShake = cameraObject.AddComponent<CameraShake>();
        maps.gameManager = manager;
        manager.roundTimer = Text("RoundTimer", canvas, "").gameObject.AddComponent<RoundTimer>();
        manager.roundTimer.normalColor = Color.white;
        manager.roundTimer.urgentColor = Color.red;
        manager.endRoundPop = Make("RoundPopup", canvas);
        manager.roundText = Text("RoundText", manager.endRoundPop, "");
        manager.roundImage = Image("RoundImage", manager.endRoundPop, Color.white);
        manager.TimerImage = Image("TimerBar", manager.endRoundPop, Color.white).GetComponent<RectTransform>();
        // The timer bar starts at 400 by 20.
        manager.TimerImage.sizeDelta = new Vector2(400f, 20f);
        manager.pausePanel = Make("PausePanel", canvas);
        manager.pauseFirstActive = Button("Resume", manager.pausePanel, manager.Resume).gameObject;
        Button("PauseQuit", manager.pausePanel, manager.Quit);
        manager.endPanel = Make("EndPanel", canvas);
        manager.endFirstActive = Button("Rematch", manager.endPanel, manager.Rematch).gameObject;
        Button("NewArena", manager.endPanel, manager.NewArena);
        Button("EndQuit", manager.endPanel, manager.Quit);
        manager.uiSound = Clip("UISound", 0.2f);
        maps.players = new m_Player[4];
        maps.spawns = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // The spawns sit in the corners: Spawn1 (-4, 4), Spawn2 (4, 4), Spawn3 (-4, -4),
            // Spawn4 (4, -4).
            Vector3 corner = new Vector3(i % 2 == 0 ? -4f : 4f, i < 2 ? 4f : -4f);
            maps.spawns[i] = Make("Spawn" + (i + 1)).transform;
            maps.spawns[i].position = corner;
            // Turns each spawn so that its local up axis points at the origin. Spawn1: Atan2(-4,
            // 4) is -135°, and up rotated by -135° is (0.71, -0.71).
            maps.spawns[i].rotation = Quaternion.Euler(0f, 0f, System.MathF.Atan2(corner.x, -corner.y) * Mathf.Rad2Deg);
            maps.players[i] = Player(i, canvas);
        }
    }

    static m_Player Player(int i, GameObject canvas)
    {
        GameObject go = Make("Player" + (i + 1));
        // The player starts inactive, and so does its UI below.
        go.SetActive(false);
        // The player object uses the layer named Player.
        go.layer = LayerMask.NameToLayer("Player");
        go.AddComponent<Rigidbody2D>().drag = 1f;
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        go.AddComponent<Health>();
        go.AddComponent<AudioSource>();
        m_Player player = go.AddComponent<m_Player>();
        player.playerColor = defaultColors[i];
        player.damage = 10;
        player.moveSpeed = 300f;
        player.turnSpeed = 1f;
        player.fireSpeed = 12f;
        player.knockbackScale = 100f;
        player.turnCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        // The player draws with a single SpriteRenderer, on the player object itself.
        player.spriteRenderers = new[] { go.AddComponent<SpriteRenderer>() };
        player.spriteRenderers[0].sprite = Sprite("PlayerSprite");
        player.cannon = Make("Cannon", go);
        // The cannon tip sits 1 unit up the cannon's local y axis, and the firing particles sit on
        // the tip.
        player.cannonTip = Make("Tip", player.cannon, 0f, 1f).transform;
        player.cannonFire = Make("CannonFire", player.cannonTip.gameObject).AddComponent<ParticleSystem>();
        player.explode = Make("Explode", go).AddComponent<ParticleSystem>();
        player.movementTrail = Make("Trail", go).AddComponent<ParticleSystem>();
        player.fireSounds.Add(Clip("Fire", 0.3f));
        player.explodeSound = Clip("Explode", 0.5f);
        player.moveSound = Clip("Move", 0.2f);
        player.turnSound = Clip("Turn", 0.2f);
        // The cannonball template is a prefab kept under the player. It is set to last 3 s through
        // DestroyAfterTime.
        GameObject ball = Prefab("Cannonball", go);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<CircleCollider2D>().radius = 0.2f;
        ball.AddComponent<DestroyAfterTime>().lifeTime = 3f;
        Cannonball cannonball = ball.AddComponent<Cannonball>();
        cannonball.explodeParticles = Make("Explosion", ball).AddComponent<ParticleSystem>();
        Make("Sound", ball).AddComponent<AudioSource>().clip = Clip("BallHit", 0.3f);
        player.cannonball = ball;
        PlayerColor colors = go.AddComponent<PlayerColor>();
        // Each player gets four materials of its own, named after it, such as P2Primary for i = 1.
        colors.primaryMat = new Material("P" + (i + 1) + "Primary");
        colors.secondaryMat = new Material("P" + (i + 1) + "Secondary");
        colors.tertiaryMat = new Material("P" + (i + 1) + "Tertiary");
        colors.particlesMat = new Material("P" + (i + 1) + "Particles");
        // Player UI panels are 4 units apart along y = -8: x = -6, -2, 2 and 6 for players 1 to 4.
        GameObject ui = Make("P" + (i + 1) + "UI", canvas, i * 4f - 6f, -8f);
        ui.SetActive(false);
        player.playerUI = new[] { ui };
        colors.images = new[] { Image("P" + (i + 1) + "Badge", ui, Color.white) };
        HealthUI health = Text("P" + (i + 1) + "Health", ui, "").gameObject.AddComponent<HealthUI>();
        health.player = player;
        health.normalColor = Color.white;
        health.urgentColor = Color.red;
        player.cooldownUI = Make("P" + (i + 1) + "Cooldowns", ui).AddComponent<CooldownUI>();
        player.cooldownUI.moveCoolUI = Image("MoveCooldown", player.cooldownUI.gameObject, Color.white).GetComponent<RectTransform>();
        player.cooldownUI.turnCoolUI = Image("TurnCooldown", player.cooldownUI.gameObject, Color.white).GetComponent<RectTransform>();
        player.cooldownUI.fireCoolUI = Image("FireCooldown", player.cooldownUI.gameObject, Color.white).GetComponent<RectTransform>();
        // Three point images per player, such as P1Point1 to P1Point3, in the player's color. All
        // start disabled.
        player.points = Enumerable.Range(1, 3).Select(p => Image("P" + (i + 1) + "Point" + p, ui, defaultColors[i])).ToArray();
        foreach (Image point in player.points)
        {
            point.enabled = false;
        }
        return player;
    }

    static void ColorSelector()
    {
        GameObject canvas = Make("Canvas");
        ColorPalette palette = Make("ColorPalette").AddComponent<ColorPalette>();
        // Slot order matters. Index 0 is the background, and after it come a primary and a
        // secondary slot for each player, so slot i belongs to player (i-1)/2.
        string[] slots = { "Background", "P1Primary", "P1Secondary", "P2Primary", "P2Secondary", "P3Primary", "P3Secondary", "P4Primary", "P4Secondary" };
        for (int i = 0; i < slots.Length; i++)
        {
            // Primary slots (odd i) take the player color as it is, and secondary slots take it
            // times 0.6. For example, i = 4 (P2Secondary) gives defaultColors[1] * 0.6.
            Color color = i == 0 ? Color.black : defaultColors[(i - 1) / 2] * (i % 2 == 1 ? 1f : 0.6f);
            // Multiplying a Color scales its alpha too, so alpha is put back to 1.
            color.a = 1f;
            // Each slot fills the field named "default" plus the slot, such as defaultP1Primary. A
            // name with no matching field makes GetField return null and the line throw.
            typeof(ColorPalette).GetField("default" + slots[i]).SetValue(palette, color);
            // Slot 0 fills backgroundSprite and backgroundImages; every other slot fills
            // "<slot>Material" and "<slot>Images".
            typeof(ColorPalette).GetField(i == 0 ? "backgroundSprite" : slots[i] + "Material").SetValue(palette, new Material(slots[i]));
            typeof(ColorPalette).GetField(i == 0 ? "backgroundImages" : slots[i] + "Images").SetValue(palette, new[] { Image(slots[i] + "Image", canvas, Color.white) });
            if (i > 0)
            {
                // Only the player slots have label arrays.
                typeof(ColorPalette).GetField(slots[i] + "Texts").SetValue(palette, new[] { Text(slots[i] + "Text", canvas, slots[i]) });
            }
        }
        ColorMenuController menu = Make("ColorMenuController").AddComponent<ColorMenuController>();
        menu.colorPalette = palette;
        // Only the first five slots get an editor: Background and the P1 and P2 slots.
        foreach (string slot in slots.Take(5))
        {
            ColorSet set = Text(slot, canvas, "").gameObject.AddComponent<ColorSet>();
            // The editor's input is a Text on its own object, which the host's set command fills
            // before sending OnValueChanged.
            set.inputField = set.GetComponent<Text>();
            set.testImage = Image(slot + "Preview", set.gameObject, Color.white);
            // The ColorMenuController field is found by the slot name with case ignored.
            typeof(ColorMenuController).GetField(slot, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance).SetValue(menu, set);
        }
        Button("Save", canvas, menu.SavePalette);
        Button("Defaults", canvas, menu.SetDefaults);
        Button("Back", canvas, menu.Back);
        UnityEvent sceneStart = Make("SceneEvents").AddComponent<SceneEvents>().onStart;
        // There is one ColorSwitcher for each player AssignController reports, and none when no
        // AssignController exists. The Instance check runs again on every pass.
        for (int i = 0; AssignController.Instance && i < AssignController.Instance.GetPlayerCount(); i++)
        {
            ColorSwitcher switcher = Image("ColorSwitcher" + (i + 1), canvas, Color.white).gameObject.AddComponent<ColorSwitcher>();
            switcher.PlayerID = AssignController.Instance.GetRewiredPlayer(i);
            // Switching is not turned on here. It starts when SceneEvents runs its Start.
            sceneStart.AddListener(switcher.ActivateColorSwitching);
        }
    }

    static void HowToPlay()
    {
        GameObject canvas = Make("Canvas");
        OptionController options = Make("OptionController").AddComponent<OptionController>();
        options.buttonsGroup = Make("SideButtons", canvas).AddComponent<CanvasGroup>();
        options.settingsButton = Button("Settings", options.buttonsGroup.gameObject, options.settingsSelect).gameObject;
        options.controlsButton = Button("Controls", options.buttonsGroup.gameObject, options.controlsSelect).gameObject;
        options.rulesButton = Button("Rules", options.buttonsGroup.gameObject, options.rulesSelect).gameObject;
        options.firstSelected = options.settingsButton;
        options.settingsPanel = Make("SettingsPanel", canvas);
        options.volumeSlider = Make("Volume", options.settingsPanel).AddComponent<Slider>();
        // The lambdas drop the new value because the update methods take no argument. The host's
        // set command reaches them by setting value or isOn.
        options.volumeSlider.onValueChanged.AddListener(v => options.UpdateVolume());
        options.timeWarpToggle = Make("TimeWarp", options.settingsPanel).AddComponent<Toggle>();
        options.timeWarpToggle.onValueChanged.AddListener(on => options.UpdateTimeWarp());
        options.fullscreenToggle = Make("Fullscreen", options.settingsPanel).AddComponent<Toggle>();
        options.fullscreenToggle.onValueChanged.AddListener(on => options.UpdateFullscreen());
        options.resDropdown = Make("Resolution", options.settingsPanel).AddComponent<Dropdown>();
        // The caption is the text that show prints for the dropdown.
        options.resDropdown.captionText = Text("Caption", options.resDropdown.gameObject, "");
        options.resDropdown.onValueChanged.AddListener(v => options.UpdateResolution());
        Button("SettingsBack", options.settingsPanel, options.settingsBack);
        GameObject tileset = Image("Tileset", canvas, Color.white).gameObject;
        // The tileset image starts hidden and is handed to ShowRules.
        tileset.SetActive(false);
        options.rulesPanel = Make("RulesPanel", canvas);
        options.rulesPanel.AddComponent<ShowRules>().tilesetObj = tileset;
        options.controlsPanel = Make("ControlsPanel", canvas);
        ControlsPanel controls = options.controlsPanel.AddComponent<ControlsPanel>();
        // There are three control pages, and ControlsPanel holds each of them.
        controls.KBMPanel = Make("KeyboardPage", options.controlsPanel);
        controls.xboxPanel = Make("XboxPage", options.controlsPanel);
        controls.ds4Panel = Make("PS4Page", options.controlsPanel);
        Button("Keyboard", options.controlsPanel, controls.KeyboardSelect);
        Button("Xbox", options.controlsPanel, controls.XboxSelect);
        Button("PS4", options.controlsPanel, controls.PS4Select);
        Button("ControlsBack", options.controlsPanel, options.controlsBack);
        AnimateGifUI gif = Image("Gif", canvas, Color.white).gameObject.AddComponent<AnimateGifUI>();
        gif.frames = new[] { Sprite("Frame1"), Sprite("Frame2"), Sprite("Frame3") };
        // Button needs its action up front, but BackButton can only be added once the button
        // object exists, so the listener is added afterwards.
        Button back = Button("Back", canvas, null);
        back.onClick.AddListener(back.gameObject.AddComponent<BackButton>().Back);
    }

    /// <summary>The effect scripts that no scene of the game names.</summary>
    static void Effects()
    {
        GameObject cameraObject = Make("Main Camera");
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        cameraObject.AddComponent<Camera>();
        // The post process material goes onto the camera's script.
        cameraObject.AddComponent<PostProcessExample>().PostProcessMat = new Material("PostProcess");
        Make("Mover").AddComponent<SimpleMoveExample>();
        GameObject cube = Prefab("Cube", null);
        SimpleGPUInstancingExample instancing = Make("Instancing").AddComponent<SimpleGPUInstancingExample>();
        // One material is both the cube's shared material and the material the instancing script
        // is given.
        instancing.InstancedMaterial = cube.AddComponent<MeshRenderer>().sharedMaterial = new Material("Instanced");
        instancing.Prefab = cube.transform;
        SpriteRenderer mask = Make("SpriteMask").AddComponent<SpriteRenderer>();
        // Unlike the full-texture sprites from Sprite, this one is a 64 by 128 sub-rectangle of a
        // 256 square texture, starting 64 units in.
        mask.sprite = UnityEngine.Sprite.Create(new Texture2D(256, 256), new Rect(64f, 0f, 64f, 128f), new Vector2(0.5f, 0.5f));
        mask.sharedMaterial = new Material("SpriteMask");
        mask.gameObject.AddComponent<SpriteMaskController>();
        // Highlight sits at x = 3.
        GameObject highlight = Make("Highlight", null, 3f);
        highlight.AddComponent<MeshRenderer>().sharedMaterial = new Material("Highlight");
        highlight.AddComponent<TormeNia.highlightAnimated>();
        GameObject shield = Make("Shield");
        shield.AddComponent<SphereCollider>().radius = 1f;
        shield.AddComponent<MeshRenderer>().sharedMaterial = new Material("Shield");
        shield.AddComponent<ForceShieldImpactDetection>();
        GameObject ball = Prefab("Ball", null);
        ball.AddComponent<SphereCollider>().radius = 0.2f;
        ball.AddComponent<ForceShieldDestroyBall>();
        // The shooter sits 8 units back on z. Its bullet is the Rigidbody of the ball prefab, and
        // its shooting origin is its own transform.
        ForceShieldShootBall shooter = Make("Shooter", null, 0f, 0f).AddComponent<ForceShieldShootBall>();
        shooter.transform.position = new Vector3(0f, 0f, -8f);
        shooter.bullet = ball.AddComponent<Rigidbody>();
        shooter.origshoot = shooter.transform;
        // The faller sits at x = -3 with a 2D body and speed 5.
        Actions faller = Make("Faller", null, -3f).AddComponent<Actions>();
        faller.gameObject.AddComponent<Rigidbody2D>();
        faller.speed = 5f;
        // The gif cycles three frames on a SpriteRenderer at y = 3.
        AnimateGif gif = Make("Gif", null, 0f, 3f).AddComponent<AnimateGif>();
        gif.gameObject.AddComponent<SpriteRenderer>();
        gif.frames = new[] { Sprite("Frame1"), Sprite("Frame2"), Sprite("Frame3") };
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        // SetParent keeps local values rather than world ones, so x and y below are relative to
        // the parent. z is always 0, and a null parent gives a root object.
        go.transform.SetParent(parent ? parent.transform : null, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>A prefab: kept active under an inactive holder, so only its copies run.</summary>
    static GameObject Prefab(string name, GameObject parent)
    {
        // The holder is named after the template plus "Prefab", which keeps the two apart in show.
        GameObject holder = Make(name + "Prefab", parent);
        holder.SetActive(false);
        return Make(name, holder);
    }

    static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        // Every button is built on an Image, so show prints an image line for each button. A null
        // action leaves onClick empty for the caller to wire.
        Button button = Image(name, parent, Color.white).gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static Image Image(string name, GameObject parent, Color color)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        image.color = color;
        // Each image gets its own sprite, named after the object plus "Sprite", which is the name
        // show prints.
        image.sprite = Sprite(name + "Sprite");
        return image;
    }

    static Text Text(string name, GameObject parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Sprite Sprite(string name)
    {
        // A blank 64 square texture used whole, pivoting at its centre.
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(64, 64), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static AudioClip Clip(string name, float length) => AudioClip.Create(name, length);
}

/// <summary>A scene's own start event, as the game's scenes wire one in the editor.</summary>
public class SceneEvents : MonoBehaviour
{
    /// <summary>
    /// Made at construction, so listeners can be added right after AddComponent and before Start
    /// runs.
    /// </summary>
    public UnityEvent onStart = new UnityEvent();

    /// <summary>
    /// Start fires every listener added by then.
    /// </summary>
    void Start() => onStart.Invoke();
}

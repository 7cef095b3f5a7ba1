// The host's part: builds in code what the editor's two scenes and their prefabs would hold, with
// blank placeholder art and the fields set as the inspector would set them.
using UnityEngine;

/// <summary>
/// Builds both scenes in code. Register has to run before either level loads: the builders are
/// found by name through EngineHost.AddLevel, and BuildGame hands the GameManager the piece and
/// slot prefabs that only Register makes.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// There are fourteen names. Index i names a piece prefab and its asset, and sets that piece's
    /// Cost to 100 * (i + 1), so Ruby costs 100 and Quartz costs 1400.
    /// </summary>
    private static readonly string[] PIECE_NAMES =
    {
        "Ruby", "Amber", "Topaz", "Emerald", "Sapphire", "Amethyst", "Pearl",
        "Onyx", "Jade", "Opal", "Garnet", "Coral", "Ivory", "Quartz"
    };

    /// <summary>
    /// These are made once and kept for every later game scene. AddAsset takes them out of the
    /// scene, and a level load destroys only objects that are in the scene, so they survive each
    /// load.
    /// </summary>
    private static PuzzlePiece[] sPiecePrefabs;
    private static PuzzlePieceCollect sSlotPrefab;

    /// <summary>Adds the two levels, the prefabs and the achievements; the prefabs are made once.</summary>
    public static void Register()
    {
        // Both levels are re-added on every call. Dictionary assignment overwrites the old entry,
        // so a second Register just binds the same builders again.
        EngineHost.AddLevel("1_MenuScene", BuildMenu);
        EngineHost.AddLevel("2_GameScene", BuildGame);
        // The guard sits after the level registration, so a repeated call still refreshes the
        // levels but never makes a second set of prefabs or assets.
        if (sPiecePrefabs != null) return;

        sPiecePrefabs = new PuzzlePiece[PIECE_NAMES.Length];
        for (int i = 0; i < PIECE_NAMES.Length; i++)
        {
            GameObject piece = Make(PIECE_NAMES[i], null, 0, 0, 0);
            // The material gets these three float properties. Bright and alpha are set to 1 here,
            // and _GrayAmount is left as the material starts it.
            Material material = Paint(piece, "_GrayAmount", "_BrightAmount", "_AlphaAmount");
            material.SetFloat("_BrightAmount", 1f);
            material.SetFloat("_AlphaAmount", 1f);
            // The collider is what Physics.Raycast in InputTouchManager can hit. Without it a
            // piece could never receive a touch.
            piece.AddComponent<BoxCollider>();
            piece.transform.localScale = new Vector3(16, 16, 16);
            // The array keeps the PuzzlePiece components, not the game objects, because
            // GameManager.PuzzlePrefabs takes components.
            sPiecePrefabs[i] = piece.AddComponent<PuzzlePiece>();
            sPiecePrefabs[i].Cost = 100 * (i + 1);
            // This removes the piece from the scene, so its scripts never run and Program.Show
            // never lists it. Only its clones take part in the game.
            EngineHost.AddAsset(PIECE_NAMES[i], piece);
        }

        GameObject slot = Make("Slot", null, 0, 0, 0);
        sSlotPrefab = slot.AddComponent<PuzzlePieceCollect>();
        // The cost text and its background are children 18 units below the slot. The background
        // sits at z 1, one unit further from the camera at z -10 than the text, so it draws behind
        // the text. Both children are made before AddAsset, which walks the children too, so they
        // leave the scene with the slot.
        sSlotPrefab.CostDisplay = Text("CostDisplay", "", slot.transform, 0, -18, 0);
        sSlotPrefab.CostBackground = Make("CostBackground", slot.transform, 0, -18, 1);
        Paint(sSlotPrefab.CostBackground);
        EngineHost.AddAsset("Slot", slot);

        TextMesh explode_text = Text("ExplodeText", "", null, 0, 0, 0);
        // MyText points at a TextMesh on the same object. When this prefab is cloned, Engine.Clone
        // remaps references inside the original to their clones, so each copy's MyText points at
        // its own text.
        explode_text.gameObject.AddComponent<ExplosionText>().MyText = explode_text;
        EngineHost.AddAsset("ExplodeText", explode_text.gameObject);

        GameObject stars = Make("ParticleStar", null, 0, 0, 0);
        stars.AddComponent<ParticleEmitter>();
        EngineHost.AddAsset("ParticleStar", stars);

        // Registers the achievement ids the social layer knows, each with a title. AddAchievement
        // first removes any entry with the same id, so registering again makes no duplicates.
        EngineHost.AddAchievement("achv_playsets_001", "Puzzle Solver");
        EngineHost.AddAchievement("achv_playsets_002", "Quick Solver");
        EngineHost.AddAchievement("achv_playsets_011", "Long Line");
        EngineHost.AddAchievement("achv_playsets_012", "Line of Four");
        EngineHost.AddAchievement("achv_playsets_015", "Even Cross");
    }

    /// <summary>
    /// Runs when 1_MenuScene loads, after the previous scene's root objects are destroyed.
    /// </summary>
    private static void BuildMenu()
    {
        // The camera sits at z -10, so everything built at z 0 or behind it lies in front of it.
        Make("Camera", null, 0, 0, -10).AddComponent<Camera>();
        Make("StaticInfo", null, 0, 0, 0).AddComponent<MyStaticInfo>();
        Make("TouchManager", null, 0, 0, 0).AddComponent<InputTouchManager>();

        TextureAnimation logo = Make("Logo", null, 0, 200, 0).AddComponent<TextureAnimation>();
        Material logo_material = Paint(logo.gameObject);
        // One cell of a 4 by 2 sheet is a quarter wide and half tall, hence the scale (0.25, 0.5).
        // An offset of (0, 0.5) picks the left-hand cell of the top row.
        logo_material.mainTextureScale = new Vector2(0.25f, 0.5f);
        logo_material.mainTextureOffset = new Vector2(0f, 0.5f);
        logo.SpriteCols = 4;
        logo.SpriteRows = 2;

        GameObject fps = Make("FPS", null, -350, 250, 0);
        // The GUIText makes Program.Show list this object even though it has no renderer.
        fps.AddComponent<GUIText>();
        fps.AddComponent<PerformanceProfiler>();

        // Both overlays are 800 by 600 colliders at z -5, nearer the camera than the buttons at z
        // 0. While an overlay is active, a ray through a button hits the overlay first.
        OverlayManager info = Button<OverlayManager>("InfoOverlay", null, 0, 0, -5, 800, 600);
        OverlayManager reset = Button<OverlayManager>("ResetOverlay", null, 0, 0, -5, 800, 600);
        info.BackButton = Text("BackButton", "Back", info.transform, 300, 250, -1).gameObject;
        info.AboutScreen = Text("AboutScreen", "About", info.transform, 0, 0, -1).gameObject;
        info.AboutScreen.AddComponent<GUIAbout>();
        info.CreditsScreen = Text("CreditsScreen", "Credits", info.transform, 0, 0, -1).gameObject;
        info.CreditsScreen.AddComponent<GUICredits>();
        info.InstructionScreen = Text("InstructionScreen", "Instructions", info.transform, 0, 0, -1).gameObject;
        reset.BackButton = Text("BackButton", "Back", reset.transform, 300, 250, -1).gameObject;
        Text("ResetText", "Touch to reset your progress", reset.transform, 0, 0, -1);

        // The nav buttons are stacked at y 80, 0, -50 and -100. Instructions, About and Credits
        // all share the one info overlay.
        BtnPlay play = NavButton<BtnPlay>("BtnPlay", "Play", 0, 80);
        BtnInstruction instruction = NavButton<BtnInstruction>("BtnInstruction", "Instructions", 0, 0);
        instruction.OverlayScreen = info;
        BtnAbout about = NavButton<BtnAbout>("BtnAbout", "About", 0, -50);
        about.OverlayScreen = info;
        BtnCredits credits = NavButton<BtnCredits>("BtnCredits", "Credits", 0, -100);
        credits.OverlayScreen = info;
        // Only this button's material gets the _AlphaAmount float property.
        BtnMoreGames more_games = NavButton<BtnMoreGames>("BtnMoreGames", "More Games", 250, -200, "_AlphaAmount");
        // A plain Button rather than a NavButton, so it has no ButtonText and its label is a
        // separate child text.
        BtnReset reset_button = Button<BtnReset>("BtnReset", null, -250, -200, 0, 150, 40);
        reset_button.OverlayScreen = reset;
        Text("ResetLabel", "Reset", reset_button.transform, 0, 0, -1);
        SocialButton achievements = Button<SocialButton>("BtnAchievements", null, -250, -150, 0, 150, 40);
        achievements.ButtonType = SocialType.Achievement;
        Text("AchievementsLabel", "Achievements", achievements.transform, 0, 0, -1);
        SocialButton leaderboard = Button<SocialButton>("BtnLeaderboard", null, 250, -150, 0, 150, 40);
        leaderboard.ButtonType = SocialType.Leaderboard;
        Text("LeaderboardLabel", "Leaderboard", leaderboard.transform, 0, 0, -1);

        GameObject swap = Make("BtnSwap", null, 0, -200, 0);
        Mesh swap_mesh = Quad();
        // These UVs span 0 to 0.5 on both axes, so the button shows only the lower-left quarter of
        // its texture. The offsets of 0.5 below are exactly one quarter's width or height with
        // these UVs.
        swap_mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f) };
        swap.AddComponent<MeshFilter>().sharedMesh = swap_mesh;
        Paint(swap);
        swap.AddComponent<BoxCollider>().size = new Vector3(150, 40, 1);
        SceneSwapButton swap_button = swap.AddComponent<SceneSwapButton>();
        swap_button.TargetSceneName = "2_GameScene";
        swap_button.mDownOffset = new Vector2(0.5f, 0f);
        swap_button.mOverOffset = new Vector2(0f, 0.5f);

        // Both overlays get this same array object, so a change made through one overlay's field
        // is seen by the other.
        GameObject[] nav_objects =
        {
            play.gameObject, instruction.gameObject, about.gameObject, credits.gameObject, more_games.gameObject,
            reset_button.gameObject, achievements.gameObject, leaderboard.gameObject, swap
        };
        info.NavObjects = nav_objects;
        reset.NavObjects = nav_objects;
        // The overlays are hidden last, after all their children exist, so SetActiveRecursively
        // reaches every child. While inactive, their scripts do not run.
        info.gameObject.SetActiveRecursively(false);
        reset.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Runs when 2_GameScene loads. Each object is built before the field that refers to it is set,
    /// and hud.GameMgr is set only once the GameManager exists.
    /// </summary>
    private static void BuildGame()
    {
        Make("Camera", null, 0, 0, -10).AddComponent<Camera>();
        InputTouchManager touch_manager = Make("TouchManager", null, 0, 0, 0).AddComponent<InputTouchManager>();
        // A 1000 by 1000 collider at z 10, behind everything else, means a touch that misses every
        // other object still hits something. InputTouchManager then always gets a hit point on the
        // plane.
        GameObject background = Make("Background", null, 0, 0, 10);
        Paint(background);
        background.AddComponent<BoxCollider>().size = new Vector3(1000, 1000, 1);

        GameObject audio = Make("Audio", null, 0, 0, 0);
        audio.AddComponent<AudioSource>();
        AudioManager audio_manager = audio.AddComponent<AudioManager>();
        audio_manager.AudioGiver = new AudioClip("Giver");
        audio_manager.AudioSwap = new AudioClip("Swap");
        audio_manager.AudioClear = new AudioClip("Clear");
        audio_manager.AudioScore = new AudioClip("Score");
        audio_manager.AudioCollect = new AudioClip("Collect");
        audio_manager.AudioLoss = new AudioClip("Loss");
        audio_manager.AudioWin = new AudioClip("Win");

        GameObject puzzle_area = Make("PuzzleArea", null, 0, 0, 0);
        GameObject collection_area = Make("CollectionArea", null, 230, 0, 0);
        PuzzlePieceSelector selector = Make("Selector", puzzle_area.transform, 0, 0, 1).AddComponent<PuzzlePieceSelector>();
        Paint(selector.gameObject);
        // At scale 20 against the pieces' 16, the selector sits one unit behind its parent area
        // and frames a piece slightly larger than the piece itself. It starts inactive.
        selector.transform.localScale = new Vector3(20, 20, 1);
        selector.gameObject.active = false;

        BarScripts2D bar = Make("StatusBar", null, 0, 190, 0).AddComponent<BarScripts2D>();
        bar.BarBackground = Make("BarBackground", bar.transform, 0, 0, 1);
        Paint(bar.BarBackground);
        // Only the foreground gets a mesh. With Quad's corners at ±0.5, the scale of 200 by 10
        // makes it 200 units wide and centred on the bar.
        bar.BarForegound = Make("BarForeground", bar.transform, 0, 0, 0);
        bar.BarForegound.AddComponent<MeshFilter>().sharedMesh = Quad();
        Paint(bar.BarForegound);
        bar.BarBackground.transform.localScale = new Vector3(200, 10, 1);
        bar.BarForegound.transform.localScale = new Vector3(200, 10, 1);

        // At z -6 the achievement popup sits in front of the other popups at -5. It starts hidden,
        // and both popups below hold a reference to it.
        AchievementPopup achievement_popup = Button<AchievementPopup>("AchievementPopup", null, 0, 150, -6, 300, 40);
        achievement_popup.DisplayText = Text("AchievementText", "", achievement_popup.transform, 0, 0, -1);
        achievement_popup.gameObject.SetActiveRecursively(false);
        // The HUD popup gets one CONFIRM button. The restart popup gets YES and NO.
        PopupScript hud_popup = Popup("PopupHUD", achievement_popup, PopupButtonType.CONFIRM);
        PopupScript restart_popup = Popup("PopupRestart", achievement_popup, PopupButtonType.YES, PopupButtonType.NO);

        GameHUD hud = Make("HUD", null, 0, 0, 0).AddComponent<GameHUD>();
        hud.TextHint = Text("TextHint", "Collect every piece!", hud.transform, 0, -170, 0);
        hud.TextTime = Text("TextTime", "2:00", hud.transform, -150, 220, 0);
        hud.TextScore = Text("TextScore", "", hud.transform, 100, 220, 0);
        hud.StatusBar = bar;
        hud.PopupObject = hud_popup;

        GameManager game = Make("GameManager", null, 0, 0, 0).AddComponent<GameManager>();
        game.HudArea = hud;
        game.PuzzleArea = puzzle_area;
        game.CollectionArea = collection_area;
        game.TouchManager = touch_manager;
        game.AudioManager = audio_manager;
        game.AchvPopup = achievement_popup;
        game.PuzzlePrefabs = sPiecePrefabs;
        game.PuzzlePrefabCol = sSlotPrefab;
        game.PuzzleSelector = selector;
        hud.GameMgr = game;

        // This button's material gets _GrayAmount, unlike the others.
        BtnResetLevel reset_level = Button<BtnResetLevel>("BtnResetLevel", null, -250, -200, 0, 150, 40, "_GrayAmount");
        reset_level.GameMgr = game;
        reset_level.PopupObject = restart_popup;
        Text("ResetLevelLabel", "Restart", reset_level.transform, 0, 0, -1);
        BtnClose close = Button<BtnClose>("BtnClose", null, 250, -200, 0, 150, 40);
        Text("CloseLabel", "Close", close.transform, 0, 0, -1);
    }

    /// <summary>A popup whose children start hidden, so only its script runs until it is enabled.</summary>
    private static PopupScript Popup(string name, AchievementPopup achievement_popup, params PopupButtonType[] types)
    {
        PopupScript popup = Make(name, null, 0, 0, -5).AddComponent<PopupScript>();
        popup.AchPopup = achievement_popup;
        GameObject background = Make("Background", popup.transform, 0, 0, 1);
        Paint(background);
        background.transform.localScale = new Vector3(300, 150, 1);
        popup.PopupText = Text("Text", "", popup.transform, 0, 20, 0);
        for (int i = 0; i < types.Length; i++)
        {
            // The buttons are centred on the popup, 120 units apart, with x = (i - (n - 1) / 2) *
            // 120. With YES and NO that gives -60 and 60, and a single CONFIRM sits at 0. Each
            // name uses the enum's name, such as BtnYES.
            PopupButton button = Button<PopupButton>("Btn" + types[i], popup.transform, (i - (types.Length - 1) / 2f) * 120f, -40, -1, 100, 30);
            button.gameObject.AddComponent<TextMesh>().text = types[i].ToString();
            button.MyButtonType = types[i];
            button.PopupParent = popup;
        }
        // Hides only the direct children (background, text and buttons). The popup root stays
        // active, so PopupScript keeps running.
        foreach (Transform child in popup.transform)
        {
            child.gameObject.active = false;
        }
        return popup;
    }

    private static T NavButton<T>(string name, string label, float x, float y, params string[] float_properties) where T : NavBtn
    {
        // Nav buttons are 200 wide rather than 150, and their label is a child text one unit
        // nearer the camera.
        T button = Button<T>(name, null, x, y, 0, 200, 40, float_properties);
        button.ButtonText = Text(name + "Text", label, button.transform, 0, 0, -1);
        return button;
    }

    private static T Button<T>(string name, Transform parent, float x, float y, float z, float width, float height,
                               params string[] float_properties) where T : Component
    {
        // The T component is added last, after the renderer and collider. The collider's size is
        // in local units, width by height by 1.
        GameObject button = Make(name, parent, x, y, z);
        Paint(button, float_properties);
        button.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        return button.AddComponent<T>();
    }

    private static TextMesh Text(string name, string text, Transform parent, float x, float y, float z)
    {
        GameObject go = Make(name, parent, x, y, z);
        // The text also gets a renderer, so Program.Show lists it even when the string is empty;
        // it then prints only the name and position.
        Paint(go);
        TextMesh text_mesh = go.AddComponent<TextMesh>();
        text_mesh.text = text;
        return text_mesh;
    }

    private static Material Paint(GameObject go, params string[] float_properties)
    {
        // Every call makes a new material and a new 256 by 256 texture, so no two objects share
        // one. Setting the logo's texture scale, for example, changes only the logo.
        Material material = new Material(float_properties);
        material.mainTexture = new Texture(256, 256);
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        return material;
    }

    /// <summary>A flat quad whose UVs 1 and 3 are its right-hand corners.</summary>
    private static Mesh Quad()
    {
        Mesh quad = new Mesh();
        quad.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
        quad.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        // Both triangles are wound clockwise as seen from the camera at z -10, which Unity draws
        // as front faces.
        quad.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
        return quad;
    }

    private static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position. Setting a parent keeps the world position, so
        // assigning localPosition afterwards makes x, y and z an offset from the parent, or world
        // coordinates when the parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }
}

/*
 * Builds the whole scene in code while the host is loading, so no component wakes until every
 * reference between objects is set, and EndLoad then wakes the active roots. Build makes the game
 * manager object, an inactive Prefabs root whose children serve as templates, the four screens
 * with their buttons, the nine columns, the camera rig and a copy camera, and it hands the screens
 * to GameManager. BuildPrefabs has to run after the Prefabs root exists. The click sound template
 * has to exist before any Button call, because every button is given it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

/// <summary>
/// The host's part of the scene: what the Unity editor's scene and prefabs hold, built inactive and
/// then activated as Unity loads a scene. Art and sound are blank placeholders.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Filled by Build in column order, so index 0 is column 1. Session reads these to aim at
    /// columns and to print the board.
    /// </summary>
    public TileContainer[] columns = new TileContainer[9];
    /// <summary>
    /// The see-through mesh above each column, at the same index as columns. Session reports a hint
    /// when this mesh's material alpha is above 0.01.
    /// </summary>
    public MeshRenderer[] hints = new MeshRenderer[9];
    public Camera mainCamera;
    public Camera copyCamera;
    /// <summary>
    /// Templates under the inactive Prefabs root. They never wake themselves; only clones made from
    /// them run.
    /// </summary>
    public Tile tilePrefab;
    public Effect landEffect, levelUpEffect, matchEffect;

    /// <summary>
    /// An inactive root. Prefab parents every template here, so each template's activeInHierarchy
    /// is false and Awake, OnEnable and Start never run on it.
    /// </summary>
    Transform prefabs;
    Transform clickSound;

    /// <summary>
    /// BeginLoad must come before Build so that the objects made there stay asleep. EndLoad then
    /// runs Awake and OnEnable root by root on the active objects, which leaves the inactive
    /// screens and the Prefabs root unwoken.
    /// </summary>
    public static GameScene Load()
    {
        Host.BeginLoad();
        var scene = new GameScene();
        scene.Build();
        Host.EndLoad();
        return scene;
    }

    /// <summary>
    /// With a null parent the object sits at the scene root, where the local position is also its
    /// world position.
    /// </summary>
    static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static AudioClip Clip(string name) { return new AudioClip(name, 0.3f); }

    /// <summary>
    /// The mesh sits half a unit above its parent; for a column at y 0 the mesh is at y 0.5.
    /// Raycasts need the BoxCollider to hit columns and tiles. Hints and the match effect are made
    /// without one.
    /// </summary>
    static MeshRenderer Mesh(Transform parent, Material material, bool collider)
    {
        var mesh = Node("Mesh", parent, 0, 0.5f, 0);
        var renderer = mesh.AddComponent<MeshRenderer>();
        renderer.material = material;
        if (collider) mesh.AddComponent<BoxCollider>();
        return renderer;
    }

    /// <summary>
    /// Every template is made here as a child of the inactive Prefabs root, so the component it
    /// returns stays asleep until it is cloned.
    /// </summary>
    T Prefab<T>(string name) where T : Component { return Node(name, prefabs).AddComponent<T>(); }

    void Build()
    {
        // A root object made during loading, so its components wake only at EndLoad.
        var gameManager = Node("GameManager", null);
        var manager = gameManager.AddComponent<GameManager>();
        gameManager.AddComponent<AdBannerManager>();
        gameManager.AddComponent<ConnectToGooglePlayOnAwake>();
        gameManager.AddComponent<StartUmengAnalyticsOnStart>();
        gameManager.AddComponent<Test>();
        gameManager.AddComponent<SetTargetFrameOnAwake>();
        gameManager.AddComponent<CoroutineHelper>();
        gameManager.AddComponent<GlobalVariableManager>();
        gameManager.AddComponent<ScreenEffectManager>();

        // The root is deactivated before any template is added, so none of them can wake.
        // BuildPrefabs must follow this line because Prefab parents to this field.
        prefabs = Node("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);
        BuildPrefabs();

        // Must be set before the first Button call, which gives this transform to every button's
        // click spawner.
        clickSound = Prefab<RecycleTransformOnAudioFinished>("ClickSound").transform;
        clickSound.GetComponent<AudioSource>().clip = Clip("click");
        var screenIn = Prefab<SetAudioClipRandomOnEnable>("ScreenInSound");
        screenIn.clips = new[] { Clip("screen in 1"), Clip("screen in 2") };
        // With playOnAwake off, the source does not start by itself when a clone wakes. Its two
        // clips go to SetAudioClipRandomOnEnable instead.
        screenIn.GetComponent<AudioSource>().playOnAwake = false;
        // The target is the template's own transform. Cloning points references inside a hierarchy
        // at the clone, so each spawned copy targets itself rather than the template.
        screenIn.gameObject.AddComponent<RecycleOnAudioFinished>().target = screenIn.transform;
        var screenOut = Prefab<RecycleTransformOnAudioFinished>("ScreenOutSound");
        screenOut.GetComponent<AudioSource>().clip = Clip("screen out");
        var captureBlur = Prefab<EffectCaptureGameObjectAndPlayEffect>("CaptureObjectBlur");
        captureBlur.effectType = TextureEffector.EffectType.BlurOut1;
        var captureScreen = Prefab<EffectCaptureScreenAndPlayEffect>("CaptureScreenAlpha");
        captureScreen.effectType = TextureEffector.EffectType.AlphaOut1;
        var record = Prefab<RecycleOnParticleFinished>("RecordEffect");
        record.gameObject.AddComponent<ParticleSystem>();
        var content = Prefab<UIContentCollectedTile>("CollectedTile");
        Node("Level", content.transform).AddComponent<Text>();
        Node("Icon", content.transform).AddComponent<Image>();
        Node("Count", content.transform).AddComponent<Text>();

        // Screens: the title starts active, the others as the designer left them, inactive.
        var title = Screen<UIGameTitle>("Title", true, screenIn, screenOut);
        // The spawner is fetched again on the next line to set its target, because the assignment
        // here keeps only the prefab.
        title.gameObject.AddComponent<SpawnEffectOnWillDeactive>().prefab = captureBlur;
        title.GetComponent<SpawnEffectOnWillDeactive>().target = title.gameObject;
        // Button returns the component the click calls, which lets the Play button's SetGameState
        // be told the state to enter.
        Button("Play", title, (SetGameState x) => x.Entry()).gameState = GameState.Gaming;
        Button("Leaderboard", title, (ShowLeaderboardUI x) => x.Entry());
        Button("Rate", title, (RateApp x) => x.Entry());
        // With a null onClick, no listener is added and the component is only attached.
        Button<UIButtonRemoveADS>("RemoveAds", title, null);
        Button("Restore", title, (RestorePurchases x) => x.Entry());
        Button("Quit", title, (QuitGame x) => x.Entry());

        // HUD gets no out sound from Screen. Instead it spawns screenOut on OnDisable, and it runs
        // its blur spawner from onWillSetActive, which fires before any change of its active
        // state.
        var hud = Screen<UIHUD>("HUD", false, screenIn, null);
        hud.gameObject.AddComponent<SpawnPrefabOnDisable>().prefab = screenOut.transform;
        var hudEffect = hud.gameObject.AddComponent<SpawnEffect>();
        hudEffect.prefab = captureBlur;
        hudEffect.target = hud.gameObject;
        hud.onWillSetActive += hudEffect.Entry;

        var pause = Screen<UIGamePause>("Pause", false, screenIn, screenOut);
        pause.gameObject.AddComponent<PauseGame>();
        // Unlike Title and GameOver, this spawner is given no target.
        pause.gameObject.AddComponent<SpawnEffectOnWillDeactive>().prefab = captureScreen;
        Button<UIButtonResume>("Resume", pause, null);
        Button("Restart", pause, (RestartGame x) => x.Entry());

        var gameOver = Screen<UIGameOver>("GameOver", false, screenIn, screenOut);
        gameOver.gameObject.AddComponent<ReportBestScoreToLeaderboardOnEnable>();
        gameOver.gameObject.AddComponent<SpawnEffectOnWillDeactive>().prefab = captureBlur;
        gameOver.GetComponent<SpawnEffectOnWillDeactive>().target = gameOver.gameObject;
        var score = Node("Score", gameOver.transform).AddComponent<UIGameOverScore>();
        score.brokeTheRecordColor = new Color(1, 0.8f, 0);
        var best = Node("Best", gameOver.transform).AddComponent<UIGameOverBestScore>();
        best.brokeTheRecordColor = new Color(1, 0.8f, 0);
        // The record effect template is a particle object carrying RecycleOnParticleFinished.
        best.brokeTheRecordEffectPrefab = record.transform;
        var collected = Node("Collected", gameOver.transform);
        collected.AddComponent<UIGroup>();
        collected.AddComponent<UIGroupCollectedTile>().contentPrefab = content;
        Button("Restart", gameOver, (RestartGame x) => x.Entry());
        Button("Share", gameOver, (CaptureScreenshotAndShareScore x) => x.Entry());
        Button("Leaderboard", gameOver, (ShowLeaderboardUI x) => x.Entry());

        // GameManager gets its screens only here, once they all exist. Nothing has woken yet, so
        // the fields are already set when its Awake runs.
        manager.uiGameTitle = title;
        manager.uiHUD = hud;
        manager.uiGamePause = pause;
        manager.uiGameOver = gameOver;

        // The board: 3×3 columns one unit apart, numbered row by row as the camera first sees them.
        var emitter = Node("TileEmitter", null, 0, 4, 0).AddComponent<TileEmitter>();
        // BuildPrefabs has already set tilePrefab earlier in Build, so it is not null here.
        emitter.tilePrefab = tilePrefab;
        emitter.tileMat = new Material(Shader.Find("Standard")) { name = "Tile" };
        emitter.colors = new Color[16];
        // Multiplying by 5, 11 or 3 modulo 16 visits every residue once, so across the 16 colours
        // each channel takes each of the values 0/15 to 15/15 exactly once and no two colours are
        // equal. For example, i = 1 gives (5/15, 11/15, 10/15).
        for (int i = 0; i < emitter.colors.Length; i++)
            emitter.colors[i] = new Color(i * 5 % 16 / 15f, i * 11 % 16 / 15f, (i * 3 + 7) % 16 / 15f);
        var baseMat = new Material(Shader.Find("Standard")) { name = "Column", color = new Color(0.42f, 0.42f, 0.42f) };
        var hintMat = new Material(Shader.Find("Transparent")) { name = "Hint" };
        for (int i = 0; i < 9; i++)
        {
            // x runs -1, 0, 1 within a row and z falls from 1 to -1 row by row. For example, i = 0
            // gives (-1, 0, 1), i = 4 the centre (0, 0, 0), and i = 8 gives (1, 0, -1).
            var column = Node("Column " + (i + 1), null, i % 3 - 1, 0, 1 - i / 3);
            Mesh(column.transform, baseMat, true);
            // The pivot is at y 1 and Mesh adds 0.5, so each hint mesh sits at y 1.5 over its
            // column.
            var pivot = Node("ContainerPivot", column.transform, 0, 1, 0);
            hints[i] = Mesh(pivot.transform, hintMat, false);
            hints[i].name = "ContainerMesh";
            // Added last, after the column's meshes and pivot exist beneath it.
            columns[i] = column.AddComponent<TileContainer>();
        }

        var cameraPivot = Node("CameraPivot", null);
        var tileGroup = cameraPivot.AddComponent<TileGroup>();
        // These lambdas ignore the Button they are given and act on the TileGroup of CameraPivot,
        // the main camera's parent.
        Button("RotateLeft", hud, (Button x) => tileGroup.Rotate90Anticlockwise());
        Button("RotateRight", hud, (Button x) => tileGroup.Rotate90Clockwise());
        // The camera sits 8 up and 6 back from the pivot. tan(53.13°) is 8/6, so the pitch on the
        // next lines aims it straight at the pivot's origin, the centre column, from 10 units
        // away.
        var cameraObject = Node("Main Camera", cameraPivot.transform, 0, 8, -6);
        // Camera.main looks cameras up by the MainCamera tag.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.localEulerAngles = new Vector3(53.13f, 0, 0);
        mainCamera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraEffectController>();

        var copier = Node("Copy Camera", null).AddComponent<CameraCopier>();
        copyCamera = copier.GetComponent<Camera>();
        // copyCamera is whichever Camera the Copy Camera object holds once CameraCopier is on it.
        // The main camera is set as the copier's source.
        copyCamera.orthographicSize = 3;
        copier.from = mainCamera;
        copier.to = copyCamera;
    }

    void BuildPrefabs()
    {
        var effectMat = new Material(Shader.Find("Sprites/Default")) { name = "Effect" };
        landEffect = Prefab<Effect>("LandEffect");
        landEffect.gameObject.AddComponent<AudioSource>().clip = Clip("land");
        // The target is the template's own Effect, so a spawned clone's recycler targets that
        // clone, not the template.
        landEffect.gameObject.AddComponent<RecycleOnAudioFinished>().target = landEffect;
        levelUpEffect = Prefab<Effect>("LevelUpEffect");
        levelUpEffect.gameObject.AddComponent<ParticleSystem>().duration = 0.5f;
        levelUpEffect.gameObject.AddComponent<RecycleOnParticleFinished>();
        var match = Prefab<EffectTileMatch>("MatchEffect");
        var matchSound = match.gameObject.AddComponent<AudioSource>();
        matchSound.clip = Clip("match");
        // Off, so the match sound does not start when a spawned clone wakes.
        matchSound.playOnAwake = false;
        match.meshRenderer = Mesh(match.transform, effectMat, false);
        matchEffect = match;

        tilePrefab = Prefab<Tile>("Tile");
        // The collider lets AimPoint's rays hit stacked tiles. Each tile template gets a fresh
        // Standard material.
        Mesh(tilePrefab.transform, new Material(Shader.Find("Standard")), true);
        Node("Text", tilePrefab.transform, 0, 1.1f, 0).AddComponent<TextMesh>();
        // The three effect templates must already exist here. They lie outside the tile's
        // hierarchy, so cloned tiles keep pointing at the templates themselves.
        var emitter = tilePrefab.gameObject.AddComponent<TileEffectEmitter>();
        emitter.landEffect = landEffect;
        emitter.levelUpEffect = levelUpEffect;
        emitter.matchEffect = matchEffect;

        var effector = Prefab<TextureEffector>("TextureEffector");
        var animator = effector.gameObject.AddComponent<Animator>();
        // The state names match the effect types chosen by the two capture templates in Build.
        animator.AddState("BlurOut1", 0.5f);
        animator.AddState("AlphaOut1", 0.5f);
        effector.GetComponent<Camera>().enabled = false;
        effector.gameObject.layer = LayerMask.NameToLayer("CameraEffect");
        // Registered under the path TextureEffector, so resource loading can find this template by
        // that name.
        Host.RegisterResource("TextureEffector", effector.gameObject);
    }

    static T Screen<T>(string name, bool active, SetAudioClipRandomOnEnable inSound, RecycleTransformOnAudioFinished outSound) where T : GameUI
    {
        var go = Node(name, null);
        // Set before any component is added, so an inactive screen's components stay asleep even
        // outside a load.
        go.SetActive(active);
        go.AddComponent<Canvas>();
        go.AddComponent<FadeOutCanvasOnEnable>();
        go.AddComponent<SpawnPrefabOnEnable>().prefab = inSound.transform;
        var screen = go.AddComponent<T>();
        // A null outSound, as HUD passes, leaves the screen without a will-deactivate sound
        // spawner.
        if (outSound != null) go.AddComponent<SpawnPrefabOnWillDeactive>().prefab = outSound.transform;
        return screen;
    }

    /// <summary>A button with its label and click sound; onClick stands for the Inspector's call.</summary>
    T Button<T>(string name, GameUI screen, System.Action<T> onClick) where T : Component
    {
        var go = Node(name, screen.transform);
        var button = go.AddComponent<Button>();
        go.AddComponent<Text>().text = name;
        go.AddComponent<SpawnPrefabOnButtonClick>().prefab = clickSound;
        // When T is Button, this returns the Button added above instead of adding a second one.
        // For any other T it attaches the component the handler receives, such as RestartGame for
        // Restart.
        var component = go.GetComponent<T>() ?? go.AddComponent<T>();
        // The listener captures component, so every click passes that same instance. With no
        // onClick, the button has only its click sound spawner.
        if (onClick != null) button.onClick.AddListener(() => onClick(component));
        return component;
    }
}

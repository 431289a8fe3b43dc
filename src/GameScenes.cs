/*
 * Builds the whole game in code instead of from asset files. At startup it creates a persistent
 * tree of inactive templates, then listens for scene loads and fills the "Logo" or "MyGame" scene
 * with its objects. Every root is created inactive by NewObject or NewCanvas, its components are
 * added and their fields wired to one another, and only then is the root switched on. Unity runs
 * Awake and OnEnable on a component only when its object becomes active, so those callbacks
 * already see every reference set here. The Logo canvas's LogoController is given "MyGame" as its
 * next scene.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 代替场景与预制体文件: 启动时创建预制体, 场景 "Logo" 与 "MyGame" 加载时创建其中的物体
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// The engine calls this without any caller in the code. The templates are built before the
    /// handler is attached, so they exist before either scene is filled.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        CreatePrefabs();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Any other scene name gets nothing, and the load mode is not looked at.
    /// </summary>
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Logo")
        {
            CreateLogo();
        }
        else if (scene.name == "MyGame")
        {
            CreateMyGame();
        }
    }

    /// <summary>
    /// 预制体放在隐藏的 "Resources" 物体下, 供 Resources.Load 使用
    /// </summary>
    static void CreatePrefabs()
    {
        // A root with a null parent stays inactive, and nothing here activates it. The templates
        // therefore never run their own Awake or Update, while a copy made with Instantiate and no
        // parent keeps activeSelf true and starts active.
        GameObject resources = NewObject("Resources", null);
        // Without this, loading the next scene in Single mode would destroy the templates.
        Object.DontDestroyOnLoad(resources);

        GameObject weapon = NewObject("Weapon", resources.transform);
        weapon.AddComponent<Weapon>().speed = 10f;
        NewObject("Text", weapon.transform).AddComponent<TextMesh>();

        // "Enemy" groups four variants, Enemy_0 to Enemy_3, and each gets the same components,
        // collider and children.
        Transform enemies = NewObject("Enemy", resources.transform).transform;
        for (int i = 0; i < 4; i++)
        {
            GameObject enemy = NewObject("Enemy_" + i, enemies);
            enemy.AddComponent<Enemy>();
            enemy.AddComponent<EnemyControl>();
            enemy.AddComponent<NavMeshAgent>();
            enemy.AddComponent<Animator>();
            // With centre (0, 1, 0) and radius 1, the sphere spans from the pivot up to a height
            // of 2.
            SphereCollider body = enemy.AddComponent<SphereCollider>();
            body.center = new Vector3(0, 1, 0);
            body.radius = 1f;
            //随机皮肤, 最后一个子物体不参与
            NewObject("Skin0", enemy.transform);
            NewObject("Skin1", enemy.transform);
            // Shadow has to stay the last child. A skin added after it would become the last child
            // and be left out, while Shadow would be treated as a skin.
            NewObject("Shadow", enemy.transform);
        }
    }

    static void CreateLogo()
    {
        // NewCanvas returns the canvas inactive, so LogoController stays dormant until its fields
        // are set and the canvas is activated.
        GameObject canvas = NewCanvas();
        LogoController logo = canvas.AddComponent<LogoController>();
        logo.splashLogo = NewImage("Logo", canvas.transform, true);
        logo.nextScene = "MyGame";
        canvas.SetActive(true);
    }

    static void CreateMyGame()
    {
        GameObject player = NewObject("Player", null);
        // The tag is set before activation, so the tag is already in place when the player's
        // components wake.
        player.tag = "Player";
        PlayerControl playerControl = player.AddComponent<PlayerControl>();
        playerControl.animator = player.AddComponent<Animator>();

        GameObject mainCamera = NewObject("Main Camera", null);
        // Unity's Camera.main looks for the camera with this tag.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraViewAdapter>();
        CameraFollowScript follow = mainCamera.AddComponent<CameraFollowScript>();
        follow.playerTrans = player.transform;
        follow.offset = new Vector3(0, 10, -7);
        // The start position is set separately from the follow offset: (0, 14, -10) here against
        // (0, 10, -7) from the player.
        mainCamera.transform.position = new Vector3(0, 14, -10);

        // The EventSystem dispatches the Button clicks and EventTrigger events wired further down.
        GameObject eventSystem = NewObject("EventSystem", null);
        eventSystem.AddComponent<EventSystem>();
        GameObject dataLog = NewObject("DataLog", null);
        dataLog.AddComponent<DataLogScript>();

        GameObject helper = NewObject("Helper", null);
        MyAudioHelper audioHelper = NewObject("AudioHelper", helper.transform).AddComponent<MyAudioHelper>();
        // Resources.Load gives null when no asset exists at the path, and the field is then left
        // null.
        audioHelper.zombie_coming = Resources.Load<AudioClip>("Sounds/zombie_coming");
        audioHelper.fail_audio = Resources.Load<AudioClip>("Sounds/fail");
        audioHelper.boom_audio = Resources.Load<AudioClip>("Sounds/boom");

        GameObject music = NewObject("Music", null);
        MusicBgManager musicBgManager = music.AddComponent<MusicBgManager>();
        musicBgManager.audioSource = music.AddComponent<AudioSource>();
        // PianoPlayer starts hidden even after its Music root is activated.
        musicBgManager.pianoPlayer = NewObject("PianoPlayer", music.transform, false);

        //敌人攻击点围绕玩家, 出生点在更外圈
        GameObject container = NewObject("MainContainer", null);
        MainGameController controller = container.AddComponent<MainGameController>();
        controller.audioHelper = audioHelper;
        controller.playerTrans = player.transform;
        // The same container is handed to Skill as enemyParent, so both components use one
        // transform.
        controller._EnemyContainer = NewObject("EnemyContainer", container.transform).transform;
        // Six points on a radius of 5 start at 30° and are 60° apart: 30, 90, ..., 330.
        controller._EnemyPoints = NewPoints("EnemyPoints", container.transform, 6, 5f, 30f);
        // Four points on a radius of 15, further out than the attack ring, sit at 0, 90, 180 and
        // 270 degrees.
        controller._EnemyBornPoints = NewPoints("EnemyBornPoints", container.transform, 4, 15f, 0f);
        ScoreTextController scoreText = container.AddComponent<ScoreTextController>();
        // The Score3D template stays inactive under the container, and its TextMesh is added on
        // the next line.
        scoreText.score3DPrefab = NewObject("Score3D", container.transform, false);
        scoreText.score3DPrefab.AddComponent<TextMesh>();
        Skill skill = container.AddComponent<Skill>();
        skill.offest = 100;
        skill.colors = MyGameData.enemyColors;
        skill.enemyParent = controller._EnemyContainer;

        GameObject canvas = NewCanvas();
        MainCanvas mainCanvas = canvas.AddComponent<MainCanvas>();
        mainCanvas.musicBgManager = musicBgManager;
        // Only HomeView starts visible; GameView and EndView are created hidden.
        mainCanvas.homeView = NewObject("HomeView", canvas.transform);
        NewButton("StartBtn", mainCanvas.homeView.transform, mainCanvas.ClickStartGameBtn);

        mainCanvas.gameView = NewObject("GameView", canvas.transform, false);
        Transform gameView = mainCanvas.gameView.transform;
        // The canvas has a RectTransform, so NewObject gives these UI children RectTransforms too.
        playerControl.lifeBar = NewImage("LifeBar", gameView, true);
        playerControl.lvTex = NewText("LvText", gameView, true);
        playerControl.damageTex = NewText("DamageText", gameView, true);
        //遮罩盖在技能按钮上, 挡住点击
        NewButton("SkillBtn", gameView, skill.Max).transform.localPosition = new Vector3(800, -400, 0);
        skill.skill = NewImage("SkillMask", gameView, true);
        skill.skill.transform.localPosition = new Vector3(800, -400, 0);
        skill.skillParent = NewObject("SkillParent", gameView).transform;
        // SkillText starts hidden inside SkillParent, which is active, and carries its own
        // SkillWeaponMove.
        skill.skillText = NewText("SkillText", skill.skillParent, false);
        skill.skillText.gameObject.AddComponent<SkillWeaponMove>();

        mainCanvas.dragTipView = NewObject("DragTipView", gameView, false);
        mainCanvas.dragTipView.AddComponent<SlideHandScript>().slidePlayImg = NewImage("Hand", mainCanvas.dragTipView.transform, true);
        mainCanvas.centerTipText = NewText("CenterTipText", gameView, true);
        mainCanvas.touchUI = NewObject("TouchUI", gameView, false);
        // The Image gives the object a graphic for the UI raycaster to hit. Without it the
        // EventTrigger would receive no pointer events.
        mainCanvas.touchUI.AddComponent<Image>();
        TouchControl touchControl = mainCanvas.touchUI.AddComponent<TouchControl>();
        touchControl.playerControl = playerControl;
        EventTrigger trigger = mainCanvas.touchUI.AddComponent<EventTrigger>();
        // Each entry routes one pointer event to the matching TouchControl method: press, drag and
        // release.
        AddTrigger(trigger, EventTriggerType.PointerDown, touchControl.TouchDown);
        AddTrigger(trigger, EventTriggerType.Drag, touchControl.TouchMove);
        AddTrigger(trigger, EventTriggerType.PointerUp, touchControl.TouchUp);
        mainCanvas.innerGameView = NewObject("InnerGameView", gameView, false);
        mainCanvas.enemyTipText = NewText("EnemyTipText", gameView, false);

        mainCanvas.endView = NewObject("EndView", canvas.transform, false);
        NewText("TimeText", mainCanvas.endView.transform, true);
        NewButton("RestartBtn", mainCanvas.endView.transform, mainCanvas.ClickRestartBtn);

        // The roots are activated in this order, so components on the player wake first and those
        // on the canvas wake last, and all of them after every field above is set.
        GameObject[] roots = { player, mainCamera, eventSystem, dataLog, helper, music, container, canvas };
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// 新物体; 根物体先隐藏, 所有字段设置好后再激活
    /// </summary>
    static GameObject NewObject(string name, Transform parent, bool active = true)
    {
        // A null parent is not a RectTransform, so roots always get a plain Transform. Children of
        // UI objects get a RectTransform so they can be laid out on the canvas.
        GameObject go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // The object is switched off at once. A root stays inactive until its caller activates it.
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.parent = parent;
            // A child takes the requested state, but it still stays hidden while its root is
            // inactive.
            go.SetActive(active);
        }
        return go;
    }

    static GameObject NewCanvas()
    {
        // The canvas is a root, so it is built directly with a RectTransform, which NewObject
        // would not give it.
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    static Text NewText(string name, Transform parent, bool active)
    {
        return NewObject(name, parent, active).AddComponent<Text>();
    }

    static Image NewImage(string name, Transform parent, bool active)
    {
        return NewObject(name, parent, active).AddComponent<Image>();
    }

    static Button NewButton(string name, Transform parent, UnityAction onClick)
    {
        // A button's image is always created active.
        Image image = NewImage(name, parent, true);
        Button button = image.gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// 围绕父物体等距排列的点
    /// </summary>
    static Transform NewPoints(string name, Transform parent, int count, float radius, float startAngle)
    {
        Transform points = NewObject(name, parent).transform;
        for (int i = 0; i < count; i++)
        {
            Transform point = NewObject(name + i, points).transform;
            // Point i is the vector (0, 0, radius) turned about Y. For example, i = 0 with
            // startAngle 30 and radius 5 gives (2.5, 0, 4.33) relative to the group.
            point.localPosition = Quaternion.Euler(0, startAngle + i * 360f / count, 0) * new Vector3(0, 0, radius);
        }
        return points;
    }

    static void AddTrigger(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> call)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        // The callback receives the BaseEventData of the event named by eventID.
        entry.callback.AddListener(call);
        trigger.triggers.Add(entry);
    }
}

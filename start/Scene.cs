// The scene that Unity's scene file held, built in code from the game's own classes. Each part is
// built in its own file; this one holds the objects the others reach and the order they are made in.
using UnityEngine;

public static partial class Scene
{
    // core (this file)
    public static GameStateManager GameState;
    public static Transform SkinsContainer, PowerupsContainer, InappsContainer;
    public static CameraController MainCam;
    public static Camera StaticCam;
    public static CameraBaseController MenuCam;
    public static Global GlobalObj;
    public static TimeController TimeCtrl;
    public static AudioController Audio;
    public static BackgroundController Background;
    public static GameObject Services;
    // the menus and the HUD are seen by cameras of their own, away from the stage's physics
    public static readonly Vector3 MenuOrigin = new Vector3(1000, 0, 0), HudOrigin = new Vector3(2000, 0, 0);

    // stage part (SceneStage.cs)
    public static StageController Stage;

    // player part (ScenePlayer.cs)
    public static PlayerController Player;
    public static TutorialController Tutorial;
    public static HudController Hud;

    // menus part (SceneMenus.cs): the menus and the state controllers of their states
    public static MenusController Menus;
    public static PauseController Pause;
    public static PowerupsController PowerupsCtrl;
    public static SkinsController SkinsCtrl;

    public static void Build()
    {
        // Unity's layers 0 to 7 are built in, so these start at 8. They must exist before
        // BuildCore asks LayerMask for "HUD".
        EngineHost.AddLayer("Ground", 8);
        EngineHost.AddLayer("Player", 9);
        EngineHost.AddLayer("Death", 10);
        EngineHost.AddLayer("HUD", 11);
        // Order matters. BuildMenus reads Stage, MenuCam and the store containers, so BuildCore
        // and BuildStage come first.
        BuildCore();
        BuildStage();
        BuildPlayer();
        BuildMenus();
        BuildStates();
    }

    static void BuildCore()
    {
        // made first, as Unity's script order had it: its Start readies the music before the first state plays
        Audio = Blank(Add<AudioController>("AudioController", null, "AudioController"));
        Audio.audio1 = Audio.gameObject.AddComponent<AudioSource>();
        Audio.audio2 = Audio.gameObject.AddComponent<AudioSource>();

        GameState = Add<GameStateManager>("GameState");
        SkinsManager skins = GameState.gameObject.AddComponent<SkinsManager>();
        // The containers hang under GameState. BuildStore fills them later.
        SkinsContainer = skins.skinsContainer = Obj("Skins", GameState.transform).transform;
        skins.defaultHelmetOffset = new Vector3(0, 9, -0.01f);
        Blank(skins);
        PowerupsManager powerups = GameState.gameObject.AddComponent<PowerupsManager>();
        PowerupsContainer = powerups.powerupsContainer = Obj("Powerups", GameState.transform).transform;
        InappsManager inapps = GameState.gameObject.AddComponent<InappsManager>();
        InappsContainer = inapps.inappsContainer = Obj("CoinPacks", GameState.transform).transform;

        TimeCtrl = Add<TimeController>("TimeController", null, "TimeController");
        GlobalObj = Add<Global>("Global", null, "Global");

        Services = Obj("Services", null, "Services");
        Services.AddComponent<ServicesController>();
        Services.AddComponent<AchievementController>();
        Services.AddComponent<VideoAdsController>();
        Services.AddComponent<IAPSController>();

        Camera main = Add<Camera>("MainCamera", null, "MainCamera");
        main.orthographic = true;
        // Orthographic size 50 shows 100 world units from the bottom of the screen to the top.
        main.orthographicSize = 50;
        main.transform.position = new Vector3(0, 0, -10);
        // The main camera draws everything but the UI and HUD layers, which cameras of their own
        // show.
        main.cullingMask = ~LayerMask.GetMask("UI", "HUD");
        MainCam = main.gameObject.AddComponent<CameraController>();
        FadeInOutScript hitEffect = main.gameObject.AddComponent<FadeInOutScript>();
        hitEffect.fadeInOnStart = false;
        hitEffect.target = Obj("HitEffect", main.transform);
        hitEffect.target.AddComponent<MeshRenderer>();
        // The hit effect is hidden until its FadeInOutScript uses it. It doesn't fade in on start.
        hitEffect.target.SetActive(false);
        StaticCam = Add<Camera>("StaticCamera", null, "StaticCamera");
        StaticCam.orthographic = true;
        StaticCam.orthographicSize = 50;
        StaticCam.transform.position = new Vector3(0, 0, -10);
        // The static camera sees the same layers as the main one.
        StaticCam.cullingMask = main.cullingMask;
        MainCam.staticCamera = StaticCam;
        Camera menu = Add<Camera>("MenuCamera");
        menu.orthographic = true;
        // Size 5 shows 10 units high, which is why the menus place their items between y -4.5 and
        // 4.5.
        menu.orthographicSize = 5;
        menu.transform.position = MenuOrigin + new Vector3(0, 0, -10);
        menu.cullingMask = LayerMask.GetMask("UI");
        MenuCam = menu.gameObject.AddComponent<CameraBaseController>();

        Background = Add<BackgroundController>("Background", null, "BackgroundController");
    }
}

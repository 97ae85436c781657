// The scene's splash and playing state controllers.
using TMPro;
using UnityEngine;

public static partial class Scene
{
    static void BuildStates()
    {
        SplashController splash = Obj("Splash", null, null, "UI").AddComponent<SplashController>();
        splash.transform.position = MenuOrigin;
        splash.bg = Obj("SplashBackground", splash.transform).transform;
        splash.logo = Add<AnimController>("Logo", splash.transform);
        splash.logo.obj = splash.logo.gameObject;
        splash.thunder1Anim = ColorAnim("Thunder1", splash.transform);
        splash.thunder2Anim = ColorAnim("Thunder2", splash.transform);
        splash.separationAnim = ColorAnim("Separation", splash.transform);
        TextMeshPro loading = Localized("LoadingText", splash.transform, "LOADING");
        loading.gameObject.AddComponent<TextMeshAnimator>();
        loading.gameObject.SetActive(false);
        splash.loadingText = loading.gameObject;

        PlayingController playing = Add<PlayingController>("Playing");
        playing.playerCtrl = Player;
        playing.hudCtrl = Hud;
        playing.stageCtrl = Stage;
        playing.pauseCtrl = Pause;
        playing.powerupsCtrl = PowerupsCtrl;
        playing.skinsCtrl = SkinsCtrl;
        playing.tutorialCtrl = Tutorial;
        if (Player != null)
            Player.playingController = playing;
    }
}

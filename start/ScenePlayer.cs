// The scene's player part: the skins, the PlayerController (with TutorialController) and its player prefab,
// the HUD with its message texts, and the debug hotkeys.
using TMPro;
using UnityEngine;

public static partial class Scene
{
    static void BuildPlayer()
    {
        BuildSkins();
        // BuildHud has to run before the TutorialController is made, since the tutorial's
        // mainHelpText is the help text the HUD creates.
        TextMeshPro helpText = BuildHud();

        // The controller object is named and tagged "PlayerController". The TutorialController
        // goes on that same object.
        Player = Add<PlayerController>("PlayerController", null, "PlayerController");
        Tutorial = Player.gameObject.AddComponent<TutorialController>();
        Tutorial.mainHelpText = helpText;
        Player.playerPosition = Obj("PlayerStart", Player.transform).transform;
        // The player is a prefab outside the scene, so the only live players are copies made from
        // it.
        Player.playerPrefab = MakePlayer();

        Add<DebugHotkeys>("DebugHotkeys");
    }

    // The skins: the random one first, then the default skull (ID 1, unlocked), then the locked ones.
    static void BuildSkins()
    {
        // IDs run 0 to 4 in build order. Only the random skin (ID 0) has isRandom, only the viking
        // is a gift and only the ghost flies.
        MakeSkin("RandomSkin", 0, "RANDOM", "Random", false).isRandom = true;
        MakeSkin("SkullSkin", 1, "SKULL", "Skull", false);
        MakeSkin("PirateSkin", 2, "PIRATE", "Pirate", true);
        MakeSkin("VikingSkin", 3, "VIKING", "Viking", true).isGift = true;
        MakeSkin("GhostSkin", 4, "GHOST", "Ghost", true).fly = true;
    }

    static Skin MakeSkin(string objName, int id, string nameKey, string name, bool locked)
    {
        Skin skin = Blank(Add<Skin>(objName, SkinsContainer));
        skin.ID = id;
        skin.nameKey = nameKey;
        skin.name = name;
        skin.locked = locked;
        // This offset matches the helmet sprite's local position set in MakePlayer, (0, 9, -0.01).
        skin.helmetOffset = new Vector3(0, 9, -0.01f);
        return skin;
    }

    // The player: a trigger narrower than a column and shorter than a tile, standing on the floor (its origin).
    static Transform MakePlayer()
    {
        // The object's name, tag and layer are all "Player"; its children inherit the Player layer
        // through Obj.
        GameObject go = Obj("Player", null, "Player", "Player");
        // With height 12 centred at 6.5, the trigger spans y 0.5 to 12.5 above the origin, and 4
        // wide along x.
        Box(go, new Vector3(4, 12, 2)).center = new Vector3(0, 6.5f, 0);
        PlayerInstanceController player = go.AddComponent<PlayerInstanceController>();
        player.deathOnGroundCollision = true;
        // The flying offset of 6 equals the face sprite's height above the origin.
        player.flyingPositionOffset = new Vector3(0, 6, 0);

        player.skull = Obj("Skull", go.transform).transform;
        // The face and helmet sprites hang under the FloatingMov, so its bobbing (maxMovement 2,
        // speed 10) moves both. The FloatingMov starts disabled.
        player.flyingAnimation = Add<FloatingMov>("Fly", player.skull);
        player.flyingAnimation.enabled = false;
        player.flyingAnimation.maxMovement = 2;
        player.flyingAnimation.speed = 10;
        player.skinSprite = Add<SpriteRenderer>("Face", player.flyingAnimation.transform);
        player.skinSprite.transform.localPosition = new Vector3(0, 6, 0);
        player.helmetSprite = Add<SpriteRenderer>("Helmet", player.flyingAnimation.transform);
        player.helmetSprite.transform.localPosition = new Vector3(0, 9, -0.01f);
        // The helmet's explosion object is kept when it ends (destroyOnFinish false) and has no
        // extra positions. The helmet object itself starts inactive.
        player.helmetExplosion = player.helmetSprite.gameObject.AddComponent<ExplosionController>();
        player.helmetExplosion.explosionPrefab = Burst("HelmetPieces");
        player.helmetExplosion.destroyOnFinish = false;
        player.helmetExplosion.positions = new Transform[0];
        player.helmetSprite.gameObject.SetActive(false);
        player.blood = Add<ParticleSystem>("Blood", player.skull);
        player.bloodyExplosion = Burst("BloodyExplosion");

        SpriteRenderer shadow = Add<SpriteRenderer>("Shadow", go.transform);
        shadow.transform.localPosition = new Vector3(0, 0, 0.1f);
        // The shadow sits 0.1 behind the player on z. Its fade does not fade in on start.
        FadeInOutScript fade = shadow.gameObject.AddComponent<FadeInOutScript>();
        fade.target = shadow.gameObject;
        fade.fadeInOnStart = false;
        player.shadow = shadow.transform;

        player.magneticPower = Add<MagneticPower>("Magnet", go.transform);
        player.magneticPower.effect = Add<ParticleSystem>("MagnetEffect", player.magneticPower.transform);

        AnimationUVController anim = player.animationController = player.skinSprite.gameObject.AddComponent<AnimationUVController>();
        // There is one single-frame Sequence per AnimationType name except the first: an enum of 5
        // names gives 4 sequences named after names[1] to names[4], each showing frame 0.
        string[] names = System.Enum.GetNames(typeof(AnimationType));
        anim.animations = new Sequence[names.Length - 1];
        for (int i = 1; i < names.Length; i++)
            anim.animations[i - 1] = new Sequence { seqName = names[i], order = new[] { 0 } };
        anim.order = new[] { 0 };

        // The falling movement starts stopped, pointing down at speed 100; MovDiscreteController2
        // holds it as its fallingMovement.
        StraightMov2 fall = go.AddComponent<StraightMov2>();
        fall.moving = false;
        fall.direction = Vector3.down;
        fall.speed = 100;
        MovDiscreteController2 mov = go.AddComponent<MovDiscreteController2>();
        // MainCam must already be built when BuildPlayer runs, since its Camera is read here.
        mov.cam = MainCam.GetComponent<Camera>();
        // The helmet sprite and the shadow are the transforms listed as backward.
        mov.backward = new[] { player.helmetSprite.transform, player.shadow };
        mov.fallingMovement = fall;

        // the columns start shut and open 0.1 s + animTimeSeparation later: no death until then
        Target target = go.AddComponent<Target>();
        target.energyMax = 1;
        target.godModeStart = 1f;
        // The player's own explosion is of type PLAYER, shakes the camera and uses no extra
        // positions.
        target.explosion = go.AddComponent<ExplosionController>();
        target.explosion.explosionPrefab = Burst("PlayerExplosion");
        target.explosion.type = Enums.ExplosionType.PLAYER;
        target.explosion.shakeCamera = true;
        target.explosion.positions = new Transform[0];
        target.hit = go.AddComponent<HitController>();
        // The HitController targets the face sprite.
        target.hit.targetRenderer = player.skinSprite;

        // Blank runs once every sprite field is set, filling each empty art field of the two
        // renderers with blank art.
        Blank(player.skinSprite);
        Blank(player.helmetSprite);
        // The tree becomes a prefab only after everything is wired, because MakePrefab takes the
        // whole tree out of the scene.
        return Prefab(go).transform;
    }

    // A pooled burst of particles that goes back to its pool when it ends.
    static Transform Burst(string name)
    {
        // A burst is a root object turned into a prefab. Its particle system plays once for 1 s,
        // and the ParticleSystemController holds that system.
        GameObject go = Obj(name);
        go.AddComponent<PoolableBehaviour>();
        ParticleSystem particles = go.AddComponent<ParticleSystem>();
        particles.loop = false;
        particles.duration = 1;
        go.AddComponent<ParticleSystemController>().particles = particles;
        return Prefab(go).transform;
    }

    // The HUD, seen by its own camera: the texts and buttons along the top (above the 0.825 of the screen that
    // the player's taps ignore), the help text below, the message texts in the middle.
    static TextMeshPro BuildHud()
    {
        // The Hud's tag and layer are both "HUD". Children made with Obj take their parent's
        // layer, so everything below is drawn by the HUD camera.
        Hud = Obj("Hud", null, "HUD", "HUD").AddComponent<HudController>();
        Hud.transform.position = HudOrigin;
        Transform t = Hud.transform;
        Camera cam = Hud.hudCamera = Add<Camera>("HudCamera", t);
        cam.cullingMask = LayerMask.GetMask("HUD");
        // The HUD camera is built disabled, so Camera.allCameras leaves it out and neither Show
        // nor a click's camera choice sees HUD objects until it is enabled.
        cam.enabled = false;
        cam.orthographic = true;
        // An orthographic size of 5 gives a view from y -5 to 5. The taps' limit lies at -5 +
        // 0.825 × 10 = 3.25, and every text, icon and button placed here sits at y 3.5 or above.
        cam.orthographicSize = 5;
        // With depth 1, this camera is tried before depth-0 cameras when a screen point is picked.
        cam.depth = 1;
        cam.transform.localPosition = new Vector3(0, 0, -10);

        // The labels start showing their localization key. The number texts start empty.
        Hud.labelHighscore = HudText("BestLabel", t, -1.8f, 4.6f, "MAX_SCORE");
        Hud.numHighscore = HudText("Best", t, -1.8f, 4.1f);
        Hud.labelScore = HudText("ScoreLabel", t, 0, 4.6f, "SCORE");
        Hud.numScore = HudText("Score", t, 0, 4.1f);
        Hud.numMultiplier = HudText("Multiplier", t, 0, 3.5f);
        Hud.numToComplete = HudText("ToComplete", t, 1.2f, 3.5f);
        Hud.numTotalCoins = HudText("Coins", t, -1.9f, 3.5f);
        Hud.coinsIcon = Add<SpriteRenderer>("CoinsIcon", t).gameObject;
        Hud.coinsIcon.transform.localPosition = new Vector3(-2.4f, 3.5f, 0);
        Blank(Hud.coinsIcon.GetComponent<SpriteRenderer>());
        Hud.highscoreAnim = ColorAnim("BestGlow", Hud.numHighscore.transform);

        Hud.pauseButton = Btn("PauseButton", t, "||", true);
        Hud.pauseButton.transform.localPosition = new Vector3(2.3f, 4.5f, 0);
        // The sound button is made by hand as a ButtonOnOff with its own sprite renderer on a unit
        // box collider; Blank fills its empty art fields.
        GameObject sound = Obj("HudSoundButton", t);
        sound.transform.localPosition = new Vector3(1.2f, 4.5f, 0);
        Box(sound, Vector3.one);
        Hud.soundButton = sound.AddComponent<ButtonOnOff>();
        Hud.soundButton.spriteRenderer = sound.AddComponent<SpriteRenderer>();
        Blank(Hud.soundButton);
        Hud.powerupsButton = Btn2("HudPowerupsButton", t, "", true);
        Hud.powerupsButton.transform.localPosition = new Vector3(2.3f, 3.6f, 0);
        Hud.powerupsButton.bgColorAnimation = ColorAnim("HudPowerupsGlow", Hud.powerupsButton.transform);
        Hud.skinsButton = Btn2("HudSkinsButton", t, "", true);
        Hud.skinsButton.transform.localPosition = new Vector3(1.2f, 3.6f, 0);

        Hud.help = Obj("Help", t).transform;
        Hud.help.localPosition = new Vector3(0, -2.5f, 0);
        TextMeshPro helpText = Text("HelpText", Hud.help);
        // The help object is deactivated after its text is made, so Find and Show skip it until it
        // is turned on.
        Hud.help.gameObject.SetActive(false);

        // The two message texts sit at z -1 in the middle, at y 1.5 and 2.5, each with a
        // TextMeshAnimator.
        HudMessage("XHudText", t, 1.5f);
        HudMessage("XMultiplierText", t, 2.5f);
        return helpText;
    }

    static TextMeshAnimController HudText(string name, Transform parent, float x, float y, string key = null)
    {
        // A given key is the text until LocalizeText replaces it; without a key the text is empty.
        TextMeshAnimController text = TextAnim(name, parent, key ?? "");
        text.transform.localPosition = new Vector3(x, y, 0);
        if (key != null)
            text.gameObject.AddComponent<LocalizeText>().key = key;
        return text;
    }

    static void HudMessage(string name, Transform parent, float y)
    {
        TextMeshPro text = Text(name, parent);
        text.transform.localPosition = new Vector3(0, y, -1);
        text.gameObject.AddComponent<TextMeshAnimator>();
    }
}

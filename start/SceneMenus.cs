// The scene's menus part: the Menus object with the common menu and every menu as its child, the state
// controllers of the menus' states, and the store's content (powerups, coin packs).
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// Builds everything the menu camera shows, and the state objects that drive it. It reads
    /// MenuCam, the store containers and Stage, so it must run after BuildCore and BuildStage,
    /// which is the order Build calls them in. The helpers below (MenuBtn, Placed, MenuText and the
    /// rest) place each piece at a local x, y inside its parent.
    /// </summary>
    static void BuildMenus()
    {
        // Fills PowerupsContainer and InappsContainer with the powerups and coin packs before any
        // menu that lists them exists.
        BuildStore();

        Menus = Add<MenusController>("Menus", null, "Menus");
        Menus.menuCamera = MenuCam;
        Transform root = Menus.transform;
        // The menu camera sits at MenuOrigin with z -10 and an orthographic size of 5. The root at
        // z -5 is therefore 5 units in front of it, and local y values from -4.5 to 4.5 stay
        // inside its view.
        root.position = MenuOrigin + new Vector3(0, 0, -5);
        // The common menu is a child of root like every other menu, so it shares their origin and,
        // at the end, their UI layer.
        Menus.commonMenu = BuildCommonMenu(root);

        // main menu
        MainMenuController main = Add<MainMenuController>("MainMenu", root);
        Transform t = main.transform;
        // Both play buttons sit at (0, 1.5); the second is a Button2 with no key, so it gets an
        // empty label and no LocalizeText.
        main.playButton = MenuBtn("PlayButton", t, "PLAY", 0, 1.5f);
        main.playButton2 = MenuBtn2("PlayButton2", t, null, 0, 1.5f);
        main.stagesButton = MenuBtn("StagesButton", t, "STAGES", 0, 0.5f);
        FadeTextScript randomLockText = FadeText("RandomLockText", t, null, 0, -1.1f); // awake before its button hides it
        main.randomButton = MenuBtn("RandomButton", t, "RANDOM", 0, -0.5f);
        // The lock image and the fade help text belong to the random button; the image starts
        // hidden.
        main.randomButton.lockImg = Obj("RandomLock", main.randomButton.transform);
        main.randomButton.lockImg.AddComponent<SpriteRenderer>().sprite = (Sprite)Art(typeof(Sprite), "RandomLock");
        main.randomButton.lockHelp = randomLockText;
        main.randomButton.lockImg.SetActive(false);
        main.creditsButton = MenuBtn("CreditsButton", t, "CREDITS", 0, -4.5f);
        // Each Placed call makes a button prefab and a spot holding a ButtonInstantiator; the
        // button itself exists only after Init is called on that spot. BuySkinButton and
        // GiftButton share the spot (0, -2.6).
        main.skinsButtonInstantiator = Placed("SkinsButton", t, "SKINS", -1.4f, -1.6f, true);
        main.powersButtonInstantiator = Placed("PowersButton", t, "POWERUPS", 1.4f, -1.6f, true);
        main.buySkinsButtonInstantiator = Placed("BuySkinButton", t, null, 0, -2.6f, false);
        main.giftButtonInstantiator = Placed("GiftButton", t, "GIFT", 0, -2.6f, true);
        main.leaderboardButtonInstantiator = Placed("LeaderboardButton", t, "LEADERBOARD", -1.6f, -3.6f, false);
        main.achievementsButtonInstantiator = Placed("AchievementsButton", t, "ACHIEVEMENTS", 0, -3.6f, false);
        main.settingsButtonInstantiator = Placed("SettingsButton", t, "SETTINGS", 1.6f, -3.6f, false);
        main.skinRender = Spot("SelectedSkin", t, 0, 2.8f).AddComponent<SpriteRenderer>();
        main.skinQuote = Text("SkinQuote", t);
        main.skinQuote.transform.localPosition = new Vector3(0, 3.6f, 0);

        MainController mainState = Add<MainController>("MainState");
        mainState.menuCtrl = main;

        // stage selector (the stage's own texts and arrows are the StageController's menu)
        StageMenuController stageMenu = Add<StageMenuController>("StageSelectorMenu", root);
        stageMenu.playButton = MenuBtn("PlayButton", stageMenu.transform, "PLAY", 0, -3.4f);
        stageMenu.backButton = MenuBtn("BackButton", stageMenu.transform, "BACK", 0, -4.4f);
        StageSelectorController stageState = Add<StageSelectorController>("StageSelectorState");
        stageState.menuCtrl = stageMenu;
        stageState.stageCtrl = Stage;
        // The selector state is given the StageController together with that controller's
        // menuContainer object.
        stageState.stageSelectorContainer = Stage.menuContainer.gameObject;

        // Each builder below hangs its menu under root. BuildSkinsMenu, BuildShop and BuildBonus
        // also register their controllers on Menus, so Menus has to be made before them.
        BuildPause(root);
        ContinueController continueState = BuildContinue(root);
        BuildGameOver(root);
        BuildPowerupsMenu(root);
        BuildSkinsMenu(root);
        BuildShop(root);
        BuildBonus(root);
        BuildSettings(root);
        BuildCredits(root);

        // the menus are seen by the menu camera only, in front of the HUD's
        MenuCam.GetComponent<Camera>().depth = 2;
        // The menu camera renders only the UI layer, and the main and static cameras leave that
        // layer out, so anything the menu camera should show must be on it. The Menus tree holds
        // every menu. Pause, PowerupsCtrl, SkinsCtrl and the continue state sit at the scene root
        // with children of their own (countdown texts, projectile spots, target, explosion), so
        // each is set separately.
        foreach (Component c in new Component[] { Menus, Pause, PowerupsCtrl, SkinsCtrl, continueState })
            SetUiLayer(c.transform);
    }

    /// <summary>
    /// Sets the UI layer on the whole tree before it becomes a prefab, so every copy starts on that
    /// layer; prefabs leave the scene, and the final pass in BuildMenus never reaches them.
    /// </summary>
    static GameObject UiPrefab(GameObject go)
    {
        SetUiLayer(go.transform);
        return Prefab(go);
    }

    /// <summary>
    /// Depth-first over every descendant. Children made later with Obj under a UI object take that
    /// layer from their parent, so one pass per tree is enough.
    /// </summary>
    static void SetUiLayer(Transform t)
    {
        t.gameObject.layer = LayerMask.NameToLayer("UI");
        for (int i = 0; i < t.childCount; i++)
            SetUiLayer(t.GetChild(i));
    }

    static CommonMenuController BuildCommonMenu(Transform root)
    {
        CommonMenuController common = Add<CommonMenuController>("CommonMenu", root);
        Transform t = common.transform;
        // The sound and music toggles sit at the top right (x 2.2 and 1.2, y 4.5); the coins
        // counter and its add button sit at the top left, and both start inactive.
        common.soundButton = OnOffBtn("SoundButton", t, "SOUND", 2.2f, 4.5f);
        common.musicButton = OnOffBtn("MusicButton", t, "MUSIC", 1.2f, 4.5f);
        common.addCoinsButton = MenuBtn2("AddCoinsButton", t, null, -2.3f, 4.5f, true);
        // With a null key MenuBtn2 adds no LocalizeText, so this literal label stays as set.
        common.addCoinsButton.textMesh.text = "+";
        common.addCoinsButton.gameObject.SetActive(false);
        common.totalCoinsContainer = Spot("CoinsCounter", t, -1.3f, 4.5f).transform;
        common.numTotalCoins = Text("TotalCoins", common.totalCoinsContainer);
        common.totalCoinsContainer.gameObject.SetActive(false);
        return common;
    }

    static void BuildPause(Transform root)
    {
        PauseMenuController menu = Add<PauseMenuController>("PauseMenu", root);
        menu.title = MenuTitle("PauseTitle", menu.transform, "PAUSE");
        menu.playButton = MenuBtn("PlayButton", menu.transform, "PLAY", 0, 0.5f);
        menu.backButton = MenuBtn("BackButton", menu.transform, "BACK", 0, -0.5f);
        Pause = Add<PauseController>("Pause");
        Pause.menuCtrl = menu;
        Pause.countdownText = Countdown(Pause.transform);
    }

    static ContinueController BuildContinue(Transform root)
    {
        ContinueMenuController menu = Add<ContinueMenuController>("ContinueMenu", root);
        menu.title = MenuTitle("ContinueTitle", menu.transform, "CONTINUE");
        menu.yesButton = MenuBtn2("YesButton", menu.transform, null, -1.2f, 0);
        menu.videoButton = MenuBtn2("VideoButton", menu.transform, "VIDEO", 1.2f, 0);
        menu.noButton = MenuBtn("NoButton", menu.transform, "NO_THANKS", 0, -1.5f);

        // The continue state shares the menus' origin (MenuOrigin, z -5), so its spots and target
        // line up with the continue menu.
        ContinueController state = Add<ContinueController>("ContinueState");
        state.transform.position = MenuOrigin + new Vector3(0, 0, -5);
        state.menuCtrl = menu;
        // The explosion sits at y -2.5, the height of ProjectileDestination and the target. Its
        // explosionAnimation is an Animation holding an empty clip named Explosion.
        state.explosionControlller = Add<ExplosionController>("ContinueExplosion", state.transform);
        state.explosionControlller.transform.localPosition = new Vector3(0, -2.5f, 0);
        state.explosionControlller.destroyOnFinish = false;
        Animation anim = state.explosionControlller.gameObject.AddComponent<Animation>();
        anim.clip = new AnimationClip { name = "Explosion" };
        state.explosionControlller.explosionAnimation = anim;
        // the projectile falls on the target in about 5 s: the time left to choose
        GameObject projectile = Obj("ContinueProjectile", null, "MenuBullet");
        // A trigger box, since Box defaults to trigger, on an object tagged MenuBullet. The object
        // is turned into a UI prefab at the provider line below, which takes this tree out of the
        // scene.
        Box(projectile, new Vector3(0.5f, 0.5f, 1));
        projectile.AddComponent<SpriteRenderer>().sprite = (Sprite)Art(typeof(Sprite), "ContinueProjectile");
        StraightMov mov = projectile.AddComponent<StraightMov>();
        mov.direction = Vector3.down;
        // The 7 units between ProjectileStart (y 4.5) and ProjectileDestination (y -2.5), divided
        // by this speed of 1.4, give those 5 s. Moving either spot or changing this speed changes
        // the time left to choose.
        mov.speed = 1.4f;
        state.projectileProvider = state.gameObject.AddComponent<InstanceProvider>();
        state.projectileProvider.prefabs = new[] { UiPrefab(projectile).transform };
        state.projectileStartPosition = Spot("ProjectileStart", state.transform, 0, 4.5f).transform;
        state.projectileDestination = Spot("ProjectileDestination", state.transform, 0, -2.5f).transform;
        GameObject target = Spot("ContinueTarget", state.transform, 0, -2.5f);
        // The target's box, 1 wide and 0.5 high, sits on the projectile's destination.
        Box(target, new Vector3(1, 0.5f, 1));
        state.targetCollider = target.AddComponent<MenuTargetCollider>();
        return state;
    }

    static void BuildGameOver(Transform root)
    {
        GameOverMenuController menu = Add<GameOverMenuController>("GameOverMenu", root);
        Transform t = menu.transform;
        menu.title = MenuTitle("GameOverTitle", t, "GAME_OVER");
        menu.stageSelectorCtrl = Stage;
        menu.labelScore = MenuText("ModeLabel", t, 0, 2.4f);
        menu.numScore = MenuText("FinalScore", t, 0, 1.6f);
        // The best score block is a plain holder with a localized label and the number 0.5 below
        // it; it starts hidden.
        menu.menuBest = Spot("Highscore", t, 0, 0.8f);
        Localized("HighscoreLabel", menu.menuBest.transform, "MAX_SCORE");
        menu.menuBestNum = Text("HighscoreNum", menu.menuBest.transform);
        menu.menuBestNum.transform.localPosition = new Vector3(0, -0.5f, 0);
        menu.menuBest.SetActive(false);
        menu.menuToComplete = InfoLabel("Goal", t, "GOAL", 1.4f, 0.8f);
        menu.menuToCompleteNum = MenuText("GoalScore", t, 1.4f, 0.3f);
        // Each clear label is an InfoLabel, with no collider, under its own panel at the menu's
        // origin. The right one sits at (1.4, 0.8), the same spot as the goal label.
        menu.menuCompleted = InfoLabel("Completed", Spot("CompletedPanel", t, 0, 0).transform, "STAGE_CLEAR", -1.4f, 0.8f);
        menu.menuCompletedRight = InfoLabel("GoalCompleted", Spot("GoalCompletedPanel", t, 0, 0).transform, "STAGE_CLEAR", 1.4f, 0.8f);
        menu.playButton = MenuBtn("PlayButton", Spot("PlayPanel", t, 0, 0).transform, "PLAY", 0, -0.4f);
        menu.backButton = MenuBtn("BackButton", t, "BACK", 0, -4.5f);
        menu.shareButton = MenuBtn2("ShareButton", t, "SHARE", 1.6f, -3.6f);
        // named apart from the main menu's: the two menus show together while one leaves
        menu.skinsButtonInstantiator = Placed("GameOverSkinsButton", t, "SKINS", -1.4f, -1.6f, true, true);
        menu.powerupsButtonInstantiator = Placed("GameOverPowersButton", t, "POWERUPS", 1.4f, -1.6f, true, true);
        menu.buySkinsButtonInstantiator = Placed("GameOverBuySkinButton", t, null, 0, -2.6f, false);
        menu.giftButtonInstantiator = Placed("GameOverGiftButton", t, "GIFT", 0, -2.6f, true);
        menu.leaderboardButtonInstantiator = Placed("GameOverLeaderboardButton", t, "LEADERBOARD", -1.6f, -3.6f, false);
        menu.highscoreAnim = ColorAnim("GameOverGlow", t);

        // A single GameUnlocksController, a child of the game over menu, is given to both the menu
        // and the state, so both reach the same unlock texts.
        GameUnlocksController unlocks = Add<GameUnlocksController>("Unlocks", t);
        unlocks.messageText1 = MenuText("UnlockText1", unlocks.transform, 0, 3.2f);
        unlocks.messageText2 = MenuText("UnlockText2", unlocks.transform, 0, 2.8f);
        menu.achievementCtrl = unlocks;

        GameOverController state = Add<GameOverController>("GameOverState");
        state.menuCtrl = menu;
        state.achievementCtrl = unlocks;
    }

    static void BuildPowerupsMenu(Transform root)
    {
        PowerupsMenuController menu = Add<PowerupsMenuController>("PowerupsMenu", root);
        menu.title = MenuTitle("PowerupsTitle", menu.transform, "POWERUPS");
        menu.playButton = MenuBtn("PlayButton", menu.transform, "PLAY", 0, -3.4f);
        menu.backButton = MenuBtn("BackButton", menu.transform, "BACK", 0, -4.4f);
        menu.sliderContainer = Spot("PowerupsSlider", menu.transform, 0, 0.5f).transform;
        menu.sliderSettings.separationOffset = 1.1f;

        // Powerup items show no numbers in title or button (titleIsNumber and buttonIsNumber are
        // false); the count sits at the item's top right and the cost panel below it.
        SliderMultipleItem item = SliderItemPrefab("PowerupItem", false);
        item.countText = Text("PowerupCount", item.transform);
        item.countText.transform.localPosition = new Vector3(0.3f, 0.3f, 0);
        item.costPanel = Spot("CostPanel", item.transform, 0, -0.6f);
        item.costText = Text("PowerupCost", item.costPanel.transform);
        // The item becomes a UI prefab first; MultiSlider then wraps it in a slider prefab that
        // the menu holds as sliderPrefab.
        menu.sliderPrefab = MultiSlider("Powerups", UiPrefab(item.gameObject));

        PowerupsCtrl = Add<PowerupsController>("PowerupsState");
        PowerupsCtrl.menuCtrl = menu;
        PowerupsCtrl.countdownText = Countdown(PowerupsCtrl.transform);
    }

    static void BuildSkinsMenu(Transform root)
    {
        SkinsMenuController menu = Add<SkinsMenuController>("SkinsMenu", root);
        Transform t = menu.transform;
        menu.title = MenuTitle("SkinsTitle", t, "SKINS");
        menu.bg = Spot("SkinsBackground", t, 0, 0).transform;
        menu.bg.gameObject.AddComponent<MeshRenderer>();
        menu.playButton = MenuBtn("PlayButton", t, "PLAY", 0, -3.4f);
        menu.backButton = MenuBtn("BackButton", t, "BACK", 0, -4.4f);
        menu.unlockSkinButton = MenuBtn("UnlockButton", Spot("UnlockPanel", t, 0, 0).transform, "UNLOCK", 0, -2.2f);
        menu.costPanel = Spot("CostPanel", t, 0, -1.6f);
        menu.costNumber = Text("UnlockCost", menu.costPanel.transform);
        menu.costErrorText = FadeText("CostError", t, "ERROR_NOT_ENOUGH_COINS", 0, -2.8f);
        menu.sliderContainer = Spot("SkinsSliderPlace", t, 0, 0.5f).transform;
        menu.sliderSettings.separationOffset = 1.8f;

        // The skins menu uses a single-item SliderController, unlike the multiple-item sliders of
        // the powerups and the shop. Its item is built loose at the scene root and made a prefab
        // at the items controller below.
        SliderItem item = Add<SliderItem>("SkinItem");
        item.spriteRender = Add<SpriteRenderer>("SkinSprite", item.transform);
        item.spriteRender.gameObject.AddComponent<FloatingMov>();
        item.lockRender = Add<SpriteRenderer>("SkinLock", item.transform);
        item.lockRender.sprite = (Sprite)Art(typeof(Sprite), "SkinLock");
        item.titleText = Text("SkinName", item.transform);
        item.titleText.gameObject.AddComponent<MeshRenderer>();

        SliderController slider = Add<SliderController>("SkinsSlider");
        slider.descriptionText = Text("SkinsDescription", slider.transform);
        slider.descriptionText.transform.localPosition = new Vector3(0, -1.6f, 0);
        // With a null key LabelBtn takes the text argument, so the arrows read < and > and get no
        // LocalizeText; both sit at the slider's origin.
        slider.leftButton = MenuBtn("LeftButton", slider.transform, null, 0, 0, true, "<");
        slider.rightButton = MenuBtn("RightButton", slider.transform, null, 0, 0, true, ">");
        SliderItemsController items = slider.itemsController = Add<SliderItemsController>("SkinItems", slider.transform);
        items.itemPrefab = UiPrefab(item.gameObject);
        items.toAnimateColor = new List<MeshRenderer>();
        items.toAnimateColor2 = new List<MeshRenderer>();
        items.colors = new[] { new Color(1f, 0.8f, 0.3f), new Color(0.4f, 0.8f, 1f), new Color(0.6f, 1f, 0.5f) };
        items.colors2 = new[] { new Color(0.5f, 0.3f, 0.1f), new Color(0.1f, 0.3f, 0.5f), new Color(0.2f, 0.4f, 0.1f) };
        items.disableColor = items.disableColor2 = Color.gray;
        menu.sliderPrefab = UiPrefab(slider.gameObject);

        SkinsCtrl = Add<SkinsController>("SkinsState");
        SkinsCtrl.menuCtrl = menu;
        SkinsCtrl.countdownText = Countdown(SkinsCtrl.transform);
        Menus.skinsMenuController = menu;
    }

    static void BuildShop(Transform root)
    {
        // The shop controller is a child of root and holds its menu as a child, so both end up in
        // the Menus tree.
        ShopController shop = Add<ShopController>("Shop", root);
        ShopMenuController menu = Add<ShopMenuController>("ShopMenu", shop.transform);
        menu.title = MenuTitle("ShopTitle", menu.transform, "SHOP");
        menu.backButton = MenuBtn("BackButton", menu.transform, "BACK", 0, -4.4f);
        menu.sliderContainer = Spot("CoinPacksSlider", menu.transform, 0, 0.5f).transform;
        menu.sliderSettings.separationOffset = 1.2f;

        // Coin pack items show numbers, and their currency code text hangs under the buy button,
        // 0.4 below it.
        SliderMultipleItem item = SliderItemPrefab("CoinPackItem", true);
        item.currencyCode = Text("Currency", item.button.transform);
        item.currencyCode.transform.localPosition = new Vector3(0, -0.4f, 0);
        menu.sliderPrefab = MultiSlider("CoinPacks", UiPrefab(item.gameObject));
        shop.menuCtrl = menu;
        Menus.shopController = shop;
    }

    static void BuildBonus(Transform root)
    {
        BonusController bonus = Add<BonusController>("Bonus", root);
        BonusMenuController menu = Add<BonusMenuController>("BonusMenu", bonus.transform);
        Transform t = menu.transform;
        // A null key leaves the bonus title without a LocalizeText, so the code sets its text. Its
        // glow runs from white to yellow, while the skin title colours run from white to light
        // blue.
        menu.title = MenuTitle("BonusTitle", t, null);
        menu.titleColorAnimation = ColorAnim("BonusTitleGlow", t);
        menu.titleColorAnimation.colorFrom = Color.white;
        menu.titleColorAnimation.colorTo = new Color(1f, 0.85f, 0.2f);
        menu.titleAnimationSkinColorFrom = Color.white;
        menu.titleAnimationSkinColorTo = new Color(0.5f, 0.9f, 1f);
        menu.shareButton = MenuBtn2("ShareButton", t, "SHARE", 0, -2.4f);
        menu.retryButton = MenuBtn2("RetryButton", t, null, -1.2f, -3.4f);
        menu.retryVideoButton = MenuBtn2("RetryVideoButton", t, "VIDEO", 1.2f, -3.4f);
        menu.backButton = MenuBtn("BackButton", t, "BACK", 0, -4.4f);
        bonus.menuCtrl = menu;
        Menus.bonusController = bonus;
    }

    static void BuildSettings(Transform root)
    {
        SettingsMenuController menu = Add<SettingsMenuController>("SettingsMenu", root);
        Transform t = menu.transform;
        menu.title = MenuTitle("SettingsTitle", t, "SETTINGS");
        menu.creditsButton = MenuBtn("CreditsButton", t, "CREDITS", 0, -3.4f);
        menu.backButton = MenuBtn("BackButton", t, "BACK", 0, -4.4f);
        menu.content = Spot("SettingsContent", t, 0, 0).transform;
        Localized("LanguageLabel", menu.content, "LANGUAGE").transform.localPosition = new Vector3(0, 1, 0);
        LocalizationSettingsController languages = menu.content.gameObject.AddComponent<LocalizationSettingsController>();
        languages.selectedLanguageLabel = Localized("LanguageName", menu.content, "LANGUAGE_NAME");
        languages.leftArrow = MenuBtn("PrevLanguageButton", menu.content, null, -2, 0, true, "<");
        languages.rightArrow = MenuBtn("NextLanguageButton", menu.content, null, 2, 0, true, ">");
        // LoadLanguageScript steps through Languages and wraps around: with 3 languages, previous
        // from index 0 gives (0 - 1 + 3) % 3 = 2.
        languages.localizationScript = menu.content.gameObject.AddComponent<LoadLanguageScript>();
        menu.content.gameObject.SetActive(false);

        SettingsController state = Add<SettingsController>("SettingsState");
        state.menuCtrl = menu;
    }

    static void BuildCredits(Transform root)
    {
        CreditsMenuController menu = Add<CreditsMenuController>("CreditsMenu", root);
        // This is the only builder here that turns showCommonMenu off.
        menu.showCommonMenu = false;
        menu.title = MenuTitle("CreditsTitle", menu.transform, "CREDITS");
        menu.backButton = MenuBtn("BackButton", menu.transform, "BACK", 0, -4.4f);
        menu.content = Spot("CreditsContent", menu.transform, 0, 0).transform;
        CreditsTextScript credits = menu.content.gameObject.AddComponent<CreditsTextScript>();
        // text1 gets the string-table key CREDITS_TEXT, while the three text meshes are plain Text
        // with no LocalizeText.
        credits.text1 = "CREDITS_TEXT";
        credits.textMesh1 = Text("CreditsText", menu.content);
        credits.textMesh2 = Text("CreditsText2", menu.content);
        credits.textMesh3 = Text("CreditsText3", menu.content);
        menu.content.gameObject.SetActive(false);

        CreditsController state = Add<CreditsController>("CreditsState");
        state.menuCtrl = menu;
    }

    // One powerup of each PowerupType (named as the string tables' POWERUP_<TYPE>_* keys), the cheap
    // protective ones first, and the coin packs.
    static void BuildStore()
    {
        // order and costs are read by the same index, and that index also becomes each powerup's
        // order. For example, i = 0 is HELMET with order 0 and cost 100, named HELMETPowerup with
        // nameKey HELMET; i = 3 is FLY at 150.
        PowerupType[] order = { PowerupType.HELMET, PowerupType.MAGNET, PowerupType.SLOW_MOTION, PowerupType.FLY, PowerupType.SKIP_STAGE };
        int[] costs = { 100, 100, 100, 150, 150 };
        for (int i = 0; i < order.Length; i++)
        {
            BonecrusherPowerup p = Add<BonecrusherPowerup>(order[i] + "Powerup", PowerupsContainer);
            p.type = order[i];
            p.nameKey = order[i].ToString();
            p.order = i;
            p.cost = costs[i];
            p.sprite = (Sprite)Art(typeof(Sprite), p.nameKey);
        }
        // coins and prices pair by index, and the loop runs over coins.Length, so both arrays need
        // the same length. For example, i = 2 makes CoinPack3 with productID coins_4000, 4000
        // coins and cost 3.99.
        int[] coins = { 500, 1500, 4000, 10000 };
        float[] prices = { 0.99f, 1.99f, 3.99f, 7.99f };
        for (int i = 0; i < coins.Length; i++)
        {
            CoinsInapp pack = Add<CoinsInapp>("CoinPack" + (i + 1), InappsContainer);
            pack.productID = "coins_" + coins[i];
            pack.coinsAmount = coins[i];
            pack.cost = prices[i];
            pack.sprite = (Sprite)Art(typeof(Sprite), pack.productID);
        }
    }

    // A SliderMultipleController prefab over an item prefab.
    static GameObject MultiSlider(string name, GameObject itemPrefab)
    {
        // The slider and its items controller are built loose, given the item prefab, and made a
        // UI prefab as one tree.
        SliderMultipleController slider = Add<SliderMultipleController>(name + "Slider");
        slider.descriptionText = Text(name + "Description", slider.transform);
        slider.descriptionText.transform.localPosition = new Vector3(0, -1.8f, 0);
        slider.itemsController = Add<SliderMultipleItemsController>(name + "Items", slider.transform);
        slider.itemsController.itemPrefab = itemPrefab;
        return UiPrefab(slider.gameObject);
    }

    // An item of a SliderMultipleController: picture, lock, title and a button that buys it.
    static SliderMultipleItem SliderItemPrefab(string name, bool numbers)
    {
        SliderMultipleItem item = Add<SliderMultipleItem>(name);
        Box(item.gameObject, new Vector3(1, 1, 1));
        item.titleIsNumber = item.buttonIsNumber = numbers;
        item.spriteRender = Add<SpriteRenderer>(name + "Sprite", item.transform);
        item.lockRender = Add<SpriteRenderer>(name + "Lock", item.transform);
        item.lockRender.sprite = (Sprite)Art(typeof(Sprite), name + "Lock");
        // The title's name swaps Item for Name: PowerupItem gives PowerupName, and CoinPackItem
        // gives CoinPackName.
        item.titleText = Text(name.Replace("Item", "Name"), item.transform);
        item.titleText.transform.localPosition = new Vector3(0, 0.7f, 0);
        item.selectedSprite = Spot("Selected", item.transform, 0, 0).transform;
        item.selectedSprite.gameObject.SetActive(false);
        item.button = MenuBtn2("BuyButton", item.transform, null, 0, -1.1f, true);
        // MenuBtn2 has already localized the label and set its anim range. Only the button's
        // reference is cleared here; the label's TextMeshAnimController stays on its object.
        item.button.animController = null;
        return item;
    }

    // A Button with its localized label, at x, y in its parent; the label comes in to the button's x.
    static Button MenuBtn(string name, Transform parent, string key, float x, float y, bool visible = false, string text = null)
    {
        // InfoLabel plus a collider box is what makes a label clickable. visible is set last,
        // after LabelBtn has set it to false.
        Button b = InfoLabel(name, parent, key, x, y, text);
        Box(b.gameObject, new Vector3(1, 1, 1));
        b.visible = visible;
        return b;
    }

    // A Button that only shows its label (not clicked).
    static Button InfoLabel(string name, Transform parent, string key, float x, float y, string text = null)
    {
        return LabelBtn<Button>(name, parent, key, x, y, text);
    }

    static T LabelBtn<T>(string name, Transform parent, string key, float x, float y, string text = null) where T : Button
    {
        GameObject go = Spot(name, parent, x, y);
        T b = go.AddComponent<T>();
        b.visible = false;
        // The label is the key when there is one, else text, else empty. Key PLAY gives PLAY plus
        // a LocalizeText; a null key with text < gives < and no LocalizeText.
        b.textAnim = TextAnim(name, go.transform, key ?? text ?? "");
        LocalizeLabel((TextMeshAnimController)b.textAnim, key);
        // The anim centre is the button's world x, so under the Menus root it includes MenuOrigin.
        // A button at local x 1.4 gets a centre of 1001.4, with min 995.4 and max 1007.4.
        AnimAt(b.textAnim, go.transform.position.x, 6);
        return b;
    }

    static Button2 MenuBtn2(string name, Transform parent, string key, float x, float y, bool visible = false)
    {
        Button2 b = Btn2(name, parent, key ?? "", visible);
        // The local position must be set before AnimAt reads the world x; in the other order the
        // label would centre on the parent's x.
        b.transform.localPosition = new Vector3(x, y, 0);
        LocalizeLabel((TextMeshAnimController)b.animController, key);
        AnimAt(b.animController, b.transform.position.x, 6);
        return b;
    }

    // A button prefab that a ButtonInstantiator places at x, y (a Button: hidden, it leaves the screen; a Button2
    // where the menu needs one); a glow highlights it.
    static ButtonInstantiator Placed(string name, Transform parent, string key, float x, float y, bool glow, bool two = false)
    {
        // The button is made with no parent at x, so its label's anim range is centred on that x.
        // It is then set back to zero, and ButtonInstantiator puts each copy at its own spot's
        // origin.
        ButtonBase b = two ? (ButtonBase)MenuBtn2(name, null, key, x, 0) : MenuBtn(name, null, key, x, 0);
        b.transform.localPosition = Vector3.zero;
        if (glow)
            b.bgColorAnimation = ColorAnim(name + "Glow", b.transform);
        // The spot under parent at x, y holds the ButtonInstantiator; the prefab is on the UI
        // layer, so the copies start on it.
        ButtonInstantiator place = Spot(name + "Place", parent, x, y).AddComponent<ButtonInstantiator>();
        place.buttonPrefab = UiPrefab(b.gameObject);
        return place;
    }

    static ButtonOnOff OnOffBtn(string name, Transform parent, string key, float x, float y)
    {
        // ButtonOnOff goes through LabelBtn, so its label is localized and animated like any
        // other; it then gets a collider box and its on and off sprites.
        ButtonOnOff b = LabelBtn<ButtonOnOff>(name, parent, key, x, y);
        Box(b.gameObject, new Vector3(1, 1, 1));
        b.spriteRenderer = b.gameObject.AddComponent<SpriteRenderer>();
        b.spriteOn = (Sprite)Art(typeof(Sprite), name + "On");
        b.spriteOff = (Sprite)Art(typeof(Sprite), name + "Off");
        return b;
    }

    // A menu's title: an animated text (hidden until the menu shows it), localized unless the code sets it.
    static TextAndBg MenuTitle(string name, Transform parent, string key)
    {
        // The title is a MenuText at y 3.8 and stays inactive until shown.
        TextMeshAnimController text = MenuText(name, parent, 0, 3.8f);
        LocalizeLabel(text, key);
        TextAndBg title = text.gameObject.AddComponent<TextAndBg>();
        title.text = text;
        return title;
    }

    // An animated text that the code fills and shows.
    static TextMeshAnimController MenuText(string name, Transform parent, float x, float y)
    {
        TextMeshAnimController text = TextAnim(name, parent);
        text.transform.localPosition = new Vector3(x, y, 0);
        AnimAt(text, text.transform.position.x, 6);
        text.gameObject.SetActive(false);
        return text;
    }

    static FadeTextScript FadeText(string name, Transform parent, string key, float x, float y)
    {
        // A key gives a localized text, and a null key a plain one that the code fills.
        // ignoreTimescale is on for every fade made here.
        TextMeshPro text = key != null ? Localized(name, parent, key) : Text(name, parent);
        text.transform.localPosition = new Vector3(x, y, 0);
        FadeTextScript fade = text.gameObject.AddComponent<FadeTextScript>();
        fade.target = text;
        fade.ignoreTimescale = true;
        return fade;
    }

    static TextMeshPro Countdown(Transform parent)
    {
        TextMeshPro text = Text("Countdown", parent);
        // Placed by world position, not local: it ends at (0, 0.5, -5) wherever its parent is.
        text.transform.position = new Vector3(0, 0.5f, -5);
        text.gameObject.SetActive(false);
        return text;
    }

    static void LocalizeLabel(TextMeshAnimController label, string key)
    {
        // A null key adds no LocalizeText, so labels set from code or from a literal are left
        // alone.
        if (key != null)
            label.gameObject.AddComponent<LocalizeText>().key = key;
    }

    static GameObject Spot(string name, Transform parent, float x, float y)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
}

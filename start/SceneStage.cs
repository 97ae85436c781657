// The scene's stage part: the StageController with its stages and stage selector menu, the stage prefabs
// (columns of tiles, item spawner), the bonus stage, the backgrounds, Global's items and effects, the tile warning.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public static partial class Scene
{
    static void BuildStage()
    {
        Transform explosion = Burst("Explosion");
        BuildGlobal(explosion);
        BuildBackgrounds();

        GameObject warningObj = Obj("TileWarning", null, "TileWarning");
        warningObj.transform.position = new Vector3(0, 35, -2);
        TileWarning tileWarning = warningObj.AddComponent<TileWarning>();
        tileWarning.warning = Quad("Warning", warningObj.transform, Vector3.zero, new Vector3(10, 10, 1)).gameObject;
        tileWarning.warning.AddComponent<RelativeScreenSize>();

        Stage = Add<StageController>("StageController", null, "StageController");
        Stage.stageCountPerPrefab = 2;
        Stage.bgStagesMaterials = new Material[0];
        Stage.bgStagesTransforms = new Transform[0];
        Stage.bgStagesMaterials2 = new Material[0];
        Stage.bgStagesTransforms2 = new Transform[0];

        // three prefabs of two stages each: stages 1..5 (the last one has no score to complete)
        Transform pairPrefab = Prefab(Add<TilePair>("Column")).transform;
        Tile tilePrefab = MakeTile("Tile", null, true);
        ExplosionController tileExplosion = tilePrefab.gameObject.AddComponent<ExplosionController>();
        tileExplosion.destroyOnFinish = false;
        tilePrefab.gameObject.AddComponent<PoolableBehaviour>();
        Prefab(tilePrefab);
        Stage.items = new List<StageInfo>();
        Stage.prefabs = new List<Transform>();
        Stage.prefabsTileCount = new List<int>();
        Transform infos = Obj("Stages", Stage.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            StageInfo info = Add<StageInfo>("StageInfo" + (i + 1), infos);
            info.Num = i * Stage.stageCountPerPrefab + 1;
            info.Title = "STAGE_WITH_NUM";
            info.Subtitle = "STAGE_SELECTOR_LINES";
            info.ScoreBase = 10 + i * 10;
            info.ScorePerStageBase = 5;
            Stage.items.Add(info);
            Stage.prefabs.Add(MakeStage(i, pairPrefab, tilePrefab.transform, explosion));
            Stage.prefabsTileCount.Add(5 + i);
        }
        Stage.bonusStagePrefab = MakeBonusStage(explosion);
        BuildStageMenu();
    }

    // The stage selector's texts, arrows, lock and numbers.
    static void BuildStageMenu()
    {
        Transform menu = Stage.menuContainer = Obj("StageMenu", Stage.transform).transform;
        menu.localPosition = new Vector3(0, 0, -1);
        Stage.menuSelectedTitle = Stage.menuSelectedTitleAnim = MenuText("StageTitle", menu, 32);
        Stage.menuSelectedSubtitle = Stage.menuSelectedSubtitleAnim = MenuText("StageLines", menu, 25);
        Stage.menuSelectedInfoAnim = MenuText("UnlockHelp", menu, 16);
        Stage.menuArrowLeftBtn = Arrow("LeftArrow", menu, "<", -22);
        Stage.menuArrowRightBtn = Arrow("RightArrow", menu, ">", 22);
        Stage.menuArrowLeft = Stage.menuArrowLeftBtn.transform;
        Stage.menuArrowRight = Stage.menuArrowRightBtn.transform;
        Stage.menuLock = Obj("StageLock", menu).transform;
        Stage.menuLock.gameObject.AddComponent<SpriteRenderer>().sprite = (Sprite)Art(typeof(Sprite), "StageLock");
        Stage.menuBest = InfoButton("StageBest", menu, "MAX_SCORE", -14);
        Stage.menuBestNum = Text("StageBestNum", Stage.menuBest.transform);
        Stage.menuBestNum.transform.localPosition = new Vector3(0, -7, 0);
        Stage.menuToComplete = InfoButton("StageGoal", menu, "GOAL", 14);
        Stage.menuToCompleteNum = Text("StageGoalNum", Stage.menuToComplete.transform);
        Stage.menuToCompleteNum.transform.localPosition = new Vector3(0, -7, 0);
        Stage.menuCompleted = InfoButton("StageCompleted", menu, "STAGE_CLEAR", -14);
        Stage.menuCompletedRight = InfoButton("StageGoalCompleted", menu, "STAGE_CLEAR", 14);
        Stage.menuLocked = InfoButton("StageLocked", menu, "LOCKED", 0);
    }

    static TextMeshAnimController MenuText(string name, Transform parent, float y)
    {
        TextMeshAnimController anim = TextAnim(name, parent);
        anim.transform.localPosition = new Vector3(0, y, 0);
        return anim;
    }

    static Button Arrow(string name, Transform parent, string label, float x)
    {
        Button b = Btn(name, parent, label);
        b.transform.localPosition = new Vector3(x, 0, 0);
        b.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        AnimAt(b.textAnim, x, 10);
        return b;
    }

    // A Button that only shows a localized label (no collider: it is not clicked), under the stage's numbers.
    static Button InfoButton(string name, Transform parent, string key, float x)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = new Vector3(x, -25, 0);
        Button b = go.AddComponent<Button>();
        b.visible = false;
        b.textAnim = TextAnim(name, go.transform, key);
        b.textAnim.gameObject.AddComponent<LocalizeText>().key = key;
        AnimAt(b.textAnim, x, 10);
        return b;
    }

    static MeshRenderer Quad(string name, Transform parent, Vector3 localPos, Vector3 scale)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = localPos;
        go.transform.localScale = scale;
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.sharedMaterial = (Material)Art(typeof(Material), name);
        return r;
    }

    static ColorAnimation Glow(string name, Transform parent, Vector3 localPos)
    {
        ColorAnimation anim = Quad(name, parent, localPos, new Vector3(60, 100, 1)).gameObject.AddComponent<ColorAnimation>();
        anim.autostart = false;
        return anim;
    }

    // A tile: a quad 1.4 screens high, its floor strip (top), spikes (bottom) and base (zocalo) kept at its edges.
    static Tile MakeTile(string name, Transform parent, bool collider)
    {
        MeshRenderer r = Quad(name, parent, Vector3.zero, Vector3.one);
        GameObject go = r.gameObject;
        if (collider)
        {
            go.layer = LayerMask.NameToLayer("Ground");
            Box(go, new Vector3(1, 1, 10));
        }
        Tile tile = go.AddComponent<Tile>();
        tile.tileRenderer = r;
        go.AddComponent<RelativeScreenSize>().height = 1.4f;
        go.AddComponent<RelativeScreenPosition>();
        go.AddComponent<RelativeScreenAnimator>();
        tile.top = TilePart("Top", tile, 0.5f);
        tile.bottom = TilePart("Spikes", tile, -0.5f);
        tile.zocalo = TilePart("Base", tile, -0.5f);
        return Blank(tile);
    }

    static Transform TilePart(string name, Tile tile, float y)
    {
        Transform part = Quad(name, tile.transform, new Vector3(0, y, 0), Vector3.one).transform;
        RelativeToObjectSize size = part.gameObject.AddComponent<RelativeToObjectSize>();
        size.reference = tile.transform;
        size.width = 1;
        RelativeToObjectPosition pos = part.gameObject.AddComponent<RelativeToObjectPosition>();
        pos.reference = tile.transform;
        pos.relativePosition = new Vector3(0, y, 0);
        return part;
    }

    static Transform MakeStage(int index, Transform pairPrefab, Transform tilePrefab, Transform explosion)
    {
        GameObject go = Obj("Stage" + (index + 1));
        global::Stage stage = go.AddComponent<global::Stage>();
        stage.backgroundIndex = index;
        stage.highscoreAnimation = Glow("HighscoreGlow", go.transform, new Vector3(0, 0, 5));

        GameObject columns = Obj("Columns", go.transform);
        TileArrayController ctrl = stage.tileArrayCtrl = columns.AddComponent<TileArrayController>();
        TileArray array = ctrl.currentArray = Blank(columns.AddComponent<TileArray>());
        array.tilePairPrefab = pairPrefab;
        array.tilePrefab = tilePrefab;
        array.tileExplosion = explosion;
        ctrl.arraySettings = new[] {
            Pattern("RandomPattern", columns.transform, ArrayAnimation.RANDOM),
            Pattern("AlternatePattern", columns.transform, ArrayAnimation.ALTER),
            Pattern("AlternateRandomPattern", columns.transform, ArrayAnimation.ALTER_RANDOM) };
        array.currentSettings = ctrl.arraySettings[0];
        ctrl.itemSpawner = Add<ItemSpawner>("Items", go.transform);
        ctrl.playerPosition = Add<RelativeScreenPosition>("PlayerPosition", go.transform);
        ctrl.playerPosition.left = 0.5f;
        ctrl.playerPosition.top = 0.5f;
        ctrl.bgAnimation = Glow("Backdrop", go.transform, new Vector3(0, 0, 6));
        // below the screen: a player falling off the columns dies there
        GameObject death = Obj("DeathZone", go.transform, null, "Death");
        death.transform.localPosition = new Vector3(0, -80, 0);
        Box(death, new Vector3(1000, 20, 10));
        return Prefab(go).transform;
    }

    static TileArrayInfo Pattern(string name, Transform parent, ArrayAnimation type)
    {
        TileArrayInfo info = Blank(Add<TileArrayInfo>(name, parent));
        info.animationType = type;
        return info;
    }

    // The gift's stage: a column smashing a box that holds the gift (a skin's sprite or the coins).
    static Transform MakeBonusStage(Transform explosion)
    {
        GameObject go = Obj("BonusStage");
        BonusStageController bonus = go.AddComponent<BonusStageController>();
        bonus.bgAnimation = Glow("BonusBackdrop", go.transform, new Vector3(0, 0, 6));
        bonus.tileTop = MakeTile("BonusTileTop", go.transform, false);
        Transform floor = Obj("BonusFloor", go.transform).transform;
        bonus.bottomContainer = floor.gameObject;
        bonus.tileBottom = MakeTile("BonusTileBottom", floor, false);
        bonus.boxSpriteRenderer = SpriteObj("Box", floor, new Vector3(0, 80, -1));
        bonus.box = bonus.boxSpriteRenderer.gameObject;
        bonus.boxExplosion = bonus.box.AddComponent<ExplosionController>();
        bonus.boxExplosion.explosionPrefab = explosion;
        bonus.shadow = SpriteObj("BoxShadow", floor, new Vector3(0, 0, -0.5f)).gameObject;
        bonus.boxPosition = Obj("BoxPosition", floor).transform;
        bonus.boxPosition.localPosition = new Vector3(0, 6, -1);
        bonus.giftSprite = SpriteObj("Gift", floor, new Vector3(0, 6, -1.5f));
        FloatingMov giftFloat = bonus.giftSprite.gameObject.AddComponent<FloatingMov>();
        giftFloat.stopped = true;
        giftFloat.maxMovement = 2;
        giftFloat.speed = 10;
        bonus.particles = Add<ParticleSystem>("GiftParticles", floor).gameObject;

        GameObject coins = Obj("CoinsGift");
        CoinsGiftScript coinsGift = coins.AddComponent<CoinsGiftScript>();
        coinsGift.text = Text("CoinsGift", coins.transform);
        coinsGift.explosion = Add<ParticleSystem>("CoinsBurst", coins.transform);
        coinsGift.explosionDelay = 0.3f;
        bonus.coinsGiftPrefab = Prefab(coins);
        return Prefab(Blank(bonus)).transform;
    }

    static SpriteRenderer SpriteObj(string name, Transform parent, Vector3 localPos)
    {
        SpriteRenderer r = Add<SpriteRenderer>(name, parent);
        r.transform.localPosition = localPos;
        r.sprite = (Sprite)Art(typeof(Sprite), name);
        return r;
    }

    // Three scrolling layers for each stage prefab's backgroundIndex.
    static void BuildBackgrounds()
    {
        Background.disabledColor1 = Background.disabledColor2 = Background.disabledColor3 = Color.gray;
        Background.backgrounds = new BackgroundScript[3];
        for (int i = 0; i < 3; i++)
        {
            BackgroundScript bg = Add<BackgroundScript>("Scenery" + (i + 1), Background.transform);
            bg.layer1 = Layer("Sky", bg.transform, 20, 0.01f);
            bg.layer2 = Layer("Hills", bg.transform, 19, 0.02f);
            bg.layer3 = Layer("Mist", bg.transform, 18, 0.04f);
            Background.backgrounds[i] = bg;
        }
    }

    static Renderer Layer(string name, Transform parent, float z, float speed)
    {
        MeshRenderer r = Quad(name, parent, new Vector3(0, 0, z), new Vector3(60, 100, 1));
        r.gameObject.AddComponent<ScrollingTexture>().speed = new Vector2(speed, 0);
        return r;
    }

    // Global: the items that the stages spawn, their effects and the tiles' shared colours.
    static void BuildGlobal(Transform explosion)
    {
        Global g = GlobalObj;
        g.goldColor = new Color(1f, 0.84f, 0f);
        g.enemyProjectilesExplosionPrefab = explosion.gameObject;
        g.sharedMaterialAnimation1 = TileColor("TileColor1", g.transform);
        g.sharedMaterialAnimation2 = TileColor("TileColor2", g.transform);

        TextMeshPro itemText = Text("ItemText", null);
        itemText.gameObject.AddComponent<ItemTooltipTextMesh>();
        g.itemTextPrefab = Prefab(itemText.gameObject);

        GameObject holy = Obj("Holylight");
        HolylightController holyCtrl = holy.AddComponent<HolylightController>();
        MeshRenderer light = Quad("Light", holy.transform, Vector3.zero, Vector3.one);
        holyCtrl.lightTransform = light.transform;
        FadeInOutScript fade = light.gameObject.AddComponent<FadeInOutScript>();
        fade.target = light.gameObject;
        fade.time = 0.5f;
        light.gameObject.AddComponent<RelativeToObjectPosition>();
        g.holylightPrefab = Prefab(holy);

        GameObject coinFly = Obj("CoinFly");
        coinFly.AddComponent<PoolableBehaviour>();
        coinFly.AddComponent<CoinCollectedScript>().coin = SpriteObj("Coin", coinFly.transform, Vector3.zero).gameObject;
        g.coinCollectedPrefab = Prefab(coinFly);

        Transform items = Obj("ItemsToSpawn", g.transform).transform;
        BoneCollectable bone = MakeItem<BoneCollectable>("Bone", CollectableType.DEFAULT, 1);
        bone.sprite = bone.GetComponent<SpriteRenderer>();
        bone.allowsShowMutliplier = true;
        ScoreMultiplierCollectable multiplier = MakeItem<ScoreMultiplierCollectable>("MultiplierItem", CollectableType.SCORE_MULTIPLIER, 0);
        multiplier.text = Text("MultiplierItem", multiplier.transform);
        ScoreMultiplierCollectable mine = MakeItem<ScoreMultiplierCollectable>("Mine", CollectableType.LOSE_MULTIPLIER, 0);
        mine.text = Text("Mine", mine.transform);
        ItemSpawnInfo changeStage = SpawnInfo("ChangeStageSpawn", items, MakeItem<ChangeStageCollectable>("ChangeStage", CollectableType.CHANGE_STAGE, 0), 0);
        changeStage.survivalExclusive = true;
        changeStage.availableInMainMode = false;
        changeStage.openTile = true;
        changeStage.minPlayerDistance = 1;
        TimeSpawnerActivator changeStageActivator = changeStage.gameObject.AddComponent<TimeSpawnerActivator>();
        changeStageActivator.minTime = 10;
        g.itemChangeStageActivator = changeStage.activator = changeStageActivator;

        ItemSpawnInfo multiplierSpawn = SpawnInfo("MultiplierSpawn", items, multiplier, 0.5f);
        multiplierSpawn.activator = multiplierSpawn.gameObject.AddComponent<MultiplierSpawnerActivator>();
        g.itemsToSpawn = new[] {
            SpawnInfo("BoneSpawn", items, bone, 0),
            SpawnInfo("CoinSpawn", items, MakeItem<Collectable>("Coin", CollectableType.COIN, 1), 0.4f),
            multiplierSpawn,
            SpawnInfo("MineSpawn", items, mine, 0.4f),
            changeStage };
    }

    static SharedColorAnimation TileColor(string name, Transform parent)
    {
        SharedColorAnimation anim = Quad(name, parent, new Vector3(0, 0, 50), Vector3.one).gameObject.AddComponent<SharedColorAnimation>();
        anim.autostart = false;
        return anim;
    }

    // A pooled item standing on a column's floor: its trigger is above the floor, so the column's top tile
    // reaches it only when it shuts.
    static T MakeItem<T>(string name, CollectableType type, int score) where T : Collectable
    {
        SpriteRenderer r = SpriteObj(name, null, Vector3.zero);
        GameObject go = r.gameObject;
        go.AddComponent<PoolableBehaviour>();
        Box(go, new Vector3(5, 6, 2)).center = new Vector3(0, 4, 0);
        T item = go.AddComponent<T>();
        item.type = type;
        item.scoreBonus = score;
        item.shadow = SpriteObj("shadow", go.transform, new Vector3(0, 0, 0.5f)).transform;
        return Prefab(item);
    }

    static ItemSpawnInfo SpawnInfo(string name, Transform parent, Collectable prefab, float probability)
    {
        ItemSpawnInfo info = Add<ItemSpawnInfo>(name, parent);
        info.prefab = prefab.transform;
        info.type = prefab.type;
        info.maxCount = prefab.type == CollectableType.DEFAULT ? 0 : 1;
        info.availableInMainMode = true;
        info.allowsAutomaticSpawn = true;
        info.probability = probability;
        return info;
    }
}

// The host's part: builds the prefabs and the scenes of shared/SCENES.md in code, as Unity would
// load them from its scene files.
using Lean;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The index is the level number: the level select takes entry chapter × 4 + level, and each
    /// name is also registered as a scene.
    /// </summary>
    public static readonly string[] Levels = { "Garden", "Street", "Park", "Land", "Bushes", "Arboreal", "Canyon", "Grassland" };

    /// <summary>
    /// These are made once in Register and shared by every scene builder; they are null until
    /// Register runs.
    /// </summary>
    private static GameObject crossPlatform, localization, soundManager, car, flyCoin;

    /// <summary>Makes the prefabs and registers every scene once.</summary>
    public static void Register()
    {
        // A prefab that already exists means Register has run, so a second call adds no
        // duplicates.
        if (crossPlatform)
        {
            return;
        }
        crossPlatform = Host.MakePrefab("CrossPlatform");
        crossPlatform.AddComponent<CrossPlatform>();
        localization = Host.MakePrefab("LeanLocalization");
        localization.AddComponent<LeanLocalization>();
        soundManager = Host.MakePrefab("SoundManager");
        SoundManager sound = soundManager.AddComponent<SoundManager>();
        // The clips carry only names, which is what Look prints on its music line.
        sound.sound_click = Clip("click");
        sound.music_start = Clip("music_start");
        sound.music_game = Clip("music_game");
        // This makes Hero0 to Hero5, the names TheGame.gameHeroNames lists; the Player tag is how
        // Look finds the hero.
        for (int i = 0; i < 6; i++)
        {
            GameObject hero = Host.MakePrefab("Hero" + i);
            hero.tag = "Player";
            // CharacterController and Animator go on before PlayerController, whose Awake looks
            // both up.
            hero.AddComponent<CharacterController>();
            hero.AddComponent<Animator>();
            hero.AddComponent<PlayerController>();
            // A 1 × 2 × 1 trigger box centred at y 1 spans from the hero's feet at y 0 up to y 2.
            BoxCollider box = Make("PlayerCollider", hero).AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(1, 2, 1);
            box.center = new Vector3(0, 1, 0);
            box.gameObject.AddComponent<PlayerCollision>();
            Host.RegisterPrefab(hero.name, hero);
        }
        car = Host.MakePrefab("Car");
        car.tag = "Stuff";
        // With the default unit size, raising the centre by 0.5 makes the box sit from y 0 to y 1.
        car.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        car.AddComponent<Animator>();
        // AnimationSpeedSetting reads the Animator in Start, so both must be on the car.
        car.AddComponent<AnimationSpeedSetting>();
        flyCoin = Host.MakePrefab("FlyCoin");
        // The Image lets each copy that CoinsFlyEffect makes of this prefab draw as UI.
        flyCoin.AddComponent<Image>();

        // Each scene name is paired with the method that builds its objects.
        Host.RegisterScene("GameMainScene", BuildMainScene);
        Host.RegisterScene("GameLevelSelectScene", BuildLevelSelectScene);
        Host.RegisterScene("GameLoadingScene", BuildLoadingScene);
        // All eight levels share one builder, so they have the same layout and differ only in
        // scene name.
        foreach (string level in Levels)
        {
            Host.RegisterScene(level, BuildLevelScene);
        }
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Gives a RectTransform to the object named Canvas and to every child of an object that has
    /// one, so UI subtrees get RectTransforms and world objects get plain Transforms. The casts to
    /// RectTransform in the builders rely on this. The position becomes (x, 0, 0) in the parent's
    /// space, and the object is set inactive last when asked.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0, bool active = true)
    {
        bool ui = name == "Canvas" || parent && parent.transform is RectTransform;
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, 0, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Sets the text through Text when T is Text and through TextMeshProUGUI otherwise; the label
    /// object is always created active.
    /// </summary>
    private static T Label<T>(string name, GameObject parent, string text) where T : MonoBehaviour, new()
    {
        T label = Make(name, parent).AddComponent<T>();
        if (label is Text plain)
        {
            plain.text = text;
        }
        else
        {
            (label as TextMeshProUGUI).text = text;
        }
        return label;
    }

    /// <summary>
    /// Every scene but the loading one gets this: an InitGlobalObject handed the three shared
    /// prefabs, and a camera tagged MainCamera. CameraFollow moves only once its target is set,
    /// which is not done here.
    /// </summary>
    private static void Common(bool follow)
    {
        InitGlobalObject init = Make("InitGlobalObject").AddComponent<InitGlobalObject>();
        init.CrossPlatformPrefab = crossPlatform;
        init.LeanLocalizationPrefab = localization;
        init.soundManagerPrefab = soundManager;
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        if (follow)
        {
            camera.AddComponent<CameraFollow>();
        }
    }

    /// <summary>
    /// The name Canvas is what makes Make give it a RectTransform, and so every UI object below it
    /// too.
    /// </summary>
    private static GameObject Canvas()
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<CanvasScaler>();
        return canvas;
    }

    /// <summary>
    /// Only GameMainDialog starts active. The hero select, shop and not-enough dialogs are made
    /// inactive, so the scripts added to them get their Awake only when the dialog is shown; they
    /// are wired to one another at the end.
    /// </summary>
    public static void BuildMainScene()
    {
        Common(false);
        GameObject canvas = Canvas();
        iPhoneXFixerHome fixer = canvas.AddComponent<iPhoneXFixerHome>();
        GameObject main = Make("GameMainDialog", canvas);
        Label<Text>("Title", main, "Hold to walk, release to stop");
        fixer.settingPanel = (RectTransform)Make("SettingPanel", main).transform;
        fixer.selectPanel = (RectTransform)Make("SelectPanel", main).transform;
        Label<Text>("PlayLabel", fixer.selectPanel.gameObject, "Play");

        GameObject heroes = Make("HeroSelectDialog", canvas, 0, false);
        GameHeroSelectUI heroUI = heroes.AddComponent<GameHeroSelectUI>();
        heroUI.CoinText = Label<TextMeshProUGUI>("CoinText", heroes, "0");
        GameObject scroll = Make("ScrollView", heroes);
        GameObject content = Make("Content", Make("Viewport", scroll));
        ((RectTransform)content.transform).sizeDelta = new Vector2(2400, 0);
        scroll.AddComponent<ScrollRect>().content = (RectTransform)content.transform;
        for (int i = 0; i < 6; i++)
        {
            GameObject item = Make("Hero" + i + "Button", content, 400 * i);
            item.AddComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
            Label<Text>("Name", item, "Hero " + i);
            Label<Text>("PlayButton", item, "Play");
            // Hero 0 has no Unlock label; heroes 1 to 5 start with one.
            if (i > 0)
            {
                Label<Text>("LockButton", item, "Unlock");
            }
            Label<Text>("SelectedBorder", item, "Selected");
        }

        GameObject shop = Make("ShopDialog", canvas, 0, false);
        Label<Text>("Title", shop, "Shop");
        GameShopUI shopUI = shop.AddComponent<GameShopUI>();
        shopUI.Price200Coin = Label<Text>("Price200Coin", shop, "");
        shopUI.Price500Coin = Label<Text>("Price500Coin", shop, "");
        shopUI.Price1100Coin = Label<Text>("Price1100Coin", shop, "");
        shopUI.PriceDoubleCoin = Label<Text>("PriceDoubleCoin", shop, "");
        shopUI.CoinText = Label<TextMeshProUGUI>("CoinText", shop, "0");
        shopUI.sound_coins = Clip("coins");

        GameObject notEnough = Make("CoinNoEnoughDialog", canvas, 0, false);
        Label<Text>("Title", notEnough, "Not enough coins");
        heroUI.buyButton = Label<Text>("BuyButton", notEnough, "Buy coins").gameObject;
        // Both the hero select and the shop get the same main dialog.
        heroUI.GameMainDialog = shopUI.GameMainDialog = main;
        heroUI.CoinNoEnoughDialog = notEnough;
        heroUI.ShopDialog = shop;
    }

    public static void BuildLevelSelectScene()
    {
        Common(false);
        GameObject canvas = Canvas();
        GameLevelSelectUI levelUI = canvas.AddComponent<GameLevelSelectUI>();
        iPhoneXFixerSceneSelect fixer = canvas.AddComponent<iPhoneXFixerSceneSelect>();
        levelUI.CoinText = Label<TextMeshProUGUI>("CoinText", canvas, "0");
        GameObject scroll = Make("ChapterScrollView", canvas);
        GameObject content = Make("Content", Make("Viewport", scroll));
        scroll.AddComponent<ScrollRect>().content = (RectTransform)content.transform;
        scroll.AddComponent<ScrollLevelSelectScene>();
        for (int chapter = 0; chapter < 2; chapter++)
        {
            // Level items are named Level0 to Level3 in both chapters; the Chapter1 or Chapter2
            // part of the path tells them apart.
            GameObject page = Make("Chapter" + (chapter + 1), content);
            for (int level = 0; level < 4; level++)
            {
                GameObject item = Make("Level" + level, page);
                // Chapter index 1, level index 2 takes Levels[1 × 4 + 2], which is Canyon.
                Label<Text>("Name", item, Levels[chapter * 4 + level]);
                Label<TextMeshProUGUI>("ProgessText", item, "0%");
                // chapter + level is 0 only for the very first level, so every other item starts
                // with a Locked mask.
                if (chapter + level > 0)
                {
                    Label<Text>("MaskImage", item, "Locked");
                }
            }
        }
        GameObject indicator = Make("Indicator", scroll);
        // There is one toggle per chapter page.
        Make("Toggle_0", indicator).AddComponent<Toggle>();
        Make("Toggle_1", indicator).AddComponent<Toggle>();
        fixer.selectPanel = (RectTransform)scroll.transform;
        fixer.contentPanel = (RectTransform)content.transform;
        fixer.nextButton = (RectTransform)Label<Text>("NextChapterButton", scroll, "Next").transform;
        fixer.preButton = (RectTransform)Label<Text>("PrevChapterButton", scroll, "Prev").transform;
        levelUI.CoinNoEnoughDialog = Make("CoinNoEnoughDialog", canvas, 0, false);
        Label<Text>("Title", levelUI.CoinNoEnoughDialog, "Not enough coins");
    }

    /// <summary>
    /// There is no Common call here, so the loading scene has no camera and no InitGlobalObject;
    /// the slider runs 0 to 100, which Look prints as its value of 100.
    /// </summary>
    public static void BuildLoadingScene()
    {
        GameObject canvas = Canvas();
        GameLoading loading = canvas.AddComponent<GameLoading>();
        loading.TitleGame = Label<Text>("Title", canvas, "Loading").gameObject;
        loading.slider = Make("Slider", canvas).AddComponent<Slider>();
        loading.slider.maxValue = 100;
    }

    /// <summary>
    /// Makes a tagged box at x on the parent; it is a trigger unless trigger is false, as for the
    /// solid Gate.
    /// </summary>
    private static GameObject Thing(string name, GameObject parent, float x, string tag, bool trigger = true)
    {
        GameObject go = Make(name, parent, x);
        go.tag = tag;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Lays out one course along x: the guide coin at -40, coins at 4, 5 and 6, the windmill at 8,
    /// the gate at 10, the swing at 12, the cloud at 16, the lever at 18, the save point at 20, the
    /// car lane at 30 and the end point at 40.
    /// </summary>
    public static void BuildLevelScene()
    {
        Common(true);
        GameLogic logic = Make("GameLogic").AddComponent<GameLogic>();
        logic.sound_hero_died = Clip("hero_died");
        logic.sound_coin = Clip("coin");
        logic.sound_coins = Clip("coins");

        GameObject objects = Make("Objects");
        objects.AddComponent<ObjectsManager>();
        Thing("GuideCoin", objects, -40, "Coin");
        for (int i = 1; i <= 3; i++)
        {
            Thing("Coin" + i, objects, 3 + i, "Coin");
        }
        GameObject gate = Thing("Gate", objects, 10, "Stuff", false);
        // The gate's box is 3 tall instead of 1.
        gate.GetComponent<BoxCollider>().size = new Vector3(1, 3, 1);
        TouchMove touchMove = gate.AddComponent<TouchMove>();
        touchMove.moveDistance = new Vector3(0, 4, 0);
        touchMove.speedTime = 0.2f;
        RotateForevery windmill = Make("Windmill", objects, 8).AddComponent<RotateForevery>();
        windmill.angles = new Vector3(0, 0, 360);
        windmill.speedTime = 2;
        LoopRotate swing = Make("Swing", objects, 12).AddComponent<LoopRotate>();
        swing.startAngles = new Vector3(0, 0, 45);
        swing.backAngles = new Vector3(0, 0, -45);
        swing.speedTime = 1;
        LoopMoveXYZ cloud = Make("Cloud", objects, 16).AddComponent<LoopMoveXYZ>();
        cloud.moveDistance = new Vector3(0, 2, 0);
        cloud.speedTimeY = 1;
        TouchRotate lever = Make("Lever", objects, 18).AddComponent<TouchRotate>();
        lever.rotateAngels = new Vector3(0, 0, 90);
        lever.speedTime = 0.2f;
        // These four movers go to z 3, while the coins, gate, save point and end point stay at z
        // 0.
        foreach (Component offPath in new Component[] { windmill, swing, cloud, lever })
        {
            offPath.transform.localPosition += new Vector3(0, 0, 3);
        }
        Thing("SavePoint", objects, 20, "SavePoint");
        // LoopMove bobs the end point 0.5 up and back, 1 s each way, until its Stop is called.
        LoopMove endPoint = Thing("EndPoint", objects, 40, "EndPoint").AddComponent<LoopMove>();
        endPoint.moveDistance = new Vector3(0, 0.5f, 0);
        endPoint.speedTime = 1;

        // The lane is a root object at x 30 and z -10.
        GameObject lane = Make("CarLane", null, 30);
        lane.transform.localPosition += new Vector3(0, 0, -10);
        ObjectsSpawn spawn = lane.AddComponent<ObjectsSpawn>();
        spawn.waitTime = 2;
        spawn.carPrefabs = new[] { car };
        spawn.animalAnimationSpeeds = new[] { 1.5f };
        spawn.carMoveDistance = 20;
        spawn.carSpeedTime = 2;

        GameObject canvas = Canvas();
        canvas.AddComponent<iPhoneXFixerGameScene>();
        // 00:00 is the form TheGame.FormatTime writes, here for zero seconds.
        logic.gameProgress = Label<Text>("ProgressText", canvas, "0%");
        logic.gameTimes = Label<Text>("TimeText", canvas, "00:00");
        logic.gameCoins = Label<Text>("CoinText", canvas, "0");
        logic.coinsImageTransform = Make("CoinImage", canvas).transform;

        // All five dialogs start inactive and are handed to GameLogic at the end of this method.
        GameObject over = Make("GameOverDialog", canvas, 0, false);
        Label<Text>("Title", over, "Game over");
        GameOverUI overUI = over.AddComponent<GameOverUI>();
        overUI.gameProgressText = Label<TextMeshProUGUI>("ProgressText", over, "");
        overUI.bestProgressText = Label<TextMeshProUGUI>("BestProgressText", over, "");
        overUI.gameTimeText = Label<TextMeshProUGUI>("TimeText", over, "");
        overUI.gamePlayCountText = Label<TextMeshProUGUI>("PlayCountText", over, "");
        overUI.coinCountText = Label<TextMeshProUGUI>("CoinText", over, "");
        overUI.coinTransform = Make("CoinImage", over).transform;
        overUI.videoImage = Label<Text>("VideoButton", over, "Video: +30 coins").gameObject;
        overUI.videoTransform = overUI.videoImage.transform;
        overUI.countDownTransform = Make("GiftButton", over).transform;
        overUI.giftCountDown = Label<TextMeshProUGUI>("CountDownText", overUI.countDownTransform.gameObject, "");
        // Each dialog gets its own inactive coin effect; CoinsFlyEffect also hides itself after
        // its last coin, so it ends inactive again.
        overUI.GetCoinsEffect = FlyEffect(over);
        // This is the same AudioClip object as GameLogic's coins sound.
        overUI.sound_coins = logic.sound_coins;

        GameObject continueDialog = Make("ContinueDialog", canvas, 0, false);
        GameContinueUI continueUI = continueDialog.AddComponent<GameContinueUI>();
        Label<Text>("Title", continueDialog, "Continue from the save point?");
        continueUI.coinImage = Label<Text>("CoinButton", continueDialog, "50 coins").gameObject;
        continueUI.videoImage = Label<Text>("VideoButton", continueDialog, "Watch a video").gameObject;
        continueUI.continueTip = Label<Text>("ContinueTip", continueDialog, "Pay once, go on from the save point").gameObject;

        GameObject pause = Make("PauseDialog", canvas, 0, false);
        Label<Text>("Title", pause, "Paused");

        GameObject complete = Make("CompleteDialog", canvas, 0, false);
        Label<Text>("Title", complete, "Level complete");
        GameCompleteUI completeUI = complete.AddComponent<GameCompleteUI>();
        completeUI.gameTimeText = Label<TextMeshProUGUI>("TimeText", complete, "");
        completeUI.gameBestTimeText = Label<TextMeshProUGUI>("BestTimeText", complete, "");
        completeUI.gamePlayCountText = Label<TextMeshProUGUI>("PlayCountText", complete, "");
        completeUI.coinCountText = Label<TextMeshProUGUI>("CoinText", complete, "");
        completeUI.coinTransform = Make("CoinImage", complete).transform;
        completeUI.videoImage = Label<Text>("VideoButton", complete, "Video: +30 coins").gameObject;
        completeUI.giftCountDown = Label<TextMeshProUGUI>("CountDownText", Make("GiftButton", complete), "");
        completeUI.GetCoinsEffect = FlyEffect(complete);
        completeUI.sound_coins = logic.sound_coins;

        GameObject rate = Make("RateDialog", canvas, 0, false);
        Label<Text>("Title", rate, "Enjoying the game? Rate it!");

        logic.gameOverDialog = over;
        logic.gameContinueDialog = continueDialog;
        logic.gamePauseDialog = pause;
        logic.gameCompleteDialog = complete;
        logic.gameRateDialog = rate;
    }

    /// <summary>
    /// Creates the effect inactive under parent and gives it the shared FlyCoin prefab, which
    /// CoinsFlyEffect copies once per coin.
    /// </summary>
    private static GameObject FlyEffect(GameObject parent)
    {
        GameObject effect = Make("CoinsFlyEffect", parent, 0, false);
        effect.AddComponent<CoinsFlyEffect>().flyCoin = flyCoin;
        return effect;
    }
}

/*
 * Drives the example's scenes end to end, one fact per job. Each test loads scenes or starts a
 * level through GameTest's helpers, acts by sending UI method names to objects found by path, and
 * moves simulated time forward with Wait. It then checks active objects, label texts, PlayerPrefs
 * keys, the hero's transform and the lines printed to the phone. The tests share static state such
 * as PlayerPrefs, CrossPlatform.Instance, SoundManager.Instance and LeanTouch.Fingers, so parallel
 * runs are turned off for the assembly. Phone() returns and clears the captured output, so it is
 * called to drop earlier text before the action whose message is checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test for each job of shared/JOBS.md, through the example's scenes.
/// </summary>
public class JobTests : GameTest
{

    [Fact]
    public void StartUpServicesAreMadeOnceAndKeptWithTheBanner()
    {
        // Loading the main scene should print the banner message. The bridge is kept so that,
        // after the next load, the test can check the same instance survived.
        Load("GameMainScene");
        CrossPlatform bridge = CrossPlatform.Instance;
        Assert.Contains("banner ad shown", Phone());
        Load("GameLevelSelectScene");
        Assert.Same(bridge, CrossPlatform.Instance);
        // The translation lookup, the live SoundManager and the absence of a CrossPlatform root in
        // the newly active scene together show the start-up services outlived the load without
        // being counted as that scene's roots.
        Assert.NotNull(Lean.LeanLocalization.GetTranslation("OK"));
        Assert.True(SoundManager.Instance);
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(), r => r.name == "CrossPlatform");

        // With HasBuyRemoveAds set to 1, a fresh load of the main scene must print no banner.
        // Phone() first drops earlier output so that only this load is checked.
        PlayerPrefs.SetInt("HasBuyRemoveAds", 1);
        Phone();
        Load("GameMainScene");
        Assert.DoesNotContain("banner ad shown", Phone());
    }

    [Fact]
    public void SceneLoadingGoesThroughTheLoadingScene()
    {
        Load("GameMainScene");
        // Loading by name goes through GameLoadingScene, which reads the target from
        // KeyLoadingSceneName. 0.7 seconds after the call the slider reads 100, and by 0.8 seconds
        // the target scene is active.
        TheGame.Instance.LoadSceneAsync("GameLevelSelectScene");
        Wait(0.2f);
        Assert.Equal("GameLoadingScene", SceneManager.GetActiveScene().name);
        Assert.Equal("GameLevelSelectScene", PlayerPrefs.GetString("KeyLoadingSceneName"));
        Slider slider = Program.Find("Canvas/Slider").GetComponent<Slider>();
        Wait(0.5f);
        Assert.Equal(100, slider.value);
        Wait(0.1f);
        Assert.Equal("GameLevelSelectScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HeroSelectUnlocksPlaysAndOpensTheShop()
    {
        Load("GameMainScene");
        // The dialog is switched on directly, and one short wait lets its start-up code run before
        // the hero buttons are read: hero 0 is selected and hero 1 is locked.
        Program.Find("Canvas/HeroSelectDialog").SetActive(true);
        Wait(0.05f);
        string hero = "Canvas/HeroSelectDialog/ScrollView/Viewport/Content/Hero";
        Assert.True(Active(hero + "0Button/SelectedBorder"));
        Assert.False(Active(hero + "1Button/PlayButton"));
        Assert.True(Active(hero + "1Button/LockButton"));

        // Starting from 150 coins, buying hero 1 leaves 50, so that hero costs 100 coins in this
        // example.
        Coins = 150;
        Click("Canvas/HeroSelectDialog", "GetHeroByCoin", "1");
        Assert.True(Active(hero + "1Button/PlayButton"));
        Assert.Equal("50", Label("Canvas/HeroSelectDialog/CoinText"));
        Click("Canvas/HeroSelectDialog", "GetHeroByVideo", "2");
        Assert.True(Active(hero + "2Button/PlayButton"));
        // With the network off, the video path for hero 3 must alert and leave the hero locked.
        // Phone() is cleared first so that the alert checked comes from this click.
        CrossPlatform.Instance.networkAvailable = false;
        Phone();
        Click("Canvas/HeroSelectDialog", "GetHeroByVideo", "3");
        Assert.Contains("alert: No video is ready", Phone());
        Assert.False(Active(hero + "3Button/PlayButton"));

        Click("Canvas/HeroSelectDialog", "OnBuyCoin");
        Assert.True(Active("Canvas/ShopDialog"));
        Click("Canvas/ShopDialog", "OnBack");
        Assert.True(Active("Canvas/GameMainDialog"));

        // Choosing hero 2 leads to level select within a second. The level then spawns a clone of
        // the Hero2 prefab as the tagged player.
        Click("Canvas/HeroSelectDialog", "OnSelectHeroToPlay", "2");
        Wait(1);
        Assert.Equal("GameLevelSelectScene", SceneManager.GetActiveScene().name);
        StartLevel(0);
        Assert.Equal("Hero2(Clone)", Hero.name);
    }

    [Fact]
    public void ShopShowsPricesSellsUnpaidAndGivesVideoCoins()
    {
        Load("GameMainScene");
        Program.Find("Canvas/ShopDialog").SetActive(true);
        Wait(0.05f);
        Assert.Equal("$0.99", Label("Canvas/ShopDialog/Price500Coin"));
        Phone();
        // Buying coinpack2 must report failure and add no coins. A video then adds 30, which shows
        // both in the alert and in the dialog's coin label.
        Click("Canvas/ShopDialog", "BuyCoinByProductIdentifiers", "com.example.game.coinpack2");
        Assert.Contains("alert: The purchase failed.", Phone());
        Assert.Equal(0, Coins);
        Click("Canvas/ShopDialog", "GetCoinByVideo");
        Assert.Contains("alert: You got 30 coins! [OK]", Phone());
        Assert.Equal("30", Label("Canvas/ShopDialog/CoinText"));
        // Restoring purchases must leave the double-coins flag at 0.
        Click("Canvas/ShopDialog", "RestoreIap");
        Assert.Equal(0, PlayerPrefs.GetInt("HasBuyDoubleCoins"));

        // The scene is reloaded so that the shop opens fresh with the network already off, and
        // opening it must raise the no-network alert.
        Load("GameMainScene");
        CrossPlatform.Instance.networkAvailable = false;
        Program.Find("Canvas/ShopDialog").SetActive(true);
        Wait(0.05f);
        Assert.Contains("alert: No network connection.", Phone());
    }

    [Fact]
    public void LevelSelectUnlocksAndStartsALevel()
    {
        Load("GameLevelSelectScene");
        string level = "Canvas/ChapterScrollView/Viewport/Content/Chapter1/Level";
        // At first, level 0 shows its progress and level 1 its mask. With 100 coins, unlocking
        // level 1 leaves 0. The test expects Program.Find to throw ArgumentException for the
        // mask's path, meaning the mask is gone after the wait.
        Assert.True(Active(level + "0/ProgessText"));
        Assert.True(Active(level + "1/MaskImage"));
        Coins = 100;
        Click("Canvas", "UnLockByCoin", "1");
        Wait(0.05f);
        Assert.Equal(0, Coins);
        Assert.Throws<System.ArgumentException>(() => Program.Find(level + "1/MaskImage"));
        // Unlocking by video and by share sets the PlayerPrefs flags named after levels 2 and 3,
        // Park and Land.
        Click("Canvas", "UnLockByVideo", "2");
        Click("Canvas", "UnLockByShare", "3");
        Assert.Equal(1, PlayerPrefs.GetInt("Park"));
        Assert.Equal(1, PlayerPrefs.GetInt("Land"));

        // A best progress of 0.5 must show as 50%, and a stored Street save point of 20 must place
        // the hero at x = 20 when the level starts.
        PlayerPrefs.SetFloat("GameBestProgressStreet", 0.5f);
        PlayerPrefs.SetFloat("LastSavePointStreet", 20);
        PlayerPrefs.SetInt("KeyGameGuide", 1);
        Load("GameLevelSelectScene");
        Assert.Equal("50%", Label(level + "1/ProgessText"));
        Click("Canvas", "OnStartGameBySceneName", "1");
        Wait(1);
        Assert.Equal("Street", SceneManager.GetActiveScene().name);
        Assert.Equal(20, Hero.position.x);
        Assert.Contains("music: music_game", Program.Look());
        // Leaving the level and then leaving level select must end on the main scene, with a
        // one-second wait after each step.
        Click("GameLogic", "BackSceneSelectLayer");
        Wait(1);
        Click("Canvas", "OnBack");
        Wait(1);
        Assert.Equal("GameMainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ChapterPagingOpensOnTheCurrentChapterAndTurns()
    {
        // With GameCurrentLevelNum 5, the page opens at normalized position 1 (the last page),
        // with Toggle_1 on and the next button hidden.
        PlayerPrefs.SetInt("GameCurrentLevelNum", 5);
        Load("GameLevelSelectScene");
        ScrollRect scroll = Program.Find("Canvas/ChapterScrollView").GetComponent<ScrollRect>();
        Assert.Equal(1, scroll.horizontalNormalizedPosition);
        Assert.True(Program.Find("Canvas/ChapterScrollView/Indicator/Toggle_1").GetComponent<Toggle>().isOn);
        Assert.False(Active("Canvas/ChapterScrollView/NextChapterButton"));

        // Turning back and waiting a second lets the scroll ease below 0.01, the first page, where
        // the previous button is hidden.
        Click("Canvas/ChapterScrollView", "PrevChapterLevel");
        Wait(1);
        Assert.True(scroll.horizontalNormalizedPosition < 0.01f);
        Assert.True(Program.Find("Canvas/ChapterScrollView/Indicator/Toggle_0").GetComponent<Toggle>().isOn);
        Assert.False(Active("Canvas/ChapterScrollView/PrevChapterButton"));
        // A drag from x 1000 to 900 (100 units) keeps the first chapter selected, while a drag to
        // 600 (400 units) turns to the second. The paging threshold therefore lies between those
        // two distances.
        Program.Drag("Canvas/ChapterScrollView", 1000, 900);
        Assert.True(Program.Find("Canvas/ChapterScrollView/Indicator/Toggle_0").GetComponent<Toggle>().isOn);
        Program.Drag("Canvas/ChapterScrollView", 1000, 600);
        Assert.True(Program.Find("Canvas/ChapterScrollView/Indicator/Toggle_1").GetComponent<Toggle>().isOn);
        Click("Canvas/ChapterScrollView", "NextChapterLevel");
        Assert.True(Active("Canvas/ChapterScrollView/PrevChapterButton"));
    }

    [Fact]
    public void PlayingWalksWhileHeldAndCountsProgressAndTime()
    {
        // Holding for two seconds moves the hero to about 12, roughly 6 units a second, and the
        // camera matches its x exactly. After release, x stays fixed while the clock reaches 00:03
        // and progress reads 29%.
        StartLevel(0);
        Assert.Equal(0, Hero.position.x);
        Touch(true);
        Wait(2);
        float x = Hero.position.x;
        Assert.InRange(x, 11.5f, 12.5f);
        Assert.Equal(x, Camera.main.transform.position.x);
        Touch(false);
        Wait(1);
        Assert.Equal(x, Hero.position.x);
        Assert.Equal("29%", Label("Canvas/ProgressText"));
        Assert.Equal("00:03", Label("Canvas/TimeText"));
    }

    [Fact]
    public void CollectedCoinFliesToTheCounterAndIsKept()
    {
        StartLevel(0);
        // Teleporting to x = 4 removes Coin1 at once. The counter label and the stored CoinCount
        // change only after a further 0.5 second wait.
        Put(4);
        Assert.False(GameObject.Find("Objects/Coin1"));
        Wait(0.5f);
        Assert.Equal("1", Label("Canvas/CoinText"));
        Assert.Equal(1, Coins);
    }

    [Fact]
    public void DeathWithANewerSavePointOffersAContinueThatReloadsThere()
    {
        // Dying after passing the save point at 20 turns the hero to (-90, 90, 0), compared field
        // by field by the stub's Vector3. Paying takes 60 coins down to 10, so a continue costs
        // 50, and the hero returns to x = 20.
        StartLevel(0);
        Coins = 60;
        DieAtGate(true);
        Assert.Equal(new Vector3(-90, 90, 0), Hero.localEulerAngles);
        Assert.True(Active("Canvas/ContinueDialog/CoinButton"));
        Click("GameLogic", "ContinuePlayByCoin");
        Wait(0.2f);
        Assert.Equal(10, Coins);
        Assert.Equal(20, Hero.position.x);
        Assert.Equal(20, PlayerPrefs.GetFloat("LastSavePointGarden"));
    }

    [Fact]
    public void GameOverScreenShowsTheRunAndKeepsItsTime()
    {
        // After one second of walking, the hero dies at the gate without the save point. The run
        // and best progress both read 25%, the time reads 00:01, and the stored per-level time
        // must equal TheGame's running value.
        StartLevel(0);
        Touch(true);
        Wait(1);
        DieAtGate(false);
        Assert.True(Active("Canvas/GameOverDialog"));
        Wait(0.1f);
        Assert.Equal("25%", Label("Canvas/GameOverDialog/ProgressText"));
        Assert.Equal("25%", Label("Canvas/GameOverDialog/BestProgressText"));
        Assert.Equal("00:01", Label("Canvas/GameOverDialog/TimeText"));
        Assert.Equal("1", Label("Canvas/GameOverDialog/PlayCountText"));
        Assert.Equal(TheGame.Instance.CurrentGameTimes, PlayerPrefs.GetFloat("CurrentGameTimeGarden"));
    }

    [Fact]
    public void LevelCompleteRidesUpUnlocksAndResetsThePlayCount()
    {
        // The play count is preset to 3. Reaching 35 and then 40 attaches the hero to EndPoint,
        // which carries it above y = 40 before the complete dialog appears. Completion unlocks
        // Street, sets the current level to 1, shows the count 3 and then stores 0.
        PlayerPrefs.SetInt("GamePlayCountGarden", 3);
        StartLevel(0);
        Put(35);
        Put(40);
        Wait(1);
        Assert.Equal("EndPoint", Hero.parent.name);
        Wait(1.2f);
        Assert.True(Active("Canvas/CompleteDialog"));
        Assert.True(Hero.position.y > 40);
        Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Street"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameCurrentLevelNum"));
        Assert.Equal("3", Label("Canvas/CompleteDialog/PlayCountText"));
        Assert.Equal(0, PlayerPrefs.GetInt("GamePlayCountGarden"));
        // Phone() is read here for the first time in this test, so it holds all of the test's
        // output, including the posted score.
        Assert.Contains("score 2 posted to LEADERBOARD_ID_GARDEN", Phone());
    }

    [Fact]
    public void GiftCoinsFlyToTheCounterThenTheCountdownRestarts()
    {
        // KeyGetGiftStatus 1 makes the gift button show +30 after death. Claiming it restarts the
        // countdown at 30:00, and two seconds later the 30 coins have landed and the fly effect is
        // hidden. A video adds another 30 for 60 and hides its button.
        PlayerPrefs.SetInt("KeyGetGiftStatus", 1);
        StartLevel(0);
        DieAtGate(false);
        Wait(0.1f);
        Assert.Equal("+30", Label("Canvas/GameOverDialog/GiftButton/CountDownText"));
        Click("GameLogic", "GetCoinByFree", "Canvas/GameOverDialog");
        Wait(0.05f);
        Assert.Equal("30:00", Label("Canvas/GameOverDialog/GiftButton/CountDownText"));
        Wait(2);
        Assert.Equal("30", Label("Canvas/GameOverDialog/CoinText"));
        Assert.False(Active("Canvas/GameOverDialog/CoinsFlyEffect"));
        Click("GameLogic", "GetCoinByVideo", "Canvas/GameOverDialog");
        Wait(2);
        Assert.Equal(60, Coins);
        Assert.False(Active("Canvas/GameOverDialog/VideoButton"));
    }

    [Fact]
    public void PauseHoldsTheGameUntilResumedAndRestartUsesTheStoredSavePoint()
    {
        // While paused, holding the touch for 2.5 seconds must change nothing: the hero stays at
        // 20, the windmill keeps its angles and the car lane keeps its count. After resuming, the
        // held touch moves the hero past 20 within half a second.
        StartLevel(0);
        Put(20);
        Click("GameLogic", "PauseGame");
        Assert.True(Active("Canvas/PauseDialog"));
        Transform windmill = Program.Find("Objects/Windmill").transform;
        Vector3 angles = windmill.localEulerAngles;
        int cars = Program.Find("CarLane").transform.childCount;
        Touch(true);
        Wait(2.5f);
        Assert.Equal(20, Hero.position.x);
        Assert.Equal(angles, windmill.localEulerAngles);
        Assert.Equal(cars, Program.Find("CarLane").transform.childCount);
        Click("GameLogic", "ResumeGame");
        Wait(0.5f);
        Assert.True(Hero.position.x > 20);
        Touch(false);
        // The test expects RestartGame to put the hero back at x = 0 after 0.2 seconds, and
        // leaving the level to switch the music to music_start.
        Click("GameLogic", "RestartGame");
        Wait(0.2f);
        Assert.Equal(0, Hero.position.x);
        Click("GameLogic", "BackSceneSelectLayer");
        Wait(1);
        Assert.Equal("GameLevelSelectScene", SceneManager.GetActiveScene().name);
        Assert.Contains("music: music_start", Program.Look());
    }

    [Fact]
    public void RateShareAndRankReachThePhone()
    {
        // Level 3 is Land. The phone must receive the store page, a share line with the level name
        // and time 00:00, and the Land leaderboard, and rating sets KeyHasRateApp to 1.
        StartLevel(3);
        Click("GameLogic", "Rate");
        Click("GameLogic", "Share");
        Click("GameLogic", "Rank");
        string phone = Phone();
        Assert.Contains("store page of YOUR_APP_ID", phone);
        Assert.Contains("shared: I finished level Land in 00:00", phone);
        Assert.Contains("leaderboard LEADERBOARD_ID_LAND", phone);
        Assert.Equal(1, PlayerPrefs.GetInt("KeyHasRateApp"));
    }

    [Fact]
    public void MechanismsMoveAndLanesSpawnAndRemove()
    {
        StartLevel(0);
        Put(5);
        Transform gate = Program.Find("Objects/Gate").transform;
        Transform windmill = Program.Find("Objects/Windmill").transform;
        // After 0.5 seconds the windmill has turned 90 degrees to one decimal place, that is 180
        // degrees a second. The cloud and the swing are only checked to lie inside their ranges.
        float angle = windmill.localEulerAngles.z;
        Wait(0.5f);
        Assert.Equal(90, windmill.localEulerAngles.z - angle, 1);
        Assert.InRange(Program.Find("Objects/Cloud").transform.localPosition.y, 0.1f, 1.9f);
        Assert.InRange(Program.Find("Objects/Swing").transform.localEulerAngles.z, -44, -1);
        // Holding raises the gate to y = 4 and turns the lever to 90 degrees within 0.3 seconds.
        // Releasing brings the gate back to 0 in the same time.
        Touch(true);
        Wait(0.3f);
        Assert.Equal(4, gate.localPosition.y, 3);
        Assert.Equal(90, Program.Find("Objects/Lever").transform.localEulerAngles.z, 3);
        Touch(false);
        Wait(0.3f);
        Assert.Equal(0, gate.localPosition.y, 3);
        // The first car's Animator runs at speed 1.5, and the test expects the lane to hold one or
        // two cars both now and after ten more seconds.
        Transform lane = Program.Find("CarLane").transform;
        Assert.Equal(1.5f, lane.GetChild(0).GetComponent<Animator>().speed);
        Assert.InRange(lane.childCount, 1, 2);
        Wait(10);
        Assert.InRange(lane.childCount, 1, 2);
        // At x = 28 the gate is expected to be gone, since Program.Find throws for its path, and
        // the EndPoint is expected to be active.
        Put(28);
        Wait(0.05f);
        Assert.Throws<System.ArgumentException>(() => Program.Find("Objects/Gate"));
        Assert.True(Active("Objects/EndPoint"));
    }

    [Fact]
    public void WideScreensMatchHeightAndMovePanelsIn()
    {
        // At 2208 by 1080 (aspect about 2.04), the canvas matches height (1), the select panel is
        // inset 70 and the chapter content is 8064 wide. At 1920 by 1080 (about 1.78), it matches
        // width (0).
        Load("GameMainScene");
        Assert.Equal(1, Program.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
        Assert.Equal(70, ((RectTransform)Program.Find("Canvas/GameMainDialog/SelectPanel").transform).offsetMin.x);
        Load("GameLevelSelectScene");
        Assert.Equal(8064, ((RectTransform)Program.Find("Canvas/ChapterScrollView/Viewport/Content").transform).sizeDelta.x);
        Screen.SetResolution(1920, 1080, true);
        StartLevel(0);
        Assert.Equal(0, Program.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
    }

    [Fact]
    public void SoundPlaysClicksEffectsAndMusic()
    {
        StartLevel(0);
        // The first AudioSource plays effects as one-shots and the second plays music. The coin
        // pickup and the pause click are read from the first, and the level and start music from
        // the second.
        AudioSource[] sources = SoundManager.Instance.gameObject.GetComponents<AudioSource>();
        Assert.Equal("music_game", sources[1].clip.name);
        Put(4);
        Assert.Equal("coin", sources[0].lastOneShot.name);
        Click("GameLogic", "PauseGame");
        Assert.Equal("click", sources[0].lastOneShot.name);
        Click("GameLogic", "BackSceneSelectLayer");
        Assert.Equal("music_start", sources[1].clip.name);
    }
}

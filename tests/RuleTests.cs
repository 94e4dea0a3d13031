/*
 * These xUnit tests drive the game through the GameTest helpers and check its rules for continuing
 * after death, ad and rating prompts, purchases, unlock costs, the gift timer, best times, time
 * text, the guide, the coin doubler and the lever. Each test first sets state through PlayerPrefs,
 * Coins or CrossPlatform.Instance, then acts by clicking handlers, moving the hero or waiting. It
 * then reads back which dialogs are active, label text, PlayerPrefs values and the text returned
 * by Phone(). Tests call Phone() once and drop its result before the step whose output they check.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Starts level 0 with the given coins and network flag, then dies at the gate. It asserts that
    /// exactly one of the continue and game-over dialogs is showing, so every death must lead to
    /// one of them. It returns whether continue was offered.
    /// </summary>
    private bool ContinueOffered(int coins, bool network, bool passSavePoint)
    {
        StartLevel(0);
        Coins = coins;
        CrossPlatform.Instance.networkAvailable = network;
        DieAtGate(passSavePoint);
        Wait(0.1f);
        Assert.NotEqual(Active("Canvas/ContinueDialog"), Active("Canvas/GameOverDialog"));
        return Active("Canvas/ContinueDialog");
    }

    [Fact]
    public void ContinueIsOfferedOnlyPastANewerSavePointWithAWayToPay()
    {
        // Without a newer save point there is no continue, even with 100 coins and a network.
        Assert.False(ContinueOffered(100, true, false));
        // 50 coins pay for a continue without a network, and the video button stays hidden.
        Assert.True(ContinueOffered(50, false, true));
        Assert.False(Active("Canvas/ContinueDialog/VideoButton"));
        // At 49 coins the network alone allows a continue, by video only.
        Assert.True(ContinueOffered(49, true, true));
        Assert.False(Active("Canvas/ContinueDialog/CoinButton"));
        // With neither way to pay, game over shows, and calling the coin continue anyway leaves
        // the 49 coins untouched.
        Assert.False(ContinueOffered(49, false, true));
        Click("GameLogic", "ContinuePlayByCoin");
        Assert.Equal(49, Coins);
    }

    [Fact]
    public void GameOverShowsAnAdEverySixthAndTheRateDialogOnOtherEighths()
    {
        StartLevel(0);
        // Counter 0 shows neither prompt, so zero is excluded. 6 and 24 show an ad. 8 shows the
        // rate dialog. 16 is skipped because the app is marked rated. At 24 the ad wins over the
        // rate dialog.
        foreach (int count in new[] { 0, 6, 8, 24, 16 })
        {
            PlayerPrefs.SetInt("KeyHasRateApp", count == 16 ? 1 : 0);
            PlayerPrefs.SetInt("KeyShowOverScreenAd", count);
            Phone();
            Click("GameLogic", "ShowGameOverDialog");
            Assert.Equal(count == 6 || count == 24, Phone().Contains("interstitial"));
            Assert.Equal(count == 8, Active("Canvas/RateDialog"));
            Click("GameLogic", "CloseRateDialog");
            // Each game over adds one to the counter.
            Assert.Equal(count + 1, PlayerPrefs.GetInt("KeyShowOverScreenAd"));
        }
    }

    [Fact]
    public void EveryFifthPauseShowsAnAd()
    {
        StartLevel(0);
        Phone();
        // Only the fifth pause shows an ad, and its counter then resets to 0.
        for (int i = 1; i <= 5; i++)
        {
            Click("GameLogic", "PauseGame");
            Assert.Equal(i == 5, Phone().Contains("interstitial"));
        }
        Assert.Equal(0, PlayerPrefs.GetInt("KeyShowPauseScreenAd"));
    }

    [Fact]
    public void PurchasesGiveTheFirstBuyBonusOnceAndDoubleCoinsRemovesAds()
    {
        Load("GameMainScene");
        Program.Find("Canvas/ShopDialog").SetActive(true);
        Wait(0.05f);
        // Each pack is bought twice, and the ":1" suffix marks success.
        foreach (string pack in new[] { "coinpack1", "coinpack2", "coinpack4" })
        {
            CrossPlatform.Instance.OnBuyItemFinishedEvent.Invoke("com.example.game." + pack + ":1");
            CrossPlatform.Instance.OnBuyItemFinishedEvent.Invoke("com.example.game." + pack + ":1");
        }
        // The sum pairs a first and a repeat purchase of each pack, for example 350 then 200 for
        // coinpack1, so only the first buy adds the extra coins.
        Assert.Equal(350 + 200 + 800 + 500 + 1700 + 1100, Coins);
        Phone();
        // Buying the coin doubler also removes ads and hides the banner.
        CrossPlatform.Instance.OnBuyItemFinishedEvent.Invoke("com.example.game.doublecoin:1");
        Assert.Equal(1, PlayerPrefs.GetInt("HasBuyRemoveAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("HasBuyDoubleCoins"));
        string phone = Phone();
        Assert.Contains("banner ad hidden", phone);
        Assert.Contains("alert: Purchase done", phone);
        // The ":0" suffix reports a failed purchase.
        CrossPlatform.Instance.OnBuyItemFinishedEvent.Invoke("com.example.game.coinpack1:0");
        Assert.Contains("alert: The purchase failed.", Phone());
    }

    [Fact]
    public void TooFewCoinsUnlockNeitherAHeroNorALevel()
    {
        // 99 coins is below the price of hero 1 and of level 1.
        Coins = 99;
        Load("GameMainScene");
        Program.Find("Canvas/HeroSelectDialog").SetActive(true);
        Wait(0.05f);
        Click("Canvas/HeroSelectDialog", "GetHeroByCoin", "1");
        Assert.True(Active("Canvas/CoinNoEnoughDialog"));
        // The dialog shows no buy button here.
        Assert.False(Active("Canvas/CoinNoEnoughDialog/BuyButton"));
        // Hero 1 stays locked, level 1 stays masked, and no coins are spent.
        Assert.True(Active("Canvas/HeroSelectDialog/ScrollView/Viewport/Content/Hero1Button/LockButton"));

        Load("GameLevelSelectScene");
        Click("Canvas", "UnLockByCoin", "1");
        Wait(0.05f);
        Assert.True(Active("Canvas/CoinNoEnoughDialog"));
        Assert.True(Active("Canvas/ChapterScrollView/Viewport/Content/Chapter1/Level1/MaskImage"));
        Assert.Equal(99, Coins);
    }

    [Fact]
    public void TheGiftCountsDownUntilItIsReady()
    {
        // The gift is 100 seconds away, which reads as 01:40 (1 minute, 40 seconds), and claiming
        // it early gives no coins.
        PlayerPrefs.SetInt("KeyGetGiftTime", TheGame.GetCurrentTimeSeconds() + 100);
        StartLevel(0);
        DieAtGate(false);
        Wait(0.1f);
        Assert.Equal("01:40", Label("Canvas/GameOverDialog/GiftButton/CountDownText"));
        Click("GameLogic", "GetCoinByFree", "Canvas/GameOverDialog");
        Wait(2);
        Assert.Equal(0, Coins);

        // Once the time has passed, the button reads "+30" and the gift status is stored as 1.
        PlayerPrefs.SetInt("KeyGetGiftTime", TheGame.GetCurrentTimeSeconds() - 1);
        Click("GameLogic", "RestartGame");
        Wait(0.2f);
        DieAtGate(false);
        Wait(0.1f);
        Assert.Equal("+30", Label("Canvas/GameOverDialog/GiftButton/CountDownText"));
        Assert.Equal(1, PlayerPrefs.GetInt("KeyGetGiftStatus"));
    }

    [Fact]
    public void BestTimeIsKeptOnlyWhenFasterAndTheLastLevelUnlocksNoMore()
    {
        // A 6-second run does not beat a best of 5, no score is sent, and level 7 unlocks no
        // further level.
        PlayerPrefs.SetInt("GameBestCompleteTimeGrassland", 5);
        StartLevel(7);
        Wait(6);
        Phone();
        Click("GameLogic", "ShowGameCompleteDialog");
        Wait(0.1f);
        Assert.Equal("00:05", Label("Canvas/CompleteDialog/BestTimeText"));
        Assert.DoesNotContain("score", Phone());
        Assert.Equal(7, PlayerPrefs.GetInt("GameCurrentLevelNum"));

        // A run of about 2 seconds beats 100, so the best becomes the shown run time.
        PlayerPrefs.SetInt("GameBestCompleteTimeGrassland", 100);
        StartLevel(7);
        Wait(2);
        Click("GameLogic", "ShowGameCompleteDialog");
        Wait(0.1f);
        Assert.Equal(Label("Canvas/CompleteDialog/TimeText"), Label("Canvas/CompleteDialog/BestTimeText"));
        Assert.InRange(PlayerPrefs.GetInt("GameBestCompleteTimeGrassland"), 1, 99);
    }

    [Fact]
    public void TimesAreWrittenAsMinutesAndSeconds()
    {
        var text = new GameObject("Text").AddComponent<UnityEngine.UI.Text>();
        // 3725 seconds gives 62 minutes and 5 seconds, so minutes never roll over into hours.
        TheGame.SetFormatTimeText(text, 3725);
        Assert.Equal("62:05", text.text);
        // 9 seconds is padded to two digits in both fields.
        TheGame.SetFormatTimeText(text, 9);
        Assert.Equal("00:09", text.text);
    }

    [Fact]
    public void TheGuideStartsAtMinus48AndEndsAtZero()
    {
        // The hero starts at x -48 even with a save point stored.
        PlayerPrefs.SetFloat("LastSavePointGarden", 20);
        StartLevel(0, false);
        Assert.Equal(-48, Hero.position.x);
        // Before x 0 the clock stays at 00:00 and the guide is not marked done. Reaching 0 marks
        // the guide done and starts the clock.
        Put(-0.1f);
        Wait(1);
        Assert.Equal("00:00", Label("Canvas/TimeText"));
        Assert.Equal(0, PlayerPrefs.GetInt("KeyGameGuide"));
        Put(0);
        Wait(1.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("KeyGameGuide"));
        Assert.Equal("00:01", Label("Canvas/TimeText"));
    }

    [Fact]
    public void ADeathDuringTheGuideShowsNothing()
    {
        // The gate is moved onto the hero during the guide, yet no dialog appears.
        StartLevel(0, false);
        Put(-5);
        Program.Find("Objects/Gate").transform.position = new Vector3(-5, 0, 0);
        Wait(3);
        Assert.False(Active("Canvas/GameOverDialog"));
        Assert.False(Active("Canvas/ContinueDialog"));
    }

    [Fact]
    public void TimeRunsAtTheFrameRate()
    {
        // The two game-over calls bracket 6 seconds of waiting, and the difference must match 6 to
        // two decimal places.
        StartLevel(0);
        Click("GameLogic", "ShowGameOverDialog");
        float start = TheGame.Instance.CurrentGameTimes;
        Wait(6);
        Click("GameLogic", "ShowGameOverDialog");
        Assert.Equal(6, TheGame.Instance.CurrentGameTimes - start, 2);
    }

    [Fact]
    public void DoubleCoinsGiveTwoACoin()
    {
        // With the doubler bought, standing at x 4 for a second must leave 2 coins.
        PlayerPrefs.SetInt("HasBuyDoubleCoins", 1);
        StartLevel(0);
        Put(4);
        Wait(1);
        Assert.Equal(2, Coins);
    }

    [Fact]
    public void CompleteScreenPunchesOnlyAShownVideoButtonOnce()
    {
        // The video button is sampled over 60 frames. It must rotate only when the network is up,
        // and by no more than 10 degrees.
        foreach (bool network in new[] { false, true })
        {
            StartLevel(0);
            CrossPlatform.Instance.networkAvailable = network;
            Click("GameLogic", "ShowGameCompleteDialog");
            Transform video = Program.Find("Canvas/CompleteDialog/VideoButton").transform;
            float most = 0;
            for (int i = 0; i < 60; i++)
            {
                Wait(1 / 60f);
                most = System.Math.Max(most, System.Math.Abs(video.localEulerAngles.z));
            }
            Assert.Equal(network, most > 0);
            Assert.InRange(most, 0, 10);
        }
    }

    [Fact]
    public void CompleteScreenCountsEachRewardCoinOnce()
    {
        // With the gift ready, the free reward and the video reward each add 30 coins once, giving
        // 60.
        PlayerPrefs.SetInt("KeyGetGiftStatus", 1);
        StartLevel(0);
        Click("GameLogic", "ShowGameCompleteDialog");
        Wait(0.1f);
        Click("GameLogic", "GetCoinByFree", "Canvas/CompleteDialog");
        Wait(2);
        Click("GameLogic", "GetCoinByVideo", "Canvas/CompleteDialog");
        Wait(2);
        Assert.Equal(60, Coins);
    }

    [Fact]
    public void LeverTurnsBetweenFixedAngles()
    {
        StartLevel(0, false);
        Transform lever = Program.Find("Objects/Lever").transform;
        // From 30 degrees, a held touch turns the lever to 120. A one-step tap then turns it back
        // to 30.
        lever.localEulerAngles = new Vector3(0, 0, 30);
        Put(0);
        Wait(0.1f);
        Touch(true);
        Wait(0.5f);
        Assert.Equal(120, lever.localEulerAngles.z, 3);
        Touch(false);
        Host.Step();
        Touch(true);
        Host.Step();
        Touch(false);
        Wait(0.5f);
        Assert.Equal(30, lever.localEulerAngles.z, 3);
    }
}

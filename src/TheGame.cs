/*
 * Holds the game state shared across scenes in one instance made on first use. Its methods read
 * and write saved values through GamePlayerPrefs and pass ads, alerts, sharing and leaderboard
 * calls to CrossPlatform.Instance. Banner and interstitial ads are skipped once ad removal is
 * bought, and touch counts only while the status is GamePlaying.
 */
using System.Collections.Generic;
using Lean;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's state across scenes and its calls to the platform bridge.
/// </summary>
public class TheGame
{
    public enum GameStatus
    {
        GamePlaying,
        GamePause,
        GameOver
    }

    private static TheGame mInstance;

    public static TheGame Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new TheGame();
            }
            return mInstance;
        }
    }

    public GameStatus CurrentStatus;
    public float CurrentSavePoint;
    public float CurrentGameTimes;
    public float CurrentGameProgress;
    public int CurrentLevelNum;

    public string[] gameHeroNames = { "Hero0", "Hero1", "Hero2", "Hero3", "Hero4", "Hero5" };

    public string[,] GameLevelNames =
    {
        { GameSceneName.Garden, GameSceneName.Street, GameSceneName.Park, GameSceneName.Land },
        { GameSceneName.Bushes, GameSceneName.Arboreal, GameSceneName.Canyon, GameSceneName.Grassland }
    };

    // 排行榜ID, in level order
    private readonly string[] mLeaderboardIds =
    {
        PlatformConstants.leaderboard_id_Garden, PlatformConstants.leaderboard_id_Street,
        PlatformConstants.leaderboard_id_Park, PlatformConstants.leaderboard_id_Land,
        PlatformConstants.leaderboard_id_Bushes, PlatformConstants.leaderboard_id_Arboreal,
        PlatformConstants.leaderboard_id_Canyon, PlatformConstants.leaderboard_id_Grassland
    };

    public List<PurchasItem> PurchaseItems = new List<PurchasItem>();

    public string GetLevelNameByNum(int levelNum)
    {
        // The row is the level number divided by GameData.ChapterPerLevelCount and the column is
        // the remainder; with 4 per row, level 5 gives row 1, column 1, the Arboreal entry.
        return GameLevelNames[levelNum / GameData.ChapterPerLevelCount, levelNum % GameData.ChapterPerLevelCount];
    }

    public bool IsGuideComplete()
    {
        return GamePlayerPrefs.GetInt(GameData.KeyGameGuide) == GameData.GuideComplete;
    }

    public bool IsCanTouchWhenGamePlaying()
    {
        return CurrentStatus == GameStatus.GamePlaying;
    }

    public void LoadSceneAsync(string sceneName)
    {
        // sceneName is not loaded here: it is saved under KeyLoadingSceneName, and the loading
        // scene is opened instead.
        GamePlayerPrefs.SetString(GameData.KeyLoadingSceneName, sceneName);
        SceneManager.LoadScene(GameSceneName.GameLoadingScene);
    }

    private bool HasRemovedAds()
    {
        // Bought ad removal is stored as 1; banner and interstitial ads are skipped then, while
        // HideBannerAd always goes through.
        return GamePlayerPrefs.GetInt(GameData.HasBuyRemoveAds) == 1;
    }

    public void ShowBannerAd(bool isBottom)
    {
        if (!HasRemovedAds())
        {
            CrossPlatform.Instance.ShowBannerAd(isBottom);
        }
    }

    public void HideBannerAd()
    {
        CrossPlatform.Instance.HideBannerAd();
    }

    public void ShowScreenAd()
    {
        if (!HasRemovedAds())
        {
            CrossPlatform.Instance.ShowInterstitialAd();
        }
    }

    public void ShowAlertDialog(string msgKey, string okKey)
    {
        CrossPlatform.Instance.ShowAlertDialog(LeanLocalization.GetTranslation(msgKey).Text, LeanLocalization.GetTranslation(okKey).Text);
    }

    public void ShareGame()
    {
        CrossPlatform.Instance.ShareGame(LeanLocalization.GetTranslation(GameLocalName.LocalShareMsg).Text);
    }

    public void ShareGameLevel()
    {
        string msg = LeanLocalization.GetTranslation(GameLocalName.LocalShareLevelMsg).Text;
        // The translated template is filled with the level name and the time as mm:ss, with
        // CurrentGameTimes cut to whole seconds.
        CrossPlatform.Instance.ShareGame(string.Format(msg, GetLevelNameByNum(CurrentLevelNum), FormatTime((int)CurrentGameTimes)));
    }

    public void LevelRank()
    {
        // Leaderboard ids are indexed by CurrentLevelNum in the same order as the level names.
        CrossPlatform.Instance.ShowLeaderboard(mLeaderboardIds[CurrentLevelNum]);
    }

    public void PostScore(int time)
    {
        CrossPlatform.Instance.PostScore(mLeaderboardIds[CurrentLevelNum], time);
    }

    private static string FormatTime(int seconds)
    {
        // 125 seconds gives 02:05; minutes are not capped, so 3600 gives 60:00.
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    public static void SetFormatTimeText(Text text, int seconds)
    {
        text.text = FormatTime(seconds);
    }

    public static void SetFormatTimeText(TextMeshProUGUI text, int seconds)
    {
        text.text = FormatTime(seconds);
    }

    public static int GetCurrentTimeSeconds()
    {
        return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}

/*
 * Drives the level-select screen. Start shows the saved coin total, walks each chapter's level
 * objects to destroy the lock mask of any level saved as unlocked, and fills every progress label
 * with that level's best score. Masks still locked and all progress labels are kept in
 * dictionaries keyed by level name, which UnLockLevel uses to strip a mask and reveal the label.
 * Coin unlocks finish at once. Video and share unlocks store the level number in mWaitUnlockNum
 * and finish when the matching platform event, subscribed in OnEnable, fires.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GameLevelSelectUI : MonoBehaviour
{

    public GameObject CoinNoEnoughDialog;
    public TextMeshProUGUI CoinText;
    /// <summary>
    /// Masks of levels still locked, keyed by level name; entries are removed as levels unlock.
    /// </summary>
    private Dictionary<string, GameObject> mLevelItems = new Dictionary<string, GameObject>();
    /// <summary>
    /// Progress label objects for every level found, keyed by level name; filled by UpdateLevelLock
    /// and read by UpdateProgessText and UnLockLevel.
    /// </summary>
    private Dictionary<string, GameObject> mProgessText = new Dictionary<string, GameObject>();
    /// <summary>
    /// Level number awaiting an asynchronous unlock; set before a video or share starts and
    /// consumed by the completion callbacks.
    /// </summary>
    private int mWaitUnlockNum;
    /// <summary>
    /// Level name chosen in OnStartGameBySceneName, read when the delayed ReLoadThisScene runs.
    /// </summary>
    private string mSceneName;
    private void Start()
    {
        UpdateCoinText();
        // UpdateLevelLock must run before UpdateProgessText because it is what fills mProgessText.
        UpdateLevelLock();
        UpdateProgessText();
        TheGame.Instance.HideBannerAd();
    }


    /// <summary>
    /// Finds Chapter1..ChapterN by scene path and, inside each, Level0..Level(M-1), skipping any
    /// that are absent. Dictionary.Add throws on a repeated level name, so this can run only once
    /// per instance.
    /// </summary>
    public void UpdateLevelLock()
    {
        for (int i = 0; i < GameData.ChapterCount; i++)
        {
            GameObject chapter = GameObject.Find(string.Format("Canvas/ChapterScrollView/Viewport/Content/Chapter{0}", (i + 1)));
            if (chapter)
            {
                for (int j = 0; j < GameData.ChapterPerLevelCount; j++)
                {
                    Transform level = chapter.transform.Find(string.Format("Level{0}", j));
                    if (level)
                    {
                        Transform text = level.Find("ProgessText");
                        if (text)
                        {
                            // Chapters are 1-based in the path but 0-based in the table, e.g. i=1,
                            // j=2 maps the object Chapter2/Level2 to GameLevelNames[1,2].
                            mProgessText.Add(TheGame.Instance.GameLevelNames[i,j], text.gameObject);
                        }
                        Transform mask = level.Find("MaskImage");
                        if (mask)
                        {
                            // The label stays hidden while the mask covers the level and is shown
                            // again once the level counts as unlocked.
                            text.gameObject.SetActive(false);
                            // A stored 1 under the level's own name means unlocked; the default 0
                            // and any other value keep it locked.
                            if (GamePlayerPrefs.GetInt(TheGame.Instance.GameLevelNames[i,j], 0) == 1)
                            {
                                Destroy(mask.gameObject);
                                text.gameObject.SetActive(true);
                            } else
                            {
                                mLevelItems.Add(TheGame.Instance.GameLevelNames[i,j], mask.gameObject);
                            }
                        }

                    }
                }
            }
        }
    }

    public void OnStartGameBySceneName(int sceneNum)
    {
        SoundManager.Instance.PlayClickSound();
        mSceneName = TheGame.Instance.GetLevelNameByNum(sceneNum);
        // Resume data is stored per level, under a fixed key prefix followed by the level name.
        TheGame.Instance.CurrentSavePoint = GamePlayerPrefs.GetFloat(GameData.KeyLastSavePoint + mSceneName);
        TheGame.Instance.CurrentGameTimes = GamePlayerPrefs.GetFloat(GameData.KeyCurrentGameTime + mSceneName);
        TheGame.Instance.CurrentLevelNum = sceneNum;
        // The saved level number is what ScrollLevelSelectScene reads to open on this level's
        // chapter page next time.
        GamePlayerPrefs.SetInt(GameData.KeyCurrentLevelNum, TheGame.Instance.CurrentLevelNum);
        // The scene load is deferred 0.05 s through Invoke, which calls by method name, so
        // renaming ReLoadThisScene would silently stop the load.
        Invoke("ReLoadThisScene", 0.05f);
        SoundManager.Instance.ChangeMusic(MusicType.MusicGame);
    }

    public void ReLoadThisScene()
    {
        TheGame.Instance.LoadSceneAsync(mSceneName);
    }

    public void UnLockByVideo(int sceneNum)
    {
        SoundManager.Instance.PlayClickSound();
        // The level is remembered only when a reward ad is ready; the unlock itself happens in
        // OnVideoWatched.
        if (CrossPlatform.Instance.HasRewardAD())
        {
            mWaitUnlockNum = sceneNum;
            CrossPlatform.Instance.ShowRewardAD();
        }else
        {
            TheGame.Instance.ShowAlertDialog(GameLocalName.LocalNoVideo, GameLocalName.LocalOK);
        }
    }

    public void UnLockByShare(int sceneNum)
    {
        SoundManager.Instance.PlayClickSound();
        // There is no availability check here; the level unlocks only if OnShareGameFinishedEvent
        // later fires.
        mWaitUnlockNum = sceneNum;
        TheGame.Instance.ShareGame();
    }
    public void UnLockByCoin(int sceneNum)
    {
        SoundManager.Instance.PlayClickSound();
        // An unlock costs 100 coins, e.g. a balance of 250 passes and leaves 150 after
        // UpdateCoinCount.
        if (GamePlayerPrefs.GetInt("CoinCount",0) >= 100)
        {
            UpdateCoinCount();
            UnLockLevel(sceneNum);
        }else
        {
            CoinNoEnoughDialog.SetActive(true);
        }
    }

    public void OnBack()
    {
        SoundManager.Instance.PlayClickSound();
        TheGame.Instance.LoadSceneAsync(GameSceneName.GameMainScene);
    }

    /// <summary>
    /// Deducts the fixed 100-coin unlock price, saves it and refreshes the label.
    /// </summary>
    private void UpdateCoinCount()
    {
        int CoinCount = GamePlayerPrefs.GetInt("CoinCount", 0) - 100;
        GamePlayerPrefs.SetInt("CoinCount", CoinCount);
        UpdateCoinText();
    }

    private void UpdateCoinText()
    {
        if (CoinText)
        {
            CoinText.text = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0).ToString();
        }
    }

    private void UpdateProgessText()
    {
        GameObject go = null;
        TextMeshProUGUI text = null;
        // Best progress is stored as a fraction, and the "0%" format scales and rounds it, so
        // 0.456 shows as 46%.
        foreach (string key in mProgessText.Keys)
        {
            go = mProgessText[key];
            text = go.GetComponent<TextMeshProUGUI>();
            string progressKey = GameData.KeyBestProgress + key;
            var result = GamePlayerPrefs.GetFloat(progressKey);
            text.text = result.ToString("0%");
        }
    }

    /// <summary>
    /// Marks the level unlocked in prefs, destroys its mask and shows its progress label. The level
    /// must still be present in both mLevelItems and mProgessText, since the dictionary indexers
    /// throw KeyNotFoundException otherwise.
    /// </summary>
    private void UnLockLevel(int sceneNum)
    {
        var levelName = TheGame.Instance.GetLevelNameByNum(sceneNum);
        GamePlayerPrefs.SetInt(levelName, 1);
        var go = mLevelItems[levelName];
        if (go)
        {
            mLevelItems.Remove(levelName);
            Destroy(go);
        }

        var probar = mProgessText[levelName];
        if (probar)
        {
            probar.SetActive(true);
        }
    }

    public void OnClose()
    {
        SoundManager.Instance.PlayClickSound();
        CoinNoEnoughDialog.SetActive(false);
    }

    /// <summary>
    /// Runs when the reward video completes and unlocks the level stored by UnLockByVideo.
    /// </summary>
    private void OnVideoWatched()
    {
        UnLockLevel(mWaitUnlockNum);
    }


    private void OnShareGameSuccessed()
    {
        UnLockLevel(mWaitUnlockNum);
    }

    #region event
    /// <summary>
    /// These subscriptions pair with the removals in OnDisable, so a disabled screen no longer
    /// reacts to ad or share results.
    /// </summary>
    void OnEnable()
    {
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(OnVideoWatched);
        CrossPlatform.Instance.OnShareGameFinishedEvent.AddListener(OnShareGameSuccessed);

    }

    void OnDisable()
    {
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
        CrossPlatform.Instance.OnShareGameFinishedEvent.RemoveListener(OnShareGameSuccessed);
    }
    #endregion
}

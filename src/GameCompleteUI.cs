/*
 * Runs once when a level is finished. Start unlocks and records the next level, resets this
 * scene's save point and run timer, shows the run time and updates the per-scene best time,
 * posting a score when it improves. It also shows coins and play count and sets up the video
 * button and gift countdown. The gift timer is kept in GamePlayerPrefs as an absolute ready time
 * plus a status flag, so Start, CountDown and RestartCountDown all read the same stored values.
 * Coin rewards go through CoinFlyAnimal, whose effect calls OnUpdateCoinText back, and each
 * callback adds one coin.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameCompleteUI : MonoBehaviour
{
    public TextMeshProUGUI gameTimeText;
    public TextMeshProUGUI gameBestTimeText;
    public TextMeshProUGUI gamePlayCountText;

    public TextMeshProUGUI coinCountText;

    public Transform coinTransform;

    public GameObject videoImage;

    public TextMeshProUGUI giftCountDown;

    public GameObject GetCoinsEffect;

    public AudioClip sound_coins;


    // Use this for initialization
    void Start()
    {
        //保存下一关数据
        if (TheGame.Instance.CurrentLevelNum + 1 < 8)
        {
            // The next level is unlocked and made current only while its number is below 8;
            // finishing level 7 or higher leaves both values unchanged.
            string levelName = TheGame.Instance.GetLevelNameByNum(TheGame.Instance.CurrentLevelNum + 1);
            GamePlayerPrefs.SetInt(levelName, 1);
            GamePlayerPrefs.SetInt(GameData.KeyCurrentLevelNum, TheGame.Instance.CurrentLevelNum + 1);
        }
        //过关或胜利后的进度保存（进度清空为0，不同场景的key不一样哦）
        string sceneName = SceneManager.GetActiveScene().name;


        // Both keys carry the scene name, so only this scene's best progress (set to 1) and save
        // point (set to 0) are touched.
        string keyProgress = GameData.KeyBestProgress + sceneName;
        GamePlayerPrefs.SetFloat(keyProgress, 1);
        string lastSavePoint = GameData.KeyLastSavePoint + sceneName;
        GamePlayerPrefs.SetFloat(lastSavePoint, 0);
        if (gameTimeText)
        {
            // The elapsed time is truncated to whole seconds before formatting, e.g. 83.9 becomes
            // 83.
            int time = (int)TheGame.Instance.CurrentGameTimes;
            TheGame.SetFormatTimeText(gameTimeText, time);
            //结束游戏时间计时器
            string keyChangeGameTime = GameData.KeyCurrentGameTime + sceneName;
            // The stored run timer is cleared only inside this branch, so it stays set when no
            // time text is assigned.
            GamePlayerPrefs.SetFloat(keyChangeGameTime, 0);
        }
        if (gameBestTimeText)
        {
            string Timekey = GameData.KeyBestCompleteTime + sceneName;
            int time = GamePlayerPrefs.GetInt(Timekey, 0);
            // A stored 0 means no best time yet, so the first completion always becomes the best;
            // otherwise the run must be strictly faster. Example: stored 90, run 75.4 saves and
            // posts 75; run 90.0 keeps 90 and posts nothing.
            if (time == 0 || TheGame.Instance.CurrentGameTimes < time)
            {

                GamePlayerPrefs.SetInt(Timekey, (int)TheGame.Instance.CurrentGameTimes);
                time = (int)TheGame.Instance.CurrentGameTimes;

                //Score首先得从完成了的时间里挑
                TheGame.Instance.PostScore(time);
            }
            // Shows either the new best or the unchanged stored best.
            TheGame.SetFormatTimeText(gameBestTimeText, time);

        }

        if (coinCountText)
        {

            coinCountText.text = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0).ToString();
        }

        if (gamePlayCountText)
        {
            string key = GameData.KeyPlayCount + sceneName;
            // The count is shown and then reset to 0, so the next completion shows only what was
            // added after this one.
            int playCounts = GamePlayerPrefs.GetInt(key, 0);
            gamePlayCountText.text = playCounts.ToString();
            GamePlayerPrefs.SetInt(key, 0);
        }

        if (videoImage)
        {
            // The video button is shown, with an endless wobble, only when a rewarded ad is
            // available.
            if (!CrossPlatform.Instance.HasRewardAD())
            {
                videoImage.SetActive(false);
            }
            else
            {
                videoImage.SetActive(true);
                PunchButton(videoImage.transform);
            }
        }

        if (giftCountDown)
        {
            giftCountDown.gameObject.SetActive(true);
            // A status of GiftNoReady means the countdown applies; any other status shows the
            // reward label straight away.
            int getGiftStatus = GamePlayerPrefs.GetInt(GameData.KeyGetGiftStatus, 0);
            if (getGiftStatus == GameData.GiftNoReady)
            {
                int lastTimeGetGift = GamePlayerPrefs.GetInt(GameData.KeyGetGiftTime, 0);
                int currentTime = TheGame.GetCurrentTimeSeconds();
                // A stored time of 0 means no timer was started yet, so one starts now; e.g.
                // current 1000 and GiftReadyTime 1800 stores 2800.
                if (lastTimeGetGift == 0)
                {
                    //和现在时间相距30分钟
                    lastTimeGetGift = currentTime + GameData.GiftReadyTime;
                    GamePlayerPrefs.SetInt(GameData.KeyGetGiftTime, lastTimeGetGift);
                }
                // If the ready time passed while this screen was closed, the status flips to ready
                // without starting the countdown.
                if (currentTime >= lastTimeGetGift)
                {
                    GamePlayerPrefs.SetInt(GameData.KeyGetGiftStatus, GameData.GiftReady);
                    giftCountDown.text = "+30";

                }
                else
                {
                    StartCountDown();
                }

            }
            else
            {
                giftCountDown.text = "+30";
            }

        }

    }

    /// <summary>
    /// Called when the gift is claimed: sets the status back to not ready, stores a fresh ready
    /// time, starts the per-second countdown and plays the coin reward animation.
    /// </summary>
    public void RestartCountDown()
    {
        GamePlayerPrefs.SetInt(GameData.KeyGetGiftStatus, GameData.GiftNoReady);
        //和现在时间相距30分钟
        int currentTime = TheGame.GetCurrentTimeSeconds();
        GamePlayerPrefs.SetInt(GameData.KeyGetGiftTime, currentTime + GameData.GiftReadyTime);
        giftCountDown.gameObject.SetActive(true);
        StartCountDown();
        CoinFlyAnimal(GameData.GiftGetCoins);
    }

    private void StartCountDown()
    {
        // Calls CountDown at once and then every second by method name, so renaming CountDown
        // without changing this string stops the countdown; CancelInvoke in CountDown and
        // OnDisable ends it.
        InvokeRepeating("CountDown", 0, 1);
    }

    private void CountDown()
    {
        int currentTime = TheGame.GetCurrentTimeSeconds();
        int lastTimeGetGift = GamePlayerPrefs.GetInt(GameData.KeyGetGiftTime, 0);
        // Seconds left are recomputed from the stored ready time on each tick, not decremented;
        // e.g. ready at 2800 and now 2795 shows 5. At 0 or below the timer stops and the gift
        // becomes ready.
        int diffSeconds = lastTimeGetGift - currentTime;
        if (diffSeconds <= 0)
        {
            CancelInvoke();
            GamePlayerPrefs.SetInt(GameData.KeyGetGiftStatus, GameData.GiftReady);
            giftCountDown.text = "+30";
        }
        else
        {
            TheGame.SetFormatTimeText(giftCountDown, diffSeconds);
        }
    }

    public void ClickWatchVideo()
    {
        // No coins are granted here; the reward arrives through OnVideoWatched when the completion
        // event fires.
        CrossPlatform.Instance.ShowRewardAD();
    }

    /// <summary>
    /// Registered in OnEnable on the shared reward event; grants the video coins and hides the
    /// button.
    /// </summary>
    private void OnVideoWatched()
    {
        CoinFlyAnimal(GameData.VideoGetCoins);
        videoImage.SetActive(false);
    }

    private void AddCoins(int addCounts)
    {
        // Reads, increments and writes back the stored total, then shows it; OnUpdateCoinText
        // calls it with 1 per effect callback.
        var coins = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0);
        coins += addCounts;
        GamePlayerPrefs.SetInt(GameData.KeyCoinCount, coins);
        coinCountText.text = coins.ToString();
    }




    private void OnDisable()
    {
        // Unhooking from the shared reward event here means a video finished while this screen is
        // inactive grants nothing on it.
        CancelInvoke();
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
    }
    private void OnEnable()
    {
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(OnVideoWatched);
    }

    private void PunchButton(Transform target)
    {
        var rotationPunch = new Vector3(0, 0, 10);
        // Loops without end; the sequence is tagged with the target's name so it can be killed by
        // that id.
        Sequence seq = DOTween.Sequence().SetLoops(-1).SetEase(Ease.Linear);
        seq.SetId(target.name);
        seq.Append(target.DOPunchRotation(rotationPunch, 2f, 10, 1f));
    }

    //销毁旋转动画及列表
    private void KillPunchTween(Transform target)
    {
        DOTween.Kill(target.name);
        target.DOLocalRotate(new Vector3(0, 0, 0), 0);
    }

    private void CoinFlyAnimal(int coins)
    {
        if (GetCoinsEffect)
        {
            SoundManager.Instance.PlaySound(sound_coins);
            GetCoinsEffect.SetActive(true);
            Vector3 position = this.gameObject.transform.position;
            // The effect is placed at this screen's position with z reduced by 2 before it flies
            // to coinTransform.
            GetCoinsEffect.transform.position = new Vector3(position.x, position.y, position.z - 2);

            var handleEffect = GetCoinsEffect.GetComponent<CoinsFlyEffect>();
            // Removed first so that repeated rewards keep a single listener.
            handleEffect.OnUpdateCoinText.RemoveListener(OnUpdateCoinText);
            handleEffect.OnUpdateCoinText.AddListener(OnUpdateCoinText);
            handleEffect.handleAnimal(coins, coinTransform.position);

        }
    }

    private void OnUpdateCoinText()
    {
        AddCoins(1);
    }

}

/*
 * Fills the game-over screen from the finished run and saved prefs, raising the per-level best
 * progress and saving play time as it goes. It also runs a persistent gift timer: a target time in
 * seconds is kept in prefs, and a once-per-second countdown shows the remaining time until the
 * gift becomes ready. Resetting the gift or finishing a reward video starts a coin-fly effect
 * whose callback adds one coin each time it fires. Attention buttons wobble through looping
 * DOTween sequences tagged with the target's name, so KillPunchTween can stop them by that name.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameOverUI : MonoBehaviour
{
    public TextMeshProUGUI gameProgressText;
    public TextMeshProUGUI bestProgressText;
    public TextMeshProUGUI gameTimeText;
    public TextMeshProUGUI gamePlayCountText;
    public TextMeshProUGUI coinCountText;
    public Transform coinTransform;
    public GameObject videoImage;
    public TextMeshProUGUI giftCountDown;
    public Transform videoTransform;
    public Transform countDownTransform;
    public GameObject GetCoinsEffect;
    public AudioClip sound_coins;

    void Start()
    {
        if (gameProgressText)
        {
            gameProgressText.text = TheGame.Instance.CurrentGameProgress.ToString("0%");
        }

        // Per-level keys below are a fixed prefix plus the active scene name; the level-select
        // screen reads the same prefixes plus the level name it loaded.
        string sceneName = SceneManager.GetActiveScene().name;

        if (bestProgressText)
        {
            string progressKey = GameData.KeyBestProgress + sceneName;
            float result = GamePlayerPrefs.GetFloat(progressKey);
            // Best progress only rises: a stored 0.40 with a current 0.55 saves and shows 0.55,
            // while a current 0.30 leaves 0.40 shown.
            if (TheGame.Instance.CurrentGameProgress > result)
            {
                GamePlayerPrefs.SetFloat(progressKey, TheGame.Instance.CurrentGameProgress);
                result = TheGame.Instance.CurrentGameProgress;
            }
            bestProgressText.text = result.ToString("0%");
        }

        if (gameTimeText)
        {
            // Play time is truncated to whole seconds for display, but the full float value is
            // saved.
            int time = (int)TheGame.Instance.CurrentGameTimes;

            TheGame.SetFormatTimeText(gameTimeText, time);

            string currenctGameTimeKey = GameData.KeyCurrentGameTime + sceneName;
            // Saved under the level's key so OnStartGameBySceneName can restore it as
            // CurrentGameTimes on the next start.
            GamePlayerPrefs.SetFloat(currenctGameTimeKey, TheGame.Instance.CurrentGameTimes);
        }

        if (coinCountText)
        {
            coinCountText.text = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0).ToString();
        }

        if (gamePlayCountText)
        {
            string gamePlayCountKey = GameData.KeyPlayCount + sceneName;
            int value = GamePlayerPrefs.GetInt(gamePlayCountKey, 0);
            gamePlayCountText.text = value.ToString();
            GamePlayerPrefs.SetInt(gamePlayCountKey, value);
        }

        if (videoImage)
        {
            // The video button appears only when a reward ad is ready, and then wobbles for
            // attention.
            if(!CrossPlatform.Instance.HasRewardAD())
            {
                videoImage.SetActive(false);
            }
            else
            {
                videoImage.SetActive(true);
                PunchButton(videoTransform);
            }
        }

        if (giftCountDown)
        {
            giftCountDown.gameObject.SetActive(true);

            // Only the not-ready status drives the timer; any other stored status is treated as
            // ready and shows the claimable +30 at once.
            if (GamePlayerPrefs.GetInt(GameData.KeyGetGiftStatus, 0) == GameData.GiftNoReady)
            {
                int time = GamePlayerPrefs.GetInt(GameData.KeyGetGiftTime, 0);
                int currentTimess = TheGame.GetCurrentTimeSeconds();
                // A stored 0 means no target yet, so the first game-over starts a fresh wait of
                // GiftReadyTime seconds from now.
                if (time == 0)
                {
                    time = currentTimess + GameData.GiftReadyTime;
                    GamePlayerPrefs.SetInt(GameData.KeyGetGiftTime, time);
                }
                // Because the target persists between sessions it may already have passed; then
                // the gift is marked ready without starting a countdown.
                if(currentTimess>= time)
                {
                    GamePlayerPrefs.SetInt(GameData.KeyGetGiftStatus, GameData.GiftReady);
                    giftCountDown.text = "+30";
                    PunchButton(countDownTransform);
                }
                else
                {
                    StartCountDown();
                }
            }
            else
            {
                PunchButton(countDownTransform);
                giftCountDown.text = "+30";
            }
        }
    }

    /// <summary>
    /// Resets the gift cycle: status back to not ready, a new target GiftReadyTime seconds ahead, a
    /// restarted countdown, GiftGetCoins coins flown in and the wobble stopped.
    /// </summary>
    public void RestartCountDown()
    {
        GamePlayerPrefs.SetInt(GameData.KeyGetGiftStatus, GameData.GiftNoReady);
        int time = TheGame.GetCurrentTimeSeconds();
        GamePlayerPrefs.SetInt(GameData.KeyGetGiftTime, (time+ GameData.GiftReadyTime));
        giftCountDown.gameObject.SetActive(true);
        StartCountDown();
        CoinFlyAnimal(GameData.GiftGetCoins);
        KillPunchTween(countDownTransform);
    }

    void StartCountDown()
    {
        // Ticks immediately, then every second; each tick recomputes the remaining time from the
        // clock, so late ticks cause no drift.
        InvokeRepeating("CountDown", 0.0f, 1.0f);
    }

    void CountDown()
    {
        int currentSeconds = TheGame.GetCurrentTimeSeconds();
        int targetTime = GamePlayerPrefs.GetInt(GameData.KeyGetGiftTime, 0);
        // Remaining seconds, e.g. a target of 1000 with the clock at 940 gives 60; zero or less
        // ends the countdown.
        int time =targetTime - currentSeconds;
        if (time <= 0)
        {
            // CancelInvoke with no name stops every pending Invoke on this component, and the
            // countdown is the only one this class starts.
            CancelInvoke();
            GamePlayerPrefs.SetInt(GameData.KeyGetGiftStatus, GameData.GiftReady);
            giftCountDown.text = "+30";
            PunchButton(countDownTransform);
        }
        else
        {
            TheGame.SetFormatTimeText(giftCountDown, time);
        }
        
    }

    public void ClickWatchVideo()
    {
        CrossPlatform.Instance.ShowRewardAD();
        // The wobble stops as soon as the video is requested; coins arrive only through
        // OnVideoWatched.
        KillPunchTween(videoTransform);
    }

    private void OnVideoWatched()
    {
        CoinFlyAnimal(GameData.VideoGetCoins);
        videoImage.SetActive(false);
    }

    /// <summary>
    /// Adds to the saved total and updates the label immediately; the coin-fly callback calls it
    /// with 1 each time.
    /// </summary>
    private void AddCoins(int addCounts)
    {
        int coins = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0) + addCounts;
        GamePlayerPrefs.SetInt(GameData.KeyCoinCount, coins);
        coinCountText.text = coins.ToString();
    }

    #region event
    private void OnDisable()
    {
        // Stops the countdown and detaches the video listener added in OnEnable.
        CancelInvoke();
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
    }

    private void OnEnable()
    {
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(OnVideoWatched);
    }
    #endregion

    private void PunchButton(Transform target)
    {
        Vector3 vector = new Vector3(0, 0, 10);
        // SetLoops(-1) repeats forever, so the wobble runs until KillPunchTween kills it by id.
        Sequence sequence = DOTween.Sequence().SetLoops(-1).SetEase(Ease.Linear);
        // The id is the target's name, so two targets sharing a name would be killed together.
        sequence.SetId(target.name);
        // Punches up to 10 degrees about z over 2 s with 10 vibrations and elasticity 1.
        sequence.Append(target.DOPunchRotation(vector, 2f, 10, 1));
    }

    private void KillPunchTween(Transform target)
    {
        DOTween.Kill(target.name);
        // Rotation is snapped back to zero instantly, since the kill can leave the target
        // mid-wobble.
        target.DOLocalRotate(new Vector3(0, 0, 0), 0);
    }

    private void CoinFlyAnimal(int coins)
    {
        if (GetCoinsEffect)
        {
            SoundManager.Instance.PlaySound(sound_coins);
            GetCoinsEffect.SetActive(true);
            Vector3 position = this.gameObject.transform.position;
            // Placed at this object's position, shifted 2 units lower on z.
            GetCoinsEffect.transform.position = new Vector3(position.x, position.y, position.z - 2.0f);
            CoinsFlyEffect flyEffect = GetCoinsEffect.GetComponent<CoinsFlyEffect>();
            // Removing before adding keeps exactly one subscription even when the effect is reused
            // for several rewards.
            flyEffect.OnUpdateCoinText.RemoveListener(OnUpdateCoinText);
            flyEffect.OnUpdateCoinText.AddListener(OnUpdateCoinText);
            flyEffect.handleAnimal(coins, coinTransform.position);
        }
    }

    /// <summary>
    /// Each callback from the fly effect credits exactly one coin, so the credited total equals the
    /// number of times the effect raises the event.
    /// </summary>
    private void OnUpdateCoinText()
    {
        AddCoins(1);
    }
}

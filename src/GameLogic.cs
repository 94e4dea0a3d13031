/*
 * Runs one level: Awake spawns the chosen hero prefab at the current save point (or at x = -48
 * before the guide is complete), points the camera at it and takes the level length from the end
 * point's x. Each frame, while the shared status is GamePlaying, it refreshes the progress
 * percentage and elapsed time. Player hits arrive through OnPlayerCollision and
 * OnPlayerTriggerEnter and are sorted by tag into death, coin pickup, save point or level end.
 * Death and completion set the status to GameOver and open dialogs after a delayed Invoke, while
 * restart and continue store the save point and time first, then reload the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{
    public GameObject gameOverDialog;
    public GameObject gameContinueDialog;
    public GameObject gamePauseDialog;
    public GameObject gameCompleteDialog;
    public GameObject gameRateDialog;

    public Text     gameProgress;
    public Text     gameTimes;
    public Text     gameCoins;
    public Transform coinsImageTransform;

    public AudioClip sound_hero_died;
    public AudioClip sound_coin;
    public AudioClip sound_coins;

    /// <summary>
    /// X of the end point; progress is the player's x divided by this, so a level is measured from
    /// x = 0.
    /// </summary>
    private float mLevelLenght;
    /// <summary>
    /// Last progress ratio written to the label, capped at 1; handed to TheGame on game over.
    /// </summary>
    private float mProgress;
    /// <summary>
    /// Seconds played, seeded from TheGame's stored time so a continued run keeps counting.
    /// </summary>
    private float mTimes;
    private GameObject mPlayer;

    private void Awake()
    {
        // Fixes the visible width at 2 × 11.04 = 22.08 world units on any aspect; at 16:9 (aspect
        // 1.778) the size is about 6.21.
        Camera.main.orthographicSize = 11.04f / Camera.main.aspect;

        TheGame.Instance.CurrentStatus = TheGame.GameStatus.GamePlaying;

        // The stored hero index picks a name that must match a prefab inside a Resources folder,
        // or Resources.Load finds nothing.
        string heroName = TheGame.Instance.gameHeroNames[GamePlayerPrefs.GetInt(GameData.KeyCurrentHeroNum)];
        mPlayer = Instantiate( Resources.Load(heroName) ) as GameObject;
        mPlayer.transform.SetParent(transform.parent);
        var controller = mPlayer.GetComponent<CharacterController>();
        // Only x is restored; y and z stay as the prefab sets them.
        float savePositionX    = TheGame.Instance.IsGuideComplete() ? TheGame.Instance.CurrentSavePoint : -48;
        controller.transform.position = new Vector3(savePositionX, controller.transform.position.y, controller.transform.position.z);
        Camera.main.GetComponent<CameraFollow>().target  = controller.transform;

        // update coin 
        updateCoins(0);

        mTimes = TheGame.Instance.CurrentGameTimes;
        // An object tagged EndPoint must be in the scene when Awake runs.
        mLevelLenght = GameObject.FindWithTag(GameTags.EndPoint).transform.position.x;

        TheGame.Instance.HideBannerAd();
    }

    private void OnDisable()
    {
        mPlayer = null;
        Resources.UnloadUnusedAssets();
        // Drops the reward-video listener that ContinuePlayByVideo may have added, so a later
        // video completion does not reach this disabled instance.
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
    }

    private void Update()
    {
        // Pause, game over and the guide phase all freeze both the timer and the progress label.
        if (TheGame.Instance.CurrentStatus == TheGame.GameStatus.GamePlaying && TheGame.Instance.IsGuideComplete())
        {
            updateProgess();
            updateTime();
        }
    }

    private void updateTime()
    {
        mTimes += Time.deltaTime;
        // The label is rewritten only every third frame; mTimes itself grows every frame.
        if (gameTimes && Time.frameCount % 3 == 0)
        {
            int time = (int)mTimes;
            TheGame.SetFormatTimeText(gameTimes, time);
        }
    }

    private void updateProgess()
    {
        if (gameProgress)
        {
            float progess = (mPlayer.transform.position.x / mLevelLenght);
            // The text changes only when the ratio moves by at least 0.01, so going from 0.504 to
            // 0.512 leaves the label as it is.
            if (Mathf.Abs(progess - mProgress) >= 0.01f)
            {
                mProgress = progess;
                mProgress = mProgress >= 1 ? 1 : mProgress;
                // The "0%" format turns 0.37 into "37%".
                gameProgress.text = mProgress.ToString("0%");
            }
        }
    }

    private void updateCoins(int coin)
    {
        if (gameCoins)
        {
            // Adds to the stored total and saves it at once; with no gameCoins label assigned,
            // nothing is added or saved.
            int coins = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0) + coin;
            GamePlayerPrefs.SetInt(GameData.KeyCoinCount, coins);
            gameCoins.text = coins.ToString();
        }
    }

    // collect coin effect
    private void collectCoinEffect(GameObject obj)
    {
        // Untagging first means a second contact with this coin before Destroy takes effect no
        // longer matches the Coin tag.
        obj.tag = GameTags.Untagged;

        int coin = 1;
        // With the purchase flag set to 1, each pickup spawns two flying copies instead of one.
        if (GamePlayerPrefs.GetInt("HasBuyDoubleCoins") == 1)
        {
            coin = 2;
        }

        Vector3 position = obj.transform.position;
        for (int i = 0; i < coin; i++)
        {
            GameObject coinCopy = Instantiate(obj);
            Transform  copyTransform = coinCopy.transform;
            copyTransform.SetParent( obj.transform.parent );

            // Copies start invisible 1 unit above the coin and grow in over i × 0.1 s, so the
            // first copy appears at once. Each copy then flies to the coin label in 0.3 s.
            copyTransform.position = new Vector3(position.x, position.y + 1.0f, position.z);
            copyTransform.localScale = Vector3.zero;
            copyTransform.tag        = GameTags.Untagged;
            var seq = DOTween.Sequence();
            seq.Append(coinCopy.transform.DOScale(Vector3.one, i * 0.1f));
            seq.Append(coinCopy.transform.DOMove(this.gameCoins.transform.position, 0.3f).SetEase(Ease.Linear));
            seq.AppendCallback(() =>
            {
                // Each flying copy adds one coin, so double coins add 2 in total.
                this.updateCoins(1);
                Destroy(coinCopy);
            });
        }
        // The original is removed right away, and the count rises only as each copy reaches the
        // label.
        obj.SetActive(false);
        Destroy( obj );
    }

    private void checkGameState(GameObject obj)
    {
        // Tags are checked in order: Stuff kills, an active Coin is collected, SavePoint records
        // x, EndPoint finishes; any other tag is ignored.
        if (obj.CompareTag(GameTags.Stuff))
        {
            SoundManager.Instance.PlaySound(sound_hero_died);
            GameHandle();
        }
        else if (obj.CompareTag(GameTags.Coin) && obj.activeSelf)
        {
            SoundManager.Instance.PlaySound(sound_coin);
            collectCoinEffect(obj);
        }
        else if (obj.CompareTag(GameTags.SavePoint))
        {
            // Kept in memory only. ContinueGame writes it to prefs, and GameHandle compares it
            // with the stored value.
            TheGame.Instance.CurrentSavePoint = obj.transform.position.x;
        }
        else if (obj.CompareTag(GameTags.EndPoint))
        {
            mPlayer.SendMessage(PlayerController.Msg_Finished_Game);
            // The complete dialog opens 2 s after contact, on its own timer rather than at the end
            // of the tween.
            this.Invoke( "ShowGameCompleteDialog", 2.0f );
            // Disabling the collider keeps the end point from firing a second time.
            obj.GetComponent<BoxCollider>().enabled = false;
            obj.GetComponent<LoopMove>().Stop();

            // The camera stops following, the player shrinks to 0.7 and moves 0.7 below the end
            // object. It is then parented to that object, so it rides along as the object rises to
            // y = 50.
            Camera.main.GetComponent<CameraFollow>().target = null;
            var seq = DOTween.Sequence();
            seq.Append(mPlayer.transform.DOScale(0.7f, 0.3f));
            seq.Append(mPlayer.transform.DOMove(obj.transform.position - new Vector3(0, 0.7f, 0), 0.7f));
            seq.AppendCallback(() => { mPlayer.transform.parent = obj.transform; });
            seq.Append( obj.transform.DOMoveY( 50, 1.0f ).SetEase( Ease.InQuad ) );
        }
    }

    public void OnPlayerCollision(Collision other)
    {
        // Both handlers are wired by PlayerCollision and share the same tag handling.
        checkGameState( other.gameObject );
    }

    public void OnPlayerTriggerEnter(Collider other)
    {
        checkGameState( other.gameObject );
    }

    private void KillHero()
    {
        mPlayer.SendMessage( PlayerController.Msg_Kill_Hero );

        var seq = DOTween.Sequence();
        var collider = mPlayer.transform.Find("PlayerCollider").gameObject;
        // Turning off the child collider and the CharacterController stops further hits and
        // movement before the 0.3 s hop, turn and drop play.
        collider.SetActive(false);
        mPlayer.GetComponent<CharacterController>().enabled = false;
        seq.Append(mPlayer.transform.DOLocalMoveY(mPlayer.transform.localPosition.y + 0.5f, 0.1f).SetEase(Ease.InQuad));
        seq.Append(mPlayer.transform.DOLocalRotate(new Vector3(-90f, 90f, 0f), 0.1f));
        // The original y is read when the sequence is built, so the drop lands where the hop
        // began.
        seq.Append(mPlayer.transform.DOLocalMoveY(mPlayer.transform.localPosition.y, 0.1f).SetEase(Ease.InQuad));
    }

    // end game
    private void GameHandle()
    {
        // The guard makes death handling run once, because later hits find the status already
        // GameOver.
        if (TheGame.Instance.CurrentStatus == TheGame.GameStatus.GamePlaying)
        {
            AddPlayCount();

            TheGame.Instance.CurrentStatus = TheGame.GameStatus.GameOver;

            string sceneName = SceneManager.GetActiveScene().name;
            // A save point no further than the stored one gives no continue. For example, with 120
            // stored and 120 current, the game over dialog opens, but during the guide the status
            // only becomes GameOver and the hero isn't killed. A newer save point offers continue
            // when coins reach ContinuePlayCoins or a reward ad is available.
            if (TheGame.Instance.CurrentSavePoint <= GamePlayerPrefs.GetFloat(GameData.KeyLastSavePoint + sceneName))
            {
                if (TheGame.Instance.IsGuideComplete())
                {
                    KillHero();
                    this.Invoke( "ShowGameOverDialog", 2.0f );
                }
            }
            else
            {
                KillHero();

                if (GamePlayerPrefs.GetInt( GameData.KeyCoinCount, 0 ) >= GameData.ContinuePlayCoins ||
                    CrossPlatform.Instance.HasRewardAD())
                {
                    this.Invoke( "ShowGameContinueDialog", 2.0f );
                }
                else
                {
                    this.Invoke( "ShowGameOverDialog", 2.0f );
                }
            }
        }
    }

    private void AddPlayCount()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        // Per-scene death counter, keyed by KeyPlayCount plus the scene name.
        string playCountName = GameData.KeyPlayCount + sceneName;
        int playCount = GamePlayerPrefs.GetInt(playCountName) + 1;
        GamePlayerPrefs.SetInt(playCountName, playCount);
    }


    // game over
    public void ShowGameOverDialog()
    {
        SoundManager.Instance.PlayClickSound();

        TheGame.Instance.CurrentGameProgress = mProgress;
        TheGame.Instance.CurrentGameTimes    = mTimes;

        gameContinueDialog.SetActive(false);
        gameOverDialog.SetActive(true);
        // Stops every tween in the app, including the death animation.
        DOTween.KillAll();

        TheGame.Instance.ShowBannerAd( true );

        // The counter starts at 0, which shows nothing. Nonzero multiples of 6 show a screen ad.
        // Multiples of 8 that aren't also multiples of 6 (8, 16, but not 24) try the rate dialog.
        int keyCount = GamePlayerPrefs.GetInt(GameData.KeyShowOverScreenAd, 0);
        if (keyCount != 0)
        {
            if (keyCount % 6 == 0)
            {
                TheGame.Instance.ShowScreenAd();
            }
            else if (keyCount % 8 == 0)
            {
                showRateDialog();
            }
        }
        GamePlayerPrefs.SetInt(GameData.KeyShowOverScreenAd, keyCount + 1);
    }

    public void ShowGameCompleteDialog()
    {
        // If the hero died during the 2 s wait, the status is already GameOver and completion is
        // skipped.
        if (TheGame.Instance.CurrentStatus != TheGame.GameStatus.GameOver)
        {
            TheGame.Instance.CurrentStatus = TheGame.GameStatus.GameOver;

            TheGame.Instance.CurrentGameTimes = mTimes;
            gameCompleteDialog.SetActive(true);
            DOTween.KillAll();

            TheGame.Instance.ShowBannerAd( true );
            TheGame.Instance.ShowScreenAd();
        }
    }

    public void RestartGame()
    {
        SoundManager.Instance.PlayClickSound();

        DOTween.Clear();
        string sceneName = SceneManager.GetActiveScene().name;
        // Restart rolls the save point and time back to the values last stored for this scene,
        // dropping any save point reached in this run.
        TheGame.Instance.CurrentSavePoint = GamePlayerPrefs.GetFloat(GameData.KeyLastSavePoint + sceneName);
        TheGame.Instance.CurrentGameTimes = GamePlayerPrefs.GetFloat(GameData.KeyCurrentGameTime + sceneName);
        // Invoke finds the method by its name string, so renaming ReLoadThisScene breaks this
        // without a compile error.
        Invoke("ReLoadThisScene", 0.05f);
    }

    private void ShowGameContinueDialog()
    {
        // Stored in TheGame so the reloaded scene's Awake restarts the timer from here.
        TheGame.Instance.CurrentGameTimes = mTimes;
        DOTween.Clear();
        gameContinueDialog.SetActive(true);
        TheGame.Instance.ShowBannerAd(true);
    }

    private void ContinueGame()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        // Commits the in-memory save point before reloading. The new Awake spawns the hero there,
        // and later deaths compare against this stored value.
        GamePlayerPrefs.SetFloat(GameData.KeyLastSavePoint + sceneName, TheGame.Instance.CurrentSavePoint);
        Invoke("ReLoadThisScene", 0.05f);
    }

    // reload scene
    public void ReLoadThisScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void BackSceneSelectLayer()
    {
        SoundManager.Instance.PlayClickSound();
        TheGame.Instance.LoadSceneAsync(GameSceneName.GameLevelSelectScene);
        SoundManager.Instance.ChangeMusic(MusicType.MusicStart);
    }

    // pause game
    public void PauseGame()
    {
        SoundManager.Instance.PlayClickSound();
        // GamePause stops Update's timer and progress, and PauseAll freezes running tweens.
        TheGame.Instance.CurrentStatus = TheGame.GameStatus.GamePause;
        DOTween.PauseAll();
        gamePauseDialog.SetActive(true);
        
        TheGame.Instance.ShowBannerAd( true );

        // Pauses 1 to 4 raise the counter, and the fifth shows a screen ad and resets it to 0.
        int nextCount = GamePlayerPrefs.GetInt(GameData.KeyShowPauseScreenAd, 0);
        if (nextCount >= 4)
        {
            GamePlayerPrefs.SetInt(GameData.KeyShowPauseScreenAd, 0);
            TheGame.Instance.ShowScreenAd();
        }
        else
        {
            GamePlayerPrefs.SetInt(GameData.KeyShowPauseScreenAd, nextCount + 1);
        }
    }

    public void ResumeGame()
    {
        SoundManager.Instance.PlayClickSound();
        // After 0.05 s, InvokeResumeGame hides the dialog, resumes tweens and sets the status back
        // to GamePlaying.
        Invoke("InvokeResumeGame", 0.05f);
    }

    private void InvokeResumeGame()
    {
        gamePauseDialog.SetActive(false);
        DOTween.PlayAll();
        TheGame.Instance.CurrentStatus = TheGame.GameStatus.GamePlaying;
        TheGame.Instance.HideBannerAd();
    }

    // Continue game 
    public void ContinuePlayByCoin()
    {
        SoundManager.Instance.PlayClickSound();
        int gameCoins = GamePlayerPrefs.GetInt( "CoinCount", 0 );

        // With fewer than 50 coins under the "CoinCount" key, nothing changes beyond the click
        // sound.
        if (gameCoins >= 50)
        {
            GamePlayerPrefs.SetInt( "CoinCount", gameCoins - 50 );
            GamePlayerPrefs.SetInt( "KeyHasContinueGame", 1 );
            ContinueGame();
        }
    }

    public void ContinuePlayByVideo()
    {
        SoundManager.Instance.PlayClickSound();
        // Removing before adding keeps at most one subscription, even after repeated taps.
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(OnVideoWatched);
        CrossPlatform.Instance.ShowRewardAD();
    }

    private void OnVideoWatched()
    {
        // Unsubscribes itself, so one completed video grants one continue.
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
        GamePlayerPrefs.SetInt(GameData.KeyHasContinueGame, 1);
        ContinueGame();
    }

    public void Rate()
    {
        SoundManager.Instance.PlayClickSound();
        // Once this flag is set, showRateDialog keeps the rate dialog hidden.
        GamePlayerPrefs.SetInt(GameData.KeyHasRateApp, 1);
        CrossPlatform.Instance.RateGame("YOUR_APP_ID");
    }

    public void Share()
    {
        SoundManager.Instance.PlayClickSound();
        TheGame.Instance.ShareGameLevel();
    }

    public void Rank()
    {
        SoundManager.Instance.PlayClickSound();
        TheGame.Instance.LevelRank();
    }

    public void GetCoinByFree( GameObject target )
    {
        SoundManager.Instance.PlayClickSound();
        // The gift goes out only when the stored status equals GiftReady and the target is active.
        // The reward itself comes from the target's RestartCountDown receiver, and SendMessage
        // logs an error if there is none.
        if (GamePlayerPrefs.GetInt( GameData.KeyGetGiftStatus, 0 ) == GameData.GiftReady && target && target.activeSelf)
        {
            SoundManager.Instance.PlaySound( sound_coins );
            target.SendMessage( "RestartCountDown" );
        }        
    }

    public void GetCoinByVideo( GameObject target )
    {
        SoundManager.Instance.PlayClickSound();
        if (target && target.activeSelf)
        {
            // Only an active target gets the ClickWatchVideo message.
            target.SendMessage("ClickWatchVideo");
        }
    }

    private void showRateDialog()
    {
        // The dialog opens only while the app hasn't been rated; otherwise it is forced hidden.
        if (GamePlayerPrefs.GetInt(GameData.KeyHasRateApp, 0) == 0)
        {
            gameRateDialog.SetActive( true );
        }
        else
        {
            gameRateDialog.SetActive( false );
        }
    }

    public void CloseRateDialog()
    {
        SoundManager.Instance.PlayClickSound();
        gameRateDialog.SetActive( false );
    }

    public void ClickRateDialog()
    {
        SoundManager.Instance.PlayClickSound();
        Rate();
        CloseRateDialog();
    }
}

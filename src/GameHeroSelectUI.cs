/*
 * Drives the hero select screen. Heroes are found by scene path, each is shown as locked or
 * playable from a per-hero flag stored under "GameHeroData" plus its number, and the current hero
 * gets a border. A hero is unlocked by paying 100 coins or by a rewarded video; for the video, the
 * hero number waits in mWaitUnlockNum until the shared reward event calls OnVideoWatched. Choosing
 * a playable hero stores it as current and loads the level select scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameHeroSelectUI : MonoBehaviour
{
    public GameObject GameMainDialog;
    public GameObject CoinNoEnoughDialog;
    public GameObject ShopDialog;
    public GameObject buyButton;
    public TextMeshProUGUI CoinText;
    /// <summary>
    /// Only the last requested hero is kept, so requesting another hero before the video ends
    /// unlocks that one instead.
    /// </summary>
    private int mWaitUnlockNum = 0;
    private ScrollRect mScrollRect;
    /// <summary>
    /// Filled by UpdataHeros; a slot stays null when its path lookup finds nothing.
    /// </summary>
    private GameObject[] HeroItems = new GameObject[GameData.HeroCount];
    // Use this for initialization
    void Start()
    {
        UpdateCoinText();
        UpdataHeros();
    }

    private void UpdataHeros()
    {
        for (int i = 0; i < GameData.HeroCount; i++)
        {
            HeroItems[i] = GameObject.Find(string.Format("Canvas/HeroSelectDialog/ScrollView/Viewport/Content/Hero{0}Button", i));
            if (HeroItems[i])
            {
                // Hero 0 is skipped, so its lock and play buttons keep their scene state; borders
                // are still updated for every hero that was found.
                if (i > 0)
                {
                    UpdateHero(i);
                }
                UpdateSelectedBorder(i);
            }
        }
    }

    private void ScrollHeroView()
    {
        int heroNum = GamePlayerPrefs.GetInt(GameData.KeyCurrentHeroNum, 0);
        mScrollRect = GameObject.Find("Canvas/HeroSelectDialog/ScrollView").transform.GetComponent<ScrollRect>();
        // Each hero gets an equal share of the content width.
        float width = mScrollRect.content.rect.width / GameData.HeroCount;
        //1080/2*2208/1080
        float widthPosition = 1104.0f - (width / 2 + heroNum * width);
        
        //百分比位置
        float ratio =Screen.width*1.0f/2208;
        // Centres the current hero: with slots 400 wide and hero 2, widthPosition = 1104 - (200 +
        // 800) = 104, then it is scaled by Screen.width/2208, e.g. 104 * 0.5 = 52 on a 1104-wide
        // screen.
        mScrollRect.content.position = new Vector3(widthPosition* ratio, mScrollRect.content.position.y, 0);
    }

    public void OnBack()
    {
        SoundManager.Instance.PlayClickSound();
        GameMainDialog.SetActive(true);
        gameObject.SetActive(false);
    }

    public void GetHeroByVideo(int heroNumber)
    {
        SoundManager.Instance.PlayClickSound();
        if (CrossPlatform.Instance.HasRewardAD())
        {
            // Remembered so the completion callback knows which hero to unlock.
            mWaitUnlockNum = heroNumber;
            CrossPlatform.Instance.ShowRewardAD();
        }
        else
        {
            TheGame.Instance.ShowAlertDialog(GameLocalName.LocalNoVideo, GameLocalName.LocalOK);
        }
    }

    private void OnVideoWatched()
    {
        UnLockHero(mWaitUnlockNum);
    }

    private void OnEnable()
    {
        ScrollHeroView();
        // Paired with the removal in OnDisable, so only a video finished while this screen is
        // active unlocks a hero.
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(OnVideoWatched);
    }

    private void OnDisable()
    {
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
    }

    public void GetHeroByCoin(int heroNumber)
    {
        SoundManager.Instance.PlayClickSound();
        // The check and the deduction each read the stored count, and the unlock comes first; e.g.
        // 130 coins unlocks and leaves 30, while 99 opens the not-enough dialog and hides
        // buyButton.
        if (GamePlayerPrefs.GetInt("CoinCount", 0) >= 100)
        {
            UnLockHero(heroNumber);
            UpdateCoinCount();
        }
        else
        {
            CoinNoEnoughDialog.SetActive(true);
            buyButton.SetActive(false);
        }
    }

    private void UpdateCoinCount()
    {
        int coins = GamePlayerPrefs.GetInt("CoinCount", 0) - 100;
        GamePlayerPrefs.SetInt("CoinCount", coins);
        UpdateCoinText();
    }

    private void UpdateCoinText()
    {
        if (CoinText)
        {
            CoinText.text = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0).ToString();
        }
    }

    private void UnLockHero(int heroNumber)
    {
        // A flag of 1 means unlocked; UpdateHero reads the same key.
        string heroStatusKey = "GameHeroData" + heroNumber;
        GamePlayerPrefs.SetInt(heroStatusKey, 1);
        UpdateHero(heroNumber);
    }

    private void UpdateHero(int heroNumber)
    {
        string heroStatusKey = "GameHeroData" + heroNumber;
        int heroStatus = GamePlayerPrefs.GetInt(heroStatusKey, 0);
        // Expects HeroItems[heroNumber] to have been filled by UpdataHeros.
        Transform playBtn = HeroItems[heroNumber].transform.Find("PlayButton");
        Transform lockBtn = HeroItems[heroNumber].transform.Find("LockButton");
        if (playBtn && lockBtn)
        {
            if (heroStatus == 1)
            {
                Image image = HeroItems[heroNumber].GetComponent<Image>();
                image.color = new Color(1, 1, 1, 1);
                playBtn.gameObject.SetActive(true);
                // The lock button is destroyed rather than hidden, so once a hero shows as
                // unlocked, later calls find no lock button and skip the whole update.
                Destroy(lockBtn.gameObject);
            }
            else
            {
                playBtn.gameObject.SetActive(false);
                lockBtn.gameObject.SetActive(true);
            }
        }
    }

    private void UpdateSelectedBorder(int heroNumber)
    {
        Transform selectedBorder = HeroItems[heroNumber].transform.Find("SelectedBorder");
        if (selectedBorder)
        {
            if (GamePlayerPrefs.GetInt(GameData.KeyCurrentHeroNum, 0) == heroNumber)
            {
                selectedBorder.gameObject.SetActive(true);
            }
            else
            {
                selectedBorder.gameObject.SetActive(false);
            }
        }
    }

    public void OnSelectHeroToPlay(int heroNumber)
    {
        SoundManager.Instance.PlayClickSound();
        GamePlayerPrefs.SetInt(GameData.KeyCurrentHeroNum, heroNumber);
        // The choice is stored before the scene load starts.
        TheGame.Instance.LoadSceneAsync(GameSceneName.GameLevelSelectScene);
    }

    public void OnBuyCoin()
    {
        SoundManager.Instance.PlayClickSound();
        ShopDialog.SetActive(true);
        // Switches to the shop and closes both this screen and the not-enough dialog.
        gameObject.SetActive(false);
        CoinNoEnoughDialog.SetActive(false);
    }

    public void OnClose()
    {
        SoundManager.Instance.PlayClickSound();
        CoinNoEnoughDialog.SetActive(false);
    }
}

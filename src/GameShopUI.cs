/*
 * Runs the coin shop. Start shows the saved coin balance and, when online, either requests store
 * prices for four product ids or reuses the list already cached on TheGame, writing prices into
 * the labels. Price lists, purchase results, restores and reward-video completions all arrive as
 * platform events subscribed in OnEnable and removed in OnDisable. Purchase results are parsed
 * from text and grant coins or the double-coin and remove-ads flags, announcing coin rewards
 * through a localized alert. Without a network connection only an alert is shown and no prices are
 * requested.
 */
using Lean;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameShopUI : MonoBehaviour
{
    public GameObject GameMainDialog;

    public Text Price200Coin;
    public Text Price500Coin;
    public Text Price1100Coin;
    public Text PriceDoubleCoin;
    public TextMeshProUGUI CoinText;
    public AudioClip sound_coins;

    void Start()
    {
        UpdateCoinText();
        // Prices are requested only while the shared PurchaseItems list is empty; otherwise the
        // cached list fills the labels at once.
        if (CrossPlatform.Instance.IsNetworkAvailable())
        {
            if (TheGame.Instance.PurchaseItems.Count == 0)
            {
                // Product ids are sent as one comma-separated string; the results come back later
                // through OnPurchaseItemsLoaded.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("com.example.game.doublecoin");
                sb.Append(",");
                sb.Append("com.example.game.coinpack1");
                sb.Append(",");
                sb.Append("com.example.game.coinpack2");
                sb.Append(",");
                sb.Append("com.example.game.coinpack4");
                CrossPlatform.Instance.GetAllPurchasableItems(sb.ToString());
            }
            else
            {
                UpdatePrice();
            }
        } else
        {
            TheGame.Instance.ShowAlertDialog(GameLocalName.LocalNoNetwork, GameLocalName.LocalOK);
        }
    }

    public void OnBack()
    {
        SoundManager.Instance.PlayClickSound();
        // Returns to the main dialog by swapping active objects; deactivating this one triggers
        // OnDisable and drops the store listeners.
        GameMainDialog.SetActive(true);
        gameObject.SetActive(false);
    }

    public void GetCoinByVideo()
    {
        SoundManager.Instance.PlayClickSound();
        if (CrossPlatform.Instance.HasRewardAD())
        {
            // Coins are granted later, in OnVideoWatched, when the platform reports the video
            // finished.
            CrossPlatform.Instance.ShowRewardAD();
        } else
        {
            TheGame.Instance.ShowAlertDialog(GameLocalName.LocalNoVideo, GameLocalName.LocalOK);
        }
    }

    public void RestoreIap()
    {
        SoundManager.Instance.PlayClickSound();
        // Restore results arrive through OnRestoreIAP.
        CrossPlatform.Instance.RestoreItems();
    }

    public void BuyCoinByProductIdentifiers(string productIdentifiers)
    {
        SoundManager.Instance.PlayClickSound();
        CrossPlatform.Instance.BuyItem(productIdentifiers);
    }
    #region event

    void OnEnable()
    {
        CrossPlatform.Instance.OnGetAllPurchasableItemsFinishedEvent.AddListener(OnPurchaseItemsLoaded);
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(OnVideoWatched);
        CrossPlatform.Instance.OnBuyItemFinishedEvent.AddListener(OnBuyItemFinished);
        CrossPlatform.Instance.OnIAPRestoreFinishedEvent.AddListener(OnRestoreIAP);
    }

    void OnDisable()
    {
        CrossPlatform.Instance.OnGetAllPurchasableItemsFinishedEvent.RemoveListener(OnPurchaseItemsLoaded);
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
        CrossPlatform.Instance.OnBuyItemFinishedEvent.RemoveListener(OnBuyItemFinished);
        CrossPlatform.Instance.OnIAPRestoreFinishedEvent.RemoveListener(OnRestoreIAP);
    }

    /// <summary>
    /// Expects "productId:status", e.g. "com.example.game.coinpack1:1", where status "1" means
    /// success. An empty message is ignored; any other status or a message without a colon shows
    /// the failure alert.
    /// </summary>
    public void OnBuyItemFinished(string msg)
    {
        if (msg.Length > 0)
        {
            string[] content = msg.Split(':');
            // A successful result for an id not listed below grants nothing.
            if (content.Length>=2 && "1".Equals(content[1]))
            {
                // The double-coin product also sets the remove-ads flag and hides the banner right
                // away.
                if ("com.example.game.doublecoin".Equals(content[0]))
                {
                    GamePlayerPrefs.SetInt("HasBuyRemoveAds", 1);
                    GamePlayerPrefs.SetInt("HasBuyDoubleCoins", 1);
                    TheGame.Instance.HideBannerAd();
                    TheGame.Instance.ShowAlertDialog("LocalBuyOk", "OK");
                }
                else if ("com.example.game.coinpack1".Equals(content[0]))
                {
                    // The first purchase of each pack adds a bonus: 350 instead of 200 here. The
                    // flag is written after it is read, so the second purchase of this pack yields
                    // 200.
                    int coins = 200;
                    if (GamePlayerPrefs.GetInt("KeyFirstBuy200Coins", 0) == 0)
                    {
                        coins = 350;
                    }
                    GamePlayerPrefs.SetInt("KeyFirstBuy200Coins", 1);
                    AddCoins(coins);
                }
                else if ("com.example.game.coinpack2".Equals(content[0]))
                {
                    // First purchase gives 800, later ones 500.
                    int coins = 500;
                    if (GamePlayerPrefs.GetInt("KeyFirstBuy500Coins", 0) == 0)
                    {
                        coins = 800;
                    }
                    GamePlayerPrefs.SetInt("KeyFirstBuy500Coins", 1);
                    AddCoins(coins);
                }
                else if ("com.example.game.coinpack4".Equals(content[0]))
                {
                    // First purchase gives 1700, later ones 1100.
                    int coins = 1100;
                    if (GamePlayerPrefs.GetInt("KeyFirstBuy1100Coins", 0) == 0)
                    {
                        coins = 1700;
                    }
                    GamePlayerPrefs.SetInt("KeyFirstBuy1100Coins", 1);
                    AddCoins(coins);
                }
            }
            else
            {
                TheGame.Instance.ShowAlertDialog("BuyFail", "OK");
            }
        }
    }

    public void OnRestoreIAP(string msg)
    {
        // Only the double-coin product is handled on restore; other restored ids have no effect.
        if ("com.example.game.doublecoin".Equals(msg))
        {
            GamePlayerPrefs.SetInt("HasBuyRemoveAds", 1);
            GamePlayerPrefs.SetInt("HasBuyDoubleCoins", 1);
            TheGame.Instance.ShowAlertDialog("LocalBuyOk", "OK");
            TheGame.Instance.HideBannerAd();
        }
    }

    /// <summary>
    /// Parses items separated by '^', each needing exactly four '&amp;'-separated fields: id,
    /// title, description, price, e.g. "id&amp;Title&amp;Desc&amp;0.99". Items with any other field
    /// count are skipped.
    /// </summary>
    private void OnPurchaseItemsLoaded(string msg)
    {
        if (msg.Length > 0)
        {
            string[] item = msg.Split('^');
            if (item.Length > 0)
            {
                // The cache is cleared before refilling, so a repeated load replaces the list
                // rather than appending to it.
                TheGame.Instance.PurchaseItems.Clear();
                for (int i = 0; i < item.Length; i++)
                {
                    string[] values = item[i].Split('&');
                    if(values.Length == 4)
                    {
                        PurchasItem purchasItem = new PurchasItem();
                        purchasItem.Identifer = values[0];
                        purchasItem.Title = values[1];
                        purchasItem.Description = values[2];
                        purchasItem.Price = values[3];
                        TheGame.Instance.PurchaseItems.Add(purchasItem);
                    }
                }

                UpdatePrice();
            }
        }
    }

    private void OnVideoWatched()
    {
        AddCoins(GameData.VideoGetCoins);
    }
    #endregion

    /// <summary>
    /// Plays the sound, saves the new total and shows a localized tip formatted with the amount as
    /// its first argument, e.g. 350 after a first pack purchase.
    /// </summary>
    private void AddCoins(int addCounts)
    {
        SoundManager.Instance.PlaySound(sound_coins);
        int coins = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0) + addCounts;
        GamePlayerPrefs.SetInt(GameData.KeyCoinCount, coins);
        string msg = LeanLocalization.GetTranslation(GameLocalName.LocalGetCoinTip).Text;
        string ok = LeanLocalization.GetTranslation(GameLocalName.LocalOK).Text;
        CrossPlatform.Instance.ShowAlertDialog(string.Format(msg,addCounts), ok);
        UpdateCoinText();
    }

    /// <summary>
    /// Matches each cached item to its label by product id; labels with no matching item keep their
    /// current text.
    /// </summary>
    private void UpdatePrice()
    {
        foreach (PurchasItem item in TheGame.Instance.PurchaseItems)
        {
            if ("com.example.game.doublecoin".Equals(item.Identifer))
            {
                PriceDoubleCoin.text = item.Price;
            }else if ("com.example.game.coinpack1".Equals(item.Identifer))
            {
                Price200Coin.text = item.Price;
            }
            else if ("com.example.game.coinpack2".Equals(item.Identifer))
            {
                Price500Coin.text = item.Price;
            }
            else if ("com.example.game.coinpack4".Equals(item.Identifer))
            {
                Price1100Coin.text = item.Price;
            }
        }
    }

    private void UpdateCoinText()
    {
        if (CoinText)
        {
            CoinText.text = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0).ToString();
        }
    }
}

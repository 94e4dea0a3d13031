// Stand-in for the platform bridge to the phone's ads, store, sharing, rating and leaderboards.
// Those services are not rebuilt: each call prints what the phone would show. The store answers
// unpaid; videos and the store need the network setting on.
using UnityEngine;
using UnityEngine.Events;

public class CrossPlatform : MonoBehaviour
{
    public static CrossPlatform Instance;

    public bool networkAvailable = true;

    public UnityEvent OnRewardVideoCompleteEvent = new UnityEvent();
    public UnityEvent OnShareGameFinishedEvent = new UnityEvent();
    public UnityEvent<string> OnGetAllPurchasableItemsFinishedEvent = new UnityEvent<string>();
    public UnityEvent<string> OnBuyItemFinishedEvent = new UnityEvent<string>();
    public UnityEvent<string> OnIAPRestoreFinishedEvent = new UnityEvent<string>();

    private void Awake()
    {
        Instance = this;
    }

    public bool IsNetworkAvailable() { return networkAvailable; }

    public bool HasRewardAD() { return networkAvailable; }

    public void ShowRewardAD()
    {
        Debug.Log(networkAvailable ? "[phone] video ad watched" : "[phone] no video ad");
        if (networkAvailable)
        {
            OnRewardVideoCompleteEvent.Invoke();
        }
    }

    public void ShowBannerAd(bool isBottom) { Debug.Log("[phone] banner ad shown"); }

    public void HideBannerAd() { Debug.Log("[phone] banner ad hidden"); }

    public void ShowInterstitialAd() { Debug.Log("[phone] interstitial ad shown"); }

    public void GetAllPurchasableItems(string identifiers)
    {
        Debug.Log("[phone] store asked for " + identifiers);
        if (networkAvailable)
        {
            string[] ids = identifiers.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = ids[i] + "&" + ids[i].Substring(ids[i].LastIndexOf('.') + 1) + "&&$0.99";
            }
            OnGetAllPurchasableItemsFinishedEvent.Invoke(string.Join("^", ids));
        }
    }

    public void BuyItem(string identifier)
    {
        Debug.Log("[phone] store: " + identifier + " not paid");
        OnBuyItemFinishedEvent.Invoke(identifier + ":0");
    }

    public void RestoreItems() { Debug.Log("[phone] store: nothing to restore"); }

    public void RateGame(string appId) { Debug.Log("[phone] store page of " + appId); }

    public void ShowAlertDialog(string message, string ok) { Debug.Log("[phone] alert: " + message + " [" + ok + "]"); }

    public void ShareGame(string message)
    {
        Debug.Log("[phone] shared: " + message);
        OnShareGameFinishedEvent.Invoke();
    }

    public void ShowLeaderboard(string leaderboardId) { Debug.Log("[phone] leaderboard " + leaderboardId); }

    public void PostScore(string leaderboardId, int score) { Debug.Log("[phone] score " + score + " posted to " + leaderboardId); }
}

/// <summary>
/// Holds the keys used to look up localized text: prompts and praise shown during play, share
/// messages, a missing-video notice, an OK label, a coin tip, and network and purchase results.
/// Each value is the lookup key itself, so changing a value breaks the matching text entry.
/// </summary>
public static class GameLocalName
{
    //MyGame.cs 

    //Local key
    public const string LocalTouchMove = "TouchMove";
    public const string LocalReleaseStop = "ReleaseStop";
    public const string LocalTouchThroughSpiked = "TouchThroughSpiked";
    public const string LocalDoneWell = "DoneWell";
    public const string LocalTouchThroughBall = "TouchThroughBall";
    public const string LocalVeryGood = "VeryGood";
    public const string LocalLetsGo = "LetsGo";
    public const string LocalShareMsg = "ShareMsg";
    public const string LocalShareLevelMsg = "ShareLevelMsg";
    public const string LocalNoVideo = "NoVideo";
    public const string LocalOK = "OK";

    public const string LocalGetCoinTip = "GetCoinTip";

    //IapManager.cs

    public const string LocalNoNetwork = "NoNetworkConnection";
    public const string LocalBuyFail = "BuyFail";
    /// <summary>
    /// This value keeps the Local prefix, unlike the others, so the text entry must use exactly
    /// "LocalBuyOk".
    /// </summary>
    public const string LocalBuyOk = "LocalBuyOk";

}

/// <summary>
/// Collects string identifiers for sharing, leaderboards, in-app products, a share thumbnail and
/// web pages, so every service ID lives in one place.
/// </summary>
public static class PlatformConstants
{
    // 微信AppId
    public const string weixin_appid = "WEIXIN_APP_ID";

    // 腾讯 App Id
    public const string app_id = "TENCENT_APP_ID";

    // 排行榜ID
    public const string leaderboard_id_Garden = "LEADERBOARD_ID_GARDEN";                       // 花园
    /// <summary>
    /// Each leaderboard ID pairs with a level name in GameSceneName, eight in all, so adding a
    /// level also needs an ID here.
    /// </summary>
    public const string leaderboard_id_Street = "LEADERBOARD_ID_STREET";                       // 街道
    public const string leaderboard_id_Park = "LEADERBOARD_ID_PARK";                           // 公园
    public const string leaderboard_id_Land = "LEADERBOARD_ID_LAND";                           // 陆地
    public const string leaderboard_id_Bushes = "LEADERBOARD_ID_BUSHES";                       // 丛林
    public const string leaderboard_id_Arboreal = "LEADERBOARD_ID_ARBOREAL";                   // 树林
    public const string leaderboard_id_Canyon = "LEADERBOARD_ID_CANYON";                       // 悬崖
    public const string leaderboard_id_Grassland = "LEADERBOARD_ID_GRASSLAND";                 // 草地

    /////////////////内购产品数据/////////////////
    #region 内购产品数据
    public const string item_id_doubelcoin = "com.example.games.unity.gogogo.doublecoin";
    /// <summary>
    /// The two one-off purchases here match GameData's HasBuyDoubleCoins and HasBuyRemoveAds flags.
    /// </summary>
    public const string item_id_remove_ad = "com.example.games.unity.gogogo.removead";
    /// <summary>
    /// The coin packs pair by amount with GameData's KeyFirstBuy200Coins, KeyFirstBuy500Coins and
    /// KeyFirstBuy1100Coins; the ID endings (one, two, four) don't encode the coin count, so the
    /// amount can't be read from the ID.
    /// </summary>
    public const string item_id_coin200 = "com.example.games.unity.gogogo.one";
    public const string item_id_coin500 = "com.example.games.unity.gogogo.two";
    public const string item_id_coin1100 = "com.example.games.unity.gogogo.four";
    #endregion

    // 分享图片
    public const string share_thumbimg = "share_thumbimg.jpg";

    // 应用内主页的的跳转网址
    public const string share_url = "http://syvatra.com/letsgo";

    // 网页地址
    public const string my_web_view_url = "http://wwww.baidu.com";
}

// 游戏全局配制
public static class GameData
{
    // 存储数据常量定义

    /// <summary>
    /// 玩家最好的成绩Key定义
    /// </summary>
    public const string KeyBestProgress = "GameBestProgress";

    /// <summary>
    /// 玩家关卡通关最短时间
    /// </summary>
    public const string KeyBestCompleteTime = "GameBestCompleteTime";

    /// <summary>
    /// 玩家当前游戏时间
    /// </summary>
    public const string KeyCurrentGameTime = "CurrentGameTime";

    /// <summary>
    /// 金币总数Key定义
    /// </summary>
    public const string KeyCoinCount = "CoinCount";

    /// <summary>
    /// 玩游戏次数
    /// </summary>
    public const string KeyPlayCount = "GamePlayCount";

    /// <summary>
    /// 存档点数据
    /// </summary>
    public const string KeyLastSavePoint = "LastSavePoint";

    /// <summary>
    /// 英雄数据
    /// </summary>
    public const string KeyHeroData = "GameHeroData";

    /// <summary>
    /// 当前英雄的解锁情况
    /// </summary>
    public const string KeyCurrentHeroNum = "GameCurrentHeroNum";

    /// <summary>
    /// 解锁关卡数据
    /// </summary>
    public const string KeyCurrentLevelNum = "GameCurrentLevelNum";

    /// <summary>
    /// 领取礼物状态
    /// </summary>
    public const string KeyGetGiftStatus = "KeyGetGiftStatus";

    /// <summary>
    /// 领取礼物时间
    /// </summary>
    public const string KeyGetGiftTime = "KeyGetGiftTime";

    /// <summary>
    /// 新手引导
    /// </summary>
    public const string KeyGameGuide = "KeyGameGuide";

    // 存储购买显示广告
    public const string HasBuyRemoveAds = "HasBuyRemoveAds";
    /// <summary>
    /// The HasBuy keys hold purchase flags that must persist, so renaming any of these strings
    /// loses that flag for existing players.
    /// </summary>
    public const string HasBuyDoubleCoins = "HasBuyDoubleCoins";
    /// <summary>
    /// The first-purchase keys are per coin pack, one each for 200, 500 and 1100, matching the
    /// three coin product ids.
    /// </summary>
    public const string KeyFirstBuy200Coins = "KeyFirstBuy200Coins";
    public const string KeyFirstBuy500Coins = "KeyFirstBuy500Coins";
    public const string KeyFirstBuy1100Coins = "KeyFirstBuy1100Coins";

   


    //游戏结束播放广告key
    public const string KeyShowOverScreenAd = "KeyShowOverScreenAd";

    //游戏暂停播放广告key
    public const string KeyShowPauseScreenAd = "KeyShowPauseScreenAd";

    //游戏返回主界面播放广告key
    public const string KeyShowMainScreenAd = "KeyShowMainScreenAd";

    //跳转游戏前播放广告key
    public const string KeyCrossScreenAd = "KeyCrossScreenAd";

    //Rate app key 
    public const string KeyHasRateApp = "KeyHasRateApp";


    //跳转loading界面下一个界面名字
    public const string KeyLoadingSceneName = "KeyLoadingSceneName";

    //判断是否是第一次进入游戏或者已经进入退出游戏标志符
    public const string KeyHasContinueGame = "KeyHasContinueGame";
    // 静态数据定义
    // 关卡解锁情况
    /// <summary>
    /// 关卡被锁
    /// </summary>
    public const int GameLevelLock = 0;

    /// <summary>
    /// 关卡已解锁
    /// </summary>
    public const int GameLevelUnLock = 1;

    // 英雄解锁情况
    /// <summary>
    /// 英雄被锁
    /// </summary>
    public const int GameHeroLock = 0;

    /// <summary>
    /// 英雄被解锁
    /// </summary>
    public const int GameHeroUnLock = 1;

    // 转动礼物的状态
    public const int GiftNoReady = 0;
    /// <summary>
    /// GiftNoReady and GiftReady are the two values stored under KeyGetGiftStatus.
    /// </summary>
    public const int GiftReady = 1;
    /// <summary>
    /// Measured in seconds: 30 * 60 = 1800, i.e. thirty minutes between gifts.
    /// </summary>
    public const int GiftReadyTime = 30 * 60;   // 30分钟恢复时间

    // 新手引导的状态
    public const int GuideNoComplete = 0;
    /// <summary>
    /// GuideNoComplete and GuideComplete are the two values stored under KeyGameGuide.
    /// </summary>
    public const int GuideComplete = 1;

    // 关卡花费
    public const int UnLockLevelCoins = 100;
    /// <summary>
    /// Level and hero unlocks cost the same amount; changing one does not change the other.
    /// </summary>
    public const int UnLockHeroCoins = 100;
    /// <summary>
    /// Charged each time the player continues after failing.
    /// </summary>
    public const int ContinuePlayCoins = 50;   // 继续游戏

    // 观看视频奖励
    public const int VideoGetCoins = 30;

    // 转动幸运轮奖励
    public const int GiftGetCoins = 30;


    // 英雄数量
    public const int HeroCount = 6;

    // 两个关卡
    public const int ChapterCount = 2;

    // 每关几个
    public const int ChapterPerLevelCount = 4;


}

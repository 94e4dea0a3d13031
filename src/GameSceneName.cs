/// <summary>
/// Scene-name strings: three screen scenes and eight level scenes. The eight levels equal
/// GameData's ChapterCount times ChapterPerLevelCount (2 × 4) and match PlatformConstants'
/// leaderboard IDs one to one.
/// </summary>
public static class GameSceneName
{
    /// <summary>
    /// 游戏场景名称
    /// </summary>
    public const string GameMainScene = "GameMainScene";
    public const string GameLevelSelectScene = "GameLevelSelectScene";
    public const string GameLoadingScene = "GameLoadingScene";

    // 关卡名称
    public const string Garden = "Garden";
    public const string Street = "Street";
    public const string Park = "Park";
    public const string Land = "Land";
    public const string Bushes = "Bushes";
    public const string Arboreal = "Arboreal";
    public const string Canyon = "Canyon";
    public const string Grassland = "Grassland";
}

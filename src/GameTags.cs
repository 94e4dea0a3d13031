/// <summary>
/// Tag strings for game objects; each must match a defined tag exactly, case included, and Untagged
/// is the built-in default.
/// </summary>
public static class GameTags
{
    // 道具
    public const string Stuff = "Stuff";
    
    // 人物
    public const string Player = "Player";

    // 玩家边缘
    public const string PlayerCollider = "PlayerCollider";

    // 金币
    public const string Coin = "Coin";

    // 存盘点
    public const string SavePoint = "SavePoint";

    // 终点
    public const string EndPoint = "EndPoint";

    // 系统自带
    public const string Untagged = "Untagged";
}

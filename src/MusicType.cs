/// <summary>
/// The order decides each member's underlying value, so add new types at the end.
/// </summary>
public enum MusicType { 
    MusicStart,             // 开始背景音乐
    MusicGame               // 游戏关卡音乐
}

/// <summary>
/// 游戏模式：千人（普通）/无尽
/// </summary>
public enum GameType
{
    Kilotn = 0,
    Nor = Kilotn,
    Endless = 1,
}

/// <summary>
/// 排行榜中一名玩家的信息
/// </summary>
public class ScoreInfo
{
    public long UID;
    public string Name;
    public long Score;
    /// <summary>
    /// 排名，从1开始，0为未上榜
    /// </summary>
    public int Rank;
}

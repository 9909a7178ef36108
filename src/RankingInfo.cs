using System.Collections.Generic;

/// <summary>
/// 排行榜信息
/// </summary>
public class RankingInfo
{
    /// <summary>
    /// 榜上的玩家
    /// </summary>
    public List<ScoreInfo> Info;
    /// <summary>
    /// 自己的排名，未上传时为null
    /// </summary>
    public ScoreInfo MyInfo;
    /// <summary>
    /// 超过的玩家百分比
    /// </summary>
    public int WinRate;
}

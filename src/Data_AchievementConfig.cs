public class Data_AchievementConfig
{
    /// <summary>
    /// 成就ID（类型*1000+等级）
    /// </summary>
    public int ID;

    /// <summary>
    /// 名字
    /// </summary>
    public string Name;

    /// <summary>
    /// 描述（目标值插在|处）
    /// </summary>
    public string Des1;

    /// <summary>
    /// 语录
    /// </summary>
    public string Des2;

    /// <summary>
    /// 目标值
    /// </summary>
    public int Target;

    /// <summary>
    /// 0累计 1最高
    /// </summary>
    public int Type;

    /// <summary>
    /// 目标类型
    /// </summary>
    public int TargetType;

    /// <summary>
    /// 奖励类型 0金币 1皮肤 2技能
    /// </summary>
    public int RewardType;

    /// <summary>
    /// 奖励（金币数/皮肤英文名/技能ID）
    /// </summary>
    public string RewardID;
}

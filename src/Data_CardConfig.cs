public class Data_CardConfig
{
    /// <summary>
    /// 技能ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 每次重复选择增加的数值
    /// </summary>
    public float AddValue;

    /// <summary>
    /// 每局最多选择次数
    /// </summary>
    public int MaxLevel;

    /// <summary>
    /// 卡牌描述（数值插在|处）
    /// </summary>
    public string GameShow;
}

public class Data_DartConfig
{
    /// <summary>
    /// ID
    /// </summary>
    public int LevelID;

    /// <summary>
    /// 分数区间 最低-最高
    /// </summary>
    public string Score;

    /// <summary>
    /// 生成概率（0-100）
    /// </summary>
    public float CreatProbability;
}

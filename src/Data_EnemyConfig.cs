public class Data_EnemyConfig
{
    /// <summary>
    /// 阶段ID（对应GameConfig）
    /// </summary>
    public int LevelID;

    /// <summary>
    /// 敌人ID（预制体Enemy+ID）
    /// </summary>
    public int ID;

    /// <summary>
    /// 生成间隔 最小|最大
    /// </summary>
    public float[] CreatTimer;

    /// <summary>
    /// 同时存在的最大数量
    /// </summary>
    public int MaxCreatCount;

    /// <summary>
    /// 生成概率（0-100）
    /// </summary>
    public float CreatProbability;

    /// <summary>
    /// 生成顺序
    /// </summary>
    public int Generation;
}

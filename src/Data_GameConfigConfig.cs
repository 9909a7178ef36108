public class Data_GameConfigConfig
{
    /// <summary>
    /// 阶段ID（从0开始）
    /// </summary>
    public int ID;

    /// <summary>
    /// 进入该阶段的分数
    /// </summary>
    public int ProgressScore;

    /// <summary>
    /// 敌人少于MinCreat时的最大生成间隔
    /// </summary>
    public float MinCreatTimer;

    /// <summary>
    /// 最少敌人数
    /// </summary>
    public int MinCreat;
}

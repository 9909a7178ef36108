public class Data_SkinConfig
{
    /// <summary>
    /// 英文名
    /// </summary>
    public string NameEN;

    /// <summary>
    /// 中文名
    /// </summary>
    public string NameCN;

    /// <summary>
    /// 能力描述
    /// </summary>
    public string AbilityDes;

    /// <summary>
    /// 背景描述
    /// </summary>
    public string BGDes;

    /// <summary>
    /// 帽子贴图（空则无）
    /// </summary>
    public string Other;

    /// <summary>
    /// 解锁方式 0默认 1成就解锁 2金币解锁
    /// </summary>
    public int UnLockType;

    /// <summary>
    /// 解锁消耗金币
    /// </summary>
    public int Soul;

    /// <summary>
    /// 皮肤技能ID（-1无）
    /// </summary>
    public int BuffID;
}

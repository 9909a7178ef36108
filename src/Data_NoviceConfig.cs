public class Data_NoviceConfig
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 是否默认解锁
    /// </summary>
    public bool Unlcok;

    /// <summary>
    /// 名字
    /// </summary>
    public string NameCN;

    /// <summary>
    /// 提示文字
    /// </summary>
    public string Tip;

    /// <summary>
    /// 图片名
    /// </summary>
    public string ImgName;

    /// <summary>
    /// 0大图 1小图
    /// </summary>
    public int Size;

    /// <summary>
    /// 文字布局 0、1、2
    /// </summary>
    public int Type;
}

/// <summary>
/// 网络请求类型
/// </summary>
public enum HttpRequestCode
{
    GetUUID,
    GetRank,
    UpLoadData,
}

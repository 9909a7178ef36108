/// <summary>
/// 按钮基础接口
/// </summary>
public interface IButtonBasics
{
}

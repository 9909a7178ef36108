using UnityEngine;

/// <summary>
/// 游戏设置(Resources/GameSettingConfig)
/// </summary>
public class GameConfigSetting : ScriptableObject
{
    /// <summary>
    /// 是否输出日志
    /// </summary>
    public bool Log;
}

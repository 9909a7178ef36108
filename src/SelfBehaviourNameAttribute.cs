/*
 * Class attribute that stores a display name for a state script in name.
 */
using System;

/// <summary>
/// 状态脚本的中文名
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SelfBehaviourNameAttribute : Attribute
{
    public string name;

    public SelfBehaviourNameAttribute(string name)
    {
        this.name = name;
    }
}

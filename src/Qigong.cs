using UnityEngine;

/// <summary>
/// AI 气功角色
/// </summary>
public class Qigong : Role
{

}

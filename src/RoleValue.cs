/*
 * Holds a role's hit points and attack value, set in the inspector; Role.BloodLoss lowers Hp by
 * one per hit.
 */
using UnityEngine;

/// <summary>
/// 决定角色攻防的数值
/// </summary>
public class RoleValue : MonoBehaviour
{
    [InspectorShow("血量")]
    public int Hp;
    [InspectorShow("攻击力")]
    public int Atk;
}

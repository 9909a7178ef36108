/*
 * Fast attack state entered from a successful parry: entry starts a move of AtkDis along the
 * facing at AtkSpeed and plays its sound; each frame advances the move and the animation, and when
 * the animation ends the role turns around and returns to Idle.
 */
using UnityEngine;

/// <summary>
/// 玩家快速攻击状态 架招成功时按反方向 穿过敌人后转身
/// </summary>
public class PlayerAtkFast : RoleState
{
    [InspectorShow("攻击位移距离")]
    public float AtkDis;
    [InspectorShow("攻击距离目标多少停止")]
    public float AtkAsTarget = 0.01f;
    [InspectorShow("攻击位移速度")]
    public float AtkSpeed;

    private MoveModel m_Move;

    public override void OnEnter()
    {
        m_Move = new MoveModel(transform, AtkDis, Role.GetDirV3(), AtkSpeed, AtkAsTarget);
        m_Move.Start();
        Role.PlaySound(E_AniState.AtkFast);
    }

    public override void OnExit()
    {
        m_Move.Stop();
    }

    public override void OnUpdate()
    {
        m_Move.Update();
        PlayAni(E_AniState.AtkFast);
        if (IsPlayAniToComplete(E_AniState.AtkFast))
        {
            // Negating the facing (1 or -1) turns the role around after it has passed through the
            // enemy.
            Role.SetRoleDir(-(int)Role.GetDir());
            Role.ChangeState(E_AniState.Idle);
        }
    }
}

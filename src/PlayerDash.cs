/*
 * Dash state: entry builds a move of DashDis along the facing at DashSpeed whose completion
 * returns the role to Idle; each frame plays the dash animation and advances the move.
 */
using UnityEngine;

/// <summary>
/// 玩家冲刺状态 朝面向冲出一段距离后回到待机
/// </summary>
public class PlayerDash : RoleState
{
    [InspectorShow("冲刺距离")]
    public float DashDis;
    [InspectorShow("冲刺速度")]
    public float DashSpeed;
    [InspectorShow("冲刺距离目标多少停止")]
    public float DashDisAsTarget = 0.01f;

    private float DashDisInit;
    private MoveModel m_Move;

    public override void OnEnter()
    {
        m_Move = new MoveModel(transform, DashDis, Role.GetDirV3(), DashSpeed, DashDisAsTarget);
        m_Move.OnComplete(() =>
        {
            Role.ChangeState(E_AniState.Idle);
        });
        m_Move.Start();
        Role.PlaySound(E_AniState.Dash);
    }

    public override void OnExit()
    {
        m_Move.Stop();
    }

    public override void OnUpdate()
    {
        PlayAni(E_AniState.Dash);
        m_Move.Update();
    }

    public override void RecordValue()
    {
        DashDisInit = DashDis;
    }

    public override void ResetRecordValue()
    {
        DashDis = DashDisInit;
    }

    /// <summary>
    /// Scales the distance by 1+value, so 0.2 turns 4 into 4.8, and a second call gives 5.76; it
    /// applies from the next OnEnter, and ResetRecordValue restores the distance saved by
    /// RecordValue.
    /// </summary>
    public void ModifyDashDis(float value)
    {
        DashDis *= (1 + value);
    }
}

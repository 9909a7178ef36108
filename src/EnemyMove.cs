/*
 * Chase step shared by walking and running enemies: subclasses supply only the move animation, and
 * each frame this state either hands control back to Idle or advances the enemy along
 * Role.GetDirV3().
 */
using UnityEngine;

/// <summary>
/// 敌人移向主角（走或跑） 到达攻击距离后回到待机
/// </summary>
public abstract class EnemyMove : RoleState
{
    [InspectorShow("移动速度")]
    public float m_MoveSpeed = 1;

    /// <summary>
    /// 移动时播放的动画
    /// </summary>
    protected abstract E_AniState MoveAni { get; }

    public override void OnEnter()
    {

    }

    public override void OnExit()
    {

    }

    public override void OnUpdate()
    {
        transform.localScale = new Vector3(1, 1, (Role as EnemyRoleN).IsTragetDir() ? -1 : 1);
        if (PlayerRole.Instance.IsDie()
            || Vector3.Distance(transform.position, PlayerRole.Instance.transform.position) <= (Role.GetRoleState(E_AniState.AtkHeavy) as EnemyHeavyAtk).m_AtkDis)
        {
            Role.ChangeState(E_AniState.Idle);
            return;
        }
        //前面有其他敌人 原地等待
        RaycastHit hit;
        // An Enemy-layer hit within 0.6 units ahead plays the Idle animation without changing
        // state, so the enemy moves on again once the way clears.
        if (Physics.Raycast(new Ray(transform.position, Role.GetDirV3()), out hit, 0.6f, LayerMask.GetMask("Enemy")))
        {
            PlayAni(E_AniState.Idle);
            return;
        }
        PlayAni(MoveAni);
        transform.Translate(Role.GetDirV3() * m_MoveSpeed * Time.deltaTime, Space.World);
    }
}

/*
 * Death state an enemy enters when a reflected dart reaches it. OnEnter spawns a soul, kills the
 * role, plays the death sound, awards score, block count and anger, and schedules DestroyEnemy
 * after a random delay. OnUpdate keeps the Die animation playing and advances that timer.
 */
using System;
using UnityEngine;

/// <summary>
/// 敌人基类下的敌人死亡状态 和基础死亡不同 用于接到飞镖后的死亡状态
/// </summary>
public class EnemyDartDie : RoleState
{
    private int m_AnimatoinID;
    private Timer m_DestroyTimer;

    public override void OnEnter()
    {
        (Role as EnemyRoleN).CreatSoul((Role as EnemyRoleN).EnemyID);
        (Role as EnemyRoleN).Die(E_AniState.Die);
        Role.PlaySound(E_AniState.Die);
        // Integer Random.Range gives 0 to 7, which is sent to the Animator's Die float.
        m_AnimatoinID = UnityEngine.Random.Range(0, 8);
        Role.GetAnimator().SetFloat("Die", m_AnimatoinID);
        m_DestroyTimer = new Timer(UnityEngine.Random.Range(1.5f,2.3f)).OnComplete(() =>
        {
            (Role as EnemyRoleN).DestroyEnemy();
        });
        m_DestroyTimer.Start();
        //通知分数管理器增加分数
        ScoreManager.Instance.AddScore(false);
        //通知分数管理器增加格挡反击计数
        ScoreManager.Instance.DefAddHit(E_AniState.EnemyDartsDie);
        UIManager.Instance.AddAngerKill();
        (Role as EnemyRoleN).CreatLostHpEff();
    }
    public override void OnExit()
    {
    }
    public override void OnUpdate()
    {
        PlayAni(E_AniState.Die);
        m_DestroyTimer.Update();
    }
}

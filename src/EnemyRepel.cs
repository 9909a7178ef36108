/*
 * Handles a skill knockback death: it pushes the body HitDis opposite its facing and scores it as
 * a skill kill. The destroy countdown starts only when the move completes, then removes the enemy
 * 1.5 to 2.3 s later. OnUpdate drives both the move and the timer.
 */
using UnityEngine;
using DG.Tweening;
public class EnemyRepel : RoleState
{

    [InspectorShow("击退距离")]
    public float HitDis=100;

    [InspectorShow("击退速度")]
    public float HitSpeed=0.1f;
    [InspectorShow("距离目标点多少停下")]
    public float HitToTarget=0.1f;
    int m_AnimatoinID;
    private MoveModel m_MoveDis;

    private Timer m_DestroyTimer;

    public override void OnEnter() 
    {
        (Role as EnemyRoleN).Die(E_AniState.Repel);
        Role.PlaySound(E_AniState.Hit);
        m_AnimatoinID = Random.Range(0, 8);
        // Die value 0 to 7.
        Role.GetAnimator().SetFloat("Die", m_AnimatoinID);
        
        m_MoveDis = new MoveModel(transform, HitDis, -Role.GetDirV3(), HitSpeed, HitToTarget);
        m_MoveDis.Start();
        // The countdown starts from OnMoveStop, not on entry.
        m_MoveDis.OnComplete(OnMoveStop);
        m_DestroyTimer = new Timer(Random.Range(1.5f, 2.3f), false)
            .OnComplete(() => {
                (Role as EnemyRoleN).DestroyEnemy();
            });
        


        (Role as EnemyRoleN).CreatSoul((Role as EnemyRoleN).EnemyID);

        ScoreManager.Instance.AddScore();
        (Role as EnemyRoleN).CreatLostHpEff();
        ScoreManager.Instance.m_SkillKillEnemy++;
        BuffManager.Instance.OnEnemySkillDie();

    }

    private void OnMoveStop()
    {
        m_DestroyTimer.Start();
    }

    public override void OnExit()
    {
        
    }

    public override void OnUpdate()
    {
        PlayAni(E_AniState.Die);
        m_MoveDis.Update();
        m_DestroyTimer.Update();
    }


}

/*
 * Handles an enemy killed by the flash skill: it plays the death animation with a random Die
 * value, scores and counts the knife kill, adds anger and notifies the buff manager. A 1.5 to 2.3
 * s timer, advanced in OnUpdate, then destroys the enemy.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyFlashHit : RoleState
{
    int m_AnimatoinID;
    private Timer m_DestroyTimer;


    public override void OnEnter()
    {
        (Role as EnemyRoleN).CreatSoul((Role as EnemyRoleN).EnemyID);
        (Role as EnemyRoleN).Die(E_AniState.EnemyAFlashDie);
        Role.PlaySound(E_AniState.Die);
        // Integer range gives a Die value of 0 to 7.
        m_AnimatoinID = Random.Range(0, 8);
        Role.GetAnimator().SetFloat("Die", m_AnimatoinID);
        m_DestroyTimer = new Timer(Random.Range(1.5f, 2.3f), false)
    .OnComplete(() => {
        (Role as EnemyRoleN).DestroyEnemy();
    });
        m_DestroyTimer.Start();
        ScoreManager.Instance.AddScore();
        (Role as EnemyRoleN).CreatLostHpEff();
        BuffManager.Instance.OnEnemySkillDie();
        // Adds the anger amount UIManager defines for a kill.
        UIManager.Instance.AddAngerKill(UIManager.Instance.AngerGetNumAsKill);
        ScoreManager.Instance.AddKniefKillEnemyCount();
        SoundManager.instance.PlaySoundAsPath("Sound/hero/dao_hit1", false);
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

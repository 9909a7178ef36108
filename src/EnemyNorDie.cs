/*
 * Plays a plain death: it sets a random Die value from 0 to 7, spawns the soul and lost-HP effect,
 * scores the kill and starts a 1.5 to 2.3 s countdown. OnUpdate advances the countdown until it
 * destroys the enemy.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyNorDie : RoleState
{

    int m_AnimatoinID;
    private Timer m_DestroyTimer;

    public override void OnEnter()
    {

        (Role as EnemyRoleN).Die(E_AniState.Die);
        Role.PlaySound(E_AniState.Die);
        m_AnimatoinID = Random.Range(0, 8);
        Role.GetAnimator().SetFloat("Die", m_AnimatoinID);


        m_DestroyTimer = new Timer(Random.Range(1.5f, 2.3f) , false).
            OnComplete(()=> {
              
                (Role as EnemyRoleN).DestroyEnemy();
            });
        (Role as EnemyRoleN).CreatSoul((Role as EnemyRoleN).EnemyID);



        // Started only after the soul is created.
        m_DestroyTimer.Start();
        ScoreManager.Instance.AddScore();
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

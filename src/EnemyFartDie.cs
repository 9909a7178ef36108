/*
 * Handles an enemy killed by a fart: it starts the death animation and a destroy countdown, pops a
 * speech bubble above the body and reports the kill to the buff and score managers. The countdown
 * runs from entry and is driven each frame by OnUpdate.
 */
using UnityEngine;
using DG.Tweening;
public class EnemyFartDie :RoleState
{
    int m_AnimatoinID;
    private Timer m_DestroyTimer;

    public override void OnEnter()
    {       
        (Role as EnemyRoleN).CreatSoul((Role as EnemyRoleN).EnemyID);
        (Role as EnemyRoleN).Die(E_AniState.FartDie);
        // Integer range, so the Die parameter is 0 to 7.
        m_AnimatoinID = Random.Range(0, 8);
        Role.GetAnimator().SetFloat("Die", m_AnimatoinID);


        // Removes the enemy 1.5 to 2.3 s after death.
        m_DestroyTimer = new Timer(Random.Range(1.5f, 2.3f), false)
            .OnComplete(() => {
                (Role as EnemyRoleN).DestroyEnemy();
            });
        m_DestroyTimer.Start();
        Role.PlaySound(E_AniState.Die);

        if (Random.Range(1f, 1f) >= 0.5f)
        {
            UIManager.Instance.QiPaoPos++;
            Transform qiPao = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/EnemyQiPao");
            // Alternates bubble height between 2 and 2.5 by the parity of a counter shared through
            // UIManager.
            if (UIManager.Instance.QiPaoPos % 2 == 0)
            {
                qiPao.transform.position = transform.position + new Vector3(0, 2f, 0);
            }
            else
            {
                qiPao.transform.position = transform.position + new Vector3(0, 2.5f, 0);
            }
        }

        BuffManager.Instance.OnEnemyFartDie();
        ScoreManager.Instance.AddFartToKillEnemyCount();
    }

    public override void OnExit()
    {
        m_DestroyTimer.Stop();

    }
    
    public override void OnUpdate()
    {
        m_DestroyTimer.Update();
        PlayAni(E_AniState.Die);

    }

  
}

/*
 * Decides each frame what an idle enemy does next: it faces its target and plays Idle. It moves on
 * to Walk when no enemy blocks the way ahead. Within heavy attack range it chooses a real or fake
 * attack, otherwise it runs. Nothing changes while the player is dead.
 */
using UnityEngine;
public class EnemyIdle : RoleState
{

 
    
    public override void OnEnter()
    {
        
    }
    
    public override void OnExit()
    {
       
    }
    
    public override void OnUpdate()
    {

        // A z scale of -1 turns the enemy when IsTragetDir is true.
        transform.localScale = new Vector3(1,1, (Role as EnemyRoleN).IsTragetDir() ? -1:1);
        PlayAni(E_AniState.Idle);
        if (PlayerRole.Instance.IsDie())
        {
            return;
        }
        RaycastHit hit;




        // Looks 0.6 units ahead along the facing on the Enemy layer.
        if (!Physics.Raycast(new Ray(transform.position, Role.GetDirV3()), out hit, 0.6f, LayerMask.GetMask("Enemy")))
        {
            Role.ChangeState(E_AniState.Walk);
        }

        if (Vector3.Distance(transform.position, PlayerRole.Instance.transform.position )<=(Role.GetRoleState(E_AniState.AtkHeavy) as EnemyHeavyAtk).m_AtkDis)
        {
            // ID 2 attacks for real whenever BuffManager requires it, skipping the fake chance.
            if ((Role as EnemyRoleN).EnemyID == 2
                && BuffManager.Instance.IsRealyAtk())
            {
                Role.ChangeState(E_AniState.AtkHeavy);
                return;
            }
            float mAtkRandom = (Role.GetRoleState(E_AniState.FakeAtk) as EnemyFakeAtk).m_AtkRandom;
            // Percent chance: m_AtkRandom 30 fakes about 30 times in 100.
            if (mAtkRandom != -1 && Random.Range(0, 100F) <= mAtkRandom)
            {
                Role.ChangeState(E_AniState.FakeAtk);
                return;
            }
            
                Role.ChangeState(E_AniState.AtkHeavy);
            
        }
        else
        {
            Role.ChangeState(E_AniState.Run);
        }


    }

  
}

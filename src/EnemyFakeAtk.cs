/*
 * Plays the fake attack animation once, then returns to Idle; EnemyIdle reads m_AtkRandom as a
 * percent chance, with -1 disabling it.
 */
using UnityEngine;

public class EnemyFakeAtk : RoleState
{
    [InspectorShow("假攻击概率")]
    public float m_AtkRandom;

    public override void OnEnter()
    {
       
    }

    public override void OnExit()
    {
      
    }

    
    public override void OnUpdate()
    {
        PlayAni(E_AniState.FakeAtk);
        if (IsPlayAniToComplete(E_AniState.FakeAtk))
        {
            Role.ChangeState(E_AniState.Idle);
        }
    }

}

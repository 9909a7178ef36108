/*
 * Player idle state: entry calls ClearHitEnemy with null, and every update plays the idle
 * animation.
 */
using UnityEngine;

[SelfBehaviourName("玩家-空状态")]
public class PlayerIdle : RoleState
{
    public override void OnEnter()
    {
        (Role as PlayerRole).ClearHitEnemy(null);
    }
    public override void OnExit()
    {
       
    }

    public override void OnUpdate()
    {
        PlayAni(E_AniState.Idle);
    }
}

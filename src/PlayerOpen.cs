/// <summary>
/// Entrance state that does nothing on entry or exit. Each update plays the open animation and
/// switches to idle once it completes.
/// </summary>
[SelfBehaviourName("玩家-出场")]
public class PlayerOpen : RoleState
{
    public override void OnEnter()
    {
       
    }

    public override void OnExit()
    {
       
    }

    public override void OnUpdate()
    {
        PlayAni(E_AniState.Open);
        if (IsPlayAniToComplete(E_AniState.Open))
        {
            Role.ChangeState(E_AniState.Idle);
        }
    }
}

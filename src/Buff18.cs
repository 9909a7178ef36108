/// <summary>
/// On init, raises movement in three states: the skill state's MoveSpeed is multiplied by 1 +
/// SkillMoveSpeed/100, and both the normal and Dao run states get MoveSpeed/100 through
/// ModifyMoveSpeed, so 15 passes 0.15. All other hooks are empty.
/// </summary>
public class Buff18 : BuffState
{
    public override void OnClear()
    {
    }

    public override void OnEnter(E_AniState state)
    {
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        m_Config = config;
        var state = PlayerRole.Instance.GetRoleState(E_AniState.Skill) as PlayerSkill;
        state.MoveSpeed *= 1 + config.SkillMoveSpeed / 100f;
        var runState = PlayerRole.Instance.GetRoleState(E_AniState.Run) as PlayerRun;
        runState.ModifyMoveSpeed(config.MoveSpeed / 100f);

        (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(config.MoveSpeed / 100f);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

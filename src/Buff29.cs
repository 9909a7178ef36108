/// <summary>
/// On init, scales the skill state's MoveSpeed by 1 + SkillMoveSpeed/100 (20 gives ×1.2,
/// compounding to ×1.44 if applied twice) and sets the soul distance to the config Value.
/// </summary>
public class Buff29 : BuffState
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
        state.MoveSpeed *= 1+config.SkillMoveSpeed/100f;
        PlayerRole.Instance.SetSoulDis(config.Value);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

/// <summary>
/// Stores the config and adds its SkillCD to PlayerSkill.SkillTimer once per init call; enter,
/// exit, update, clear and upgrade do nothing.
/// </summary>
public class Buff27 : BuffState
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
        state.SkillTimer += config.SkillCD;
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

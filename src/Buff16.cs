/// <summary>
/// On init, adds the config SkillCD to the skill state's SkillTimer; each further init adds it
/// again, so SkillCD 0.5 applied twice totals 1.0.
/// </summary>
public class Buff16 : BuffState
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

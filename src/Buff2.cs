/// <summary>
/// Stacks onto the skill state's SkillTimer. The first init stores the config and adds its SkillCD,
/// while later inits add GetConfigAddValue instead, so SkillCD 2 then AddValue 0.5 give 2.5 in
/// total.
/// </summary>
public class Buff2 : BuffState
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
        if (m_Config == null)
        {
            m_Config = config;
            (PlayerRole.Instance.GetRoleState(E_AniState.Skill) as  PlayerSkill).SkillTimer += m_Config.SkillCD;

        }
        else
        {
            (PlayerRole.Instance.GetRoleState(E_AniState.Skill) as PlayerSkill).SkillTimer += GetConfigAddValue();
        }
        UnityEngine.Debug.LogError("叠加市场" + config.SkillCD);

    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

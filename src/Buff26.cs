/*
 * Init adds the config's SkillCD to the skill state's SkillTimer, which is this buff's only
 * effect; applying it three times with SkillCD 1 adds 3.
 */
using UnityEngine;

public class Buff26 : BuffState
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

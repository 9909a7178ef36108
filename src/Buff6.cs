/*
 * Scales the Skill state's MoveSpeed. The first grant multiplies it by one plus SkillMoveSpeed
 * percent, so 5 with 20 becomes 6. Later grants add the card's AddValue directly instead of
 * scaling.
 */
using UnityEngine;

public class Buff6 : BuffState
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

    #region 以下手动添加, 改动、更新时可以取消注释添加的方法
    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            (PlayerRole.Instance.GetRoleState(E_AniState.Skill) as PlayerSkill).MoveSpeed *= 1f + config.SkillMoveSpeed / 100f;
        }
        else
        {
            (PlayerRole.Instance.GetRoleState(E_AniState.Skill) as PlayerSkill).MoveSpeed += GetConfigAddValue();
        }
    }
   
    public override void OnUpdate()
    {

    }
    public override void Upgrade()
    {
    }
    #endregion
    }

/*
 * Each OnInit combines Probability into m_probability, adding for limitType 0 and multiplying
 * otherwise. It also applies MoveSpeed as a fraction to both run states, so repeated grants stack.
 * Each OnEnter adds the config's KnifeCount through ScoreManager.
 */
using UnityEngine;

public class Buff42 : BuffState
{
    public override void OnClear()
    {
        m_probability = 1;
    }

    public override void OnEnter(E_AniState state)
    {
        ScoreManager.Instance.AddSnatchknifeValueOnBuffManager(m_Config.KnifeCount);
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        m_Config = config;
        // Starting from 1, Probability 20 gives 21 when adding or 20 when multiplying.
        if (config.limitType == 0)
        {
            this.m_probability += config.Probability;

        }
        else
        {
            this.m_probability *= config.Probability;
        }
        (PlayerRole.Instance.GetRoleState(E_AniState.Run) as PlayerRun).ModifyMoveSpeed(config.MoveSpeed / 100f);
        (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(config.MoveSpeed / 100f);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

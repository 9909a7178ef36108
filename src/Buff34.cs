/*
 * Rolls CanProbability on alternate state entries and, on success, plays a sound and sets IsAtk on
 * the Player_Dao_Idle state.
 */
using UnityEngine;

public class Buff34 : BuffState
{
    /// <summary>
    /// Starts at -1, so the first OnEnter makes it 0 and rolls, the second skips, the third rolls,
    /// and so on.
    /// </summary>
    private int m_Count = -1;
    public override void OnClear()
    {
        m_Count = -1;
        // CanProbability reads 1 as "use the config's Probability".
        m_probability = 1;
    }

    public override void OnEnter(E_AniState state)
    {
        Debug.LogError("进入！");
        m_Count++;

        if (m_Count % 2 == 0)
        {
            if (CanProbability())
            {
                SoundManager.instance.PlaySoundAsPath("Sound/hero/2lianshan");
                (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Idle) as PlayerDao_Idle).IsAtk = true;
            }
        }
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            m_probability = config.Probability;
        }
        else
        {
            // Later grants add AddValue truncated to int, so 30 plus 5.5 gives 35.
            m_probability += (int)GetConfigAddValue();
        }
        Debug.LogError("   base.m_probability  " + m_probability);
    }

    public override void OnUpdate()
    {

    }

    public override void Upgrade()
    {
    }
}

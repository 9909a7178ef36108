/*
 * Holds a stacking probability. The first init takes the config's Probability, each later init
 * adds GetConfigAddValue truncated to int (20 plus 5.8 gives 25), and OnClear sets it back to 1.
 */
using UnityEngine;
/// <summary>
/// 增加道具概率
/// </summary>
public class Buff1 : BuffState
{
    public override void OnClear()
    {
        m_probability = 1;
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
            m_probability = m_Config.Probability;
        }
        else
        {
            m_probability += (int)GetConfigAddValue();
        }
        Debug.LogError("当前概率！！！"+m_probability);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

/*
 * Only adjusts m_probability. Starting from 1, the first grant adds the config's Probability (30
 * gives 31), and later grants add AddValue truncated to int. OnClear puts it back to 1.
 */
using UnityEngine;

public class Buff36 : BuffState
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
            m_probability += config.Probability;
        }
        else
        {
            m_probability += (int)GetConfigAddValue();
        }
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

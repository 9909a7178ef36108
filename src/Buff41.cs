/*
 * Only changes m_probability. Each OnInit adds the config's Probability when limitType is 0 and
 * multiplies by it otherwise, so starting from 1, Probability 20 gives 21 or 20. OnClear restores
 * 1.
 */
using UnityEngine;

public class Buff41 : BuffState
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
        m_Config = config;
        if (config.limitType == 0)
        {
            this.m_probability += config.Probability;

        }
        else
        {
            this.m_probability *= config.Probability;
        }
    }

    public override void OnUpdate()
    {

    }

    public override void Upgrade()
    {

    }
}

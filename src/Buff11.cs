/*
 * Records the config on init and nothing else; enter, exit, update, clear and upgrade all leave
 * state unchanged.
 */
using UnityEngine;

public class Buff11 : BuffState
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
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

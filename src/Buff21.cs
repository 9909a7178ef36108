using UnityEngine;

/// <summary>
/// Keeps the config on init. On every state entry, whatever the state, it rolls CanProbability and
/// on success restores health through the player's AddHp.
/// </summary>
public class Buff21 : BuffState
{
    private Timer m_Timer;
    public override void OnClear()
    {
    }

    public override void OnEnter(E_AniState state)
    {
        if (CanProbability())
        {
            PlayerRole.Instance.AddHp();
        }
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

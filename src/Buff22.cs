using UnityEngine;

/// <summary>
/// On init, hands the config's DefReadyTimer to the defence-ready state's ModifyDefTimer; the other
/// hooks are empty, so the effect happens once per init call.
/// </summary>
public class Buff22 : BuffState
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
        var state = PlayerRole.Instance.GetRoleState(E_AniState.DefReady) as PlayerDefReady;
        state.ModifyDefTimer(config.DefReadyTimer);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

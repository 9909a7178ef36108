/// <summary>
/// On init, passes the config's DashDis to the dash state's ModifyDashDis; no other hook does
/// anything, so entering or updating the buff has no further effect.
/// </summary>
public class Buff20 : BuffState
{
    private Timer m_Timer;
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
        var state = PlayerRole.Instance.GetRoleState(E_AniState.Dash) as PlayerDash;
        state.ModifyDashDis(config.DashDis);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

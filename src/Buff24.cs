/// <summary>
/// Init changes the Dao defence-ready state's knife cost by CostKnife. After that, every state
/// entry adds the config Value, cast to int so 2.9 gives 2, to the snatch-knife value.
/// </summary>
public class Buff24 : BuffState
{
    public override void OnClear()
    {
    }

    public override void OnEnter(E_AniState state)
    {
        ScoreManager.Instance.AddSnatchknifeValueOnBuffManager((int)m_Config.Value);
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        m_Config = config;
        var state = PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_DefReady) as PlayerDao_DefReady;
        state.ModifyCostKnifeValue(config.CostKnife);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

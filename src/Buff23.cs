/// <summary>
/// Init switches the player to knife max-power mode. After that, every state entry adds the config
/// Value, truncated to int, to the snatch-knife value through ScoreManager.
/// </summary>
public class Buff23 : BuffState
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
        PlayerRole.Instance.SetIsMaxProwerAsKnife(true);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

/// <summary>
/// Accumulates anger in m_AddAnger: the first init stores the config and adds its Anger, and later
/// inits add that card's AddValue, so Anger 5 then AddValue 3 gives 8. Every state entry hands the
/// total to AddAngerKill, and OnClear zeroes it.
/// </summary>
public class Buff0 : BuffState
{
    private int m_AddAnger;
    public override void OnClear()
    {
        m_AddAnger = 0;
    }

    public override void OnEnter(E_AniState state)
    {
        UIManager.Instance.AddAngerKill(m_AddAnger);
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            m_AddAnger += m_Config.Anger;
        }
        else
        {
            m_AddAnger += (int)Singleton<DataManager>.Instance.GetCardConfig()[config.ID].AddValue;
        }
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

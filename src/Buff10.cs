/// <summary>
/// Only stores the card config in m_Config; every other hook is empty, so this buff changes no
/// player state itself.
/// </summary>
public class Buff10 : BuffState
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

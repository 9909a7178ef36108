/// <summary>
/// On init, stores the config and raises the player's max HP by config InitHP through AddMaxHp;
/// nothing happens on enter, exit or update.
/// </summary>
public class Buff15 : BuffState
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
        //初始血量增加
        PlayerRole.Instance.AddMaxHp(config.InitHP);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

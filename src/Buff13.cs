/// <summary>
/// On init, applies the config's MoveSpeed as a percentage to both the normal and Dao run states,
/// so 10 becomes 0.1, then raises max HP by a fixed 2 regardless of config.
/// </summary>
public class Buff13 : BuffState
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
        //主角移动速度和初始血量增加
        var player_Run = PlayerRole.Instance.GetRoleState(E_AniState.Run) as PlayerRun;
        player_Run.ModifyMoveSpeed(config.MoveSpeed / 100f);
        (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(config.MoveSpeed / 100f); ;

        PlayerRole.Instance.AddMaxHp(2);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

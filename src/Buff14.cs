/// <summary>
/// On init, turns the config's MoveSpeed percentage into a fraction for both run states'
/// ModifyMoveSpeed, so 8 passes 0.08, and adds a fixed 1 to max HP; the other hooks are empty.
/// </summary>
public class Buff14 : BuffState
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
        player_Run.ModifyMoveSpeed(config.MoveSpeed/100f);
         (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(config.MoveSpeed / 100f); ;

        PlayerRole.Instance.AddMaxHp(1);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

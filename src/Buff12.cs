/// <summary>
/// Raises run speed in both the normal and Dao run states, stacking per init. The first call stores
/// the config and applies MoveSpeed/100, and later calls apply GetConfigAddValue()/100, so 10 then
/// 5 pass 0.1 and then 0.05.
/// </summary>
public class Buff12 : BuffState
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
        // A null m_Config selects the base case; once it is set here, later calls take the
        // stacking branch.
        if (m_Config == null)
        {
            m_Config = config;
            var player_Run = PlayerRole.Instance.GetRoleState(E_AniState.Run) as PlayerRun;
            player_Run.ModifyMoveSpeed(config.MoveSpeed / 100f);

            (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(config.MoveSpeed / 100f); ;
        }
        else
        {
            var player_Run = PlayerRole.Instance.GetRoleState(E_AniState.Run) as PlayerRun;
            player_Run.ModifyMoveSpeed(GetConfigAddValue()/100f);
            (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(GetConfigAddValue() / 100f);
        }

    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

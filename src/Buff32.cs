/*
 * Speeds up the player's two run states through ModifyMoveSpeed. The first grant passes the
 * config's MoveSpeed as a fraction, so 20 becomes 0.2. Later grants pass the card's AddValue
 * divided by 100, which is float division because AddValue is a float.
 */
using UnityEngine;

public class Buff32 : BuffState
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
        if (m_Config == null)
        {
            m_Config = config;
            (PlayerRole.Instance.GetRoleState(E_AniState.Run) as PlayerRun).ModifyMoveSpeed(config.MoveSpeed / 100f);
            (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(config.MoveSpeed / 100f);
        }
        else
        {
            (PlayerRole.Instance.GetRoleState(E_AniState.Run) as PlayerRun).ModifyMoveSpeed(GetConfigAddValue() / 100);
            (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(GetConfigAddValue() / 100);
        }
    }

    public override void OnUpdate()
    {

    }

    public override void Upgrade()
    {

    }
}

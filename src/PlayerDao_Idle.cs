/*
 * Knife idle state built on PlayerIdle. When entered with IsAtk set, it locks player control and
 * starts a zero-length timer. When that timer completes, it flips the facing direction, enters the
 * knife attack, restores control and clears IsAtk.
 */
using UnityEngine;

public class PlayerDao_Idle : PlayerIdle 
{
	public bool IsAtk;
	private Timer m_Timer;

	public override void OnEnter()
    {
        base.OnEnter();
		// A new timer is made on every entry. Without IsAtk it is never started, so updating it
		// does nothing.
		m_Timer = new Timer(0);
		m_Timer.OnComplete(() => {
			PlayerRole.Instance.SetRoleDir(- (int)PlayerRole.Instance.GetDir());
			PlayerRole.Instance.ChangeState(E_AniState.Player_Dao_Atk);
			PlayerRole.Instance.SetPlayerCanCtrl(true);
            IsAtk = false;
		});

		if (IsAtk)
		{
            PlayerRole.Instance.SetPlayerCanCtrl(false);
            m_Timer.Start();
		}
	}

	public override void OnUpdate()
	{
		m_Timer.Update();
		PlayAni(E_AniState.Player_Dao_Idle);
    }
}

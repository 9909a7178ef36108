/*
 * Knife parry-ready window. Entry charges DefCostSnatchknifeValule once, and while the knife is
 * held it also charges it from a 0.1 s timer. A second timer of DefReady_DetermineTime seconds
 * measures the window. While that timer runs, its progress sets the player's power and the power
 * bar. If the knife is lost, the progress is handed to the plain DefReady state. On timeout the
 * role goes to Weak or Idle.
 */
using UnityEngine;

public class PlayerDao_DefReady : RoleState
{
    [InspectorShow("架招的判定时间")]
    public float DefReady_DetermineTime;

	/// <summary>
	/// Stores the inspector value captured by RecordValue, so ResetRecordValue can undo
	/// ModifyDefTimer.
	/// </summary>
	private float DefReady_DetermineTimeInit;
	private Timer m_DefReadyTimer;
    private bool m_IsCdef;

	private Timer CostSnatchknifeTimer;
	private int DefCostSnatchknifeValuleInit;

	public override void OnEnter()
	{
		CostSnatchknifeTimer =
			new Timer(0.1f, true).OnComplete(() => ScoreManager.Instance.RemoveSnatchknife(ScoreManager.Instance.DefCostSnatchknifeValule));
		ScoreManager.Instance.RemoveSnatchknife(ScoreManager.Instance.DefCostSnatchknifeValule);
		if (ScoreManager.Instance.GetKnifeState())
		{
			CostSnatchknifeTimer.Start();
		}
		
		m_DefReadyTimer = new Timer(DefReady_DetermineTime).OnComplete(OnDefReadyComplete);
		m_DefReadyTimer.Start();

		m_DefReadyTimer.OnComplete(() =>
		{
			UIManager.Instance.GetFightPanel().ShowPowerImg(0);
		});
	}


	public override void OnExit()
	{
		m_DefReadyTimer.Stop();
		CostSnatchknifeTimer.Stop();

	}

	public override void OnUpdate()
	{
		CostSnatchknifeTimer.Update();
		m_DefReadyTimer.Update();
		PlayAni(E_AniState.Player_Dao_DefReady);

		if (m_DefReadyTimer.IsStart())
        {
            // Earlier in the window gives higher power. For example, a normalized progress of 0.5
            // gives power 2 and a power image value of 1 - 0.5 = 0.5. At 1 or above no power is
            // set.
            if (m_DefReadyTimer.GetCurNor() < 0.33f)
            {
				(Role as PlayerRole).SetPower(3);
			}
            else if (m_DefReadyTimer.GetCurNor() >= 0.33f && m_DefReadyTimer.GetCurNor() < 0.66f)
            {
				(Role as PlayerRole).SetPower(2);
			}
            else if (m_DefReadyTimer.GetCurNor() >= 0.66f && m_DefReadyTimer.GetCurNor() < 1)
            {
				(Role as PlayerRole).SetPower(1);
			}


            UIManager.Instance.GetFightPanel().ShowPowerImg(1 - m_DefReadyTimer.GetCurNor());
        }
		// The current time is copied into PlayerDefReady's timer and its progress flag is set, so
		// the non-knife state continues the same window. With the knife gone, the manager no
		// longer remaps DefReady to the knife variant.
		if (!ScoreManager.Instance.GetKnifeState())
		{
			(Role.GetRoleState(E_AniState.DefReady) as PlayerDefReady).m_DefReadyTimer.SetProgress(m_DefReadyTimer
				.GetCurTime());
			(Role.GetRoleState(E_AniState.DefReady) as PlayerDefReady).m_IsProgress = true;
			Role.ChangeState(E_AniState.DefReady);
		}
	}

	private void OnDefReadyComplete()
	{
		if (BuffManager.Instance.IsCanPlayerWeakStart())
		{
			Role.ChangeState(E_AniState.Weak);
		}
		else
		{
			Role.ChangeState(E_AniState.Idle);
		}
	}


    public bool IsDefReadyVote()
    {
        // Returns false before the first OnEnter, because the timer does not exist yet.
        if (m_DefReadyTimer == null) return false;
        return m_DefReadyTimer.IsStart();
    }

    public bool IsCdef()
    {
        return m_IsCdef;
    }

    public void SetCdef(bool isCdef)
    {
        m_IsCdef = isCdef;
    }

	public override void RecordValue()
	{
		DefReady_DetermineTimeInit = DefReady_DetermineTime;
		DefCostSnatchknifeValuleInit = ScoreManager.Instance.DefCostSnatchknifeValule;
	}

	public override void ResetRecordValue()
	{
		DefReady_DetermineTime = DefReady_DetermineTimeInit;
		ScoreManager.Instance.DefCostSnatchknifeValule = DefCostSnatchknifeValuleInit;
	}

	/// <summary>
	/// The change compounds. A 1.0 s window with value 0.2 becomes 1.2 s, and calling again gives
	/// 1.44 s, until ResetRecordValue restores it.
	/// </summary>
	public void ModifyDefTimer(float value)
	{
		DefReady_DetermineTime *= (1 + value);
	}

	public void ModifyCostKnifeValue(int value)
	{
		// This changes the shared ScoreManager cost, which RecordValue and ResetRecordValue save
		// and restore.
		ScoreManager.Instance.DefCostSnatchknifeValule += value;
	}
}

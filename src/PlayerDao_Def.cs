/*
 * Successful knife parry. Entry starts a DefToAtk_Time timer that switches to the knife attack,
 * and it also slows game time, zooms the camera and hides the defence logo until OnExit shows it
 * again. While the timer runs, pressing the key opposite to the facing direction switches to
 * AtkFast. That key can come from the keyboard or from the fight panel's last key.
 */
using UnityEngine;

public class PlayerDao_Def : RoleState
{
	[InspectorShow("架招时间几秒过后进行反击")]
	public float DefToAtk_Time;

	private Timer m_DefTimer;

	public override void OnEnter()
	{
		m_DefTimer = new Timer(DefToAtk_Time).OnComplete(OnDefTimerComplete);
		m_DefTimer.Start();

		int rand = Random.Range(1, 4);
		SoundManager.instance.PlaySoundAsPath("Sound/hero/dao_defDone" + rand);
		

		// Uses the first entry of GameManager's TimeScale list.
		GameManager.Instance.SetGameTimeScale(GameManager.Instance.TimeScale[0]);
		GameManager.Instance.StartTimeScalePlay();

		CamerManager.Instance.PlayZoom();

		UIManager.Instance.GetFightPanel().ShowDefLogo(false);
	}

	private void OnDefTimerComplete()
	{
		Role.ChangeState(E_AniState.Player_Dao_Atk);
	}

	public override void OnExit()
	{
		m_DefTimer.Stop();
		UIManager.Instance.GetFightPanel().ShowDefLogo(true);
	}

	public override void OnUpdate()
	{
		m_DefTimer.Update();
		PlayAni(E_AniState.Player_Dao_DefDone);

		// && binds tighter than ||, so this means A while facing right (1), or D while facing left
		// (-1).
		if (Input.GetKeyDown(KeyCode.A) && Role.GetDir() == 1 || Input.GetKeyDown(KeyCode.D) && Role.GetDir() == -1)
		{
			if (Role.GetCurState() != E_AniState.AtkFast)
			{
				Role.ChangeState(E_AniState.AtkFast);
			}
		}
		if (UIManager.Instance.GetFightPanel().m_LastKey == KeyCode.A && Role.GetDir() == 1 || UIManager.Instance.GetFightPanel().m_LastKey == KeyCode.D && Role.GetDir() == -1)
		{
			if (Role.GetCurState() != E_AniState.AtkFast)
			{
				Role.ChangeState(E_AniState.AtkFast);
			}
		}
	}
}

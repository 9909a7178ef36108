/*
 * Out-of-breath state. It lasts Weak_DetermineTime seconds and then returns to Idle, which the
 * manager maps to knife idle while the knife is held. On entry it shows weak feedback and a fart
 * effect behind the player, resets ScoreManager values, counts the weak and notifies BuffManager.
 * It also sets the fart-skill flag that PlayerSkill reads and clears.
 */
using UnityEngine;

public class PlayerWeak : RoleState
{
	[InspectorShow("喘气时间")]
    public float Weak_DetermineTime;

    private Timer m_WeakTimer;

	public override void OnEnter()
	{
        m_WeakTimer = new Timer(Weak_DetermineTime).OnComplete(OnWeakComplete);
        m_WeakTimer.Start();

        (Role as PlayerRole).ShowHitEff(0);
        
        (Role as PlayerRole).ShowWeakJumpText(CommonJump.JumpType.Weak);
		int rand = Random.Range(1, 5);
		SoundManager.instance.PlaySoundAsPath("Sound/hero/fart0" + rand);
		//屁炸弹
		Transform NewfartEff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/NewfartEff");
		var dir = Role.GetDir();
		// Same placement as PlayerSkill's fart effect: 0.6 units behind the facing direction,
		// turned 180 degrees when facing left.
		NewfartEff.position = transform.position + new Vector3(-0.6f * dir, 0, -.68f);
		NewfartEff.rotation = Quaternion.Euler(0, dir == 1 ? 0 : 180, 0);
		NewfartEff.localScale = Vector3.one;
		ScoreManager.Instance.ResetValue();
		// While this flag is set, the next PlayerSkill entry starts its fart timer. PlayerSkill
		// clears the flag when the skill ends.
		PlayerRole.Instance.SetFartSkill(true);
		UIManager.Instance.GetFightPanel().m_Qipao.ShowFart();
		ScoreManager.Instance.AddWeakCount();
		BuffManager.Instance.OnPlayerWeak();


	}


	public override void OnExit()
	{
		m_WeakTimer.Stop();
	}

	public override void OnUpdate()
	{
		m_WeakTimer.Update();
		PlayAni(E_AniState.Weak);
	}

	private void OnWeakComplete()
	{
		Role.ChangeState(E_AniState.Idle);
	}
}

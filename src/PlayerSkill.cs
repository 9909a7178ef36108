/*
 * Spinning-kick skill. Entry starts a SkillTimer-second timer, raises the player by Hight and
 * shows the P_WhirlwindLeg child effect with a looping wind sound. If the fart flag is set, it
 * also starts a random-interval fart timer. Each frame, A/D input steers the player, and every
 * Enemy-layer collider near the player that is not already being repelled is sent into Repel. On
 * timeout it returns to Idle and clears the fart flag. OnExit puts the player back on the ground
 * and stops the audio.
 */
using UnityEngine;

public class PlayerSkill : RoleState
{
	[InspectorShow("技能期间移动速度")]
	public float MoveSpeed = 3;
	[InspectorShow("技能持续时间")]
	public float SkillTimer = 4;
	[InspectorShow("每次判定的伤害")]
	public int HitNum = 1;
	[InspectorShow("技能期间判定范围")]
	public float HitVoteDis = 0.6f;
	[InspectorShow("技能每多少秒进行一次伤害判定")]
	public float HitVoteCD;
	[InspectorShow("技能期间人物高度")]
	public float Hight = 0.6f;
	[InspectorShow("技能特效高度")]
	public float EffHight = 0.6f;

	private GameObject SkillEff;
	private Timer m_SkillTimer;
	private AudioSource SkillAs;
	private Timer m_FartRandTimer;

	private float SkillTimerInit;
	private float MoveSpeedInit;

	/// <summary>
	/// Caches the inspector values once, so ResetState can restore them.
	/// </summary>
	protected  void Awake()
	{
		base.Awake();
		SkillTimerInit = SkillTimer;
		MoveSpeedInit = MoveSpeed;
	}

	public override void OnEnter()
	{
		BuffManager.Instance.OnPlayerSkillStart();
		m_SkillTimer = new Timer(SkillTimer);
		m_SkillTimer.OnComplete(OnSkillEnd);
		m_SkillTimer.Start();
		// OnExit sets y to 0 rather than subtracting Hight, so the player lands on the ground
		// whatever the starting height was.
		transform.position += new Vector3(0, Hight);

		if (SkillEff == null)
		{
			// The child effect is looked up once and then cached. If the child is missing, Find
			// returns null and .gameObject throws.
			SkillEff = transform.Find("P_WhirlwindLeg").gameObject;
		}

		SkillEff.SetActive(true);
		SkillEff.transform.position = transform.position + new Vector3(0, EffHight, 0);
		SoundManager.instance.PlaySoundAsPath("Sound/hero/skillKick");
		if (SkillAs == null)
		{
			// The looping AudioSource is added the first time only and reused after that.
			SkillAs = gameObject.AddComponent<AudioSource>();
			SkillAs.loop = true;
			SkillAs.playOnAwake = false;
			SkillAs.clip = Resources.Load<AudioClip>("Sound/hero/kickWindSnd");
		}
		// The wind loop starts only when effect sounds are allowed.
		if (SoundManager.instance.IsCanPlayEffSound())
		{
			SkillAs.Play();
		}
		m_FartRandTimer = new Timer(Random.Range(0.1f, 0.5f), true);
		m_FartRandTimer.OnComplete(() =>
		{
			// Each completion picks a new interval between 0.1 and 0.5 s and restarts the timer,
			// which spaces the farts randomly.
			m_FartRandTimer.SetTimer(Random.Range(0.1f, 0.5f));
			m_FartRandTimer.Start();
		//屁声

			int rand = Random.Range(1, 5);

			SoundManager.instance.PlaySoundAsPath("Sound/hero/fart0" + rand);
			//屁炸弹
			Transform NewfartEff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/NewfartEff");
			var dir = Role.GetDir();
			// The offset of -0.6 times the direction puts the effect behind the player: facing
			// right (1) gives x - 0.6. The rotation turns it 180 degrees when facing left.
			NewfartEff.position = transform.position + new Vector3(-0.6f * dir, 0, -.68f);
			NewfartEff.rotation = Quaternion.Euler(0, dir == 1 ? 0 : 180, 0);
			NewfartEff.localScale = Vector3.one;
		});

		if (PlayerRole.Instance.GetIsFartSkill())
		{
			m_FartRandTimer.Start();
		}
		ScoreManager.Instance.AddUseSkillCount();
		ScoreManager.Instance.SkillStart();
	}

	private void OnSkillEnd()
	{
		m_FartRandTimer.Stop();
		Role.ChangeState(E_AniState.Idle);
		SkillEff.SetActive(false);
		PlayerRole.Instance.SetFartSkill(false);
	}

	public override void OnExit()
	{
		m_SkillTimer.Stop();

		//place the player on the ground
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		SkillAs.Stop();
		ScoreManager.Instance.SkillEnd();
	}

	public void ResetState()
	{
		// Returns early while SkillTimerInit is still 0, so it does not overwrite the values with
		// zeros.
		if (SkillTimerInit == 0) return;
		SkillTimer = SkillTimerInit;
		MoveSpeed = MoveSpeedInit;
	}

	public override void OnUpdate()
	{
		m_FartRandTimer.Update();
		m_SkillTimer.Update();
		PlayAni(E_AniState.Skill);
		// When both A and D apply in the same frame, the two moves cancel out and the player ends
		// up facing right.
		if (Input.GetKey(KeyCode.A) || UIManager.Instance.GetFightPanel().m_LastKey == KeyCode.A)
		{
			Role.SetRoleDir(-1);
			transform.Translate(Vector3.left * Time.deltaTime * MoveSpeed);
		}
		if (Input.GetKey(KeyCode.D) || UIManager.Instance.GetFightPanel().m_LastKey == KeyCode.D)
		{
			Role.SetRoleDir(1);
			transform.Translate(Vector3.right * Time.deltaTime * MoveSpeed);
		}
		// The hit sphere is centred 0.5 above the player's position. OnDrawGizmos draws the same
		// sphere.
		var enems = Physics.OverlapSphere(transform.position + new Vector3(0, 0.5f), HitVoteDis, LayerMask.GetMask("Enemy"));
		foreach (var item in enems)
		{
			var enemy = item.GetComponent<EnemyRoleN>();
			// Enemies already in Repel are skipped, so each one is switched to Repel only once
			// while it stays there.
			if (enemy.GetCurState() != E_AniState.Repel)
			{
				enemy.ChangeState(E_AniState.Repel);
				PlayerRole.Instance.ShowAtkEff(1);
			}
		}
	}

	public void StopSkillAudio()
	{
		SkillAs.Stop();
	}

	public void SuspendSkillAudio(bool isSuspend)
	{
		if (isSuspend)
		{
			// Setting the volume to 0, rather than stopping, lets the loop resume in place.
			SkillAs.volume = 0;
		}
		else
		{
			// Resuming restores the volume only if effect sounds are allowed.
			if (SoundManager.instance.IsCanPlayEffSound())
			{
				SkillAs.volume = 1;
			}
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position + new Vector3(0, 0.5f), HitVoteDis);
	}
}

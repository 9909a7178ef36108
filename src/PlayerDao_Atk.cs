/*
 * Knife flash-attack state. On entry it reads the player's power, which picks distance, speed and
 * stop threshold, and sends every enemy in range into a flash or death state. It also starts a
 * dash move and a delayed slash effect. OnUpdate then drives the timer and the move each frame.
 * When the attack animation completes, it returns to knife idle or plain idle depending on
 * ScoreManager's knife state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDao_Atk : RoleState
{
    [InspectorShow("力量1一闪距离")]
	public float AtkDis1;
    [InspectorShow("力量1一闪距离目标多少停止")]
    public float AtkAsTarget1 = 0.01f;
    [InspectorShow("力量1一闪位移速度")]
    public float AtkSpeed1;

    [InspectorShow("力量2一闪距离")]
	public float AtkDis2;
    [InspectorShow("力量2一闪距离目标多少停止")]
    public float AtkAsTarget2 = 0.01f;
	[InspectorShow("力量2一闪位移速度")]
	public float AtkSpeed2;

    [InspectorShow("力量3一闪距离")]
	public float AtkDis3; 
    [InspectorShow("力量3一闪距离目标多少停止")]
    public float AtkAsTarget3 = 0.01f;
    [InspectorShow("力量3一闪位移速度")]
	public float AtkSpeed3;
	[InspectorShow("攻击特效出现时间")]
	public float AtkEffShowTime;
	[InspectorShow("特效偏移")]
	public Vector2 EffOffset;

	private MoveModel m_Move;

	private Timer m_EffShowTimer;
    private bool m_IsAtkComplete;

    


	private List<EnemyRoleN> die;

	public override void OnEnter()
	{
        // Any power other than 1 or 2 falls through to the tier-3 settings; for example, 0 uses
        // AtkDis3.
        int hitnum = PlayerRole.Instance.GetCurPower();
        Debug.Log(hitnum);

		//同步延迟播放攻击动画
		Transform trans = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/yishanEff");

		// The effect is spawned hidden and placed now, but only shown after AtkEffShowTime. Its x
		// scale equals the facing direction, which mirrors it when facing left.
		trans.gameObject.SetActive(false);
		trans.position = PlayerRole.Instance.transform.position + new Vector3(EffOffset.x, EffOffset.y,-2);
		trans.localScale = new Vector3(PlayerRole.Instance.GetDir(), 1, 1);

		m_EffShowTimer = new Timer(AtkEffShowTime).OnComplete(() =>
		{
			UIManager.Instance.GetFightPanel().ShowPowerImg(0);
			trans.gameObject.SetActive(true);
			// The clip name is "yishan" plus the power, so a clip must exist for each power value
			// reached.
			trans.GetComponentInChildren<Animation>().Play("yishan" + hitnum);

			// Random.Range with ints excludes the upper bound, giving clips dao_atk1 to dao_atk3.
			int index = Random.Range(1, 4);
			SoundManager.instance.PlaySoundAsPath("Sound/hero/dao_atk" + index);
		});
		m_EffShowTimer.Start();


        if (hitnum == 1)
        {
            die = EnemyManager.Instance.GetAFlashEnemy(AtkDis1);
            m_Move = new MoveModel(transform, AtkDis1, Role.GetDirV3(), AtkSpeed1, AtkAsTarget1);
        }
		else if (hitnum == 2)
        {
            die = EnemyManager.Instance.GetAFlashEnemy(AtkDis2);
            m_Move = new MoveModel(transform, AtkDis2, Role.GetDirV3(), AtkSpeed2, AtkAsTarget2);
        }
		else
        {
            die = EnemyManager.Instance.GetAFlashEnemy(AtkDis3);
            m_Move = new MoveModel(transform, AtkDis3, Role.GetDirV3(), AtkSpeed3, AtkAsTarget3);
        }

		//一闪死亡

		for (int i = 0; i < die.Count; i++)
		{
			if (PlayerRole.Instance.IsEnemy(die[i]))
			{
				// An enemy with ID 3 that has not yet been flashed is only put into EnemyFlash.
				// One that was already flashed dies.
				if (die[i].EnemyID == 3 && !die[i].GetIsFlash())
				{
					die[i].ChangeState(E_AniState.EnemyFlash);
				}
				else
				{
                    die[i].ChangeState(E_AniState.EnemyAFlashDie);
				}
			}
			else if (die[i] != null)
			{

				die[i].ChangeState(E_AniState.EnemyAFlashDie);
			}
		}

		UIManager.Instance.AddAngerKill();

		m_Move.Start();
		CamerManager.Instance.PlayPull();
		int rand = Random.Range(1, 4);
		// This sound plays immediately. The timer callback plays a second random dao_atk clip when
		// the effect appears.
		SoundManager.instance.PlaySoundAsPath("Sound/hero/dao_atk" + rand);
	}

	public override void OnExit()
	{
		PlayerRole.Instance.ShowHitEff(0);
		// Stops the dash if the state is left before the animation finishes.
		m_Move.Stop();
	}

	public override void OnUpdate()
	{
		m_EffShowTimer.Update();
		m_Move.Update();
		PlayAni(E_AniState.Player_Dao_Atk);

		if (IsPlayAniToComplete(E_AniState.Player_Dao_Atk))
		{
			BuffManager.Instance.OnPlayerFlashAtkEnd();
			if (ScoreManager.Instance.GetKnifeState())
			{
				Role.ChangeState(E_AniState.Player_Dao_Idle);
			}
			else
			{
				Role.ChangeState(E_AniState.Idle);
			}
		}
	}
}

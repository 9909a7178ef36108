/*
 * Drives the player fighter from keyboard and on-screen input through a state manager, gating each
 * action on the current animation state and pause flag. Update is the hub: it ticks the timers and
 * state machine, handles a death freeze, turns key presses into run, dash, skill, shockwave and
 * guard requests, pulls souls, and shows one beginner hint. OnHit resolves each incoming enemy
 * blow as a guard, a perfect guard or a clean hit, and it locks a single opponent in m_Enemy until
 * ClearHitEnemy releases it. Health, power, weapon effects and skins are kept here and mirrored to
 * the shared UI, score and buff managers. RestRoleOnGameReset and PlayerResurrected restore state
 * between rounds, and ContinuPlaying brings the fighter back into view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerRole : RoleBase
{
    /// <summary>
    /// Current soul pull radius used by Update; it stays 0 until RestRoleOnGameReset copies SoluDis
    /// in, and SetSoulDis then grows it.
    /// </summary>
    private float m_CurSoulDis;


    [InspectorShow("吸魂的半径")]
    public float SoluDis = 1f;

    /// <summary>
    /// The global Instance is assigned in Init, so every caller that reaches through it depends on
    /// Init having run first.
    /// </summary>
    public PlayerRoleStateManager m_StateManager;
    public static PlayerRole Instance;
    /// <summary>
    /// The enemy locked into the current guard exchange; while it is set, OnHit ignores blows from
    /// every enemy.
    /// </summary>
    private EnemyRoleN m_Enemy;
    /// <summary>
    /// Starting health from the Inspector, copied into both current and max health by Init and by
    /// each round reset.
    /// </summary>
    public int Hp;
    private int m_CurHp = 0;
    private int m_HpMax = 0;

    public List<float> Power;

    public List<ParticleSystem> m_AtkEfflist;

    private Dictionary<int, ParticleSystem> m_AtkEffDic = new Dictionary<int, ParticleSystem>();

    public ParticleSystem m_WeaponEff;

    public List<ParticleSystem> m_HitEff;
    private Dictionary<int, ParticleSystem> m_HitEffDic = new Dictionary<int, ParticleSystem>();

    private PlayerWeapon m_PlayerWeapon;
    private int m_HitNum;

    private bool m_Died = false;

    private DoubleKey m_Dash_A;
    private DoubleKey m_Dash_D;

    /// <summary>
	/// 是否该按下左键
	/// </summary>
	private bool m_IsLeftDown = false;
    /// <summary>
    /// 是否该按下右键
    /// </summary>
    private bool m_IsRightDown = false;

    /// <summary>
    /// The movement key that currently owns the run. It stays None when nothing is held, and Update
    /// forces the Run state every frame while it is A or D.
    /// </summary>
    private KeyCode m_LastDown = KeyCode.None;

    private Animation m_PlaySmoke;

    private int m_CurPower;

    private bool m_IsFartSkll = false;

    private bool m_IsMaxProwerAsFist = false;

    private bool m_IsMaxProwerAsKnife = false;

    /// <summary>
    /// The first timer hides the title after movement starts, and the second hides it after
    /// ContinuPlaying shows it; both close the same title.
    /// </summary>
    private Timer m_ShowTitle;
    private Timer m_ShowTitleTimerCd;
    /// <summary>
    /// Keeps the title timer to one start per round; RestRoleOnGameReset clears it.
    /// </summary>
    private bool m_ShowOnce = false;

    /// <summary>
    /// One weapon effect copy per WeaponRoot child, built lazily on the first ShowWeaponEff call.
    /// </summary>
    private List<ParticleSystem> m_WeaponRootEff = new List<ParticleSystem>();

    private Transform m_ResistEff;

    private SkinnedMeshRenderer m_Render;

    public MeshRenderer m_Hat;
    /// <summary>
    /// Set when Space fired a shockwave, so that releasing Space skips DefToIdle; it is cleared on
    /// that release.
    /// </summary>
    [HideInInspector]
    public bool m_IsFire = false;

    /// <summary>
    /// Set once the beginner hint callback has run, which stops Update from checking enemy
    /// distances for the hint.
    /// </summary>
    private bool m_IsShowGameTips = false;

    /// <summary>
    /// Must run before any other member is used, because it fills the state manager, the timers,
    /// the resist effect, the weapon, the renderer and the global Instance that the rest of the
    /// class reaches without null checks.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
        m_StateManager = transform.GetComponent<PlayerRoleStateManager>();
        m_StateManager.Init();
        m_Dash_A = new DoubleKey(KeyCode.A);
        m_Dash_D = new DoubleKey(KeyCode.D);

        // Both timers only close the fight panel title, and each fires only after it is started
        // elsewhere.
        m_ShowTitle = new Timer(1, false);
        m_ShowTitle.OnComplete(() =>
        {
            UIManager.Instance.GetFightPanel().ShowTitle(false);
        });

        m_ShowTitleTimerCd = new Timer(2, false);
        m_ShowTitleTimerCd.OnComplete(() =>
        {
            UIManager.Instance.GetFightPanel().ShowTitle(false);
        });

        m_ResistEff = transform.Find("Qigong_Exit");

        m_PlayerWeapon = transform.GetComponentInChildren<PlayerWeapon>();
        // Current and max health both start at Hp; AddMaxHp later raises them together.
        m_CurHp = Hp;
        m_HpMax = Hp;
        m_Render = transform.GetComponentInChildren<SkinnedMeshRenderer>();
    }

    /// <summary>
    /// The fighter stays hidden from its first frame until ContinuPlaying reactivates it.
    /// </summary>
    public void Start()
    {
        this.gameObject.SetActive(false);
    }

    public void SetLaskKey(KeyCode key)
    {
        m_LastDown = key;
    }

    /// <summary>
    /// Keyboard run request. It only claims direction when no key owns the run, so the first held
    /// key wins; holding A then pressing D keeps running left until A is released.
    /// </summary>
    public void Run(bool isLeft)
    {
        if (!m_CanCtrl)
            return;

        if (!IsCanMove())
        {
            return;
        }
        if (isLeft)
        {
            // Once m_LastDown is set, Update keeps entering Run facing that way, so this branch
            // only has to pick the owner.
            if (m_LastDown == KeyCode.None)
            {
                m_LastDown = KeyCode.A;
                Instance.SetRoleDir(-1);
            }
        }
        else
        {
            if (m_LastDown == KeyCode.None)
            {
                Instance.SetRoleDir(1);
                m_LastDown = KeyCode.D;
            }
        }
        // The first movement of a round starts the title hide timer a single time.
        if (!m_ShowOnce)
        {
            m_ShowTitle.Start();
            m_ShowOnce = true;
        }
    }

    /// <summary>
    /// On-screen button run request. Unlike the keyboard path it always overrides the owning key,
    /// so the newest button decides direction, and it never starts the title timer.
    /// </summary>
    public void Run(MoveBtn.E_MoveType type)
    {
        if (!m_CanCtrl)
            return;
        if (!IsCanMove())
        {
            return;
        }
        switch (type)
        {
            case MoveBtn.E_MoveType.Left:
                {
                    Instance.SetRoleDir(-1);
                    m_LastDown = KeyCode.A;
                    break;
                }
            case MoveBtn.E_MoveType.Right:
                {
                    Instance.SetRoleDir(1);
                    m_LastDown = KeyCode.D;
                    break;
                }

        }
    }

    /// <summary>
    /// Stops running only when the released key is the one that owns the run. Example: hold A,
    /// press D, release D and nothing happens; release A and the fighter idles, and on the next
    /// frame the still-held D claims the run.
    /// </summary>
    public void RunToIdle(bool isLeft)
    {
        if (!m_CanCtrl)
            return;
        if (!IsCanMoveToIdle())
        {
            return;
        }
        if (isLeft)
        {
            if (m_LastDown == KeyCode.A)
            {
                m_StateManager.ChangeState(E_AniState.Idle);
                m_LastDown = KeyCode.None;
            }
        }
        else
        {
            if (m_LastDown == KeyCode.D)
            {
                m_StateManager.ChangeState(E_AniState.Idle);
                m_LastDown = KeyCode.None;
            }
        }
    }

    /// <summary>
    /// Button version that stops running no matter which direction owns the run.
    /// </summary>
    public void RunToIdle()
    {
        if (!m_CanCtrl)
            return;
        if (!IsCanMoveToIdle())
        {
            return;
        }
        m_StateManager.ChangeState(E_AniState.Idle);
        m_LastDown = KeyCode.None;
    }


    /// <summary>
    /// Faces the given side before entering Dash. Clearing m_LastDown keeps Update from forcing Run
    /// over the dash on the next frame.
    /// </summary>
    public void Dash(bool isLeft)
    {
        if (!m_CanCtrl)
            return;
        if (IsCanDash())
        {
            SetRoleDir(isLeft ? -1 : 1);
            m_StateManager.ChangeState(E_AniState.Dash);
            m_LastDown = KeyCode.None;
            if (!m_ShowOnce)
            {
                m_ShowTitle.Start();
                m_ShowOnce = true;
            }
        }
    }

    /// <summary>
    /// Dashes in the current facing, which is how both Q and E reach it from Update.
    /// </summary>
    public void Dash()
    {
        if (!m_CanCtrl)
            return;
        if (IsCanDash())
        {
            m_StateManager.ChangeState(E_AniState.Dash);
            m_LastDown = KeyCode.None;
            if (!m_ShowOnce)
            {
                m_ShowTitle.Start();
                m_ShowOnce = true;
            }
        }
    }

    public void DefReady()
    {
        if (IsCanDefReady())
        {
            // Both guard states get their flag cleared before entry, so IsCanDefReadyToIdle can
            // let the guard drop again until a state sets it. Clearing m_LastDown stops Update
            // from forcing Run; a held A is rejected by IsCanMove while guarding and resumes after
            // Idle.
            m_LastDown = KeyCode.None;
            ((GetRoleState(E_AniState.DefReady)) as PlayerDefReady).SetCdef(false);
            ((GetRoleState(E_AniState.Player_Dao_DefReady)) as PlayerDao_DefReady).SetCdef(false);
            m_StateManager.ChangeState(E_AniState.DefReady);

        }
    }

    /// <summary>
    /// Only reached from Update after the shockwave buff check, and it clears the run owner so Run
    /// does not override Fire.
    /// </summary>
    public void Fire()
    {
        if (!m_CanCtrl)
            return;

        if (IsCanFire())
        {
            m_LastDown = KeyCode.None;
            ChangeState(E_AniState.Fire);
        }
    }

    /// <summary>
    /// Dropping the guard hides the power image and steps the guard scoring: the first drop only
    /// arms m_IsCanResetDefHit, and every later drop with it already armed resets the score values.
    /// </summary>
    public void DefToIdle()
    {
        if (!m_CanCtrl)
            return;
        if (IsCanDefReadyToIdle())
        {
            m_StateManager.ChangeState(E_AniState.Idle);
            UIManager.Instance.GetFightPanel().ShowPowerImg(0);
            if (!ScoreManager.Instance.m_IsCanResetDefHit)
            {
                ScoreManager.Instance.m_IsCanResetDefHit = true;
            }
            else
            {
                ScoreManager.Instance.ResetValue();
            }


        }
    }

    /// <summary>
    /// The skill needs the anger gauge at exactly 100 besides an idle or running state; the fight
    /// panel is told after the state change.
    /// </summary>
    public void ChangeSkill()
    {
        if (!m_CanCtrl)
            return;
        if (IsCanSkill() && UIManager.Instance.GetAngerKill() == 100)
        {
            m_LastDown = KeyCode.None;
            m_StateManager.ChangeState(E_AniState.Skill);
            UIManager.Instance.GetFightPanel().OnSkillBtn();
        }
    }

    /// <summary>
    /// False until SetPlayerCanCtrl(true), which the round reset and revival call; while false,
    /// every input method except DefReady returns at once.
    /// </summary>
    private bool m_CanCtrl = false;

    public void SetPlayerCanCtrl(bool can)
    {
        m_CanCtrl = can;
    }

    public bool GetPlayerCanCtrl()
    {
        return m_CanCtrl;
    }

    public bool IsDie()
    {
        return m_Died;
    }

    public override void ChangeState(E_AniState state)
    {
        m_StateManager.ChangeState(state);
    }


    public override E_AniState GetCurState()
    {
        return m_StateManager.GetCurState();
    }

    public override RoleState GetRoleState(E_AniState state)
    {
        return m_StateManager.GetRoleState(state);
    }

    /// <summary>
    /// Allows the skill only from fist or knife idle and run states while unpaused; Open and every
    /// other state refuse it.
    /// </summary>
    private bool IsCanSkill()
    {
        if (GameManager.Instance.IsGamePause())
        {
            return false;
        }
        if (GetCurState() == E_AniState.Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Run)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Open)
        {
            return false;
        }

        if (GetCurState() == E_AniState.Player_Dao_Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Player_Dao_Run)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Movement is allowed only from idle or run states of either weapon; the explicit Open and
    /// Fire checks give the same false that the final return would.
    /// </summary>
    private bool IsCanMove()
    {
        if (GameManager.Instance.IsGamePause())
        {
            return false;
        }
        if (GetCurState() == E_AniState.Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Run)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Open)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Fire)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Player_Dao_Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Player_Dao_Run)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only a running state can drop to idle, so a key release during a dash, guard or attack is
    /// ignored.
    /// </summary>
    private bool IsCanMoveToIdle()
    {
        if (GameManager.Instance.IsGamePause())
        {
            return false;
        }
        if (GetCurState() == E_AniState.Run)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Open)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Fire)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Player_Dao_Run)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Dash is allowed from the same idle and run states as movement.
    /// </summary>
    private bool IsCanDash()
    {
        if (GameManager.Instance.IsGamePause())
        {
            return false;
        }
        if (GetCurState() == E_AniState.Fire)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Run)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Open)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Player_Dao_Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Player_Dao_Run)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Guarding is refused during attacks, guards, dash, weak, skill, Open, Fire and death, and
    /// allowed from any other state, including idle and run.
    /// </summary>
    private bool IsCanDefReady()
    {
        if (GameManager.Instance.IsGamePause())
        {
            return false;
        }
        if (GetCurState() == E_AniState.Die)
        {
            return false;
        }
        if (GetCurState() == E_AniState.AtkFast)
        {
            return false;
        }
        if (GetCurState() == E_AniState.AtkHeavy)
        {
            return false;
        }
        if (GetCurState() == E_AniState.DefReady)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Def)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Dash)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Weak)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Skill)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Open)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Fire)
        {
            return false;
        }

        if (GetCurState() == E_AniState.Player_Dao_Atk)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Player_Dao_DefDone)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Player_Dao_DefReady)
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Fire, and so the shockwave, is allowed only from idle or run of either weapon.
    /// </summary>
    private bool IsCanFire()
    {
        if (GameManager.Instance.IsGamePause())
        {
            return false;
        }
        if (GetCurState() == E_AniState.Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Run)
        {
            return true;
        }

        if (GetCurState() == E_AniState.Player_Dao_Run)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Player_Dao_Idle)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when the fighter is in the fist or knife guard state and that state's flag is
    /// still false, the flag DefReady cleared on entry; once a state sets it, releasing Space
    /// leaves the guard in place.
    /// </summary>
    private bool IsCanDefReadyToIdle()
    {
        if (GameManager.Instance.IsGamePause())
        {
            return false;
        }
        if (GetCurState() == E_AniState.Def)
        {
            return false;
        }
        if (GetCurState() == E_AniState.AtkHeavy)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Die)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Fire)
        {
            return false;
        }

        if (!((GetRoleState(E_AniState.DefReady)) as PlayerDefReady).IsCdef())
        {
            if (GetCurState() == E_AniState.DefReady)
            {

                return true;
            }

        }
        if (GetCurState() == E_AniState.Player_Dao_DefDone)
        {
            return false;
        }
        if (GetCurState() == E_AniState.Player_Dao_Atk)
        {
            return false;
        }
        if (!((GetRoleState(E_AniState.Player_Dao_DefReady)) as PlayerDao_DefReady).IsCdef())
        {

            if (GetCurState() == E_AniState.Player_Dao_DefReady)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Timers and the state machine tick before the death check, so they keep running after death
    /// while input, soul pulling and hints stop.
    /// </summary>
    private void Update()
    {
        m_ShowTitleTimerCd.Update();
        m_ShowTitle.Update();
        m_StateManager._Update();
        m_Dash_A.UpDate();
        m_Dash_D.UpDate();


        // Replays the Die clip whenever the animator's base layer is in any other state, pinning
        // the corpse pose after death.
        if (m_Died)
        {
            AnimatorStateInfo info = GetAnimator().GetCurrentAnimatorStateInfo(0);
            if (!info.IsName(E_AniState.Die.ToString()))
                GetAnimator().Play(E_AniState.Die.ToString());
            return;
        }

        // Before the game starts only the timers and state machine run.
        if (!GameManager.Instance.IsGameStart())
        {
            return;
        }


        // GetKey fires every held frame, while GetKeyUp fires once, so Run is retried each frame
        // and RunToIdle runs only on release.
        if (Input.GetKey(KeyCode.A))
        {
            Run(true);
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            RunToIdle(true);
        }

        if (Input.GetKey(KeyCode.D))
        {
            Run(false);
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            RunToIdle(false);
        }


        if (Input.GetKeyDown(KeyCode.F))
        {
            ChangeSkill();
        }

        // Q and E both dash in the current facing; holding them retries each frame, but IsCanDash
        // refuses once Dash is entered.
        if (Input.GetKey(KeyCode.Q))
        {
            Dash();
        }
        if (Input.GetKey(KeyCode.E))
        {
            Dash();
        }

        // With the shockwave buff, Space fires and uses the buff instead of guarding, provided
        // Fire is allowed; without it, Space raises the guard.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (BuffManager.Instance.GetIsCanShockWave())
            {
                if (IsCanFire())
                {
                    Instance.Fire();
                    BuffManager.Instance.SetIsCanShockWave(false);
                    m_IsFire = true;

                }
            }
            else
            {
                // While a shockwave press is still held, the rest of this frame is skipped,
                // including forced run, soul pulling and hints.
                if (!m_IsFire)
                    Instance.DefReady();
                else
                {
                    return;
                }


            }
        }
        // Releasing after a shockwave only clears m_IsFire, so the guard drop logic never sees a
        // fire press.
        if (Input.GetKeyUp(KeyCode.Space))
        {
            if (!m_IsFire)
                Instance.DefToIdle();

            m_IsFire = false;
        }


        // The owning key re-asserts facing and the Run state every frame until RunToIdle or an
        // action clears it.
        if (m_LastDown != KeyCode.None)
        {
            if (m_LastDown == KeyCode.A)
            {
                SetRoleDir(-1);
            }
            else
            {
                SetRoleDir(1);
            }
            m_StateManager.ChangeState(E_AniState.Run);
        }

        // Every collider on the Soul layer within the current radius must carry a Soul component,
        // which is told to fly to the fighter each frame it stays in range.
        Collider[] colliders = Physics.OverlapSphere(this.transform.position, m_CurSoulDis, LayerMask.GetMask("Soul"));
        if (colliders.Length != 0)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].GetComponent<Soul>().MoveToRole();
            }
        }

        // In beginner mode, the first front enemy that is eye to eye and within its own heavy
        // attack distance triggers the hint. ShowText repeats each frame until its callback sets
        // m_IsShowGameTips, resumes the game and hides the panel.
        if (GameManager.Instance.GetPlayerType() && !m_IsShowGameTips){
            List<EnemyRoleN> l_ShowTips = EnemyManager.Instance.GetPlayForntEnemys();
            foreach (var item in l_ShowTips)
            {
                if (Vector2.Distance(this.transform.position,item.transform.position)<=((item.GetRoleState(E_AniState.AtkHeavy) as EnemyHeavyAtk).m_AtkDis) && item.IsEyeToEye()){
                    UIManager.Instance.GetFightPanel().GetNoobTips().m_LeftBtn.transform.SetAsFirstSibling();
                    UIManager.Instance.GetFightPanel().GetNoobTips().m_RightBtn.transform.SetAsFirstSibling();
                    UIManager.Instance.GetFightPanel().GetNoobTips().ShowText(true,"耐心等待敌人出刀，伺机入白刃！",()=>{
                        m_IsShowGameTips = true;
                        GameManager.Instance.GameContinue();
                        UIManager.Instance.GetFightPanel().GetNoobTips().gameObject.SetActive(false);
                        UIManager.Instance.GetFightPanel().GetNoobTips().m_IsMove = false;
                    },true);
                    break;
                }
            }
        }


    }

    private void OnDrawGizmos()
    {

    }

    public int GetCurHp()
    {
        return m_CurHp;
    }
    public int GetMaxHp()
    {
        return m_HpMax;
    }

    /// <summary>
    /// Resolves an enemy blow. With no locked opponent, a guard that the guard state accepts
    /// against a facing enemy locks both fighters into Def; otherwise the blow lands. A perfect
    /// guard, marked by the flag, restores one health.
    /// </summary>
    public void OnHit(EnemyRoleN enemy)
    {
        if (m_Died)
        {
            return;
        }
        if (m_Enemy == null)
        {
            if (IsDefReadyVote() && enemy.IsEyeToEye())
            {
                m_Enemy = enemy;

                ChangeState(E_AniState.Def);
                enemy.ChangeState(E_AniState.Def);

                // A locked enemy whose fake attack has a random value other than -1 cancels a
                // pending buff real attack.
                if ((m_Enemy.GetRoleState(E_AniState.FakeAtk) as EnemyFakeAtk).m_AtkRandom != -1 && BuffManager.Instance.IsRealyAtk())
                {
                    BuffManager.Instance.SetRealyAtk(false);
                }

                if (((GetRoleState(E_AniState.DefReady)) as PlayerDefReady).IsCdef())
                {
                    ShowWeakJumpText(CommonJump.JumpType.CDef);
                    BuffManager.Instance.OnPlayCDef();
                    AddHp();
                    Singleton<NoviceManager>.Instance.UnLockAsNovice(7);

                }
                else
                {
                    // A plain guard shows its text only once the guard hit count is nonzero.
                    if(ScoreManager.Instance.GetCurDefHit() != 0){
                        ShowWeakJumpText(CommonJump.JumpType.Def);
                    }                   
                }
                // Enemy ID 2 always adds a guard count, and with the knife also shows the Double
                // text and adds score.
                if (enemy.EnemyID == 2)
                {
                    if (ScoreManager.Instance.GetKnifeState())
                    {
                        Instance.ShowWeakJumpText(CommonJump.JumpType.Double);
                        ScoreManager.Instance.AddScore(true);
                    }
                    ScoreManager.Instance.AddDefEnemyAs2();
                }
            }
            else
            {

                // A landed blow plays the hit sound, tells the buff manager, adds anger and resets
                // the score chain; health itself is not lowered here.
                enemy.PlaySound(E_AniState.AtkHit);
                BuffManager.Instance.OnPlayerLostHp();
                UIManager.Instance.AddAngerKill(UIManager.Instance.AngerGetNumAsHit);
                ScoreManager.Instance.ResetValue();
            }
        }
    }

    /// <summary>
    /// Matches by m_Id, so it is false when either side is null.
    /// </summary>
    public bool IsEnemy(EnemyRoleN enemy)
    {
        if (enemy == null)
        {
            return false;

        }
        if (m_Enemy == null)
        {
            return false;
        }
        return enemy.m_Id == m_Enemy.m_Id;
    }

    public EnemyRoleN GetEnemy()
    {
        return m_Enemy;
    }

    /// <summary>
    /// The guard check follows the current weapon, asking the knife guard state when ScoreManager
    /// reports the knife and the fist guard state otherwise.
    /// </summary>
    public bool IsDefReadyVote()
    {
        if (ScoreManager.Instance.GetKnifeState())
        {
            return ((m_StateManager.GetRoleState(E_AniState.Player_Dao_DefReady) as PlayerDao_DefReady).IsDefReadyVote());
        }
        return ((m_StateManager.GetRoleState(E_AniState.DefReady) as PlayerDefReady).IsDefReadyVote());
    }

    /// <summary>
    /// States in which an enemy may strike, including both guard states and Fire, so OnHit can then
    /// turn a strike into a guard.
    /// </summary>
    public bool IsCanHit()
    {
        if (GetCurState() == E_AniState.Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Run)
        {
            return true;
        }
        if (GetCurState() == E_AniState.DefReady)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Weak)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Fire)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Player_Dao_Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Player_Dao_Run)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Player_Dao_DefReady)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Narrower than IsCanHit: only idle, run and weak states may lose health, so guarding and
    /// firing never do.
    /// </summary>
    public bool IsCanLostHp()
    {
        if (GetCurState() == E_AniState.Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Weak)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Run)
        {
            return true;
        }

        if (GetCurState() == E_AniState.Player_Dao_Idle)
        {
            return true;
        }
        if (GetCurState() == E_AniState.Player_Dao_Run)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With no argument the lock is always cleared; with an enemy it clears only when that enemy's
    /// m_Id matches the locked one.
    /// </summary>
    public void ClearHitEnemy(EnemyRoleN enemy = null)
    {
        if (enemy == null)
        {
            m_Enemy = null;
            return;
        }

        if (m_Enemy == null)
        {
            return;
        }

        if (m_Enemy.m_Id == enemy.m_Id)
        {
            m_Enemy = null;
        }
    }


    /// <summary>
    /// Knocks into HitFly every front enemy, other than the locked opponent, that is within one
    /// unit and not already flying; m_HitNum of 0 skips it.
    /// </summary>
    public void PlayerFrontEnemyToFiyHit()
    {
        if (m_HitNum == 0)
        {
            return;
        }
        List<EnemyRoleN> enemys = EnemyManager.Instance.GetPlayForntEnemys();
        for (int i = 0; i < enemys.Count; i++)
        {
            if (!IsEnemy(enemys[i]))
            {
                if (Vector3.Distance(enemys[i].transform.position, this.transform.position) < (1f))
                {
                    if (enemys[i].GetCurState() != E_AniState.HitFly)
                    {
                        enemys[i].ChangeState(E_AniState.HitFly);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Raises current and max health by the same amount, so a 2/3 fighter given 1 becomes 3/4.
    /// </summary>
    public void AddMaxHp(int hp)
    {
        m_CurHp += hp;
        m_HpMax += hp;
        UIManager.Instance.SetHpImgCount(m_HpMax);
    }

    /// <summary>
    /// Adds one and clamps to max, so 3/3 stays 3/3.
    /// </summary>
    public void AddHp()
    {
        m_CurHp += 1;
        if (m_CurHp >= m_HpMax)
        {
            m_CurHp = m_HpMax;
        }
    }

    /// <summary>
    /// Each call lowers health by one and counts the loss, clamping at zero. The death sequence
    /// runs only on the first drop to zero, because m_Died blocks a repeat; the UI update and the
    /// head effect still run on every call.
    /// </summary>
    public void LostHp()
    {
        m_CurHp -= 1;
        ScoreManager.Instance.AddLostHpCount();
        if (m_CurHp <= 0)
        {
            m_CurHp = 0;
        }
        if (m_CurHp <= 0 && !m_Died)
        {
            m_Died = true;
            ChangeState(E_AniState.Die);
            SoundManager.instance.BgToPlayerDie();
            ShowResistEff(false);
            
            PropManager.Instance.ResetManager();

        }

        UIManager.Instance.ChangeHpImge(m_CurHp);

        // A fresh copy of the effect is loaded and placed one unit above the fighter on every
        // call.
        Animation cutHpEff = UnityEngine.Object.Instantiate(Resources.Load<Animation>("Prefabs/Effects/cutHpHead"));
        cutHpEff.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        cutHpEff.transform.position = this.transform.position + new Vector3(0, 1f, 0);
        cutHpEff.Play();
    }

    /// <summary>
    /// Loads hitEff_lv(num+1), so num 0 gives level 1. The x offset of 1 is mirrored by
    /// localScale.z, so a scale of -1 puts the effect one unit to the left, rotated 0 degrees; any
    /// other scale gives 180.
    /// </summary>
    public void ShowAtkEff(int num)
    {
        ParticleSystem atkEff = (Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/hitEff_lv" + (num + 1))).GetComponent<ParticleSystem>();
        atkEff.transform.position = transform.position + new Vector3(transform.localScale.z * 1f, .8f, -2f);
        atkEff.transform.localRotation = Quaternion.Euler(0, transform.localScale.z == -1 ? 0 : 180, 0f);
        atkEff.Play();
    }

    /// <summary>
    /// Same as above with a custom offset, whose x alone is mirrored by facing; offset (2, 1, 0) at
    /// scale -1 lands at x - 2.
    /// </summary>
    public void ShowAtkEff(int num, Vector3 offest)
    {
        ParticleSystem atkEff = (Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/hitEff_lv" + (num + 1))).GetComponent<ParticleSystem>();
        atkEff.transform.position = transform.position + new Vector3(transform.localScale.z * offest.x, offest.y, offest.z);
        atkEff.transform.localRotation = Quaternion.Euler(0, transform.localScale.z == -1 ? 0 : 180, 0f);
        atkEff.Play();
    }

    /// <summary>
    /// Places a fresh jump text at the fighter's position through its parent transform, then shows
    /// the given type.
    /// </summary>
    public void ShowWeakJumpText(CommonJump.JumpType type)
    {
        var item = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/CommonJump").GetComponentInChildren<CommonJump>();
        item.transform.parent.position = transform.position;
        item.Show(type);
    }

    public void ShowResistEff(bool show)
    {
        m_ResistEff.gameObject.SetActive(show);
    }

    /// <summary>
    /// Two or more activates and plays every weapon effect copy; anything lower hides them all.
    /// </summary>
    public void ShowWeaponEff(int num)
    {
        // Builds the copies once, one per WeaponRoot child, each zeroed at its root; with no roots
        // the list stays empty and the search runs again on the next call.
        if (m_WeaponRootEff.Count == 0)
        {
            WeaponRoot[] weaponRoots = transform.GetComponentsInChildren<WeaponRoot>();
            for (int i = 0; i < weaponRoots.Length; i++)
            {
                m_WeaponRootEff.Add(UnityEngine.Object.Instantiate(m_WeaponEff));
                m_WeaponRootEff[i].transform.SetParent(weaponRoots[i].transform);
                m_WeaponRootEff[i].transform.localPosition = Vector3.zero;
            }
        }
        if (num >= 2)
        {
            for (int i = 0; i < m_WeaponRootEff.Count; i++)
            {
                m_WeaponRootEff[i].gameObject.SetActive(true);
                m_WeaponRootEff[i].Play();
            }
        }
        else
        {
            for (int i = 0; i < m_WeaponRootEff.Count; i++)
            {
                m_WeaponRootEff[i].gameObject.SetActive(false);
            }

        }
    }

    public bool IsShowHitEff()
    {
        return m_HitEffDic.ContainsKey(0) && m_HitEffDic[0].gameObject.activeSelf;
    }

    public void ShowHitEff(int num)
    {

    }

    /// <summary>
    /// Stores the given power, but when the max power flag for the current mode is set, the value
    /// becomes 3. The knife flag applies when IsCanSnatchknife is true and the fist flag otherwise,
    /// so SetPower(1) with the fist flag set and no knife gives 3.
    /// </summary>
    public void SetPower(int value)
    {
        m_CurPower = value;
        if (ScoreManager.Instance.IsCanSnatchknife())
        {
            if (m_IsMaxProwerAsKnife)
            {
                m_CurPower = 3;
            }
        }
        else
        {
            if (m_IsMaxProwerAsFist)
            {
                m_CurPower = 3;
            }
        }
    }

    public int GetCurPower()
    {
        return m_CurPower;
    }

    public void SetIsMaxPowerAsFist(bool isMax)
    {
        m_IsMaxProwerAsFist = isMax;
    }

    public void SetIsMaxProwerAsKnife(bool isMax)
    {
        m_IsMaxProwerAsKnife = isMax;
    }

    /// <summary>
    /// Returns the fighter to a hidden, living, full-health state for a new round. Control is
    /// switched on here while the object stays hidden until ContinuPlaying. The state objects'
    /// recorded values are reset alongside the fields.
    /// </summary>
    public void RestRoleOnGameReset()
    {
        this.transform.Find("P_WhirlwindLeg").gameObject.SetActive(false);
        m_LastDown = KeyCode.None;
        m_Died = false;
        this.gameObject.SetActive(false);

        ScoreManager.Instance.ResetValue();
        m_Enemy = null;
        m_IsFartSkll = false;
        m_ShowOnce = false;

        m_ShowTitle.Stop();
        ShowResistEff(false);

        (GetRoleState(E_AniState.Skill) as PlayerSkill).ResetState();

        ShowWeapon(false);

        (GetRoleState(E_AniState.Run) as PlayerRun).ResetRecordValue();
        (GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ResetRecordValue();
        (GetRoleState(E_AniState.DefReady) as PlayerDefReady).ResetRecordValue();
        (GetRoleState(E_AniState.Player_Dao_DefReady) as PlayerDao_DefReady).ResetRecordValue();
        (GetRoleState(E_AniState.Dash) as PlayerDash).ResetRecordValue();
        m_IsMaxProwerAsFist = false;
        m_IsMaxProwerAsKnife = false;
        m_CurHp = Hp;
        m_HpMax = Hp;
        UIManager.Instance.SetHpImgCount(m_HpMax);
        Instance.SetPlayerCanCtrl(true);
        m_IsShowGameTips = false;
        // The soul radius goes back to the Inspector base, dropping every SetSoulDis increase.
        m_CurSoulDis = SoluDis;
        ShowWeaponEff(0);
    }

    /// <summary>
    /// 设置吸魂的半径
    /// </summary>
    public void SetSoulDis(float addValue)
    {
        // Adds a percentage of the base radius, and repeated calls accumulate: with SoluDis 1, two
        // calls of 50 take the radius from 1 to 2.
        m_CurSoulDis += SoluDis * (addValue / 100);
    }

    /// <summary>
    /// Asks the run, guard and dash state objects to store their current values, the counterpart of
    /// the ResetRecordValue calls in RestRoleOnGameReset.
    /// </summary>
    public void RecordValue()
    {
        (GetRoleState(E_AniState.Run) as PlayerRun).RecordValue();
        (GetRoleState(E_AniState.DefReady) as PlayerDefReady).RecordValue();
        (GetRoleState(E_AniState.Player_Dao_DefReady) as PlayerDao_DefReady).RecordValue();
        (GetRoleState(E_AniState.Dash) as PlayerDash).RecordValue();
        (GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).RecordValue();
    }

    /// <summary>
    /// Revives after death at full health with the anger gauge at 100. It also restarts the game
    /// flag, props and enemies and restores the last kill score, then leaves the fighter hidden
    /// with control on, like a round reset.
    /// </summary>
    public void PlayerResurrected()
    {
        BuffManager.Instance.m_Resist = false;
        ShowResistEff(false);
        this.transform.Find("P_WhirlwindLeg").gameObject.SetActive(false);
        m_CurHp =m_HpMax;
        m_LastDown = KeyCode.None;
        m_Died = false;
        this.gameObject.SetActive(false);
        m_Enemy = null;
        GameManager.Instance.m_IsGameStart = true;
        UIManager.Instance.SetAngerKill(100);
        UIManager.Instance.ResetHp();
        UIManager.Instance.GetFightPanel().ResetUI();
        ScoreManager.Instance.LoadLastKillEnemyScore();
        if (SoundManager.instance.m_IsCanPlayBgSound)
        {
            SoundManager.instance.bgSource.volume = .4f;
            SoundManager.instance.m_StartVolume = false;
        }
        Instance.SetPlayerCanCtrl(true);
        PropManager.Instance.StartCreatPorp();
        EnemyManager.Instance.OnPlayerResurrection();
    }

    public void SetFartSkill(bool isShow)
    {
        m_IsFartSkll = isShow;
    }

    public bool GetIsFartSkill()
    {
        return m_IsFartSkll;
    }

    /// <summary>
    /// Shows the title, starts the timer that hides it, shows the fighter and enters Open, which
    /// blocks moving, dashing, skill and fire until the state leaves.
    /// </summary>
    public void ContinuPlaying()
    {

        m_ShowTitleTimerCd.Start();
        UIManager.Instance.GetFightPanel().ShowTitle(true);
        this.gameObject.SetActive(true);
        ChangeState(E_AniState.Open);
    }

    public void FallSound()
    {
        SoundManager.instance.PlaySoundAsPath("Sound/hero/openlingFall", false);
    }

    /// <summary>
    /// Plays the landing sound, reuses one smoke instance created on first use and moved to the
    /// fighter, shows the speech bubble and saves a perfect landing.
    /// </summary>
    public void TouchSound()
    {
        SoundManager.instance.PlaySoundAsPath("Sound/hero/openlingTouch", false);

        if (m_PlaySmoke == null)
        {
            m_PlaySmoke = UnityEngine.Object.Instantiate(Resources.Load<Animation>("Prefabs/Effects/yanwuEff"));

        }
        m_PlaySmoke.transform.position = transform.position;
        m_PlaySmoke.Play();

        UIManager.Instance.GetFightPanel().m_Qipao.ShowOpen();

        Singleton<SaveManager>.Instance.SavePerfectLanding();
    }

    /// <summary>
    /// Beginner mode starts the tips flow; otherwise enemies begin spawning.
    /// </summary>
    public void Ani_GameStart()
    {
        if (GameManager.Instance.GetPlayerType())
        {
            UIManager.Instance.GetFightPanel().GetNoobTips().OnGameStart();
        }
        else
        {
            EnemyManager.Instance.StartCreatEnemy();
        }

    }

    public void ShowWeapon(bool show){
        m_PlayerWeapon.gameObject.SetActive(show);

    }

    /// <summary>
    /// The hat shows only when the skin data has a non-empty Other entry, and that entry names its
    /// texture under Skin. Reading material gives each renderer its own material instance, so the
    /// texture change affects only this fighter.
    /// </summary>
    public void ChangeSkin()
    {
        string skinName = Singleton<SkinManager>.Instance.GetSkinName();
        if (string.IsNullOrEmpty(Singleton<SkinManager>.Instance.GetSkinData(skinName).Other))
        {
            m_Hat.gameObject.SetActive(false);

        }
        else
        {
            m_Hat.gameObject.SetActive(true);
            m_Hat.material.mainTexture = Resources.Load<Texture>("Skin/" + Singleton<SkinManager>.Instance.GetSkinData(skinName).Other);
        }
        m_Render.material.mainTexture = Resources.Load<Texture>("Skin/" + skinName);
    }

    /// <summary>
    /// Toggles the NoobTip child, and restarts its animator on the gantanhao state each time it is
    /// shown.
    /// </summary>
    public void ShowNoobTip(bool show)
    {
        this.transform.Find("NoobTip").gameObject.SetActive(show);
        if (show)
        {
            this.transform.Find("NoobTip/Ani").GetComponent<Animator>().Play("gantanhao");
        }
        
    }
}

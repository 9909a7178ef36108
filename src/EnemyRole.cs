/*
 * Drives one enemy: each frame it walks toward the target given by SetTarget, turns to face it,
 * waits a random cooldown and attacks when in range and facing the player, and runs its knock-back
 * and death motions. Init must run first, because it fetches the animator, collider and weapon and
 * builds the defend-to-die timer. PlayAni keeps m_CurState in step with the Animator, and Update
 * reads that state to chain the HitFly1, HitFly2 and HitFly3 phases. Hits arrive through Def, Die,
 * DashHit and FlyHit, which set m_TargetPos and, for flights, a Bezier path played by a DOTween
 * path tween.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人控制脚本
/// </summary>
public class EnemyRole : MonoBehaviour
{
    /// <summary>
    /// Written only through PlayAni, which also saves the previous value below; other enemies read
    /// m_CurState in OnCollisionEnter.
    /// </summary>
    public E_AniState m_CurState = E_AniState.Idle;//当前状态-粗略
    public E_AniState m_LastState = E_AniState.Idle;//上一个状态-粗略

    [InspectorShow("移动速度")]
    public float m_MoveSpeed = 1;
    [InspectorShow("攻击距离")]
    public float m_AtkDis = 1;
    /// <summary>
    /// Read as a minimum and maximum pair (index 0 and 1) for the random wait between attacks, so
    /// it needs at least two entries.
    /// </summary>
    [InspectorShow("攻击间隔")]
    public float[] m_AtkCD;
    /// <summary>
    /// These three lists are indexed by PlayerCtrManager.m_HitNum minus one, so m_HitNum must be at
    /// least 1 and each list needs an entry for every hit count the player can reach.
    /// </summary>
    [InspectorShow("死亡时被击退距离")]
    public List<float> m_DieDis;
    [InspectorShow("死亡时被击退速度")]
    public List<float> m_DieSpeed;
    [InspectorShow("死亡时被击退距离到达目标点")]
    public List<float> m_DieDisToTarget;

    [InspectorShow("被冲锋击退距离")]
    public float m_DashHitDis = 1;
    [InspectorShow("被冲锋击退高度")]
    public float m_DashHitHightDis = 1;
    [InspectorShow("被冲锋击退偏移")]
    public float m_DashHitOffest = .5f;
    /// <summary>
    /// Passed to DOPath as the tween duration in seconds, so a larger value makes the push slower.
    /// </summary>
    [InspectorShow("被冲锋击退速度")]
    public float m_DashHitSpeed = 1;

    [InspectorShow("被击飞最远距离")]
    public float m_MaxFlyDis = 1;
    [InspectorShow("被击飞最高点")]
    public float m_MaxFlyHightDis = 1;
    [InspectorShow("击飞曲线偏移")]
    public float m_FlyOffest = .5f;
    [InspectorShow("被击飞速度")]
    public float m_MaxFlySpeed = 1;
    [InspectorShow("被击飞后落地滑动速度")]
    public float m_FlyGlidSpeed;
    [InspectorShow("被击飞后落地滑动距离")]
    public float m_FlyGlidDis;
    /// <summary>
    /// Lerp only approaches its goal and never reaches it exactly, so the landing glide stops once
    /// the body is within this distance.
    /// </summary>
    [InspectorShow("被击飞后落地距离目标多少停止滑动")]
    public float m_FlyGlidTargetDis;

    [InspectorShow("被架招时几秒后死亡")]
    public float m_DefToDie = 1;
    /// <summary>
    /// Also the x offset the enemy is snapped to from the target while the player holds Def.
    /// </summary>
    [InspectorShow("被架招时修正距离")]
    public float m_CorrectDis = 1.88f;

    /// <summary>
    /// Element 0 is the ease curve for both the DashHit and FlyHit tweens, so the list must not be
    /// empty.
    /// </summary>
    public List<AnimationCurve> AnimationCurve;
    public List<AudioClip> m_Atk;
    public List<AudioClip> m_Die;
    public List<AudioClip> m_Hit;
    public List<AudioClip> m_Run;
    public AudioSource m_RunSource;

    public int m_Id;
    protected Animator m_Animator;
    protected BoxCollider m_BoxCollider;

    public bool m_IsFly = false;
    /// <summary>
    /// Set by the defend-to-die timer callback; while it is true, Update slides the body toward
    /// m_TargetPos and then sets m_Died.
    /// </summary>
    private bool m_IsDie = false;
    public bool m_Died = false;

    private Transform m_Target; // 目标
    private bool m_IsMove = true;//是否可移动游戏内部逻辑
    private bool m_IsAtkVote = false;//允许攻击
    private bool m_IsDashHit = false;//行走中
    private bool m_IsGlid = false;//落地滑步
    /// <summary>
    /// Stops the glide goal from being recomputed on every HitFly3 frame; nothing here resets it,
    /// so each enemy glides once.
    /// </summary>
    private bool m_IsGlidComplete = false;//滑步完毕


    /// <summary>
    /// Shared goal for the death slide, the landing glide and the flight paths; each hit overwrites
    /// it.
    /// </summary>
    private Vector3 m_TargetPos;//目标移动点
    private Vector3 m_OldTargetPos;//目标移动前点
    private Vector3[] m_Path;
    /// <summary>
    /// Latest knock-back tween; Update completes it early when the body lands during HitFly2.
    /// </summary>
    private Tweener tr;
    private ParticleSystem m_AtkEff;

    /// <summary>
    /// 武器
    /// </summary>
    private WeaponRoot m_WeaponRoot;

    /// <summary>
    /// 防守后延时几秒死亡
    /// </summary>
    private Timer DefToDieTimer;

    /// <summary>
    /// 未死亡的敌人
    /// </summary>
    public List<EnemyRole> m_OtherRole;

    /// <summary>
    /// 击飞高度
    /// </summary>
    private float curFlyHight;
    /// <summary>
    /// Height in the previous frame; HitFly1 compares against it to find the top of the arc.
    /// </summary>
    private float LastFlyHight;

    //攻击CD
    private float m_AtkCDTimer;
    /// <summary>
    /// True while a cooldown is counting, so the random wait is drawn once per attack rather than
    /// on every frame.
    /// </summary>
    private bool m_IsAtk = false;
    private float m_AtkRandomCD;

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(int id)
    {

        m_Animator = this.transform.GetComponentInChildren<Animator>();
        m_BoxCollider = this.transform.GetComponent<BoxCollider>();
        m_WeaponRoot = this.transform.GetComponentInChildren<WeaponRoot>();
        m_CurState = E_AniState.Idle;
        m_Id = id;
        // Die and DieToPlayerFastAtk call ResetStart on this timer, and Update ticks it every
        // frame. Its callback sets m_IsDie, which starts the death slide.
        DefToDieTimer = new Timer(m_DefToDie, false).OnComplete(delegate ()
        {
            PlayerCtrManager.Instance.PlayerFrontEnemyToFiyHit();
            PlayerCtrManager.Instance.m_Role.m_EnemyRole = null;
            PlayAni(E_AniState.Die);
            SoundManager.instance.PlayRoundClip(m_Die);
            m_RunSource.Stop();
            m_IsDie = true;
        });
    }

    /// <summary>
    /// 自己死亡
    /// </summary>
    private void SelfDie()
    {
        // Unlike the timer path there is no slide: m_Died and the disabled collider take effect at
        // once.
        PlayerCtrManager.Instance.m_Role.m_EnemyRole = null;
        PlayAni(E_AniState.Die);
        SoundManager.instance.PlayRoundClip(m_Die);
        m_Died = true;

        m_BoxCollider.enabled = false;

        m_RunSource.Stop();

    }

    private void Update()
    {
        // Ticked before the early return below, so the countdown and the death slide keep running
        // while the enemy is in the Die state.
        DefToDieTimer.Update();
        if (m_IsDie)
        {
            // Each frame Lerp covers m_DieSpeed*deltaTime of the remaining gap. For example, speed
            // 5 at 0.02 s covers 10% per frame, so the slide ends on reaching m_DieDisToTarget
            // rather than on exact arrival.
            if (Vector3.Distance(this.transform.position, m_TargetPos) > m_DieDisToTarget[PlayerCtrManager.Instance.m_HitNum - 1])
            {
                this.transform.position = Vector3.Lerp(this.transform.position, m_TargetPos, m_DieSpeed[PlayerCtrManager.Instance.m_HitNum - 1] * Time.deltaTime);
            }
            else
            {
                m_Died = true;
                m_IsDie = false;
                m_BoxCollider.enabled = false;
            }
        }

        // Nothing after this point runs for an enemy in Die, so it no longer moves, turns or
        // attacks.
        if (m_CurState == E_AniState.Die)
            return;

        // m_Target must be set through SetTarget before the first Update.
        m_IsMove = Vector3.Distance(this.transform.position, m_Target.position) > m_AtkDis;

        // While the player defends and this enemy is closer than m_CorrectDis, it is placed
        // exactly m_CorrectDis away along x, on the side IsTragetDir picks.
        if (Vector3.Distance(this.transform.position, m_Target.position) < m_CorrectDis
            && PlayerCtrManager.Instance.m_Role.GetCurAniState() == E_AniState.Def)
        {
            if (!IsTragetDir())
            {
                this.transform.position = m_Target.position + new Vector3(-m_CorrectDis, 0, 0);
            }
            else
            {
                this.transform.position = m_Target.position + new Vector3(m_CorrectDis, 0, 0);
            }
        }

        //移动
        if (IsCanMove())
        {
            // Facing is refreshed before each step, so the direction MoveToFront moves in and the
            // scale that IsFrontRoleIsPlayer checks agree.
            SetRoleFront();
            MoveToFront();
            if (!m_RunSource.isPlaying)
                m_RunSource.Play();
        }
        else
        {
            // Only a running enemy drops to Idle; attack and hit states are left for their own
            // logic to end.
            if (m_CurState == E_AniState.Run)
                PlayAni(E_AniState.Idle);
            m_RunSource.Stop();
        }

        //攻击
        if (Vector3.Distance(this.transform.position, m_Target.position) <= m_AtkDis)
        {
            if (IsCanAtk())
            {
                if (!m_IsAtk)
                {
                    // For example, with m_AtkCD of 1 and 3, a wait such as 2.1 s is drawn. Time
                    // accumulates only on frames where the enemy is in range, Idle and facing the
                    // player, and it is not reset when those conditions lapse.
                    m_AtkRandomCD = UnityEngine.Random.Range(m_AtkCD[0], m_AtkCD[1]);
                }
                m_IsAtk = true;
                m_AtkCDTimer += Time.deltaTime;
                if (m_AtkCDTimer >= m_AtkRandomCD)
                {

                    m_IsAtk = false;
                    m_AtkCDTimer = 0;
                    Atk();
                    SoundManager.instance.PlayRoundClip(m_Atk);
                }
            }

        }

        // The heavy attack ends once its clip passes 95% of its normalized time. The enemy returns
        // to Idle and turns to the target again, and the cooldown state is cleared so the next
        // wait is drawn fresh.
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("AtkHeavy"))
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
            {
                PlayAni(E_AniState.Idle);
                SetRoleFront();
                m_AtkCDTimer = 0;
                m_IsAtk = false;
            }
        }

        // HitFly1 lasts while the body rises; the first frame its height drops means the top of
        // the arc was passed, and the falling phase begins.
        if (m_CurState == E_AniState.HitFly1)
        {
            if (this.transform.position.y < LastFlyHight)
            {
                PlayAni(E_AniState.HitFly2);
            }
            LastFlyHight = this.transform.position.y;
        }

        if (m_CurState == E_AniState.HitFly2)
        {
            // The landing height scales with the player's Power for the current hit; Power 2, for
            // example, lands at y 0.2. Completing the tween sends it to its end state, so it no
            // longer drives the position during the glide.
            if (this.transform.position.y <= 0.1f * PlayerCtrManager.Instance.Power[PlayerCtrManager.Instance.m_HitNum - 1])
            {
                tr.Complete();
                PlayAni(E_AniState.HitFly3);
            }
        }

        if (m_CurState == E_AniState.HitFly3)
        {
            if (!m_IsGlidComplete)
            {
                m_IsGlid = true;
                // The glide goal is m_FlyGlidDis times Power along x, with the sign taken from the
                // negated scale z. For example, scale z 1, glide 2 and Power 1.5 give 3 units
                // toward negative x.
                m_TargetPos = this.transform.position + new Vector3(-this.transform.localScale.z, 0, 0) * m_FlyGlidDis * PlayerCtrManager.Instance.Power[PlayerCtrManager.Instance.m_HitNum - 1];
            }

        }

        if (m_IsGlid)
        {
            // Set on the first glide frame, which stops the HitFly3 block from moving the goal
            // while the glide runs.
            m_IsGlidComplete = true;
            if (Vector3.Distance(this.transform.position, m_TargetPos) > m_FlyGlidTargetDis)
            {
                this.transform.position = Vector3.Lerp(this.transform.position, m_TargetPos, m_FlyGlidSpeed * Time.deltaTime);
            }
            else
            {
                m_IsGlid = false;
            }
        }
    }

    /// <summary>
    /// 播放动作并缓存状态
    /// </summary>
    protected void PlayAni(E_AniState state)
    {
        // A repeated state is ignored, so the clip is not restarted every frame. The enum text is
        // passed to Play, so each value must match an Animator state name.
        if (m_CurState == state)
        {
            return;
        }
        m_LastState = m_CurState;
        m_CurState = state;
        m_Animator.Play(state.ToString());

    }

    /// <summary>
    /// 前移
    /// </summary>
    private void MoveToFront()
    {
        // The direction depends only on IsTragetDir; the enemy moves along world x at m_MoveSpeed
        // units per second.
        this.transform.Translate((IsTragetDir() ? Vector3.left : Vector3.right) * Time.deltaTime * m_MoveSpeed, Space.World);
        PlayAni(E_AniState.Run);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // When a body already in Die strikes this enemy, it is launched with a strength that
        // MathfUtil.Normalized computes from its x, the player's x and the player's x offset by
        // m_DieDis on this enemy's side. The collider is then disabled, so only one collision
        // counts.
        if (collision.transform.tag == "Enemy" && collision.transform.GetComponent<EnemyRole>().m_CurState == E_AniState.Die)
        {
            if (this.transform.position.x < PlayerCtrManager.Instance.transform.position.x)
            {
                FlyHit(MathfUtil.Normalized(this.transform.position.x, PlayerCtrManager.Instance.transform.position.x,
                    PlayerCtrManager.Instance.transform.position.x - m_DieDis[PlayerCtrManager.Instance.m_HitNum - 1]));
            }
            else
            {
                FlyHit(MathfUtil.Normalized(this.transform.position.x, PlayerCtrManager.Instance.transform.position.x + m_DieDis[PlayerCtrManager.Instance.m_HitNum - 1],
                    PlayerCtrManager.Instance.transform.position.x));
            }
            m_BoxCollider.enabled = false;

        }
    }

    /// <summary>
    /// 当前状态可否移动前移
    /// </summary>
    private bool IsCanMove()
    {
        // Movement needs the enemy alive, farther than m_AtkDis, and in Idle or Run; every other
        // state blocks it.
        if (m_Died)
            return false;

        if (!m_IsMove)
        {
            return false;
        }

        if (m_CurState == E_AniState.Idle)
        {
            return true;
        }

        if (m_CurState == E_AniState.Run)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 当前是否可攻击
    /// </summary>
    private bool IsCanAtk()
    {
        // Attacks start only when the enemy faces the player and is Idle, so an attack or hit
        // already in progress blocks a new one.
        if (!IsFrontRoleIsPlayer())
            return false;

        if (m_CurState != E_AniState.Idle)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否面向主角
    /// </summary>
    /// <returns></returns>
    public bool IsFrontRoleIsPlayer()
    {
        // True exactly when scale z holds the value SetRoleFront would assign; any scale z other
        // than 1 or -1 returns false.
        if (this.transform.localScale.z == 1 && !IsTragetDir())
            return true;


        if (this.transform.localScale.z == -1 && IsTragetDir())
            return true;

        return false;
    }

    /// <summary>
    /// 是否和玩家面对面
    /// </summary>
    /// <returns></returns>
    public bool IsEyeToEye()
    {
        // Also requires the player's scale z to differ from this enemy's, meaning the two face
        // opposite ways.
        if (IsFrontRoleIsPlayer() && PlayerCtrManager.Instance.m_Role.transform.localScale.z != this.transform.localScale.z)
        {
            return true;
        }
        return false;
    }

    public void SetRoleFront()
    {
        // Facing lives only in the sign of scale z, which the knock-back directions and the effect
        // rotation read.
        this.transform.localScale = new Vector3(1, 1, IsTragetDir() ? -1 : 1);
    }

    /// <summary>
    /// 敌人攻击
    /// </summary>
    void Atk()
    {
        PlayAni(E_AniState.AtkHeavy);
    }

    /// <summary>
    /// 敌人被防御
    /// </summary>
    public void Def()
    {
        // A block cancels this enemy's pending strike: its permission is cleared, and so is the
        // player's hit flag.
        PlayAni(E_AniState.Def);
        m_IsAtkVote = false;
        PlayerCtrManager.Instance.m_Role.SetHit(false);
    }

    /// <summary>
    /// 敌人死亡
    /// </summary>
    public void Die()
    {
        // The knock-back goal is computed now, but the slide toward it begins only when the
        // timer's callback sets m_IsDie.
        DefToDieTimer.ResetStart();
        m_TargetPos = this.transform.position + this.transform.localScale.z * -this.transform.forward * m_DieDis[PlayerCtrManager.Instance.m_HitNum - 1];
        m_OldTargetPos = this.transform.position;
    }

    public void DieToPlayerFastAtk()
    {
        // m_TargetPos is left as it was, so the slide after the timer heads to the last stored
        // goal.
        DefToDieTimer.ResetStart();
        m_BoxCollider.enabled = false;

    }

    /// <summary>
    /// m_Target前方判定
    /// </summary>
    /// <returns>对方是否在身前</returns>
    bool IsTragetDir()
    {
        // vDirection points from the target to this enemy. A positive projection on forward gives
        // true, which MoveToFront turns into moving left and SetRoleFront into scale z -1.
        Vector3 vDirection = this.transform.position - m_Target.position;
        return Vector3.Dot(this.transform.forward, vDirection) > 0 ? true : false;
    }

    /// <summary>
    /// 设置敌人的目标
    /// </summary>
    /// <param name="target">target.</param>
    public void SetTarget(Transform target)
    {
        m_Target = target;
    }

    /// <summary>
    /// 允许敌人攻击
    /// </summary>
    private void AtkVote()
    {
        // A strike lands only if this enemy is in AtkHeavy and the player is neither dashing nor
        // in a heavy attack. The first enemy to strike while the player has no registered attacker
        // marks the player hit and registers itself; others are ignored until that reference is
        // cleared.
        m_IsAtkVote = true;
        if (Vector3.Distance(this.transform.position, m_Target.transform.position) <= m_AtkDis)
        {
            if (GetIsAtkVote() && IsFrontRoleIsPlayer())
            {
                if (PlayerCtrManager.Instance.m_Role.GetCurAniState() == E_AniState.Dash || PlayerCtrManager.Instance.m_Role.GetCurAniState() == E_AniState.AtkHeavy)
                    return;

                if (m_CurState != E_AniState.AtkHeavy)
                    return;

                if (PlayerCtrManager.Instance.m_Role.m_EnemyRole == null)
                {
                    ShowAtkEff();
                    PlayerCtrManager.Instance.m_Role.SetHit(true);
                    PlayerCtrManager.Instance.m_Role.m_EnemyRole = this;
                }

            }
        }

    }

    /// <summary>
    /// 敌人不允许攻击
    /// </summary>
    private void AktVoteEnd()
    {
        // The hit flag lives on the player, so clearing it here also clears a flag set by another
        // enemy.
        m_IsAtkVote = false;
        PlayerCtrManager.Instance.m_Role.SetHit(false);
    }

    /// <summary>
    /// 敌人是否允许攻击
    /// </summary>
    public bool GetIsAtkVote()
    {
        return m_IsAtkVote;
    }
    /// <summary>
    /// 被冲锋击退
    /// </summary>
    public void DashHit()
    {
        PlayAni(E_AniState.HitFly);
        // The goal lies m_DashHitDis along forward times the negated scale z, so the enemy's
        // facing decides the push direction.
        m_TargetPos = this.transform.position + this.transform.localScale.z * -this.transform.forward * m_DashHitDis;
        HitFlyPos(this.transform.position, m_TargetPos, m_DashHitHightDis, 30, m_DashHitOffest);
        m_IsDashHit = true;
        // The tween moves through the 30 path points over m_DashHitSpeed seconds, eased by
        // AnimationCurve[0], then returns to Idle.
        tr = this.transform.DOPath(m_Path, m_DashHitSpeed, PathType.Linear).SetEase(AnimationCurve[0]).OnComplete(delegate
        {
            PlayAni(E_AniState.Idle);
        });
    }
    /// <summary>
    /// 被击飞
    /// </summary>
    public void FlyHit(float Flydis)
    {
        Debug.LogError("受到力量" + Flydis);

        // A strength below about one third kills at once. So does a strength of exactly 1 when the
        // enemy is already m_DieDis or farther from the player.
        if (Flydis < 0.3333f)//如果受到力量过小，则死亡
        {
            SelfDie();
            return;
        }
        if (Flydis == 1f && Vector3.Distance(this.transform.position, PlayerCtrManager.Instance.transform.position) >= m_DieDis[PlayerCtrManager.Instance.m_HitNum - 1])//如果距离主角过远，则死亡
        {
            SelfDie();
            return;
        }
        m_IsFly = true;
        PlayAni(E_AniState.HitFly1);
        // Distance and height both scale with Power and Flydis. For example, m_MaxFlyDis 4, Power
        // 1.5 and Flydis 0.5 give 3 units back. Update then steps through HitFly1 to HitFly3 by
        // height, and the tween's end sets m_Died.
        m_TargetPos = this.transform.position + this.transform.localScale.z * -this.transform.forward * m_MaxFlyDis * PlayerCtrManager.Instance.Power[PlayerCtrManager.Instance.m_HitNum - 1] * Flydis;
        HitFlyPos(this.transform.position, m_TargetPos, m_MaxFlyHightDis * PlayerCtrManager.Instance.Power[PlayerCtrManager.Instance.m_HitNum - 1] * Flydis, 30, m_FlyOffest);
        LastFlyHight = this.transform.position.y;
        tr = this.transform.DOPath(m_Path, m_MaxFlySpeed, PathType.Linear).SetEase(AnimationCurve[0])
            .OnComplete(delegate
           {
               m_Died = true;
           });
    }

    /// <summary>
    /// 贝塞尔曲线
    /// </summary>
    public static Vector3 GetBezierPoint(float t, Vector3 start, Vector3 center, Vector3 end)
    {
        // Quadratic Bezier. At t 0.5, for example, start, center and end are weighted 0.25, 0.5
        // and 0.25, so the curve bends toward center without passing through it.
        return (1 - t) * (1 - t) * start + 2 * t * (1 - t) * center + t * t * end;
    }

    private void HitFlyPos(Vector3 startPos, Vector3 endPos, float height, int resolution, float offest)
    {
        // With offest 0.5 the control point is the midpoint raised by height; other values shift
        // it, because the sum of both ends is scaled.
        Vector3 center = (startPos + endPos) * offest + Vector3.up * height;
        m_Path = new Vector3[resolution];
        for (int i = 0; i < resolution; i++)
        {
            // t runs from 1/resolution to 1, so the start point is skipped and the last sample
            // equals endPos exactly; with 30 samples, t runs from 1/30 to 30/30.
            float t = (i + 1) / (float)resolution;
            m_Path[i] = GetBezierPoint(t, startPos, center, endPos);
        }
    }

    /// <summary>
    /// 显示攻击特效
    /// </summary>
    public void ShowAtkEff()
    {
        // The effect is created once per enemy and reused. It is placed relative to the player and
        // turned 180 degrees when this enemy's scale z is not 1.
        if (m_AtkEff == null)
        {
            m_AtkEff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/ninjia_hit").GetComponent<ParticleSystem>();
        }
        m_AtkEff.transform.position = PlayerCtrManager.Instance.transform.position + new Vector3(0f, 1f, 2f);
        m_AtkEff.transform.localRotation = Quaternion.Euler(0, this.transform.localScale.z == 1 ? 0 : 180, 135.2f);
        m_AtkEff.Play();
    }
}

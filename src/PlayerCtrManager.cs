/*
 * Turns A, D and Space key input into the player role's dash, guard, parry and counterattack each
 * frame by driving the role's animation state, its position and three timers. A and D dash from
 * Idle. Space opens a guard window on m_DefReadyTimer: a hit from the front during it becomes a
 * parry that starts m_AtkTimer, and letting it run out leads to Weak and then Idle. After a parry,
 * pressing the key away from the facing runs a fast counter with two lerped moves; otherwise
 * m_AtkTimer ends in the heavy Atk. Invincibility is derived from the animation state after the
 * hit check, and timers tick last, so their callbacks run after that frame's input handling.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCtrManager : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake, which calls Init on it. Facing is kept in its transform's
    /// localScale.z: 1 after a D dash toward +x and -1 after an A dash.
    /// </summary>
    public Role m_Role;
    /// <summary>
    /// 是否冲刺
    /// </summary>
    bool m_IsDash;

    /// <summary>
    /// 冲刺的目标地址
    /// </summary>
    Vector3 m_DashTarget;
    /// <summary>
    /// 冲刺距离目标多少停止
    /// </summary>
    [InspectorShow("冲刺距离目标多少停止")]
    public float DashDisAsTarget = 0.01f;
    /// <summary>
    /// 攻击距离目标多少停止
    /// </summary>
    [InspectorShow("攻击距离目标多少停止")]
    public float AtkAsTarget = 0.01f;
    /// <summary>
    /// 冲刺速度
    /// </summary>
    [InspectorShow("冲刺速度")]
    public float DashSpeed;
    /// <summary>
    /// 冲刺距离
    /// </summary>
    [InspectorShow("冲刺距离")]
    public float DashDis;

    /// <summary>
    /// 架招的计时
    /// </summary>
    Timer m_DefReadyTimer;
    /// <summary>
    /// 架招过程中的攻击计时
    /// </summary>
    Timer m_WeakTimer;
    /// <summary>
    /// 架势过后开始反击测试
    /// </summary>
    Timer m_AtkTimer;
    /// <summary>
    /// 架招的判定时间
    /// </summary>
    [InspectorShow("架招的判定时间")]
    public float DefReady_DetermineTime;
    /// <summary>
    /// 架招时间过长，开始氅粗
    /// </summary>
    [InspectorShow("架招时间过长开始喘气")]
    public float Weak_DetermineTime;
    /// <summary>
    /// 架招时间几秒过后进行反击
    /// </summary>
    [InspectorShow("架招时间几秒过后进行反击")]
    public float DefToAtk_Time;
    /// <summary>
    /// 攻击时会拉近距离
    /// </summary>
    [InspectorShow("攻击位移距离")]
    public float AtkDis;
    /// <summary>
    /// 攻击时的速度
    /// </summary>
    [InspectorShow("攻击位移速度")]
    public float AtkSpeed;

    /// <summary>
    /// 最大连击层数
    /// </summary>
    [InspectorShow("最大连击层数")]
    public int MaxHitNum = 4;
    /// <summary>
    /// 被击中
    /// </summary>
    bool m_IsHit;
    /// <summary>
    /// 攻击
    /// </summary>
    bool m_IsAtk;


    #region 公有属性
    /// <summary>
    /// Set in Awake, so the last instance to run Awake is the one other code reaches.
    /// </summary>
    public static PlayerCtrManager Instance;
    #endregion
    private void Awake()
    {
        Instance = this;
        m_Role.Init();
        // The durations are read once here, so editing DefReady_DetermineTime, Weak_DetermineTime
        // or DefToAtk_Time after Awake does not change these timers.
        m_DefReadyTimer = new Timer(DefReady_DetermineTime, false).OnComplete(OnDefFail);
        m_WeakTimer= new Timer(Weak_DetermineTime, false).OnComplete(() => { m_Role.PlayAni(E_AniState.Idle); });
        m_AtkTimer = new Timer(DefToAtk_Time, false).OnComplete(()=>Atk());
    }
    /// <summary>
    /// A turn queued by pressing A (-1) or D (1) during a dash; 0 means none. It is applied and
    /// cleared only when the dash reaches its target.
    /// </summary>
    private int m_ChangeDir;
    EnemyRole enemy;
    /// <summary>
    /// Set directly on a parry and recomputed by SetTrigger each frame; while it is true, a hit
    /// costs no blood.
    /// </summary>
    bool IsInvincible;

    #region 引用类
    public List<float> Power;
    #endregion

    #region Set属性 部分静态属性
    private bool m_IsDied;
    public int m_HitNum= 1;
    private bool m_IsDef;
    private bool m_IsDefAtk;
    private bool m_IsDefAtkDash;
    #endregion

    private void Update()
    {
        // Once dead, Update returns here, so input, SetTrigger and all three timers stop for this
        // component.
        if (m_IsDied) return;
        {
            #region 移动部分
            if (Input.GetKeyDown(KeyCode.A) && IsCanMove())
            {
                m_IsDash = true;
                m_DashTarget = transform.position + new Vector3(-1, 0, 0) * DashDis;
                m_Role.transform.localScale = new Vector3(1, 1, -1);
                SoundManager.instance.PlayRoundClip(m_Role.m_Dash);
                m_Role.m_EnemyRole = null;
            }
            if (Input.GetKeyDown(KeyCode.D) && IsCanMove())
            {
                m_IsDash = true;
                m_DashTarget = transform.position + new Vector3(1, 0, 0) * DashDis;
                m_Role.transform.localScale = new Vector3(1, 1, 1);
                SoundManager.instance.PlayRoundClip(m_Role.m_Dash);
                m_Role.m_EnemyRole = null;
            }
            // The state only becomes Dash when PlayAni runs below, so the key press that starts a
            // dash does not also queue a turn.
            if (Input.GetKeyDown(KeyCode.A) && m_Role.GetCurAniState() == E_AniState.Dash)
            {
                m_ChangeDir = -1;
            }
            if (Input.GetKeyDown(KeyCode.D) && m_Role.GetCurAniState() == E_AniState.Dash)
            {
                m_ChangeDir = 1;
            }
            if (m_IsDash)
            {
                // Lerp covers a fixed fraction of the remaining distance each frame. With
                // DashSpeed 10 and a 0.016 s frame that is 16%, so a 3-unit dash drops under 0.01
                // after about 33 frames; the threshold below is what ends it.
                transform.position = Vector3.Lerp(transform.position, m_DashTarget, DashSpeed * Time.deltaTime);
                m_Role.PlayAni(E_AniState.Dash);
                if (Vector3.Distance(transform.position, m_DashTarget) < DashDisAsTarget)
                {
                    m_IsDash = false;
                    m_Role.PlayAni(E_AniState.Idle);
                    if (m_ChangeDir != 0)
                    {
                        m_Role.transform.localScale = new Vector3(1, 1, m_ChangeDir);
                        m_ChangeDir = 0;
                    }
                }
            }
            #endregion

            #region 摆架子
            // A hit that lands while m_DefReadyTimer is running becomes a parry; if the timer runs
            // out first, OnDefFail fires.
            if (Input.GetKeyDown(KeyCode.Space) && IsCanDefReady())
            {
                m_Role.PlayAni(E_AniState.DefReady);
                m_DefReadyTimer.ResetStart();
                m_Role.m_EnemyRole = null;
            }
            // Releasing Space works only while still in DefReady, so it does not cancel a parry
            // (Def) or a heavy attack.
            if (Input.GetKeyUp(KeyCode.Space) && IsCanDefReadyToIdle())
            {
                m_Role.PlayAni(E_AniState.Idle);
                m_DefReadyTimer.Stop();
                m_Role.m_EnemyRole = null;
            }

            #endregion
            #region 是否被击中
            if (m_Role.IsHit(out enemy))
            {
                // A parry needs the guard timer running and the attacker in front. It starts
                // m_AtkTimer, which calls Atk after DefToAtk_Time unless a counter key is pressed
                // first.
                if (m_DefReadyTimer.IsStart() && enemy != null && IsFrontEnemy(enemy.transform))
                {
                    Debug.LogError("进入！！！！！！！！！！！！！");
                    m_AtkTimer.ResetStart();
                    SoundManager.instance.PlayRoundClip(m_Role.m_DefDone);
                    m_Role.PlayAni(E_AniState.Def);
                    m_DefReadyTimer.Stop();
                    m_Role.m_EnemyRole.Def();
                    IsInvincible = true;
                }
                else
                {
                    // Without a parry, damage applies only when not invincible, so no blood is
                    // lost during Dash, AtkHeavy or Def.
                    if(!IsInvincible)
                    {
                        //没有架招，被击中了
                        m_IsDef = false;
                        SoundManager.instance.PlayRoundClip(m_Role.m_OnHit);
                        m_Role.BloodLoss();
                        m_Role.m_EnemyRole = null;
                    }
                }
            }
            #endregion
            #region 架子摆完时反击

            if(m_AtkTimer.IsStart())
            {
                // && binds before ||, so this reads (A while facing +x) or (D while facing -x).
                // Pressing the key away from the facing starts the fast counter and stops
                // m_AtkTimer before it can call Atk.
                if (Input.GetKeyDown(KeyCode.A) && m_Role.transform.localScale.z == 1 || Input.GetKeyDown(KeyCode.D) && m_Role.transform.localScale.z == -1)
                {
                    Debug.LogError("架招！");
                    m_IsDefAtk = true;
                    m_AtkTimer.Stop();
                    m_Role.m_EnemyRole.DieToPlayerFastAtk();
                    m_Role.PlayAni(E_AniState.AtkFast);
                    m_DashTarget = transform.position + new Vector3(m_Role.transform.localScale.z, 0, 0) * AtkDis;
                }
            }

            if(m_IsDefAtk)
            {

                // normalizedTime above 0.95 means the AtkFast clip is almost finished; the guard
                // window then restarts and the follow-up move is enabled.
                if (m_Role.GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && m_Role.CurAniState == E_AniState.AtkFast)
                {
                    m_DefReadyTimer.ResetStart();
                    m_Role.m_EnemyRole = null;
                    m_IsDefAtkDash = true;
                }
                if (Vector3.Distance(transform.position, m_DashTarget) > AtkAsTarget)
                {
                    transform.position = Vector3.Lerp(transform.position, m_DashTarget, AtkSpeed * Time.deltaTime);
                }
                else
                {
                    // On reaching the lunge target, the role turns around and returns to DefReady.
                    // It then aims a second move AtkDis along the new facing, which the
                    // m_IsDefAtkDash block carries out.
                    m_Role.transform.localScale = new Vector3(1, 1,-m_Role.transform.localScale.z);
                    m_Role.PlayAni(E_AniState.DefReady);
                    m_IsDefAtk = false;
                    m_DashTarget = transform.position + new Vector3(m_Role.transform.localScale.z, 0, 0) * AtkDis;
                }
            }

            if(m_IsDefAtkDash)
            {
                if(Vector3.Distance(transform.position, m_DashTarget) > AtkAsTarget)
                {
                    transform.position = Vector3.Lerp(transform.position, m_DashTarget, AtkSpeed * Time.deltaTime);

                }
                else
                {
                    m_IsDefAtkDash = false;
                }
            }
            #endregion

            #region 是否死亡
            if (m_Role.IsDie() && !m_IsDied)
            {
                m_IsDied = true;
                if (m_Role.GetCurAniState() != E_AniState.Die)
                {
                    m_Role.PlayAni(E_AniState.Die);
                }
                SoundManager.instance.PlayRoundClip(m_Role.m_Die);
                GameManager.Instance.GameStop(false);
            }
            #endregion

            #region 攻击动画
            if (m_IsAtk)
            {
                // The heavy attack returns to Idle once its clip is 95% played, while the lunge
                // toward the target set by Atk goes on until it is within AtkAsTarget.
                if (m_Role.GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                {
                    m_Role.PlayAni(E_AniState.Idle);
                    m_IsAtk = false;
                }
                if (Vector3.Distance(transform.position, m_DashTarget) > AtkAsTarget)
                {
                    transform.position = Vector3.Lerp(transform.position, m_DashTarget, AtkSpeed * Time.deltaTime);
                }
            }
            #endregion
        }
        // A state change made in this frame affects hits from the next frame on.
        SetTrigger();
        m_DefReadyTimer.Update();
        m_WeakTimer.Update();
        m_AtkTimer.Update();
    }

    private void OnDefAtk()
    {
        if (m_Role.GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && m_Role.CurAniState == E_AniState.AtkFast)
        {
            m_DefReadyTimer.ResetStart();
            m_Role.m_EnemyRole = null;
            m_DashTarget = transform.position + new Vector3(-1, 0, 0) * AtkDis;
            m_IsDefAtkDash = true;
        }
    }

    /// <summary>
    /// The guard was held past DefReady_DetermineTime without a parry: the role becomes Weak, and
    /// m_WeakTimer returns it to Idle after Weak_DetermineTime.
    /// </summary>
    private void OnDefFail()
    {
        m_DefReadyTimer.Stop();
        m_Role.PlayAni(E_AniState.Weak);
        m_WeakTimer.Start();
    }

    /// <summary>
    /// 是否可以移动
    /// </summary>
    public bool IsCanMove()
    {
        if (m_Role.GetCurAniState() == E_AniState.Die) return false;
        if (m_Role.GetCurAniState() == E_AniState.Idle) return true;
        return false;
    }

    /// <summary>
    /// 是否可以退出架招状态
    /// </summary>
    public bool IsCanDefReadyToIdle()
    {
        // True only in DefReady.
        if(m_Role.GetCurAniState() == E_AniState.Def)return false;
        if (m_Role.GetCurAniState() == E_AniState.AtkHeavy) return false;
        if (m_Role.GetCurAniState() == E_AniState.Die) return false;
        if (m_Role.GetCurAniState() == E_AniState.DefReady)return true;
        return false;
    }
    /// <summary>
    /// 是否可以进入架招状态
    /// </summary>
    public bool IsCanDefReady()
    {
        // Guard can start from any state not listed here, for example Idle, Run or AtkFast.
        if (m_Role.GetCurAniState() == E_AniState.Die) return false;
        if (m_Role.GetCurAniState() == E_AniState.AtkHeavy) return false;
        if (m_Role.GetCurAniState() == E_AniState.DefReady) return false;
        if (m_Role.GetCurAniState() == E_AniState.Def) return false;
        if (m_Role.GetCurAniState() == E_AniState.Dash) return false;
        if (m_Role.GetCurAniState() == E_AniState.Weak) return false;

        return true;
    }
    private void SetTrigger()
    {
        // Dash, AtkHeavy, Def and Die grant invincibility, while Idle, DefReady and Weak clear it.
        // Run and any state without a case keep the previous value.
        switch (m_Role.GetCurAniState())
        {
            default:
                break;
            case E_AniState.Idle:
                IsInvincible = false;
                break;
            case E_AniState.Dash:
                IsInvincible = true;
                break;
            case E_AniState.Run:
                break;
            case E_AniState.AtkHeavy:
                IsInvincible = true;
                break;
            case E_AniState.DefReady:
                IsInvincible = false;
                break;
            case E_AniState.Def:
                IsInvincible = true;
                break;
            case E_AniState.Die:
                IsInvincible = true;
                break;
            case E_AniState.Weak:
                IsInvincible = false;
                break;
        }
    }

    /// <summary>
    /// 重攻击
    /// </summary>
    private void Atk()
    {
        // Reached through m_AtkTimer after a parry. It kills the current m_EnemyRole and sets a
        // lunge of AtkDis along the facing, which the m_IsAtk block in Update moves toward.
        m_IsAtk = true;
        m_Role.PlayAni(E_AniState.AtkHeavy);
        m_DashTarget = transform.position + new Vector3(m_Role.transform.localScale.z * AtkDis,0,0);
        m_Role.m_EnemyRole.Die();
        SoundManager.instance.PlayRoundClip(m_Role.m_Atk);
    }
    private bool IsTragetDir(Transform target)
    {
        // dir points from the target to the player, so a positive dot product means the target
        // lies behind the role's forward vector.
        var dir = transform.position - target.position;
        return Vector3.Dot(m_Role.transform.forward, dir) > 0 ;//点积
    }
    private bool IsFrontEnemy(Transform target)
    {
        // transform.forward comes from rotation, not scale, so a z scale of -1 is handled by
        // inverting the behind test. A target at dot 0 counts as in front only when z is 1.
        if (m_Role.transform.localScale.z == 1 && !IsTragetDir(target))
        {
            return true;
        }
        else if (m_Role.transform.localScale.z == -1 && IsTragetDir(target))
        {
            return true;
        }
        Debug.LogError(IsTragetDir(target));
        return false;
    }

    #region 公有函数
    public int GetCurHp() { return m_Role.m_RoleValue.Hp; }

    public void PlayerFrontEnemyToFiyHit()
    {
    }
    #endregion
}

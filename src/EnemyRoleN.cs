/*
 * Drives one reusable enemy as a state machine whose states are RoleState components on the same
 * object, looked up by E_AniState. Init(id) prepares the object for another use: it builds the
 * table once, clears the death and flash flags, re-enables the collider, weapon and model, and
 * restarts in Idle. Update then runs only the current state's OnUpdate. The states call back into
 * Die, the effect spawners and DestroyEnemy, which drops the id from EnemyManager before handing
 * the transform to CreatObjManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人角色 状态机由身上的敌人状态组件组成
/// </summary>
public class EnemyRoleN : RoleBase
{
    [InspectorShow("敌人ID(与预制体Enemy后的数字相同)")]
    public int EnemyID;
    [InspectorShow("死亡时掉落的灵魂值")]
    public int m_SoulValue = 1;
    /// <summary>
    /// 敌人管理器给的编号
    /// </summary>
    [HideInInspector]
    public int m_Id;

    private Dictionary<E_AniState, RoleState> m_Fsm;
    private E_AniState m_CurState = E_AniState.Idle;

    private bool m_IsDie;
    private bool m_IsFlash;

    private WeaponRoot m_Weapon;
    private Collider m_Collider;

    /// <summary>
    /// 初始化 从对象池取出时调用 重置上一次的状态
    /// </summary>
    public void Init(int id)
    {
        // Built only on the first Init because m_Fsm stays non-null on later calls, so states are
        // looked up once per object.
        if (m_Fsm == null)
        {
            m_Fsm = new Dictionary<E_AniState, RoleState>();
            m_Fsm.Add(E_AniState.Idle, GetComponent<EnemyIdle>());
            m_Fsm.Add(E_AniState.Walk, GetComponent<EnemyWalk>());
            m_Fsm.Add(E_AniState.Run, GetComponent<EnemyRun>());
            m_Fsm.Add(E_AniState.AtkHeavy, GetComponent<EnemyHeavyAtk>());
            m_Fsm.Add(E_AniState.FakeAtk, GetComponent<EnemyFakeAtk>());
            m_Fsm.Add(E_AniState.Def, GetComponent<EnemyDef>());
            m_Fsm.Add(E_AniState.DefHit, GetComponent<EnemyDefHit>());
            m_Fsm.Add(E_AniState.Die, GetComponent<EnemyDie>());
            m_Fsm.Add(E_AniState.EnemyDartsDie, GetComponent<EnemyDartDie>());
            m_Fsm.Add(E_AniState.FartDie, GetComponent<EnemyFartDie>());
            m_Fsm.Add(E_AniState.EnemyFlash, GetComponent<EnemyFlash>());
            m_Fsm.Add(E_AniState.EnemyAFlashDie, GetComponent<EnemyFlashHit>());
            m_Fsm.Add(E_AniState.HitFly, GetComponent<EnemyFlyHit>());
            m_Fsm.Add(E_AniState.Repel, GetComponent<EnemyRepel>());
            // RepelThunder shares the EnemyRepel instance with Repel, so switching between the two
            // calls OnExit and then OnEnter on the same component.
            m_Fsm.Add(E_AniState.RepelThunder, GetComponent<EnemyRepel>());
            //武器隐藏后就找不到了 所以第一次就记下
            m_Weapon = transform.GetComponentInChildren<WeaponRoot>();
            m_Collider = transform.GetComponent<Collider>();
        }
        m_Id = id;
        m_IsDie = false;
        m_IsFlash = false;
        m_Collider.enabled = true;
        ShowWeapon(true);
        transform.Find("default").gameObject.SetActive(true);

        //上一次被尸体撞死时留下的标记
        EnemyDie die = m_Fsm[E_AniState.Die] as EnemyDie;
        die.hit = false;
        die.ResetRecordValue();

        // Exits whatever state the previous use ended in before forcing Idle; on the first Init
        // m_CurState is already Idle, so Idle gets OnExit then OnEnter.
        m_Fsm[m_CurState].OnExit();
        m_CurState = E_AniState.Idle;
        m_Fsm[m_CurState].OnEnter();
    }

    private void Update()
    {
        m_Fsm[m_CurState].OnUpdate();
    }

    public override void ChangeState(E_AniState state)
    {
        // Re-entering the current state is ignored; an unregistered state such as None or Open
        // only logs an error and leaves the current state running.
        if (m_CurState == state) return;
        if (m_Fsm.ContainsKey(state))
        {
            m_Fsm[m_CurState].OnExit();
            m_Fsm[state].OnEnter();
            m_CurState = state;
        }
        else
        {
            Debug.LogError("不包含这个动画状态" + state);
        }
    }

    public override E_AniState GetCurState()
    {
        return m_CurState;
    }

    public override RoleState GetRoleState(E_AniState state)
    {
        // No ContainsKey check here, so asking for an unregistered state throws
        // KeyNotFoundException.
        return m_Fsm[state];
    }

    /// <summary>
    /// 死亡 记录连击和击杀数
    /// </summary>
    /// <param name="how">死亡方式</param>
    public void Die(E_AniState how)
    {
        // Only flags death and disables the collider, so raycasts such as EnemyMove's blocking
        // check no longer hit this enemy; no state change happens here.
        m_IsDie = true;
        m_Collider.enabled = false;
        ScoreManager.Instance.DefAddHit(how);
        ScoreManager.Instance.AddKillEnemy();
    }

    public bool IsDie()
    {
        return m_IsDie;
    }

    /// <summary>
    /// 回收敌人
    /// </summary>
    public void DestroyEnemy()
    {
        // The manager entry is removed first, keyed by the id given to Init, then the transform
        // goes to CreatObjManager.
        EnemyManager.Instance.RemoveEnemy(m_Id);
        Singleton<CreatObjManager>.Instance.DestoryEnemy(transform);
    }

    /// <summary>
    /// 掉落灵魂
    /// </summary>
    public void CreatSoul(int enemyId)
    {
        Transform soul = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/Soul");
        soul.position = transform.position;
        soul.GetComponent<Soul>().Init(m_SoulValue, enemyId);
    }

    /// <summary>
    /// 显示击杀得分
    /// </summary>
    public void CreatLostHpEff()
    {
        Transform lostHp = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/LostHp");
        // Offset 2 units up and 2 units along negative z from the enemy; the number shown is the
        // score ScoreManager reports for the current kill.
        lostHp.position = transform.position + new Vector3(0, 2f, -2f);
        lostHp.GetComponentInChildren<EnemyLostHp>().ShowNumber(ScoreManager.Instance.GetCurKillEnemyScore());
    }

    /// <summary>
    /// 出生特效
    /// </summary>
    public void ShowCreatEff()
    {
        ParticleSystem creatEff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/EnemyCreatEff").GetComponent<ParticleSystem>();
        creatEff.transform.position = transform.position;
        creatEff.Play();
    }

    /// <summary>
    /// 显示攻击特效
    /// </summary>
    public void ShowAtkEff()
    {
        ParticleSystem atkEff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/ninjia_hit").GetComponent<ParticleSystem>();
        atkEff.transform.position = PlayerRole.Instance.transform.position + new Vector3(0f, 1f, 2f);
        // The effect sits at the player, not the enemy; its y rotation is 0 when the enemy's z
        // scale is 1 and 180 otherwise, so it mirrors with the enemy's facing.
        atkEff.transform.localRotation = Quaternion.Euler(0, transform.localScale.z == 1 ? 0 : 180, 135.2f);
        atkEff.Play();
    }

    public void ShowWeapon(bool show)
    {
        m_Weapon.gameObject.SetActive(show);
    }

    /// <summary>
    /// 主角前方判定 敌人生成时转了90度 forward即x轴
    /// </summary>
    /// <returns>敌人是否在主角右边</returns>
    public bool IsTragetDir()
    {
        Vector3 vDirection = transform.position - PlayerRole.Instance.transform.position;
        // Example: forward (1,0,0), enemy at x=5 and player at x=2 give a dot product of 3, which
        // is greater than 0, so the result is true.
        return Vector3.Dot(transform.forward, vDirection) > 0;
    }

    /// <summary>
    /// 是否面向主角
    /// </summary>
    public bool IsFrontRoleIsPlayer()
    {
        // z scale 1 counts as facing the player when IsTragetDir is false, and -1 when it is true;
        // EnemyMove sets the scale to exactly one of these pairs, and any other scale returns
        // false.
        if (transform.localScale.z == 1 && !IsTragetDir())
            return true;

        if (transform.localScale.z == -1 && IsTragetDir())
            return true;

        return false;
    }

    /// <summary>
    /// 是否和玩家面对面
    /// </summary>
    public bool IsEyeToEye()
    {
        // Face to face also needs the player's z scale to differ from the enemy's, for example
        // enemy 1 and player -1.
        if (IsFrontRoleIsPlayer() && PlayerRole.Instance.transform.localScale.z != transform.localScale.z)
        {
            return true;
        }
        return false;
    }

    public bool GetIsFlash()
    {
        return m_IsFlash;
    }

    public void SetIsFlash()
    {
        m_IsFlash = true;
    }
}

/*
 * Base for AI characters. Init fetches the animator, collider, rigidbody and RoleValue, and must
 * run before PlayAni, DashPause or the collider methods use them. PlayAni plays named states and
 * remembers the previous one. A pending-hit flag, set and cleared by enemies, pairs with
 * m_EnemyRole to tell who struck.
 */
using UnityEngine;

/// <summary>
/// AI基类
/// </summary>
public class Role : MonoBehaviour
{
    public E_AniState CurAniState = E_AniState.Idle;
    /// <summary>
    /// Starts as Dash, so GetLastAniState returns Dash until the first state change.
    /// </summary>
    private E_AniState LastAniState = E_AniState.Dash;
    public AudioSource m_AudioSource;//音效播放器

    public System.Collections.Generic.List<AudioClip> m_Die;
    public System.Collections.Generic.List<AudioClip> m_Atk;
    public System.Collections.Generic.List<AudioClip> m_DefDone;
    public System.Collections.Generic.List<AudioClip> m_OnHit;
    public System.Collections.Generic.List<AudioClip> m_Dash;
    protected Animator m_Animator;
    protected BoxCollider m_BoxCollider;
    protected Rigidbody m_Rigidbody;

    public RoleValue m_RoleValue;
    /// <summary>
    /// The enemy whose strike is pending; an EnemyRole registers itself only while this is null.
    /// </summary>
    public EnemyRole m_EnemyRole;
    private bool m_IsHit;

    public ParticleSystem m_AtkEff;

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
        m_Animator = this.transform.GetComponentInChildren<Animator>();
        m_BoxCollider = this.transform.GetComponent<BoxCollider>();
        m_RoleValue = this.transform.GetComponent<RoleValue>();
        m_Rigidbody = this.transform.GetComponent<Rigidbody>();
    }

    public Animator GetAnimator() { return m_Animator; }

    /// <summary>
    /// 播放动作
    /// </summary>
    public void PlayAni(E_AniState state)
    {
        // Repeating the current state returns before both Play and the speed reset, so a DashPause
        // freeze holds until a different state is played.
        if (CurAniState == state)
        {
            return;
        }
        LastAniState = CurAniState;
        CurAniState = state;
        m_Animator.Play(state.ToString());
        m_Animator.speed = 1;

    }

    /// <summary>
    /// GetCurState
    /// </summary>
    public E_AniState GetCurAniState() { return CurAniState; }
    /// <summary>
    /// GetLastAniState
    /// </summary>
    public E_AniState GetLastAniState() { return LastAniState; }

    public void DashPause()
    {
        // Freezes the animation; the next PlayAni with a new state sets the speed back to 1.
        m_Animator.speed = 0f;
    }


    /// <summary>
    /// 是否被击，如果被击则依据架招可以格挡一位，如果当前不能格挡，则会被击中，格挡数依然减1
    /// </summary>
    /// <returns></returns>
    public bool IsHit(out EnemyRole role)
    {
        // Returns the pending flag together with the enemy that set it; reading clears neither.
        role = m_EnemyRole;
        return m_IsHit;
    }

    /// <summary>
    /// 设置主角是否被击中
    /// </summary>
    public void SetHit(bool isHit)
    {
        m_IsHit = isHit;
    }
    /// <summary>
    /// 主角减血
    /// </summary>
    public void BloodLoss()
    {
        // Consumes the pending hit and removes one point of Hp; IsDie reports true once Hp reaches
        // 0 or below.
        m_IsHit = false;
        m_RoleValue.Hp--;
    }

    public bool IsDie()
    {
        return m_RoleValue.Hp <= 0;
    }

    public BoxCollider GetCollider()
    {
        return m_BoxCollider;
    }

    public void SetTriggerShow(bool open)
    {
        m_BoxCollider.enabled = open;
    }

    public void ShowAtkEff()
    {
        if (m_AtkEff == null)
        {
            m_AtkEff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/hero_punchHit").GetComponent<ParticleSystem>();
        }
        // The effect is created once and reused. It sits one unit along x in the direction of
        // scale z, and is turned 180 degrees unless scale z is -1.
        m_AtkEff.transform.position = this.transform.position + new Vector3(this.transform.localScale.z * 1, .8f, -2);
        m_AtkEff.transform.localRotation = Quaternion.Euler(0, this.transform.localScale.z == -1 ? 0 : 180, 0);
        m_AtkEff.Play();
    }

}

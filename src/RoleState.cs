/*
 * Abstract base for one state of a character: subclasses supply OnEnter, OnUpdate and OnExit, and
 * may override RecordValue and ResetRecordValue. Awake finds the RoleBase on the same GameObject,
 * calls its Init so the Animator and sound are ready, and copies the player flag. The animation
 * helpers all work on layer 0 of that Animator.
 */
using UnityEngine;

/// <summary>
/// 角色状态机
/// </summary>
public abstract class RoleState : MonoBehaviour
{
    protected RoleBase Role;//角色自身
    protected bool isPlayer;

    /// <summary>
    /// 进入状态调用
    /// </summary>
    public abstract void OnEnter();

    /// <summary>
    /// 状态存在期间调用
    /// </summary>
    public abstract void OnUpdate();

    /// <summary>
    /// 退出状态
    /// </summary>
    public abstract void OnExit();

    protected void Awake()
    {
        Role = transform.GetComponent<RoleBase>();
        // Init runs once per RoleState component, so several states on one character each fetch
        // the same references again.
        Role.Init();
        isPlayer = Role.m_IsPlayer;
    }


   
    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="state"></param>
    public void PlayAni(E_AniState state)//播放动画
    {
        PlayAni(state.ToString());
    }
    public void PlayAni(string state)//播放动画
    {
        // Skipping Play when the state is already current keeps it from restarting on every call;
        // speed is still set to 1 so a paused or slowed animator resumes.
        if (!Role.GetAnimator().GetCurrentAnimatorStateInfo(0).IsName(state))
        {           
            Role.GetAnimator().Play(state);    
        }
        Role.GetAnimator().speed = 1;
    }
    /// <summary>
    /// 判断是否指定状态动画是否播放完成
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public bool IsPlayAniToComplete(E_AniState state)
    {
        if (Role.GetAnimator().GetCurrentAnimatorStateInfo(0).IsName(state.ToString()))
        {            
            // normalizedTime counts whole passes (1.0 is one full pass), so a state counts as
            // complete from 99% of its first pass onward.
            return Role.GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f;
        }
        else
        {           
            return false;
        }
    }

    public string GetCurAniClipName()
    {
        // Reads the first clip on layer 0; the current state must have at least one clip.
        return Role.GetAnimator().GetCurrentAnimatorClipInfo(0)[0].clip.name;
    }
    

    /// <summary>
    /// 记录状态信息
    /// </summary>
    public virtual void RecordValue()
    {

    }

    /// <summary>
    /// 重置记录值
    /// </summary>
    public virtual void ResetRecordValue()
    { 
    }
    
}

/*
 * Base for fighting characters: holds the character's Animator and RoleSound, and stores facing in
 * the z component of the transform's local scale. Init fills both references and must run before
 * GetAnimator, PlaySound or GetRoleSound return anything useful; RoleState.Awake calls it. State
 * handling is left as overridable defaults: ChangeState does nothing, GetCurState reports Idle and
 * GetRoleState returns null.
 */
using UnityEngine;

/// <summary>
/// 角色基类
/// </summary>
public class RoleBase : MonoBehaviour
{    
    [InspectorShow("动画状态机")]
    protected Animator m_Animator;
    /// <summary>
    /// 音效管理
    /// </summary>
    public RoleSound m_Sound;

    public bool m_IsPlayer;//是否是玩家

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
        // The Animator may sit on a child object, but RoleSound must be on this same object.
        m_Animator = transform.GetComponentInChildren<Animator>();//获取animator组件        
        m_Sound = transform.GetComponent<RoleSound>();
    }

    /// <summary>
    /// 获取朝向
    /// </summary>
    /// <returns></returns>
    public float GetDir()
    {
        // The sign of local scale z is the facing that SetRoleDir writes.
        return transform.localScale.z;
    }
    /// <summary>
    /// 获取朝向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetDirV3()
    {
        return new Vector3(transform.localScale.z, 0, 0);
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    public virtual void ChangeState(E_AniState state)
    {

    }

    /// <summary>
    /// 设置角色朝向
    /// </summary>
    /// <param name="dir"></param>
    public void SetRoleDir(int dir)
    {
        // x and y are reset to 1, so any other scale on this transform is replaced; e.g.
        // SetRoleDir(-1) gives scale (1,1,-1) and GetDir() returns -1.
        transform.localScale = new Vector3(1, 1, dir);
    }

    public Animator GetAnimator()
    {
        return m_Animator;
    }

    /// <summary>
    /// 获取当前动画状态
    /// </summary>
    /// <returns></returns>
    public virtual E_AniState GetCurState()
    {
        return E_AniState.Idle;
    }

    /// <summary>
    /// 获取状态值
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public virtual RoleState GetRoleState(E_AniState state)
    {
        return null;
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="state"></param>
    public void PlaySound(E_AniState state)
    {
        // m_Sound is set only by Init or in the Inspector.
        m_Sound.PlaySound(state);
    }

    /// <summary>
    /// 获取角色音效组件
    /// </summary>
    /// <returns></returns>
    public RoleSound GetRoleSound()
    {
        return m_Sound;
    }
}

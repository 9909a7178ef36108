using System.Collections.Generic;
using UnityEngine;

public class AniStateFSM :MonoBehaviour{

    private Dictionary<E_AniState, AniState> m_AniState;    // 动画状态字典

    private AniState m_CurAniState;     // 当前动画状态
    private Animator m_Animator;        // 动画器

    /// <summary>
    /// 初始化FSM控制器
    /// </summary>
    /// <param name="role">控制的角色</param>
    public void Init(Role role) {
        m_Animator = role.GetAnimator();
    }

    /// <summary>
    /// 状态切换
    /// </summary>
    /// <param name="state"></param>
    public void ChaneState(E_AniState state) {

    }

    public void Update() {
        if (m_CurAniState != null)
            m_CurAniState.UpdateState();
    }
}

/*
 * Death state: plays the death sound and animation, and once the animation has finished ends the
 * game with GameStop(false).
 */
using UnityEngine;

/// <summary>
/// 玩家死亡状态 死亡动画播完后结束本局
/// </summary>
public class PlayerDie : RoleState
{
    private bool m_IsGameStop;

    public override void OnEnter()
    {
        m_IsGameStop = false;
        Role.PlaySound(E_AniState.Die);
    }

    public override void OnExit()
    {

    }

    public override void OnUpdate()
    {
        PlayAni(E_AniState.Die);
        // m_IsGameStop keeps GameStop to a single call while the finished animation is still
        // checked each frame.
        if (!m_IsGameStop && IsPlayAniToComplete(E_AniState.Die))
        {
            m_IsGameStop = true;
            GameManager.Instance.GameStop(false);
        }
    }
}

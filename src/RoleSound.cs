/*
 * Maps character actions to lists of audio clips set in the Inspector and plays one of them at
 * random on request. Awake builds the E_AniState lookup from every list that is not null, so
 * PlaySound works only after Awake; RoleBase.PlaySound forwards here. The chosen clip goes to
 * SoundManager.instance.PlaySoundAsPath with false as its second argument.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色音效管理
/// </summary>
public class RoleSound : MonoBehaviour
{
    [InspectorShow("普通移动音频")]
    public List<AudioClip> m_RunClip;
    [InspectorShow("冲刺音频")]
    public List<AudioClip> m_DashClip;
    [InspectorShow("普通攻击音频")]
    public List<AudioClip> m_AtkHeavyClip;
    [InspectorShow("快速攻击音频")]
    public List<AudioClip> m_AtkFastClip;
    [InspectorShow("武器攻击音频")]
    public List<AudioClip> m_AtkHitClip;
    [InspectorShow("架招成功音频")]
    public List<AudioClip> m_DefClip;
    [InspectorShow("受击音频")]
    public List<AudioClip> m_HitClip;
    [InspectorShow("喘气音频")]
    public List<AudioClip> m_WeakClip;
    [InspectorShow("击飞/落地音频")]
    public List<AudioClip> m_FlyHitClip;
    [InspectorShow("死亡音频")]
    public List<AudioClip> m_DieClip;

    /// <summary>
    /// Filled once in Awake; a state with no entry, or with an empty list, plays nothing.
    /// </summary>
    Dictionary<E_AniState, List<AudioClip>> m_Clip;
    void Awake()
    {
        m_Clip = new Dictionary<E_AniState, List<AudioClip>>();
        if (m_RunClip != null) m_Clip.Add(E_AniState.Run, m_RunClip);
        if (m_DashClip != null) m_Clip.Add(E_AniState.Dash, m_DashClip);
        if (m_AtkHeavyClip != null) m_Clip.Add(E_AniState.AtkHeavy, m_AtkHeavyClip);
        if (m_AtkFastClip != null) m_Clip.Add(E_AniState.AtkFast, m_AtkFastClip);
        if (m_AtkHitClip != null) m_Clip.Add(E_AniState.AtkHit, m_AtkHitClip);
        if (m_DefClip != null) m_Clip.Add(E_AniState.Def, m_DefClip);
        if (m_HitClip != null) m_Clip.Add(E_AniState.Hit, m_HitClip);
        if (m_WeakClip != null) m_Clip.Add(E_AniState.Weak, m_WeakClip);
        // The HitFly state uses the list labelled for knock-up and landing.
        if (m_FlyHitClip != null) m_Clip.Add(E_AniState.HitFly, m_FlyHitClip);
        if (m_DieClip != null) m_Clip.Add(E_AniState.Die, m_DieClip);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="state"></param>
    public void PlaySound(E_AniState state)
    {
        // The count check matters because Unity serializes Inspector lists as empty rather than
        // null.
        if (m_Clip.ContainsKey(state) && m_Clip[state].Count > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so index runs 0 to
            // Count-1; e.g. three dash clips give 0, 1 or 2.
            int index = Random.Range(0, m_Clip[state].Count);
            SoundManager.instance.PlaySoundAsPath(m_Clip[state][index], false);
        }
    }

    /// <summary>
    /// Run音频
    /// </summary>
    /// <returns></returns>
    public AudioClip GetRunClip()
    {
        // Requires m_RunClip to hold at least one clip.
        return m_RunClip[0];
    }
}

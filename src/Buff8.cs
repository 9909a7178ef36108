/*
 * Adds m_SoulCount straight to ScoreManager's current soul on every OnEnter. The first grant sets
 * the count from the config's Soul, later grants add AddValue truncated to int, and OnClear drops
 * it to 0.
 */
using UnityEngine;
public class Buff8 : BuffState
{
    public override void OnClear()
    {
        m_SoulCount = 0;
    }

    public override void OnEnter(E_AniState state)
    {
        ScoreManager.Instance.m_CurSoul += m_SoulCount;
    }

    public override void OnExit()
    {
    }

    private int m_SoulCount;

    #region 以下手动添加, 改动、更新时可以取消注释添加的方法
    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            m_SoulCount += config.Soul;
        }
        else
        {
            m_SoulCount += (int)GetConfigAddValue();
        }
    }

    public override void OnUpdate()
    {

    }

    public override void Upgrade()
    {
    }
    #endregion
}

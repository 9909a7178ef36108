/*
 * Keeps a running knife bonus in m_AddValue and adds it through ScoreManager on every OnEnter. The
 * first grant adds KnifeCount, and later grants add AddValue truncated to int, so 2.9 adds 2.
 * OnClear zeroes the bonus.
 */
using UnityEngine;

public class Buff33 : BuffState
{
    private int m_AddValue = 0;
    public override void OnClear()
    {
        m_AddValue = 0;
    }

    public override void OnEnter(E_AniState state)
    {
        ScoreManager.Instance.AddSnatchknifeValueOnBuffManager(m_AddValue);
    }

    public override void OnExit()
    {

    }

    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            m_AddValue += m_Config.KnifeCount;
        }
        else
        {
            m_AddValue += (int)GetConfigAddValue();
        }
    }

    public override void OnUpdate()
    {

    }

    public override void Upgrade()
    {

    }
}

/*
 * Keeps a buff icon visible while a timer runs. OnInit creates and starts a timer of length
 * Duration, lengthened by AddValue on later grants. OnEnter restarts it whenever CanHitTirger
 * reports a new multiple of the hit threshold. OnUpdate advances it and shows or hides the icon to
 * match IsStart. OnInit must run before the other calls, which use m_Timer and m_Config.
 */
using UnityEngine;
public class Buff4 : BuffState
{
    public Timer m_Timer;

    public override void OnClear()
    {
        timer = 0f;
        m_LastDefHit = 0;
        Clear();
    }

    public override void OnEnter(E_AniState state)
    {
        if (CanHitTirger())
        {
            m_Timer.Start();
        }
    }

    public override void OnExit()
    {

    }

    #region 以下手动添加, 改动、更新时可以取消注释添加的方法
    private float timer;
    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            timer = m_Config.Duration;
        }
        else
        {
            timer += GetConfigAddValue();
        }
        UIManager.Instance.GetFightPanel().ShowBuffIcon(m_Config.ID, true);
        m_Timer = new Timer(timer);
        m_Timer.Start();
    }

    public override void OnUpdate()
    {
        m_Timer.Update();
        if (m_Timer.IsStart())
        {
            UIManager.Instance.GetFightPanel().ShowBuffIcon(m_Config.ID, true);
        }
        else
        {
            UIManager.Instance.GetFightPanel().ShowBuffIcon(m_Config.ID, false);
        }
    }

    public override void Upgrade()
    {
    }

    public void ResetDefHitCount()
    {
        m_LastDefHit = 0;
    }
    #endregion
}

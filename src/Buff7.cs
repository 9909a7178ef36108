/*
 * Adds anger through UIManager each time its timer completes. The first grant sets the amount to
 * the config's Timer truncated to int, and later grants add AddValue. The timer length always
 * stays the config's Timer. Each OnInit replaces the field, so only the newest timer is updated.
 */
using UnityEngine;

public class Buff7 : BuffState
{
    public override void OnClear()
    {
        anger = 0;
    }

    public override void OnEnter(E_AniState state)
    {
    }

    public override void OnExit()
    {
    }

    private Timer Timer;
    private int anger = 0;
    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            anger = (int)m_Config.Timer;
        }
        else
        {
            anger += (int)GetConfigAddValue();
        }
        Timer = new Timer(m_Config.Timer, true);
        this.Timer.Start();
        this.Timer.OnComplete(() =>
        {
            UIManager.Instance.AddAngerKill(anger);
        });
    }

    #region 以下手动添加, 改动、更新时可以取消注释添加的方法
    public override void OnUpdate()
    {
        if (Timer != null) Timer.Update();
    }

    public override void Upgrade()
    {
    }
    #endregion
}

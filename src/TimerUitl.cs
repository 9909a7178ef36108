/*
 * A countdown that is advanced by calling Update each frame, plus extension methods that attach
 * callbacks and return the same timer so they can be chained after the constructor. While the
 * timer is started and not paused, Update adds scaled or unscaled frame time. Once the elapsed
 * time reaches the complete time, Update invokes the completion callbacks and then either restarts
 * the timer or stops it, which fires the stop callbacks. Callbacks are added with +=, so
 * registering one twice runs it twice. Nothing advances until Start, ResetStart or ProgressStart
 * sets the started flag.
 */
using System;
using UnityEngine;


public static class TimerUitl
{
    /// <summary>
    /// Returns the same timer, allowing new Timer(3f).OnComplete(...) in a single expression.
    /// </summary>
    public static Timer OnComplete(this Timer timer, Action action)
    {
        timer._onTimerComplete(action);
        return timer;
    }
    public static Timer OnStart(this Timer timer, Action action)
    {
        timer._onTimerStart(action);
        return timer;
    }
    public static Timer OnStop(this Timer timer, Action action)
    {
        timer._onTimerStop(action);
        return timer;
    }
}
/// <summary>
/// 通用倒计时
/// </summary>
public class Timer
{
    //倒计时
    private float m_CompleteTime = 1f;
    //倒计时 实时进行计时
    private float m_Timer = 0;
    //是否循环
    private bool m_Loop;
    //回调
    private Action m_OnComplete;
    private Action m_OnStart;
    private Action m_OnStop;
    //启动开关
    private bool m_Start;
    //暂停
    private bool m_IsPause;
    //不受时停影响的 真实时间
    private bool m_IsRealyTime;

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="completeTime">结束时间 单位秒</param>
    /// <param name="loop">是否循环</param>
    public Timer(float completeTime, bool loop = false)
    {
        m_CompleteTime = completeTime;
        m_Loop = loop;
    }
    public void SetTimer(float completeTime)
    {
        m_CompleteTime = completeTime;
    }

    public void SetUseRealyTime()
    {
        m_IsRealyTime = true;
    }
    /// <summary>
    /// 启动
    /// </summary>
    public void Start()
    {
        // Zeroes the elapsed time before marking the timer started, and behaves the same as
        // ResetStart.
        m_Timer = 0;
        m_Start = true;
        if (m_OnStart != null)
            m_OnStart();
    }
    public void Pause()
    {
        m_IsPause = true;
    }
    public bool IsPause()
    {
        // Pausing a timer that has not been started does not count as paused here, although Update
        // still skips while the flag is set.
        return m_Start && m_IsPause;
    }

    public void SetProgress(float progress)
    {
        // Takes seconds of elapsed time, not a 0-1 fraction. Pair it with ProgressStart to resume
        // from that point without firing the start callbacks.
        m_Timer = progress;
    }
    public void ProgressStart()
    {
        m_Start = true;
    }
    public void Continue()
    {
        m_IsPause = false;
    }

    public void ResetSetting()
    {
        // Clears all state silently, without invoking the stop callbacks.
        m_IsPause = false;
        m_Start = false;
        m_Timer = 0;
    }

    public void ResetStart()
    {
        m_Timer = 0;
        m_Start = true;
        if (m_OnStart != null)
            m_OnStart();
    }
    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        m_Start = false;
        if (m_OnStop != null)
            m_OnStop();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Update()
    {
        // Checked before the started flag, and Stop does not clear it, so only Continue or
        // ResetSetting releases a pause.
        if (m_IsPause)
        {
            return;
        }
        if (m_Start)
        {
            if (m_IsRealyTime)
            {
                m_Timer += Time.unscaledDeltaTime;
            }
            else
            {
                m_Timer += Time.deltaTime;
            }
            // Fires at most once per Update. When looping, ResetStart zeroes the elapsed time and
            // drops any overshoot: with a 1s timer at 0.98s and a 0.05s frame, it fires at 1.03s
            // and the next cycle starts from 0.
            if (m_Timer >= m_CompleteTime)
            {
                if (m_OnComplete != null)
                    m_OnComplete();
                if (m_Loop)
                {
                    ResetStart();
                }
                else
                {
                    // A timer that completes also runs its stop callbacks.
                    Stop();
                }

            }
        }
    }

    public void _onTimerComplete(Action action)
    {
        m_OnComplete += action;
    }
    public void _onTimerStart(Action action)
    {
        m_OnStart += action;
    }
    public void _onTimerStop(Action action)
    {
        m_OnStop += action;
    }
    public bool IsStart()
    {
        return m_Start;
    }

    //获取当前时间 返回的是进度条0-1的值
    public float GetCurNor()
    {
        return MathfUtil.Normalized(m_Timer, m_CompleteTime, 0);
    }
    //获取当前时间 返回时间秒数
    public float GetCurTime()
    {
        // Elapsed time in seconds since the last Start, ResetStart or SetProgress.
        return m_Timer;
    }

}

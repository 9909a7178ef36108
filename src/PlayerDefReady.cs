/*
 * Parry-ready window: a timer of DefReady_DetermineTime runs while the role waits to block, and
 * its progress sets the player's power (3 in the first third, 2 in the second, 1 in the last) and
 * drains the fight panel's power image. If the timer completes with no block, the role goes Weak
 * when BuffManager allows it, else Idle, and the power image is cleared. Leaving early records
 * whether the block came in the first third, which PlayerDef reads as a perfect parry.
 */
using UnityEngine;

/// <summary>
/// 玩家架招准备状态(拳)
/// </summary>
public class PlayerDefReady : RoleState
{
    [InspectorShow("架招的判定时间")]
    public float DefReady_DetermineTime;

    private float DefReady_DetermineTimeInit;
    /// <summary>
    /// 架招计时 持刀架招结束时会把进度交给它
    /// </summary>
    public Timer m_DefReadyTimer;
    /// <summary>
    /// 下次进入时接着已有的进度计时
    /// </summary>
    [HideInInspector]
    public bool m_IsProgress;
    private bool m_IsCdef;

    protected void Awake()
    {
        base.Awake();
        m_DefReadyTimer = new Timer(DefReady_DetermineTime).OnComplete(OnDefReadyComplete);
        m_DefReadyTimer.OnComplete(() =>
        {
            UIManager.Instance.GetFightPanel().ShowPowerImg(0);
        });
    }

    public override void OnEnter()
    {
        m_IsCdef = false;
        // The duration is set again on each entry, so a change from ModifyDefTimer takes effect
        // from the next window.
        m_DefReadyTimer.SetTimer(DefReady_DetermineTime);
        // m_IsProgress asks the next entry to go on from the timer's existing progress rather than
        // restart; clearing it limits that to one entry.
        if (m_IsProgress)
        {
            m_DefReadyTimer.ProgressStart();
            m_IsProgress = false;
        }
        else
        {
            m_DefReadyTimer.Start();
        }
    }

    public override void OnExit()
    {
        //在判定时间的前三分之一内架住敌人 为完美架招
        m_IsCdef = m_DefReadyTimer.IsStart() && m_DefReadyTimer.GetCurNor() < 0.33f;
        m_DefReadyTimer.Stop();
    }

    public override void OnUpdate()
    {
        m_DefReadyTimer.Update();
        PlayAni(E_AniState.DefReady);

        if (m_DefReadyTimer.IsStart())
        {
            // With normalized progress 0.25 the power is 3, at 0.5 it is 2, at 0.8 it is 1.
            if (m_DefReadyTimer.GetCurNor() < 0.33f)
            {
                (Role as PlayerRole).SetPower(3);
            }
            else if (m_DefReadyTimer.GetCurNor() >= 0.33f && m_DefReadyTimer.GetCurNor() < 0.66f)
            {
                (Role as PlayerRole).SetPower(2);
            }
            else if (m_DefReadyTimer.GetCurNor() >= 0.66f && m_DefReadyTimer.GetCurNor() < 1)
            {
                (Role as PlayerRole).SetPower(1);
            }

            // The image shows what is left of the window: progress 0.25 fills it to 0.75.
            UIManager.Instance.GetFightPanel().ShowPowerImg(1 - m_DefReadyTimer.GetCurNor());
        }
    }

    private void OnDefReadyComplete()
    {
        if (BuffManager.Instance.IsCanPlayerWeakStart())
        {
            Role.ChangeState(E_AniState.Weak);
        }
        else
        {
            Role.ChangeState(E_AniState.Idle);
        }
    }

    public bool IsDefReadyVote()
    {
        return m_DefReadyTimer.IsStart();
    }

    public bool IsCdef()
    {
        return m_IsCdef;
    }

    public void SetCdef(bool isCdef)
    {
        m_IsCdef = isCdef;
    }

    public override void RecordValue()
    {
        DefReady_DetermineTimeInit = DefReady_DetermineTime;
    }

    public override void ResetRecordValue()
    {
        DefReady_DetermineTime = DefReady_DetermineTimeInit;
    }

    /// <summary>
    /// Scales the window by 1+value; calls compound and apply from the next OnEnter.
    /// </summary>
    public void ModifyDefTimer(float value)
    {
        DefReady_DetermineTime *= (1 + value);
    }
}

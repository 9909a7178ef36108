/*
 * Tracks an attack-ready flag with a cooldown timer and mirrors the flag in the buff icon. OnInit
 * sets m_IsAtk and shows the icon. SetIsAtk(false) hides the icon, and the next OnUpdate then
 * starts the timer because it is not running. The callback registered with OnComplete shows the
 * icon and sets m_IsAtk back to true. GetIsAtk reads the flag.
 */
using UnityEngine;
public class Buff5 : BuffState
{
    private Timer m_Timer;
    public override void OnClear()
    {
        time = 0f;
    }

    public override void OnEnter(E_AniState state)
    {

    }

    public override void OnExit()
    {

    }

    private bool m_IsAtk;
    private float time;


    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            time = config.Timer;
        }
        else
        {
            // Later grants lengthen the cooldown by the card's AddValue, so 8 plus 2 gives 10.
            time += GetConfigAddValue();
        }
        m_Timer = new Timer(time);

        UIManager.Instance.GetFightPanel().ShowBuffIcon(m_Config.ID, true);

        m_IsAtk = true;

        m_Timer.OnStart(() =>
        {

            if (!m_IsAtk)
            {
                UIManager.Instance.GetFightPanel().ShowBuffIcon(m_Config.ID, false);
            }
        });
        m_Timer.OnComplete(() =>
        {
            UIManager.Instance.GetFightPanel().ShowBuffIcon(m_Config.ID, true);
            m_IsAtk = true;
        });

        m_Timer.Start();
    }
    #region 以下手动添加, 改动、更新时可以取消注释添加的方法
    public override void OnUpdate()
    {
        if (!m_IsAtk && !m_Timer.IsStart())
        {
            m_Timer.Start();
        }

        m_Timer.Update();
    }

    public bool GetIsAtk()
    {
        return m_IsAtk;
    }

    public void SetIsAtk(bool atk)
    {
        m_IsAtk = atk;
        if (!atk)
        {
            UIManager.Instance.GetFightPanel().ShowBuffIcon(m_Config.ID, false);

        }
    }

    public override void Upgrade()
    {
    }
    #endregion
}

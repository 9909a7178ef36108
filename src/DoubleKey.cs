/*
 * Tracks one Unity key and, when UpDate is polled once per frame, turns raw input into one-frame
 * flags for held, pressed, released and double-pressed. The first press starts a 0.05-second Timer
 * window. A second press while that window runs marks a double press. When the window completes,
 * its callback raises the pressed flag and clears the press count. The getters report what the
 * latest UpDate call set, so they should be read after UpDate in the same frame.
 */
using UnityEngine;

public class DoubleKey
{
    private KeyCode m_KeyCode;

    /// <summary>
    /// Number of presses in the current window; it is only ever 0, 1 or 2 and is reset to 0 after a
    /// double press or when the window ends.
    /// </summary>
    private int m_KeyDownCount;

    private bool m_IsDouble;

    private bool m_IsKeyDown;

    private bool m_IsKeyUp;

    private bool m_IsKey;

    private Timer m_CD;

    //构建判断双击的类
    public DoubleKey(KeyCode key)
    {
        m_KeyCode = key;

        // The 0.05-second window in which a second press counts as a double press.
        m_CD = new Timer(0.05f,false);

        m_CD.OnComplete(() =>
        {
            m_IsKeyDown = true;
            ClearTouchCount();
        });
    }

    public bool GetKeyDouble()
    {
        return m_IsDouble;
    }

    public bool GetKeyDown()
    {
        return m_IsKeyDown;
    }

    public bool GetKeyUp()
    {
        return m_IsKeyUp;
    }

    public bool GetKey()
    {
        return m_IsKey;
    }

    public void ClearTouchCount()
    {
        m_CD.Stop();
        m_KeyDownCount = 0;
    }

    public void UpDate()
    {
        // Every flag is cleared at the start of each call, so a flag stays true for exactly one
        // UpDate call.
        if (m_IsDouble) { m_IsDouble = false; }
        if (m_IsKeyDown) { m_IsKeyDown = false; }
        if (m_IsKeyUp) { m_IsKeyUp = false; }
        if (m_IsKey) { m_IsKey = false; }


        if (Input.GetKeyDown(m_KeyCode))
        {
            m_KeyDownCount++;

            //如果不在计时中,说明是第一次按键
            if (m_CD.IsStart())
            {
                //如果在计时中，说明是第二次按键了，将按键次数上调为2，检测出双击
                m_KeyDownCount = 2;
            }
            // Only the first press of a window starts the timer; a press that forced the count to
            // 2 goes straight to double detection.
            if (m_KeyDownCount == 1)
            {
                //开始计时，判断一定时间内有第二次按键
                m_CD.ResetStart();
            }
        }

        // For example, a press at t=0 sets the count to 1 and starts the timer. A press at t=0.03
        // finds the timer running and forces the count to 2, so this block sets the double flag
        // and stops the timer.
        if (m_KeyDownCount == 2)
        {
            //双击检测到时，重置为0，并关掉计时
            m_IsDouble = true;
            m_KeyDownCount = 0;
            m_CD.Stop();
        }
        
        if (Input.GetKey(m_KeyCode))
        {
            m_IsKey = true;
        }

        // The pressed flag is set on every press, including both presses that make up a double
        // press.
        if (Input.GetKeyDown(m_KeyCode))
        {
            m_IsKeyDown = true;
        }

        if (Input.GetKeyUp(m_KeyCode))
        {
            m_IsKeyUp = true;
        }
    }
}

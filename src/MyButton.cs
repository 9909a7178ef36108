/*
 * Touch button of the fight panel. A press fires OnEnterOnce once, then OnEnter on the press and on
 * every frame while it is held, as a held key is read every frame; the release fires OnExit. A
 * press that comes within m_DoubleTime (real time) of the previous one also fires OnDouble. The
 * first drag event of a press fires OnStartDrag, and every drag event fires OnDragAction. A button
 * that is not interactable takes no press.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 按钮：按下、按住、抬起、双击、拖拽回调
/// </summary>
public class MyButton : Selectable, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// 按下时调用一次
    /// </summary>
    public Action OnEnterOnce;
    /// <summary>
    /// 按住时每帧调用
    /// </summary>
    public Action OnEnter;
    /// <summary>
    /// 抬起
    /// </summary>
    public Action OnExit;
    /// <summary>
    /// 双击
    /// </summary>
    public Action OnDouble;
    /// <summary>
    /// 开始拖拽
    /// </summary>
    public Action OnStartDrag;
    /// <summary>
    /// 拖拽中
    /// </summary>
    public Action OnDragAction;

    [Tooltip("两次按下间隔多少秒内算双击")]
    public float m_DoubleTime = 0.3f;

    private bool m_IsDown = false;
    private bool m_IsDrag = false;
    // 距上次按下的真实时间
    private float m_LastDownTime = float.MaxValue;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!interactable)
            return;
        m_IsDown = true;
        m_IsDrag = false;
        OnEnterOnce?.Invoke();
        OnEnter?.Invoke();
        if (m_LastDownTime <= m_DoubleTime)
        {
            // A third quick press starts a new pair instead of doubling again.
            m_LastDownTime = float.MaxValue;
            OnDouble?.Invoke();
        }
        else
        {
            m_LastDownTime = 0;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!m_IsDown)
            return;
        m_IsDown = false;
        m_IsDrag = false;
        OnExit?.Invoke();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_IsDrag)
        {
            m_IsDrag = true;
            OnStartDrag?.Invoke();
        }
        OnDragAction?.Invoke();
    }

    void Update()
    {
        m_LastDownTime += Time.unscaledDeltaTime;
        if (m_IsDown)
            OnEnter?.Invoke();
    }

    // A hidden button gets no release, so its press ends here, and its press timing starts afresh.
    void OnDisable()
    {
        m_IsDown = false;
        m_IsDrag = false;
        m_LastDownTime = float.MaxValue;
    }
}

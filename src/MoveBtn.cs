/*
 * Horizontal drag stick: dragging moves a handle along a bar and reports Left, Right or None
 * through OnMoveValue on every drag event, and releasing reports a dash or RunStop. Pointer down
 * zeroes the accumulated drag; each drag event pushes the raw screen x delta, frame time and
 * direction sign onto HandleValues, places the handle at the accumulated offset in canvas units
 * and turns its position into a direction. On release GetDashType reads the samples from newest to
 * oldest and always leaves the stack empty. LeftShow and RightShow are indicator pairs switched by
 * ShowImg and HidImg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 操纵控制杆
/// </summary>
public class MoveBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public Action<E_MoveType> OnMoveValue;

    /// <summary>
    /// Fraction of the bar width a release swipe must cover; with a 200-wide bar, 0.4 needs 80.
    /// </summary>
    public float DashValue = 0.4f;
    /// <summary>
    /// Window, summed from the Time.deltaTime of the newest drag samples, in which that distance
    /// must be covered.
    /// </summary>
    public float DashTimer = 0.2f;
    public RectTransform HandleBarRect;//背景条
    public RectTransform HandleRect;//控制点
    /// <summary>
    /// Read from sizeDelta in Start; the handle is limited to half of it on either side of centre.
    /// </summary>
    private float HandleRectWidth;//UI背景条的宽度

    public enum E_MoveType
    { 
        None,
        RunStop,
        Left,
        Right,
        LeftDash,
        RightDash,
    }

    private float m_LastValue = 0;
    private float m_CurValue = 0;


    private Camera UICamera;
    public Image[] LeftShow;
    public Image[] RightShow;
    private RectTransform m_Rect;
    /// <summary>
    /// A stack so that GetDashType reads the newest sample first.
    /// </summary>
    private Stack<float[]> HandleValues;//value,dt,pos
    private float m_CurTimer = 0;

    // Start is called before the first frame update
    void Start()
    {
        HandleValues = new Stack<float[]>();
        HandleRectWidth = HandleBarRect.sizeDelta.x;
        // Needs an active object tagged UICamera with a Camera when Start runs.
        UICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        m_Rect = transform.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 确定Button类型
    /// </summary>
    /// <returns></returns>
    private E_MoveType GetDashType()
    {
        float dt = 0;
        float curValue = 0;
        float prePos = 0;
        while (HandleValues.Count > 0)
        {
            var sample = HandleValues.Pop();
            //当连续拖动方向改变时，当移动距离
            if(prePos == 0)
                prePos = sample[2];
            // A sample whose sign differs from the newest one restarts the distance from that
            // sample's own size; the time sum is never reset.
            if (prePos != sample[2])
                curValue = 0;

            curValue += Mathf.Abs(sample[0]);
            dt += sample[1];

            // e.g. threshold 80, newest samples +30, +30, +30 at 0.016 each: after the third the
            // distance is 90 at 0.048 time, so a dash.
            if (dt <= DashTimer)//在规定时间内
            {
                if (curValue >= HandleRectWidth * DashValue)
                {
                    HandleValues.Clear();
                    // Direction comes from the newest sample; sign 1 also covers drags between -1
                    // and 0 pixels, so those give RightDash.
                    if (prePos != -1)
                    {
                        return E_MoveType.RightDash;
                    }
                    else
                    {
                        return E_MoveType.LeftDash;
                    }
                }
            }
            else
            {
                // Once the samples span more than DashTimer without reaching the distance, the
                // release is an ordinary stop.
                HandleValues.Clear();
                return E_MoveType.RunStop;
            }            
        }
        // Reached when nothing was dragged since the last release, or the distance never reached
        // the threshold.
        return E_MoveType.RunStop;        
    }

    

    /// <summary>
    /// 恢复摇杆索引
    /// </summary>
    public void OnMoveBtnRest()
    {
        // Recentres the handle but leaves m_AllMove alone; the next pointer down zeroes it.
        HandleRect.anchoredPosition = new Vector2(0, 0);
        HidImg();
    }
    /// <summary>
    /// 显示图片
    /// </summary>
    /// <param name="isLeft"></param>
    /// <param name="yellow"></param>
    public void ShowImg(bool isLeft, bool yellow)
    {
        // Hiding all four first leaves at most one indicator visible; each array needs at least
        // two images, index 0 for yellow.
        HidImg();
        if (isLeft)
        {
            LeftShow[0].gameObject.SetActive(yellow);
            LeftShow[1].gameObject.SetActive(!yellow);
        }
        else
        {
            RightShow[0].gameObject.SetActive(yellow);
            RightShow[1].gameObject.SetActive(!yellow);
        }
    }
    /// <summary>
    /// 隐藏图片
    /// </summary>
    public void HidImg()
    {
        LeftShow[0].gameObject.SetActive(false);
        LeftShow[1].gameObject.SetActive(false);
        RightShow[0].gameObject.SetActive(false);
        RightShow[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取移动方向
    /// </summary>
    /// <returns></returns>
    public E_MoveType GetMoveType(float curValue)
    {        
        // The band just around 0.5 is a dead zone: e.g. 0.3 gives Left, 0.5 gives None and hides
        // the indicators, 0.6 gives Right.
        if (curValue <= 0.45f) 
            return E_MoveType.Left;
        if (curValue > 0.45f && curValue < 0.55f) 
        {
            HidImg();
            return E_MoveType.None;
        }
        return E_MoveType.Right;

    }

    float m_AllMove = 0;
    Vector2 m_LastDragPos;
    private float m_CurHanderValue;
    public void OnPointerDown(PointerEventData eventData)
    {
        // Each press starts the handle offset from centre, whatever position the handle had
        // before.
        m_AllMove = 0;
        m_LastDragPos = eventData.position;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        OnMoveValue?.Invoke(GetDashType());
    }

    public void OnDrag(PointerEventData eventData)
    {
        float dragDeltaX = eventData.position.x - m_LastDragPos.x;
        //HandleValues入栈  value，dt，正负值
        HandleValues.Push(new float[] {dragDeltaX,Time.deltaTime,dragDeltaX <= -1 ? -1 : 1});
        float localPosX = Mathf.Clamp(HandleRect.anchoredPosition.x + dragDeltaX, -HandleRectWidth / 2, HandleRectWidth / 2);
        HandleRect.anchoredPosition = new Vector2(localPosX + dragDeltaX, 0);
        // SetHandleBar sets the handle's final position from the total drag since pointer down,
        // clamped to half the bar width either side.
        SetHandleBar(eventData);
        OnMoveValue?.Invoke(GetMoveType(GetHandleValue()));        
        // Must come after SetHandleBar, which reads the previous position to get this event's
        // delta.
        m_LastDragPos = eventData.position;        
    }

    /// <summary>
    /// 设置指示
    /// </summary>
    /// <param name="eventData"></param>
    private void SetHandleBar(PointerEventData eventData)
    {
        Vector2 curPos = UIUtil.ScreenToUGUIPosition(transform.root.GetComponent<RectTransform>(), UICamera, eventData.position);
        Vector2 lastPos = UIUtil.ScreenToUGUIPosition(transform.root.GetComponent<RectTransform>(), UICamera, m_LastDragPos);
        // Both points go through the root canvas so the offset is in canvas units rather than
        // screen pixels; only x is used.
        m_AllMove += curPos.x - lastPos.x;
        HandleRect.anchoredPosition = new Vector2(m_AllMove, 0);//计算拖拽偏移

        HandleRect.anchoredPosition = new Vector2(Mathf.Clamp(HandleRect.anchoredPosition.x, -HandleRectWidth / 2, HandleRectWidth / 2), 0);//计算边界                
        // Clamping the total as well lets a drag back from the edge move the handle at once
        // instead of first using up the overshoot.
        if (m_AllMove >= HandleRectWidth / 2)
        {
            m_AllMove = HandleRectWidth / 2;
        }
        else if (m_AllMove <= -HandleRectWidth / 2)
        {
            m_AllMove = -HandleRectWidth / 2;
        }
    }

    /// <summary>
    /// 获取控制杆当前值
    /// </summary>
    /// <returns></returns>
    private float GetHandleValue()
    {
        return MathfUtil.Normalized(HandleRect.anchoredPosition.x,HandleRectWidth / 2, -HandleRectWidth / 2);        
    }
}

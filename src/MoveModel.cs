using System;
using UnityEngine;

/// <summary>
/// 通用位移 用法同Timer
/// </summary>
public class MoveModel
{
    //移动的对象
    private Transform m_Trans;
    //移动距离
    private float m_Dis;
    //移动方向
    private Vector3 m_Dir;
    //移动速度
    private float m_Speed;
    //距离目标点多少停止
    private float m_ToTarget;
    //起点
    private Vector3 m_StartPos;
    //目标点
    private Vector3 m_TargetPos;
    //启动开关
    private bool m_Start;
    //回调
    private Action m_OnComplete;

    /// <summary>
    /// 位移
    /// </summary>
    /// <param name="trans">移动的对象</param>
    /// <param name="dis">移动距离</param>
    /// <param name="dir">移动方向</param>
    /// <param name="speed">移动速度</param>
    /// <param name="toTarget">距离目标点多少停止</param>
    public MoveModel(Transform trans, float dis, Vector3 dir, float speed, float toTarget)
    {
        m_Trans = trans;
        m_Dis = dis;
        m_Dir = dir;
        m_Speed = speed;
        m_ToTarget = toTarget;
    }

    /// <summary>
    /// 启动 从当前位置开始计算目标点
    /// </summary>
    public void Start()
    {
        m_StartPos = m_Trans.position;
        m_TargetPos = m_StartPos + m_Dir * m_Dis;
        m_Start = true;
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        m_Start = false;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Update()
    {
        if (!m_Start)
        {
            return;
        }
        if (Vector3.Distance(m_Trans.position, m_TargetPos) > m_ToTarget)
        {
            m_Trans.position = Vector3.Lerp(m_Trans.position, m_TargetPos, m_Speed * Time.deltaTime);
        }
        else
        {
            Stop();
            if (m_OnComplete != null)
                m_OnComplete();
        }
    }

    public bool IsStart()
    {
        return m_Start;
    }

    //获取当前进度 返回的是0-1的值
    public float GetCurNor()
    {
        return MathfUtil.Normalized(Vector3.Distance(m_StartPos, m_Trans.position), Vector3.Distance(m_StartPos, m_TargetPos), 0);
    }

    public void OnComplete(Action action)
    {
        m_OnComplete += action;
    }
}

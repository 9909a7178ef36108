/*
 * Runs a soul pickup. Init must come first: it sets the value and size, plays hunCreat and creates
 * the timer Update uses. MoveToRole starts homing, and Update lerps toward a point one unit above
 * the hero at z minus 3. On arrival it plays hunEat, adds the value through ScoreManager and
 * starts a three-second timer that hands the object back.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Soul : MonoBehaviour
{
    [InspectorShow("初始速度")]
    public float MoveSpeed = 3f;
    [InspectorShow("加速度")]
    public float AddSpeed = 0.5f;
    public float StopDis = 0.1f;

    private int m_Value; //存放当前灵魂的值
    private bool m_IsStart; //标记是否开始移动

    private float m_CurSpeed; //基础速度不会变化 当前速度会改变

    private Tweener m_Tr;
    private Animation m_Ani;

    private Timer OnEatTimer;
    /// <summary>
    /// Needs at least three entries: index 0 for enemy 1, 1 for enemy 2, 2 for any other ID.
    /// </summary>
    public List<float> m_Scale;
    /// <summary>
    /// 初始化方法 设置灵魂的大小 根据死亡的敌人不同值也不同
    /// </summary>
    /// <param name="soulValue"></param>
    /// <param name="enemyId"></param>
    public void Init(int soulValue, int enemyId)
    {
        m_IsStart = false;
        m_Value = soulValue;
        //根据敌人ID设置灵魂的大小
        switch (enemyId)
        {
            case 1:
                transform.localScale = Vector3.one * m_Scale[0];
                break;
            case 2:
                transform.localScale = Vector3.one * m_Scale[1];
                break;
            default:
                transform.localScale = Vector3.one * m_Scale[2];
                if (BuffManager.Instance.IsBigSoul())
                {
                    // The big-soul buff keeps z but forces x and y to 3 and replaces the value.
                    transform.localScale = new Vector3(3, 3, transform.localScale.z);
                    m_Value = BuffManager.Instance.GetBisSoulValue();
                }
                break;
        }
        m_Ani = transform.GetComponentInChildren<Animation>();
        transform.GetComponentInChildren<SpriteRenderer>().color = Color.white;
        m_Ani.Play("hunCreat");
        OnEatTimer = new Timer(3f).OnComplete(() =>
        {
            CreatObjManager.Instance.DestoryEff(transform);
        });
    }
    /// <summary>
    /// 开始移动方法 从掉落到英雄脚下到移动到英雄身上
    /// </summary>
    public void MoveToRole()
    {
        // Once eating has started, further calls are ignored.
        if (OnEatTimer.IsStart())
            return;
        if (!m_IsStart)
        {
            m_CurSpeed = MoveSpeed;
            m_IsStart = true;
        }
    }

    public void Update()
    {
        OnEatTimer.Update();
        if (m_IsStart)
        {
            // The lerp factor is m_CurSpeed times frame time: 3 × 0.016 ≈ 0.05 closes 5% of the
            // gap; at 1 or more the soul lands on the target.
            transform.position = Vector3.Lerp(transform.position, PlayerRole.Instance.transform.position + new Vector3(0, 1, -3), m_CurSpeed * Time.deltaTime);
            if (Vector3.Distance(transform.position, PlayerRole.Instance.transform.position + new Vector3(0, 1, -3)) <= StopDis)
            {
                m_Ani.Play("hunEat");
                ScoreManager.Instance.AddSoul(m_Value);
                OnEatTimer.Start();
                m_CurSpeed = MoveSpeed;
                m_IsStart = false;
                SoundManager.instance.PlaySoundAsPath("Sound/hero/hun_eat", false);
            }
            // Speed grows per frame, not per second.
            m_CurSpeed += AddSpeed;
        }
    }
}

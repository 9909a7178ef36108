/*
 * Shows a damage number as a row of digit sprites plus a sign sprite, coloured by size and faded
 * through a shared alpha. ShowNumber restarts a Timer of 2, grows the pool of digit renderers from
 * the LostNum prefab as needed, shows one per digit with its sprite from NumBer, then Show picks
 * the colour and plays the Animation. Update copies Alpha onto every renderer each frame and ticks
 * the timer; when it completes, the parent object is handed to CreatObjManager.DestoryEff.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家扣血
/// </summary>
public class EnemyLostHp : MonoBehaviour
{
    /// <summary>
    /// 扣血显示节点
    /// </summary>
    private List<SpriteRenderer> m_Number = new List<SpriteRenderer>();  
    /// <summary>
    /// 加号
    /// </summary>
    private SpriteRenderer m_Add;
    /// <summary>
    /// 数字精灵
    /// </summary>
    public Sprite[] NumBer;
    /// <summary>
    /// 动画
    /// </summary>
    private Animation m_Ani;
    /// <summary>
    /// 透明度
    /// </summary>
    public float Alpha;
    /// <summary>
    /// 销毁计时器
    /// </summary>
    private Timer DestoryTimer;

    void Awake()
    {
        // Child 0 must carry the sign SpriteRenderer; digit renderers are added as later children.
        m_Add = transform.GetChild(0).transform.GetComponent<SpriteRenderer>();
        m_Ani = transform.GetComponent<Animation>();
        // The timer only advances through Update, so it runs only while this component is active.
        DestoryTimer = new Timer(2).OnComplete(() =>
        {
            CreatObjManager.Instance.DestoryEff(transform.parent);
        });
    }
    void Update()
    {
        for (int i = 0; i < m_Number.Count; i++)
        {
            // Only alpha is replaced, so the colour chosen in Show is kept while the fade runs.
            m_Number[i].color = new Vector4(m_Number[i].color.r, m_Number[i].color.g, m_Number[i].color.b, Alpha);
        }
        m_Add.color = new Vector4(m_Add.color.r, m_Add.color.g, m_Add.color.b, Alpha);
        DestoryTimer.Update();
    }

    /// <summary>
    /// 根据分数显示不同颜色的数字
    /// </summary>
    /// <param name="score"></param>
    private void Show(int score)
    {
        Color32 color;
        // Each band includes its upper bound: 100 takes the first colour, 101 to 200 the second;
        // e.g. 250 falls in 201 to 300 and gets (255,80,134), and anything above 300 the last.
        if (score <= 100)
        {
            color = new Color32(255, 255, 255, 255);
        }
        else if (score > 100 && score <= 200)
        {
            color = new Color32(45, 255, 208, 255);
        }
        else if (score > 200 && score <= 300)
        {
            color = new Color32(255, 80, 134, 255);
        }
        else
        {
            color = new Color32(255, 91, 53, 255);
        }

        for (int i = 0; i < m_Number.Count; i++)
        {
            m_Number[i].color = color;
        }
        m_Add.color = color;
        m_Ani.Play();
    }

    /// <summary>
    /// 动态加数字中的节点
    /// </summary>
    private void AddNum()
    {
        SpriteRenderer add = Instantiate(Resources.Load<SpriteRenderer>("Prefabs/Effects/LostNum"));
        add.transform.SetParent(transform);
        add.transform.localScale = Vector3.one;
        // Digits sit 1.4 units apart starting at x = 1, so slots 0, 1 and 2 land at 1, 2.4 and
        // 3.8.
        add.transform.localPosition = new Vector3(1.4f * m_Number.Count + 1, 0, 0);
        m_Number.Add(add);
    }

    /// <summary>
    /// 显示玩家扣血
    /// </summary>
    /// <param name="num"></param>
    public void ShowNumber(int num)
    {
        DestoryTimer.ResetStart();
        //判断当前已有节点数量显示是否小于要扣除血量大小
        int addCount = num.ToString().Length - m_Number.Count;
        if (addCount > 0)
        {
            for (int i = 0; i < addCount; i++)
            {
                AddNum();
            }
        }
        //初始化节点显示
        for (int i = 0; i < m_Number.Count; i++)
        {
            m_Number[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < num.ToString().Length; i++)
        {
            m_Number[i].gameObject.SetActive(true);
            // Each character of the decimal string indexes NumBer, so NumBer needs sprites for 0
            // to 9 and num must be non-negative.
            m_Number[i].sprite = NumBer[int.Parse(num.ToString()[i].ToString())];
        }
        Show(num);
    }
}

/*
 * Spawns dart props on a timer while a game runs and counts how many are live. StartCreatPorp
 * builds the timer. Its completion callback checks the live count against the cap and a
 * score-based chance from IsCanCreatDart, then places a dart 20 units left or right of the player
 * and shows a UI tip. Update ticks the timer only when the game has started and is not paused.
 * RemoveDart lowers the count, and ResetManager stops the timer and destroys the tracked darts.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PropManager : MonoBehaviour
{

    public static PropManager Instance;



    /// <summary>
    /// 最大上限
    /// </summary>
    [InspectorShow("最大上限")]
    public int m_MaxPorp;
    /// <summary>
    /// 飞镖提示延时时间
    /// </summary>
    [InspectorShow("飞镖提示延时时间")]
    public int ShowTipTime;
    /// <summary>
    /// 飞镖提示动画存在时间
    /// </summary>
    [InspectorShow("飞镖提示动画存在时间")]
    public int ShowTipAni = 1;
    /// <summary>
    /// 当前有多少飞镖
    /// </summary>
    int m_CurPropCount;
    /// <summary>
    /// 计时器
    /// </summary>
    Timer m_Timer;
    /// <summary>
    /// 生成道具的时间间隔
    /// </summary>
    public float TimerCD = 3;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        m_Config= Singleton<DataManager>.Instance.GetDartConfig();
    }

    private void Update()
    {
        if (!GameManager.Instance.IsGameStart()) return;
        if (GameManager.Instance.IsGamePause()) return;
        // m_Timer stays null until StartCreatPorp runs, hence the null-conditional call.
        m_Timer?.Update();
    }

    /// <summary>
    /// 道具的最大数量
    /// </summary>
    /// <returns></returns>
    int GetMaxCount()
    {

        return 1;
    }
    public bool IsCanCreatDart()
    {
        Dictionary<int, string> keys = new Dictionary<int, string>();
        foreach (var item in m_Config)
        {
            keys.Add(item.Key, item.Value.Score);
        }  
        
        int cur = ScoreManager.Instance.GetCurShowScore();
        // Each score string is "low-high", and the first entry whose inclusive range holds the
        // current score is picked; for example, "100-500" matches 300. First throws if no range
        // covers the score.
        int id = keys.First(x => System.Convert.ToInt64( x.Value.Split('-')[0])<=cur && !(System.Convert.ToInt64(x.Value.Split('-')[1]) < cur )).Key;
        // The integer Random.Range excludes 100, so a CreatProbability of 30 passes on rolls 0–29
        // out of 0–99, a 30% chance.
        if (Random.Range(0, 100) < m_Config[id].CreatProbability)
        {
            return true;
        }
        return false;
    }

    List<Darts> m_PropList = new List<Darts>();
    #region 公共函数
    public void ResetManager()
    {
        m_CurPropCount = 0;
        m_MaxPorp = 1;
        m_Timer?.Stop();
        for (int i = 0; i < m_PropList.Count; i++)
        {
            m_PropList[i].Destroy();         
        }
        m_PropList.Clear();
            
        UIManager.Instance.GetFightPanel().CloseDartTips();
    }
    public void RemoveDart()
    {
        // Clamped so that extra calls cannot push the count below zero.
        m_CurPropCount--;
        if (m_CurPropCount < 0) m_CurPropCount = 0;

    }
    Dictionary<int, Data_DartConfig> m_Config;
    public void StartCreatPorp()
    {
        m_MaxPorp = GetMaxCount();
        m_Timer = new Timer(TimerCD, true);
        m_Timer.Start();
        m_Timer.OnComplete(() =>
        {
            // The test equals m_CurPropCount < m_MaxPorp; with the cap of 1 from GetMaxCount, a
            // dart spawns only while none is counted as live.
            if (m_CurPropCount <= m_MaxPorp - 1 && IsCanCreatDart())
            {
                Darts dart = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/Ninjia_Weapon").GetComponent<Darts>();
                var dir = Random.Range(0f, 1f);
                if (dir <= 0.5f)
                {
                    dart.SetDir(true);
                    dart.transform.position = new Vector3(PlayerRole.Instance.transform.position.x, 0, 0) + new Vector3(-20, 1.5f, 0);

                }
                else
                {
                    dart.SetDir(false);
                    dart.transform.position = new Vector3(PlayerRole.Instance.transform.position.x, 0, 0) + new Vector3(20, 1.5f, 0);
                }
                dart.StartMove();
                m_CurPropCount++;
                m_PropList.Add(dart);
                UIManager.Instance.GetFightPanel().ShowDartTip(dart.transform, dir <= 0.5f, ShowTipTime, ShowTipAni);
            }
        });
    }

    #endregion

}

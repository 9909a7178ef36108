/*
 * Spawns the enemies for each round. Update limits spawning by the round quota, by per-type caps
 * taken from the current score tier, and by a random delay timer; CreatEnemyRole then places each
 * new enemy to the left or right of the player. RemoveEnemy counts kills. When the Nor-mode kill
 * target or the round quota is reached, it starts a 3-second wait whose callback either ends the
 * game or pauses it and shows the card panel. Start must run before Update because it creates the
 * timers and loads the configs. StartCreatEnemy and StartNext begin a round, and RestAll resets
 * the counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 敌人管理
/// </summary>
public class EnemyManager: MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last EnemyManager to wake becomes the shared instance.
    /// </summary>
    public static EnemyManager Instance;

    [InspectorShow("生成敌人的位置区间")]
    public float[] m_CreatPos = new float[] { 4.5f, 10 };

    [InspectorShow("千人击破个数（游戏结束打开结算面板）")]
    public int m_NorMaxCount = 1000;

    [InspectorShow("初始轮敌人上限")]
    public int m_IntEnemyCount = 30;

    [InspectorShow("每轮敌人上限系数")]
    public float m_CreatEnemyValue = 1.1f;

    [InspectorShow("每轮敌人额外增加")]
    public int m_AddOtherEnemy = 15;

    [InspectorShow("每轮敌人最大上限")]
    public int m_EndMaxCount = 500;

    /// <summary>
    /// Score threshold for each progress tier, indexed by game-config ID.
    /// </summary>
    private int[] ProgressScore;

    /// <summary>
    /// Living enemies keyed by the spawn id taken from m_id.
    /// </summary>
    private Dictionary<int, EnemyRoleN> m_EnemyDic = new Dictionary<int, EnemyRoleN>();

    private Dictionary<int, Dictionary<int, Data_EnemyConfig>> m_EnemyConfig;

    private Dictionary<int, Data_GameConfigConfig> m_GameConfig;

    /// <summary>
    /// Per-type count of enemies that are alive or scheduled to spawn. It is incremented when a
    /// spawn is scheduled and decremented in RemoveEnemy.
    /// </summary>
    private Dictionary<int, int> m_EnemyTypeCount = new Dictionary<int, int>();

    private List<Timer> m_TimerList = new List<Timer>();

    /// <summary>
    /// Random delay timer; its callback spawns the type stored in m_EnemyID.
    /// </summary>
    private Timer m_NorCreatTimer;

    private bool m_isStart;

    private bool isCreat;

    private int m_id;

    private int m_EnemyID;

    private GameType m_CurType;

    private int m_CurLevel;

    private int m_AllCreatCount;

    private int m_AllKillCount;

    private int m_CurLevelCreatCount;

    private int m_CurKillEnemyCount;

    /// <summary>
    /// Round quota, recomputed by SetEndlessMaxCount at the start of each round.
    /// </summary>
    private int m_CurLevelMaxEnemyCount;

    private Timer m_WaitTimer;

    private bool m_IsGameEND;

    private bool m_IsCardPanel;

    void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    public void Start()
    {
        // After the 3-second wait, the end of the game takes priority over the card panel.
        m_WaitTimer = new Timer(3,false).OnComplete(() =>
        {
            if (m_IsGameEND)
            {
                GameManager.Instance.GameStop(true);
            }
            else if(m_IsCardPanel)
            {
                GameManager.Instance.GamePause();
                UIManager.Instance.ShowCard();
            }
        });

        m_EnemyConfig = Singleton<DataManager>.Instance.GetEnemyConfig();
        m_GameConfig = Singleton<DataManager>.Instance.GetGameConfig();
        // The game-config IDs must run contiguously from 0 to Count-1; a gap makes m_GameConfig[i]
        // throw KeyNotFoundException.
        ProgressScore = new int[m_GameConfig.Count];
        for (int i=0;i< m_GameConfig.Count; i++)
        {
            ProgressScore[i] = m_GameConfig[i].ProgressScore;
        }
        // The duration is set in Update right before each start.
        m_NorCreatTimer = new Timer(0,false);
        m_NorCreatTimer.OnComplete(()=> {

            CreatEnemyRole(m_EnemyID);
        });
    }

    /// <summary>
    /// 获取杀敌数
    /// </summary>
    public int GetKillNum()
    {
        return m_AllKillCount;
    }

    /// <summary>
    /// 重置所有
    /// </summary>
    public void RestAll()
    {
        // m_CurLevelMaxEnemyCount is not cleared here because StartCreatEnemy with m_CurLevel 0
        // resets it to m_IntEnemyCount.
        m_CurLevel = 0;
        m_CurKillEnemyCount = 0;
        m_CurLevelCreatCount = 0;
        m_isStart = false;
        m_TimerList.Clear();
        isCreat = false;
        m_EnemyTypeCount.Clear();
        m_id = 0;
        m_AllCreatCount = 0;
        m_EnemyDic.Clear();
        m_IsCardPanel = false;
        m_IsGameEND = false;
        m_NorCreatTimer.Stop();
        m_AllKillCount = 0;
    }

    public bool IsCurLevelGameComplete()
    {
        // True when every enemy spawned so far has been killed.
        return m_AllCreatCount == m_AllKillCount;
    }

    /// <summary>
    /// 当玩家复活
    /// </summary>
    public void OnPlayerResurrection()
    {
        // Repeats the decision of the wait callback so that a revived player goes on to the game
        // end or to the card panel.
        if(GameManager.Instance.GetGameType() == GameType.Nor && m_AllKillCount >= m_NorMaxCount)
        {
            GameManager.Instance.GameStop(true);
        }
        else if(IsCurLevelGameComplete())
        {
            GameManager.Instance.GamePause();
            UIManager.Instance.ShowCard();
        }
    }

    // Update is called once per frame
    void Update()
    {
        m_WaitTimer.Update();
        for (int i=0;i< m_TimerList.Count; i++)
        {
            m_TimerList[i].Update();
        }

        m_NorCreatTimer.Update();

        if (m_isStart)
        {
            //如果是普通模式且格子数大于等于最大值
            if(m_CurType == GameType.Nor && m_AllCreatCount >= m_NorMaxCount)
            {                
                return;
            }

            //如果当前轮已经生成的敌人已经达到最大必须结束
            if(m_CurLevelCreatCount>= m_CurLevelMaxEnemyCount)
            {
                return;
            }

            //如果当前体内的敌人数量大于游戏当前轮分数下的敌人最大值就不继续创建
            if (GetCurEnemyCount() < GetCurLevelMaxEnemyCountAsScreen() && !m_NorCreatTimer.IsStart()) 
            {
                isCreat = false;
                m_EnemyID = GetCreatEmenyTypeID();
                int GameProgress = GetCurGameProgress();
                if (!m_EnemyTypeCount.ContainsKey(m_EnemyID)) { m_EnemyTypeCount.Add(m_EnemyID, 0); }
                // The type is counted before the delayed spawn happens, so a pending spawn already
                // counts toward its cap and the screen cap.
                m_EnemyTypeCount[m_EnemyID]++;
                Data_EnemyConfig conf = m_EnemyConfig[GameProgress][m_EnemyID];
                // Below the tier's MinCreat, the upper delay bound drops to MinCreatTimer to
                // refill faster. For example, with CreatTimer [2,5] and MinCreatTimer 3, the delay
                // comes from 2–3 instead of 2–5.
                if (GetCurEnemyCount() >= GetMinEnemy())
                {
                    m_NorCreatTimer.SetTimer(UnityEngine.Random.Range(conf.CreatTimer[0], conf.CreatTimer[1]));
                }
                else
                {
                    m_NorCreatTimer.SetTimer(UnityEngine.Random.Range(conf.CreatTimer[0], m_GameConfig[GameProgress].MinCreatTimer));
                }
                m_NorCreatTimer.Start();
            }
        }
    }
    /// <summary>
    /// 产生敌人
    /// </summary>
    private void CreatEnemyRole(int enemyId)
    {
        //产生敌人---Enemy1 - Enemy10
        m_id++;
        // The prefab name is built from the type ID, so ID 3 gives "Enemy3".
        EnemyRoleN enemy = Singleton<CreatObjManager>.Instance.CreatEnemy("Enemy" + enemyId).GetComponent<EnemyRoleN>();
        m_EnemyDic.Add(m_id, enemy);
        enemy.Init(m_id);

        //设置敌人位置，按玩家左右侧产生，50%左右
        float direction = UnityEngine.Random.Range(0, 10);
        float dis = UnityEngine.Random.Range(m_CreatPos[0], m_CreatPos[1]);
        enemy.transform.position = new Vector3(direction < 5 ? PlayerRole.Instance.transform.position.x - dis : PlayerRole.Instance.transform.position.x + dis, 0, 0);
        // A z scale of -1 mirrors the enemies spawned on the right so that they face the player.
        enemy.transform.localScale = new Vector3(1, 1, direction < 5 ? 1 : -1);
        enemy.transform.localRotation = Quaternion.Euler(0, 90, 0);
        enemy.ShowCreatEff();
        m_CurLevelCreatCount++;
        m_AllCreatCount++;
    }
    /// <summary>
    /// 根据当前分数下的概率配置生成敌人
    /// </summary>
    private int GetCreatEmenyTypeID()
    {
        // Walks the tier's types in ascending Generation order. A type is picked if its
        // MaxCreatCount is nonzero, it is below its cap, and a roll from 0 to 100 is at most its
        // CreatProbability. The first type that passes wins, so earlier types are favored; if none
        // passes, the while loop repeats the pass.
        isCreat = false;
        int GameProgress = GetCurGameProgress();
        Dictionary<int, Data_EnemyConfig> conf = DictionarySort(m_EnemyConfig[GameProgress]);
        while (!isCreat)
        {
            foreach (KeyValuePair<int, Data_EnemyConfig> pair in conf)
            {
                if (pair.Value.MaxCreatCount!=0 && !EnemyIsMax(pair.Key) && UnityEngine.Random.Range(0, 100.0f) <= pair.Value.CreatProbability)
                {
                    return pair.Key;
                }
            }
        }
        return 1;
    }

    private int GetMinEnemy()
    {
        int GameProgress = GetCurGameProgress();
        return m_GameConfig[GameProgress].MinCreat;
    }


    /// <summary>
    /// 对字典以产生顺序排序
    /// </summary>
    private Dictionary<int, Data_EnemyConfig> DictionarySort(Dictionary<int, Data_EnemyConfig> dic)
    {
        // Returns null when the tier has no enemy types.
        if (dic.Count > 0)
        {
            var list = new List<KeyValuePair<int, Data_EnemyConfig>>(dic);
            //根据value的产生顺序排序
            list.Sort((s1, s2) => { return s1.Value.Generation.CompareTo(s2.Value.Generation); });

            Dictionary<int, Data_EnemyConfig> sortDic = new Dictionary<int, Data_EnemyConfig>();
            foreach (var item in list)
            {
                sortDic.Add(item.Key, item.Value);
            }
            return sortDic;
        }
        return null;
    }
    /// <summary>
    /// 开始产生敌人
    /// </summary>
    public void StartCreatEnemy()
    {
        m_CurType = GameManager.Instance.GetGameType();
        m_isStart = true;
        m_IsCardPanel = false;
        // The quota is computed from m_CurLevel before the round counters are reset.
        SetEndlessMaxCount();
        m_CurKillEnemyCount = 0;
        m_CurLevelCreatCount = 0;
        PropManager.Instance.ResetManager();
        PropManager.Instance.StartCreatPorp();
    }


    /// <summary>
    /// 开始下一个轮次
    /// </summary>
    public void StartNext()
    {
        // The level is incremented before StartCreatEnemy so that SetEndlessMaxCount grows the
        // quota.
        m_CurLevel++;
        StartCreatEnemy();
        if (ScoreManager.Instance.GetDefHitTImer().IsPause())
        {
            ScoreManager.Instance.GetDefHitTImer().Continue();
        }
    }


    private int GetCurGameProgress()
    {
        // Scans from the highest threshold down. With thresholds [0, 100, 300] and a score of 150,
        // this returns 1; a score below every threshold returns 0.
        for (int i=ProgressScore.Length-1;i>=0; i--)
        {
            if (ScoreManager.Instance.GetCurShowScore() >= ProgressScore[i])
            {
                return i;
            }
        }
        return 0;
    }


    /// <summary>
    /// 当前存活的总敌人数
    /// </summary>
    private int GetCurEnemyCount()
    {
        int count = 0;
        // Includes scheduled but not yet spawned enemies, because m_EnemyTypeCount is incremented
        // at scheduling.
        foreach (KeyValuePair<int ,int> pair in m_EnemyTypeCount)
        {
            count += pair.Value;
        }
        return count;
    }

    /// <summary>
    /// 当前的敌人总上限
    /// </summary>
    private int GetCurLevelMaxEnemyCountAsScreen()
    {
        int count = 0;
        int GameProgress = GetCurGameProgress();
        foreach (KeyValuePair<int, Data_EnemyConfig> pair in m_EnemyConfig[GameProgress])
        {
            count += pair.Value.MaxCreatCount;
        }
        return count;
    }


    /// <summary>
    /// 设置本轮由无尽次数限制的敌人总数
    /// </summary>
    private void SetEndlessMaxCount()
    {
        UnityEngine.Debug.Log("sss" + m_CurLevel);
        if (m_CurLevel == 0)
        {
            m_CurLevelMaxEnemyCount = m_IntEnemyCount;
        }
        else
        {
            //计算当前这轮总敌人数量 = 等比系数 * 上一个轮次敌人数量 + 上一轮敌人数量增加
            m_CurLevelMaxEnemyCount = (int)(m_CurLevelMaxEnemyCount * m_CreatEnemyValue) + m_AddOtherEnemy;
            // This logs a value based on the initial count, not the quota just computed.
            UnityEngine.Debug.Log("sss" + (int)(m_IntEnemyCount * m_CreatEnemyValue));
        }
        if (m_CurLevelMaxEnemyCount >= m_EndMaxCount)
        {
            m_CurLevelMaxEnemyCount = m_EndMaxCount;
        }
    }

    /// <summary>
    /// 获取当前轮次最大击杀数
    /// </summary>
    /// <returns></returns>
    public int GetCurLevelMaxEnemyCount()
    {
        return m_CurLevelMaxEnemyCount;
    }

    /// <summary>
    /// 当前的分数下的敌人上限
    /// </summary>
    private bool EnemyIsMax(int enemyType)
    {
        int GameProgress = GetCurGameProgress();
        // A type that has never been scheduled is treated as below its cap.
        if (!m_EnemyTypeCount.ContainsKey(enemyType)) { return false; }
        return m_EnemyTypeCount[enemyType] >= m_EnemyConfig[GameProgress][enemyType].MaxCreatCount;
    }

    /// <summary>
    /// Reuses the first pooled timer that is not running; otherwise it creates one and adds it to
    /// the list that Update drives.
    /// </summary>
    private Timer GetFreeTimer()
    {
        for (int i=0;i< m_TimerList.Count; i++)
        {
            if (!m_TimerList[i].IsStart())
            {
                return m_TimerList[i];
            }
        }
        Timer timer = new Timer(0, false);
        m_TimerList.Add(timer);
        return timer;
    }

    /// <summary>
    /// 当前生存的敌人数量
    /// </summary>
    /// <returns></returns>
    public int GetSurvivingEnemy()
    {
        return m_EnemyDic.Count;
    }

    /// <summary>
    /// 获取当前与主人公处于同一视野的敌人
    /// </summary>
    /// <returns></returns>
    public List<EnemyRoleN> GetPlayForntEnemys()
    {
        List<EnemyRoleN> list = new List<EnemyRoleN>();
        foreach ( KeyValuePair<int, EnemyRoleN> pair in m_EnemyDic)
        {
            if (pair.Value.IsEyeToEye())
            {
                list.Add(pair.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// 当依赖技能时，各方向最近的目标
    /// </summary>
    public List<EnemyRoleN> GetAFlashEnemy(float dis)
    {
        List<EnemyRoleN> aheadEnemy = new List<EnemyRoleN>();
        foreach(KeyValuePair<int,EnemyRoleN> pair in m_EnemyDic)
        {
            //先除掉玩家走的及后方的敌人
            if(PlayerRole.Instance.GetDir() == -1)
            {
                if (pair.Value.transform.position.x <= PlayerRole.Instance.transform.position.x + 0.2f)
                {
                    aheadEnemy.Add(pair.Value);
                }
            }
            else
            {
                if (pair.Value.transform.position.x >= PlayerRole.Instance.transform.position.x - 0.2f)
                {
                    aheadEnemy.Add(pair.Value);
                }
            }

        }

        List<EnemyRoleN> myEnemy = new List<EnemyRoleN>();
        for (int i=0;i< aheadEnemy.Count; i++)
        {

           if (Vector3.Distance(PlayerRole.Instance.transform.position,aheadEnemy[i].transform.position) <= dis)
            {
                myEnemy.Add(aheadEnemy[i]);
            }
        }
        Debug.LogError(PlayerRole.Instance.GetEnemy());
        // The player's current enemy is appended whatever its distance, so it can appear twice in
        // the list.
        myEnemy.Add(PlayerRole.Instance.GetEnemy());
        return myEnemy;
    }

    /// <summary>
    /// 移除敌人
    /// </summary>
    public void RemoveEnemy(int id)
    {
        // Throws KeyNotFoundException for an id that is not registered.
        EnemyRoleN enemy = m_EnemyDic[id];
        // The per-type count is floored at 0 so that it never goes negative.
        m_EnemyTypeCount[enemy.EnemyID]--;
        if (m_EnemyTypeCount[enemy.EnemyID] <= 0) { m_EnemyTypeCount[enemy.EnemyID] = 0; }
        m_EnemyDic.Remove(id);
        m_CurKillEnemyCount++;
        m_AllKillCount++;

        // The Nor kill target is checked first; the return skips the round-complete check.
        if(m_CurType == GameType.Nor && m_AllKillCount >= m_NorMaxCount)
        {
            m_IsGameEND = true;
            m_WaitTimer.Start();
            Debug.LogError("进入结算！");
            PropManager.Instance.ResetManager();
            if(ScoreManager.Instance.GetDefHitTImer().IsStart()) { ScoreManager.Instance.GetDefHitTImer().Pause(); }
            return;
        }

        //如果本轮所有敌人都已经被击杀
        if (m_CurKillEnemyCount >= m_CurLevelMaxEnemyCount)
        {
            m_IsCardPanel = true;
            if (ScoreManager.Instance.GetDefHitTImer().IsStart()) { ScoreManager.Instance.GetDefHitTImer().Pause(); }
            PropManager.Instance.ResetManager();
            Debug.LogError("销毁！！");
            m_WaitTimer.Start();
            return;
        }

        // Reachable only when the round quota is above 1000, because the check above returns once
        // kills reach the quota; that needs m_EndMaxCount above 1000.
        if(m_CurKillEnemyCount >= 1000 && m_CurType == GameType.Endless)
        {
            UIManager.Instance.GetOtherPanel().Show(true);
        }
    }

}

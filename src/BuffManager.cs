/*
 * Keeps the player's buffs. BuffSaveData holds each buff's stored unlock level and the soul total;
 * it is kept in PlayerPrefs as JSON and read back in both Awake and Start. Start builds the
 * in-game table from DataManager configs of Type below 2 and unlocks entries flagged IsInit 1.
 * During a run, AddBuff picks the config for the saved level, takes the matching BuffState from
 * the Buff list and files it under its TriggerConditions; the event methods then call OnEnter on
 * those states, and Update ticks every owned state. Clear wipes all per-run state, while levels
 * and souls persist through SaveBuffSaveData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class BuffSaveData
{
    // 每个技能对应的等级
    public Dictionary<int, int> UnlockAndLevel = new Dictionary<int, int>();
    public int SoulCount = 0;

    /// <summary>
    /// Missing ids read as level 0, the locked state, so callers need no ContainsKey check.
    /// </summary>
    public int GetLevel(int id)
    {
        if (UnlockAndLevel.ContainsKey(id))
        {
            return UnlockAndLevel[id];
        }

        return 0;
    }

    /// <summary>
    /// Raises a buff to at least the given level and never lowers it; level 0 is treated as 1 so an
    /// unlock always counts. A stored 3 stays 3 after UnLock(id, 2), while an absent id becomes 2.
    /// </summary>
    public void UnLock(int buffId, int level)
    {
        if (level == 0)
        {
            level++;
        }

        if (!UnlockAndLevel.ContainsKey(buffId))
        {
            UnlockAndLevel.Add(buffId, level);
        }
        else
        {
            if (UnlockAndLevel[buffId] < level)
            {
                UnlockAndLevel[buffId] = level;
            }
        }
    }
}

public class BuffManager : MonoBehaviour
{
    public static BuffManager Instance;

    // 游戏中显示的Buff
    private Dictionary<int, Dictionary<int, Data_BuffConfig>> m_GameBuffConfig =
        new Dictionary<int, Dictionary<int, Data_BuffConfig>>();

    // 所有Buff
    private Dictionary<int, Dictionary<int, Data_BuffConfig>> m_AllBuffConfig;
    /// <summary>
    /// Card settings per buff id: MaxLevel caps how often a buff can be picked in one run, and
    /// GameShow with AddValue builds the pick text.
    /// </summary>
    private Dictionary<int, Data_CardConfig> m_CardConfig;

    // 选择Buff可选的次数记录
    private Dictionary<int, int> m_PlayerSelectCount;

    // 你的Buff状态
    private Dictionary<int, BuffState> m_PlayerBuffState;
    /// <summary>
    /// Per-event subsets of m_PlayerBuffState, filled by AddBuff from TriggerConditions and walked
    /// by the matching event method; they hold the same BuffState objects as the owned table.
    /// </summary>
    private Dictionary<int, BuffState> OnEnemyNormalDieDic;
    private Dictionary<int, BuffState> OnEnemySkillDieDic;
    private Dictionary<int, BuffState> OnEnemyFartDieDic;
    private Dictionary<int, BuffState> OnPlayerDefHitDic;
    private Dictionary<int, BuffState> OnPlayerAtkEndDic;
    private Dictionary<int, BuffState> OnKillEnemyCountDic;
    private Dictionary<int, BuffState> OnFartStateDic;
    private Dictionary<int, BuffState> OnCdefStateDic;
    private Dictionary<int, BuffState> OnPlayerKnifeChargingDic;
    private Dictionary<int, BuffState> OnPlayerHitDic;
    /// <summary>
    /// Indexed by buff id: AddBuff takes Buff[id] and casts it to BuffState, so the list order must
    /// match config ids.
    /// </summary>
    public List<MonoBehaviour> Buff = new List<MonoBehaviour>();

    private BuffSaveData m_SaveData = new BuffSaveData();
    /// <summary>
    /// True while a shield is up: the next OnPlayerLostHp consumes it instead of costing hp.
    /// AddResist raises it when buff 11 is owned.
    /// </summary>
    public bool m_Resist;
    private ParticleSystem m_ResistEff;
    private bool m_IsCanShockWave = false;
    private int m_AddCount = 0;
    /// <summary>
    /// AddBuff calls AddResist while this is false; Start and Clear set it to false.
    /// </summary>
    private bool m_IsOnce = false;

    /// <summary>
    /// Creates the per-run tables before any Start can call AddBuff or fire an event, and loads
    /// saved levels early so level queries work before Start.
    /// </summary>
    public void Awake()
    {
        Instance = this;
        m_PlayerBuffState = new Dictionary<int, BuffState>();
        OnEnemyNormalDieDic = new Dictionary<int, BuffState>();
        OnEnemySkillDieDic = new Dictionary<int, BuffState>();
        OnEnemyFartDieDic = new Dictionary<int, BuffState>();
        OnPlayerDefHitDic = new Dictionary<int, BuffState>();
        OnPlayerAtkEndDic = new Dictionary<int, BuffState>();
        OnKillEnemyCountDic = new Dictionary<int, BuffState>();
        OnFartStateDic = new Dictionary<int, BuffState>();
        OnCdefStateDic = new Dictionary<int, BuffState>();
        OnPlayerKnifeChargingDic = new Dictionary<int, BuffState>();
        OnPlayerHitDic = new Dictionary<int, BuffState>();
        m_PlayerSelectCount = new Dictionary<int, int>();
        GetBuffSaveData();
    }

    public void Start()
    {
        // Members that read m_AllBuffConfig or m_CardConfig throw a null reference if called
        // before this runs.
        m_AllBuffConfig = DataManager.Instance.GetSkillBuff();
        m_CardConfig = DataManager.Instance.GetCardConfig();
        // Reloading puts the stored unlock table back first, so the IsInit unlocks below are
        // applied on top of it.
        GetBuffSaveData();

        foreach (var buff in m_AllBuffConfig)
        {
            foreach (var config in buff.Value)
            {
                // Type 2 entries, which AddBuff treats as skin buffs, stay out of the in-game
                // table but remain in m_AllBuffConfig.
                if (config.Value.Type < 2)
                {
                    if (!m_GameBuffConfig.ContainsKey(buff.Key))
                    {
                        m_GameBuffConfig.Add(buff.Key, new Dictionary<int, Data_BuffConfig>());
                    }

                    if (!m_GameBuffConfig[buff.Key].ContainsKey(config.Key))
                    {
                        m_GameBuffConfig[buff.Key].Add(config.Key, config.Value);
                    }

                    // IsInit 1 marks a buff owned from the start; UnLock keeps the highest Level
                    // seen across its entries.
                    if (config.Value.IsInit == 1)
                    {
                        m_SaveData.UnLock(buff.Key, config.Value.Level);
                    }
                }
            }
        }
        m_IsOnce = false;
    }

    public void AddSoul(int count)
    {
        m_SaveData.SoulCount += count;
    }

  
    
    /// <summary>
    /// Owned buffs tick only while the game reports it has started.
    /// </summary>
    public void Update()
    {
        if (GameManager.Instance.IsGameStart())
        {
            foreach (var buffstate in m_PlayerBuffState)
            {
                buffstate.Value.OnUpdate();
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            AddBuff(9);
        }
    }

    public int GetBuffCount()
    {
        return m_GameBuffConfig.Count;
    }

    public List<int> GetAllBuffID()
    {
        return m_GameBuffConfig.Keys.ToList();
    }

    /// <summary>
    /// Copies the stored values into the existing save object rather than replacing it; when
    /// nothing is stored the current values stay as they are.
    /// </summary>
    private void GetBuffSaveData()
    {
        string json = PlayerPrefs.GetString("HandMaster_BuffSaveData", "");

        // 不为空就加载数据
        if (!string.IsNullOrEmpty(json))
        {
            var data = Json.Get<BuffSaveData>(json);
            m_SaveData.UnlockAndLevel = new Dictionary<int, int>(data.UnlockAndLevel);
            m_SaveData.SoulCount = data.SoulCount;
        }
    }

    /// <summary>
    /// Writes the whole save object under a fixed PlayerPrefs key; BuffLevelUp calls it, while
    /// AddSoul and Start's unlocks persist only once something calls this.
    /// </summary>
    public void SaveBuffSaveData()
    {
        string json = Json.GetJson(m_SaveData, true);
        PlayerPrefs.SetString("HandMaster_BuffSaveData", json);
    }

    /// <summary>
    /// Buys the next level, spending souls unless IsAchievementGet. The cost is read at index =
    /// current level, which is the entry of the level being bought: at level 1 of 3 it charges
    /// entry 1's CostSoul and stores 2. A locked id pays entry 0's cost and is stored at 1. The
    /// result is saved at once.
    /// </summary>
    public void BuffLevelUp(int id, bool IsAchievementGet = false)
    {
        if (m_SaveData.UnlockAndLevel.ContainsKey(id))
        {
            int level = m_SaveData.UnlockAndLevel[id];
            if (level >= GetBuffMaxLevel(id))
            {
                level = GetBuffMaxLevel(id) - 1;
            }

            if (!IsAchievementGet)
            {
                m_SaveData.SoulCount -= m_AllBuffConfig[id][level].CostSoul;
            }

            m_SaveData.UnlockAndLevel[id]++;
            // The stored level is capped at the entry count, e.g. 3 for a three-entry buff.
            if (m_SaveData.UnlockAndLevel[id] >= GetBuffMaxLevel(id))
            {
                m_SaveData.UnlockAndLevel[id] = GetBuffMaxLevel(id);
            }
        }
        else
        {
            var level = m_SaveData.GetLevel(id);
            if (!IsAchievementGet)
            {
                m_SaveData.SoulCount -= m_AllBuffConfig[id][level].CostSoul;
            }

            m_SaveData.UnlockAndLevel.Add(id, 1);
        }

        SaveBuffSaveData();
    }

    public int GetBuffMaxLevel(int id)
    {
        return m_AllBuffConfig[id].Count;
    }

    /// <summary>
    /// Same value as GetCardSelectMaxCount: how many times the buff can be picked in one run.
    /// </summary>
    public int GetSelectBuffMaxCount(int id)
    {
        return m_CardConfig[id].MaxLevel;
    }

    public List<Data_BuffConfig> GetCurAddBuff()
    {
        List<Data_BuffConfig> buffs = new List<Data_BuffConfig>();

        foreach (var buffstate in m_PlayerBuffState)
        {
            if (buffstate.Value.m_Config.Type != 2)
            {
                buffs.Add(buffstate.Value.m_Config);
            }
        }

        return buffs;
    }

    /// <summary>
    /// Rarity is read from the first level entry, so every level of a buff shares one label; Rare
    /// values outside 0 to 2 give an empty string.
    /// </summary>
    public string GetRareStrAsBuffID(int buffId)
    {
        switch (m_AllBuffConfig[buffId][0].Rare)
        {
            case 0:
                return "精致";
            case 1:
                return "稀有";
            case 2:
                return "传说";
            default:
                return "";
        }
    }

    /// <summary>
    /// Same rarity lookup, giving the main colour; unknown Rare values fall back to white.
    /// </summary>
    public Color32 GetRareColorAsBuffID(int buffId)
    {
        switch (m_AllBuffConfig[buffId][0].Rare)
        {
            case 0:
                return new Color32(199, 255, 35, 255);
            case 1:
                return new Color32(255, 204, 34, 255);
            case 2:
                return new Color32(255, 28, 28, 255);
            default:
                return Color.white;
        }
    }

    /// <summary>
    /// Darker companion colour for the same rarity, also white for unknown values.
    /// </summary>
    public Color32 GetLightColorAsBuffID(int buffID)
    {
        switch (m_AllBuffConfig[buffID][0].Rare)
        {
            case 0:
                return new Color32(57, 107, 16, 255);
            case 1:
                return new Color32(142, 66, 17, 255);
            case 2:
                return new Color32(146, 9, 27, 255);
            default:
                return Color.white;
        }
    }


    public Sprite GetBuffIconAsBuffId(int buffID)
    {
        return SpriteManager.Instance.GetIcon(m_AllBuffConfig[buffID][0].IconName);
    }

    public string GetBuffNameAsBuffId(int buffID)
    {
        return m_AllBuffConfig[buffID][0].Name;
    }

    /// <summary>
    /// Here level is used directly as the entry index; past the table it is clamped, so level 5 of
    /// a three-entry buff returns entry 2's text.
    /// </summary>
    public string GetBuffDesAsBuffId(int bufffId, int level)
    {
        if (level >= GetBuffMaxLevel(bufffId))
        {
            level = GetBuffMaxLevel(bufffId) - 1;
        }

        return m_AllBuffConfig[bufffId][level].Remarks;
    }

    /// <summary>
    /// Builds the text shown on a pick card. The switch chooses which config field is the displayed
    /// number for each buff id; ids not listed show 0.
    /// </summary>
    public string GetCardSelectDes(int bufffId, int level)
    {
        if (level >= GetBuffMaxLevel(bufffId))
        {
            level = GetBuffMaxLevel(bufffId) - 1;
        }

        var value = 0f;

        switch (bufffId)
        {
            case 0:
                value = m_AllBuffConfig[bufffId][level].Anger;
                break;
            case 1:
                value = m_AllBuffConfig[bufffId][level].Probability;
                break;
            case 2:
                value = m_AllBuffConfig[bufffId][level].SkillCD;
                break;
            case 3:
                value = m_AllBuffConfig[bufffId][level].Timer;
                break;
            case 4:
                value = m_AllBuffConfig[bufffId][level].TriggerConditionsNum;
                break;
            case 5:
                value = m_AllBuffConfig[bufffId][level].Timer;
                break;
            case 6:
                value = m_AllBuffConfig[bufffId][level].SkillMoveSpeed;
                break;
            case 7:
                value = m_AllBuffConfig[bufffId][level].Anger;
                break;
            case 8:
                value = m_AllBuffConfig[bufffId][level].Soul;
                break;
            case 9:
                value = m_AllBuffConfig[bufffId][level].TriggerConditionsNum;
                break;
            case 10:
                value = m_AllBuffConfig[bufffId][level].Value;
                break;
            case 11:
                value = m_AllBuffConfig[bufffId][level].Value;
                break;
            case 32:
                value = m_AllBuffConfig[bufffId][level].MoveSpeed;
                break;
            case 33:
                value = m_AllBuffConfig[bufffId][level].KnifeCount;
                break;
            case 34:
                value = m_AllBuffConfig[bufffId][level].Probability;
                break;
            case 35:
                value = m_AllBuffConfig[bufffId][level].Probability;
                break;
            case 36:
                value = m_AllBuffConfig[bufffId][level].Probability;
                break;
            case 37:
                    value = m_AllBuffConfig[bufffId][level].Value;
                    break;
        }

        // GameShow is split at '|' into text before and after the number, which grows by AddValue
        // per pick already made this run: value 5, AddValue 2 and two picks on "A|B" give "A9B".
        // Without '|' GameShow is returned as is.
        if (m_CardConfig[bufffId].GameShow.Contains('|'))
        {
            var strs = m_CardConfig[bufffId].GameShow.Split('|');
            
            if (GetBuffSelectCount(bufffId) == 0)
            {
                return $"{strs[0]}{value}{strs[1]}";
            }

            return $"{strs[0]}{value + m_CardConfig[bufffId].AddValue * GetBuffSelectCount(bufffId)}{strs[1]}";
        }

        return m_CardConfig[bufffId].GameShow;
    }

    /// <summary>
    /// IsInit 2 on the first entry marks an achievement buff.
    /// </summary>
    public bool IsAchievement(int buffID)
    {
        return m_AllBuffConfig[buffID][0].IsInit == 2;
    }

    public int GetPlayerHaveSoul()
    {
        return m_SaveData.SoulCount;
    }

    /// <summary>
    /// Uses the same index BuffLevelUp charges: current level, clamped to the last entry, so a
    /// locked buff reports its entry 0 cost.
    /// </summary>
    public int GetBuffLevelUpCostSoul(int buffId)
    {
        int level = GetCurBuffLevel(buffId);
        if (level >= GetBuffMaxLevel(buffId))
        {
            level = GetBuffMaxLevel(buffId) - 1;
        }

        return m_AllBuffConfig[buffId][level].CostSoul;
    }

    public int GetCurBuffLevel(int id)
    {
        return m_SaveData.GetLevel(id);
    }

    public int GetBuffSelectCount(int id)
    {
        if (m_PlayerSelectCount.ContainsKey(id))
        {
            return m_PlayerSelectCount[id];
        }

        return 0;
    }

    public int GetCardSelectMaxCount(int buffid)
    {
        return m_CardConfig[buffid].MaxLevel;
    }

    /// <summary>
    /// The first pick creates the counter at 0 and then counts it, so it reads 1.
    /// </summary>
    public void AddBuffSelectCount(int id)
    {
        if (!m_PlayerSelectCount.ContainsKey(id))
        {
            m_PlayerSelectCount.Add(id, 0);
        }

        m_PlayerSelectCount[id]++;
    }

    /// <summary>
    /// Applies a buff for this run with the config for its saved level: saved level 3 uses entry 2,
    /// a locked buff (0) uses entry 0, and levels beyond the table use the last entry.
    /// </summary>
    public void AddBuff(int id)
    {
        int level = GetCurBuffLevel(id);
        if (level > 0)
        {
            level--;
        }
        if (level >= GetBuffMaxLevel(id))
        {
            level = GetBuffMaxLevel(id) - 1;
        }

        var config = m_AllBuffConfig[id][level];

        // 已经包含该技能
        if (m_PlayerBuffState.ContainsKey(id))
        {
            if (GetBuffSelectCount(id) < m_CardConfig[id].MaxLevel)
            {
                m_PlayerBuffState[id].OnInit(config);
                AddBuffSelectCount(id);
                Debug.Log("重复添加");
            }

            return;
        }

        AddBuffSelectCount(id);
        Debug.Log("添加" + id);
        // The state object comes from the Buff list at the config's id and is keyed by that id in
        // every table below.
        m_PlayerBuffState.Add(config.GetID(), Buff[config.GetID()] as BuffState);
        m_PlayerBuffState[config.GetID()].OnInit(config);
        m_PlayerBuffState[config.GetID()].m_Config = config; 
        // Type 2 buffs are flagged as skin buffs and left out of m_AddCount.
        if (config.Type == 2)
        {
            m_PlayerBuffState[config.GetID()].isSkinBuff = true;
        }
        else
        {
            m_AddCount++;
        }

        // TriggerConditions 1 registers the buff for all three enemy-death events; values with no
        // case here get no event table and are left to OnUpdate and the id checks in the methods
        // below.
        switch (config.TriggerConditions)
        {
            case 1:
                OnEnemyNormalDieDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                OnEnemySkillDieDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                OnEnemyFartDieDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                break;
            case 2:
                OnPlayerAtkEndDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                break;
            case 3:
                OnPlayerDefHitDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                break;
            case 6:
                OnKillEnemyCountDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                break;
            case 7:
                OnFartStateDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                break;
            case 8:
                OnCdefStateDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                break;
            case 9:
                OnPlayerKnifeChargingDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                break;
            case 10:
                OnPlayerHitDic.Add(config.GetID(), m_PlayerBuffState[config.GetID()]);
                break;
        }

        // Re-checks the shield on each new buff while m_IsOnce is false, so adding buff 11 raises
        // it straight away if the player has hp.
        if (!m_IsOnce)
        {
            AddResist();
        }
        
    }

    public int GetBuffAddCount()
    {
        return m_AddCount;
    }

    public void UpgradeBuff(int id)
    {
    }

    public void RemoveBuff(int id)
    {
    }

    public void AddSkinBuff()
    {
        if (SkinManager.Instance.GetBuffId() == -1)
        {
            return;
        }
        AddBuff(SkinManager.Instance.GetBuffId());
    }

    /// <summary>
    /// Ends a run: each state's config is cleared before its OnClear, every table is emptied and
    /// flags and pick counts reset; saved levels and souls are untouched.
    /// </summary>
    public void Clear()
    {
        foreach (var buffstate in m_PlayerBuffState)
        {
            buffstate.Value.m_Config = null;
            buffstate.Value.OnClear();
        }

        m_PlayerBuffState.Clear();
        
        OnEnemyNormalDieDic.Clear();
        OnEnemySkillDieDic.Clear();
        OnEnemyFartDieDic.Clear();
        OnKillEnemyCountDic.Clear();
        OnPlayerDefHitDic.Clear();
        OnPlayerAtkEndDic.Clear();

        OnCdefStateDic.Clear();
        OnFartStateDic.Clear();
        OnPlayerKnifeChargingDic.Clear();
        OnPlayerHitDic.Clear();
        m_Resist = false;
        m_AddCount = 0;
        m_IsCanShockWave = false;
        m_PlayerSelectCount.Clear();
        m_IsOnce = false;
    }

    /// <summary>
    /// Each death event passes its own state, so a buff registered for all three can tell Die,
    /// Repel and FartDie apart.
    /// </summary>
    public void OnEnemyNormalDie()
    {
        foreach (var buffstate in OnEnemyNormalDieDic)
        {
            buffstate.Value.OnEnter(E_AniState.Die);
        }
    }

    public void OnEnemySkillDie()
    {
        foreach (var buffstate in OnEnemySkillDieDic)
        {
            buffstate.Value.OnEnter(E_AniState.Repel);
        }
    }

    public void OnEnemyFartDie()
    {
        foreach (var buffstate in OnEnemyFartDieDic)
        {
            buffstate.Value.OnEnter(E_AniState.FartDie);
        }
    }

    /// <summary>
    /// Only buff 5 matters here; its state is cast to Buff5, so the object at that id must be one.
    /// </summary>
    public bool IsRealyAtk()
    {
        if (m_PlayerBuffState.ContainsKey(5))
        {
            if ((m_PlayerBuffState[5] as Buff5).GetIsAtk())
            {
                return true;
            }
        }

        return false;
    }

    public void SetRealyAtk(bool show)
    {
        if (m_PlayerBuffState.ContainsKey(5))
        {
            (m_PlayerBuffState[5] as Buff5).SetIsAtk(show);
        }
    }

    /// <summary>
    /// Draws count ids from the unlocked buffs and returns each one's config for its saved level by
    /// AddBuff's level-to-entry rule; each id must also be in the in-game table or the lookup
    /// throws.
    /// </summary>
    public Data_BuffConfig[] GetRandomBuff(int count)
    {
        Json.Log(m_SaveData.UnlockAndLevel.Keys.ToArray(), true);
        var ids = MathfUtil.GetRandomChilds(m_SaveData.UnlockAndLevel.Keys.ToArray(), count);

        Data_BuffConfig[] configs = new Data_BuffConfig[count];

        for (int i = 0; i < configs.Length; i++)
        {
            var level = GetCurBuffLevel(ids[i]);
            if (level > 0)
            {
                level--;
            }

            if (level >= GetBuffMaxLevel(ids[i]))
            {
                level = GetBuffMaxLevel(ids[i]) - 1;
            }

            configs[i] = m_GameBuffConfig[ids[i]][level];
        }

        return configs;
    }

    public void OnKillEneymAsTarget()
    {
        foreach (var buffstate in OnKillEnemyCountDic)
        {
            buffstate.Value.OnEnter(E_AniState.None);
        }
    }

    public void OnPlayerSkillStart()
    {
    }

    public void OnPlayCDef()
    {
        foreach (var buffstate in OnCdefStateDic)
        {
            buffstate.Value.OnEnter(E_AniState.Def);
        }
    }

    /// <summary>
    /// Only the first owned of buffs 8, 28 and 31 applies: 8 runs its own state, while 28 or 31
    /// adds its first entry's Soul to the run's soul count.
    /// </summary>
    public void OnAddSoul()
    {
        if (m_PlayerBuffState.ContainsKey(8))
        {
            m_PlayerBuffState[8].OnEnter(E_AniState.None);
            return;
        }
        if (m_PlayerBuffState.ContainsKey(28))
        {
            ScoreManager.Instance.m_CurSoul +=  m_AllBuffConfig[28][0].Soul;
            return;
        }

        if (m_PlayerBuffState.ContainsKey(31))
        {
            ScoreManager.Instance.m_CurSoul += m_AllBuffConfig[31][0].Soul;
        }
    }

    public void OnPlayerAtkEnd()
    {
        foreach (var buffstate in OnPlayerAtkEndDic)
        {
            buffstate.Value.OnEnter(E_AniState.None);
        }
    }

    /// <summary>
    /// Hit buffs fire first. A raised shield absorbs the hit and drops; otherwise LostHp runs once,
    /// twice with buff 10, and AddResist(true) lets buff 19 react and raises the shield again if
    /// buff 11 is owned, so hits alternate between absorbed and damaging.
    /// </summary>
    public void OnPlayerLostHp()
    {
        Instance.OnPlayerHit();
        if (m_Resist)
        {
            PlayerRole.Instance.ShowResistEff(false);
            m_Resist = false;
        }
        else
        {
            if (m_PlayerBuffState.ContainsKey(10))
            {
                PlayerRole.Instance.LostHp();
            }

            PlayerRole.Instance.LostHp();
            AddResist(true);
        }
    }

    /// <summary>
    /// Buffs 1 and 38 both roll when owned, even if the first already succeeded; either success
    /// gives true.
    /// </summary>
    public bool IsChangToFire()
    {
        bool IsChange = false;
        if (m_PlayerBuffState.ContainsKey(1))
        {
            if (m_PlayerBuffState[1].CanProbability())
            {
                IsChange = true;
            }
        }

        if (m_PlayerBuffState.ContainsKey(38))
        {
            if (m_PlayerBuffState[38].CanProbability())
            {
                IsChange = true;
            }
        }

        return IsChange;
    }
    
    public void SetIsCanShockWave(bool can)
    {
        m_IsCanShockWave = can;
        if (can)
        {
            PlayerRole.Instance.ShowWeaponEff(2);
            return;
        }
        PlayerRole.Instance.ShowWeaponEff(0);
    }

    public bool GetIsCanShockWave()
    {
        return m_IsCanShockWave;
    }
    
    public void OnPlayerDefHit()
    {
        foreach (var buffstate in OnPlayerDefHitDic)
        {
            buffstate.Value.OnEnter(E_AniState.None);
        }
    }

    public void OnPlayerKnifeCharging()
    {
        foreach (var buffstate in OnPlayerKnifeChargingDic)
        {
            buffstate.Value.OnEnter(E_AniState.None);
        }
    }

    /// <summary>
    /// Buff 30 is fired directly here in addition to the states registered for TriggerConditions
    /// 10.
    /// </summary>
    public void OnPlayerHit()
    {
        foreach (var buffstate in OnPlayerHitDic)
        {
            buffstate.Value.OnEnter(E_AniState.Hit);
        }
        
        if (m_PlayerBuffState.ContainsKey(30))
        {
            m_PlayerBuffState[30].OnEnter(E_AniState.Hit);
        }
    }

    public void OnPlayerWeak()
    {
        foreach (var buffstate in OnFartStateDic)
        {
            buffstate.Value.OnEnter(E_AniState.Weak);
        }
    }

    /// <summary>
    /// The weak state is blocked while buff 10 is owned or while buff 4's timer is running.
    /// </summary>
    public bool IsCanPlayerWeakStart()
    {
        if (m_PlayerBuffState.ContainsKey(10))
        {
            return false;
        }

        if (m_PlayerBuffState.ContainsKey(4))
        {
            if ((m_PlayerBuffState[4] as Buff4).m_Timer.IsStart())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// force is passed after hp loss so buff 19 can react; both parts need at least 1 hp left, so
    /// nothing triggers once hp is gone.
    /// </summary>
    public void AddResist(bool force = false)
    {
        if (force)
        {
            if (m_PlayerBuffState.ContainsKey(19))
            {
                if (PlayerRole.Instance.GetCurHp() >= 1)
                {
                    Debug.LogError("SSS");
                    m_PlayerBuffState[19].OnEnter(E_AniState.Hit);
                }
            }
        }

        if (m_PlayerBuffState.ContainsKey(11))
        {
            if (PlayerRole.Instance.GetCurHp() >= 1)
            {
                PlayerRole.Instance.ShowResistEff(true);
                m_Resist = true;
                Debug.LogError("ssssssssssssssssss");
            }
        }
    }

    /// <summary>
    /// Buff 34 takes priority; buff 39 fires only when 34 is not owned.
    /// </summary>
    public void OnPlayerFlashAtkEnd()
    {
        if (m_PlayerBuffState.ContainsKey(34))
        {
            m_PlayerBuffState[34].OnEnter(E_AniState.None);
            return;
        }

        if (m_PlayerBuffState.ContainsKey(39))
        {
            m_PlayerBuffState[39].OnEnter(E_AniState.None);
        }
    }

    /// <summary>
    /// Buff 36 is checked before 41 here and in GetBisSoulValue, so the value returned matches the
    /// buff that rolled.
    /// </summary>
    public bool IsBigSoul()
    {
        if (m_PlayerBuffState.ContainsKey(36))
        {
           return m_PlayerBuffState[36].CanProbability();
        }
        
        if (m_PlayerBuffState.ContainsKey(41))
        {
           return  m_PlayerBuffState[41].CanProbability();
        }
        return false;
    }

    public int GetBisSoulValue()
    {
        if (m_PlayerBuffState.ContainsKey(36))
        {
            return m_PlayerBuffState[36].m_Config.Soul;
        }
        if (m_PlayerBuffState.ContainsKey(41))
        {
            return m_PlayerBuffState[41].m_Config.Soul;
        }
        return 0;
    }
    
    /// <summary>
    /// Buff 35 takes priority over 17; only one fires per call.
    /// </summary>
    public void OnPlayerAtkToFlyEnemyToBuff()
    {
        if (m_PlayerBuffState.ContainsKey(35))
        {
            m_PlayerBuffState[35].OnEnter(E_AniState.AtkHit);
            return;
        }
        
        if (m_PlayerBuffState.ContainsKey(17))
        {
            m_PlayerBuffState[17].OnEnter(E_AniState.AtkHit);
        }
    }

    public void ImplementBuff(int buffid)
    {
        m_PlayerBuffState[buffid].OnEnter(E_AniState.AtkHit);
    }
    
}

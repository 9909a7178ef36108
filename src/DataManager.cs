/*
 * Loads the game's configuration records from JSON resources and indexes them into dictionaries,
 * keyed by ID, level or English name, which the getters hand out. LoadJson must run before any
 * getter returns data; before it runs, every getter returns an empty dictionary. Buff and enemy
 * records go into two-level dictionaries where the first record for a key pair is kept and later
 * duplicates are skipped, while the flat tables use Add and throw on a duplicate key. Most getters
 * return the live dictionaries, so a caller's changes are seen by every other caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : Singleton<DataManager>
{
    /// <summary>
    /// Buff records grouped first by ID, then by Level within that ID.
    /// </summary>
    private Dictionary<int, Dictionary<int, Data_BuffConfig>> m_SkillBuff = new Dictionary<int, Dictionary<int, Data_BuffConfig>>();
    /// <summary>
    /// Enemy records grouped first by LevelID, then by enemy ID; EnemyManager reads this as
    /// progress tier, then enemy type.
    /// </summary>
    private Dictionary<int, Dictionary<int, Data_EnemyConfig>> m_EnemyConfig = new Dictionary<int, Dictionary<int, Data_EnemyConfig>>();
    private Dictionary<int, Data_GameConfigConfig> m_GameConfig = new Dictionary<int, Data_GameConfigConfig>();
    private Dictionary<int, Data_AchievementConfig> m_AchievementConfig = new Dictionary<int, Data_AchievementConfig>();
    /// <summary>
    /// Keyed by the skin's NameEN string, not by a numeric ID.
    /// </summary>
    private Dictionary<string, Data_SkinConfig> m_SkinConfig = new Dictionary<string, Data_SkinConfig>();
    private Dictionary<int, Data_NoviceConfig> m_NoviceConfig = new Dictionary<int, Data_NoviceConfig>();
    /// <summary>
    /// One dart record per LevelID; a second record for the same level makes LoadJson throw.
    /// </summary>
    private Dictionary<int, Data_DartConfig> m_DartConfig = new Dictionary<int, Data_DartConfig>();
    private Dictionary<int, Data_CardConfig> m_CardConfig = new Dictionary<int, Data_CardConfig>();

    //加载Json数据
    public void LoadJson()
    {
        // 加载配置json
        List<Data_BuffConfig> buffConf = JsonManager.GetData<Data_BuffConfig>("Config/Json/Buff_All");
        foreach (Data_BuffConfig conf in buffConf)
        {
            // The inner dictionary is created the first time an ID appears. For two rows with ID 3
            // and Level 1, the first row is stored and the second is skipped by the check below.
            if (!m_SkillBuff.ContainsKey(conf.ID)) { m_SkillBuff.Add(conf.ID, new Dictionary<int, Data_BuffConfig>()); }
            if (!m_SkillBuff[conf.ID].ContainsKey(conf.Level)) { m_SkillBuff[conf.ID].Add(conf.Level,conf); }
        }
        // Json.Log has an empty body, so this call writes nothing.
        Json.Log(buffConf);

        List<Data_EnemyConfig> enemyConf = JsonManager.GetData<Data_EnemyConfig>("Config/Json/Enemy_All");
        foreach (Data_EnemyConfig conf in enemyConf)
        {
            if (!m_EnemyConfig.ContainsKey(conf.LevelID)) { m_EnemyConfig.Add(conf.LevelID, new Dictionary<int, Data_EnemyConfig>()); }
            if (!m_EnemyConfig[conf.LevelID].ContainsKey(conf.ID)) { m_EnemyConfig[conf.LevelID].Add(conf.ID, conf); }
        }

        List<Data_GameConfigConfig> gameConf = JsonManager.GetData<Data_GameConfigConfig>("Config/Json/GameConfig_All");
        foreach (Data_GameConfigConfig conf in gameConf)
        {
            // Dictionary.Add throws ArgumentException on a repeated ID, which aborts the rest of
            // LoadJson. The same happens for every flat table if LoadJson is called a second time.
            m_GameConfig.Add(conf.ID, conf);
        }

        List<Data_AchievementConfig> achieConf = JsonManager.GetData<Data_AchievementConfig>("Config/Json/Achievement_All");
        foreach (Data_AchievementConfig conf in achieConf)
        {
            m_AchievementConfig.Add(conf.ID, conf);
        }

        List<Data_SkinConfig> skinConf = JsonManager.GetData<Data_SkinConfig>("Config/Json/Skin_All");
        foreach (Data_SkinConfig conf in skinConf)
        {
            m_SkinConfig.Add(conf.NameEN, conf);
        }

        List<Data_NoviceConfig> noviceConf = JsonManager.GetData<Data_NoviceConfig>("Config/Json/Novice_All");
        foreach (Data_NoviceConfig conf in noviceConf)
        {
            m_NoviceConfig.Add(conf.ID, conf);
        }

        List<Data_DartConfig> dartConf = JsonManager.GetData<Data_DartConfig>("Config/Json/Dart_All");
        foreach (Data_DartConfig conf in dartConf)
        {
            m_DartConfig.Add(conf.LevelID, conf);
        }

        List<Data_CardConfig> cardConf = JsonManager.GetData<Data_CardConfig>("Config/Json/Card_All");
        foreach (Data_CardConfig conf in cardConf)
        {
            m_CardConfig.Add(conf.ID, conf);
        }
    }

    public Dictionary<int, Data_CardConfig> GetCardConfig()
    {
        return m_CardConfig;
    }

    public Dictionary<int, Data_NoviceConfig> GetNoviceConfig()
    {
        return m_NoviceConfig;
    }

    public Dictionary<int, Dictionary<int, Data_BuffConfig>> GetSkillBuff()
    {
        return m_SkillBuff;
    }

    public Dictionary<int, Dictionary<int, Data_EnemyConfig>> GetEnemyConfig()
    {
        // Only the outer dictionary is new; the inner per-level dictionaries and their records are
        // still shared with this manager.
        return new Dictionary<int, Dictionary<int, Data_EnemyConfig>>(m_EnemyConfig);
    }

    public Dictionary<int, Data_GameConfigConfig> GetGameConfig()
    {
        // The copy protects the key set, but the config records inside are the same objects as in
        // m_GameConfig.
        return new Dictionary<int, Data_GameConfigConfig>(m_GameConfig);
    }

    public Dictionary<int, Data_AchievementConfig> GetAchievementConfig()
    {
        return m_AchievementConfig;
    }

    public Dictionary<string, Data_SkinConfig> GetSkinConfig()
    {
        return m_SkinConfig;
    }

    public Dictionary<int, Data_DartConfig> GetDartConfig()
    {
        return m_DartConfig;
    }
}

/*
 * Tracks tiered achievements from a config dictionary whose IDs encode type*1000+level, so ID 3002
 * is level 2 of type 3. For each type an AchievementData is built by reading the claimed level
 * from PlayerPrefs, picking that level's config row and loading current progress from SaveManager.
 * GetAllAchievement, IsAchievementNew and IsHaveNewComplete rebuild this data, so progress
 * reflects the saves at call time. Claiming a level grants its reward, increments the claimed
 * level and writes the data back to PlayerPrefs.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Numerics;
using UnityEngine;

//完成成就
public class AchievementComplete
{
    /// <summary>
    /// Type indices (ID / 1000) that were claimable at the last IsHaveNewComplete call, serialized
    /// as JSON to PlayerPrefs.
    /// </summary>
    public List<int> Id = new List<int>();//完成了的
}
//成就数据
public class AchievementData
{
    /// <summary>
    /// TypeID is a config ID divided by 1000, AllLevel is the number of config rows of that type,
    /// and CurReceivedLevel is the count of levels already claimed, which is also the zero-based
    /// index of the next level to claim.
    /// </summary>
    public int TypeID;
    public int AllLevel;
    public int CurReceivedLevel;
    public int CurAddValue;
    /// <summary>
    /// Progress is held as a BigInteger and compared against the int target through implicit
    /// conversion.
    /// </summary>
    public BigInteger CurProgressValue;
    public int CurProgressTarget;
    public string Title;
    public string Des1;
    public string Des2;

    //是否领取过了所有
    public bool IsReceivedAllLevel()
    {
        // True once the claimed count reaches the level count, e.g. AllLevel 3 and
        // CurReceivedLevel 3.
        return AllLevel <= CurReceivedLevel;
    }
    public bool IsCanReceivedLevel()
    {
        return IsCanReceived();
    }
    private bool IsCanReceived()
    {
        // Claimable when progress meets the current level's target and not every level is claimed;
        // after the last claim GetSaveDate keeps the final target, so the second check is what
        // stops further claims.
        bool result = CurProgressValue >= CurProgressTarget;
        if (result && IsReceivedAllLevel())
        {
            result = false;
        }
        return result;
    }
    public void Recieved()
    {
        // Only the in-memory count changes; AchievementManager.Recieved persists it.
        CurReceivedLevel++;
    }
}
public class AchievementManager : Singleton<AchievementManager>
{
    /// <summary>
    /// Keyed by config ID; GetSaveDate reads keys type*1000+level, so each type's levels are
    /// expected at consecutive IDs starting from type*1000.
    /// </summary>
    private Dictionary<int, Data_AchievementConfig> m_AchievementConfig;
    private bool m_IsHaveNew = false;
    /// <summary>
    /// One AchievementData per type index, created on first use and refreshed in place afterwards.
    /// </summary>
    private Dictionary<int, AchievementData> m_AchievementData;
    /// <summary>
    /// Unlock-condition text keyed by RewardID, filled only for rows with reward type 1 or 2.
    /// </summary>
    private Dictionary<string, string> m_UnlockCondition = new Dictionary<string, string>();//解锁皮肤条件
    private List<int> m_IsCompleteID = new List<int>();
    public AchievementManager()
    {
        m_AchievementConfig = DataManager.Instance.GetAchievementConfig();
        m_AchievementData = new Dictionary<int, AchievementData>();
        foreach(var item in m_AchievementConfig)
        {
            if (item.Value.RewardType == 1 || item.Value.RewardType == 2)
            {
                // A description containing '|' gets the target inserted at the split, e.g. "Reach
                // | points" with Target 500 gives "Reach 500 points"; only the text around the
                // first '|' is kept, and without '|' an empty string is stored.
                string str = "";
                if (item.Value.Des1.Contains("|"))
                {
                    string[] strs = item.Value.Des1.Split('|');
                    str = strs[0] + item.Value.Target + strs[1];
                }
                
                // Dictionary.Add throws if two such rows share a RewardID.
                m_UnlockCondition.Add(item.Value.RewardID, str);
            }
        }
        // Runs after the unlock table is built so the data map is filled before first use.
        GetAllAchievement();
    }
    public void GetAllAchievement()
    {
        foreach (var item in m_AchievementConfig)
        {
            // Integer division groups all levels of one type; each of its rows refreshes the same
            // entry, so a type with N levels is reloaded N times.
            int index = item.Value.ID / 1000;
            if (!m_AchievementData.ContainsKey(index))
            {
                m_AchievementData.Add(index, new AchievementData());
                GetSaveDate(index, m_AchievementData[index]);
            }
            else
            {
                GetSaveDate(index, m_AchievementData[index]);
            }
        }
    }
    public bool IsAchievementNew()
    {
        // Reloads progress first so the answer reflects current saves; returns true as soon as any
        // type has a claimable level.
        GetAllAchievement();
        foreach (var item in m_AchievementData)
        {
            if (item.Value.IsCanReceivedLevel())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true when a type is claimable now that was not claimable at the previous call, then
    /// stores the current set, so the same set reports true only once: old {2} and now {2,5} gives
    /// true, and a following call with {2,5} gives false.
    /// </summary>
    public bool IsHaveNewComplete()//是否有增加的已完成ID
    {
        AchievementComplete oldComlete = new AchievementComplete();
        if (PlayerPrefs.HasKey("OnAchievementCompleteShowId"))
        {
            // With no saved key the old list stays empty, so every claimable type counts as new on
            // the first call.
            oldComlete = Json.Get<AchievementComplete>(PlayerPrefs.GetString("OnAchievementCompleteShowId", ""));
        }
        AchievementComplete curComplete = new AchievementComplete();
        foreach (var item in m_AchievementConfig)
        {
            int index = item.Value.ID / 1000;
            if (!m_AchievementData.ContainsKey(index))
            {
                m_AchievementData.Add(index, new AchievementData());
                GetSaveDate(index, m_AchievementData[index]);
            }
            else
            {
                GetSaveDate(index, m_AchievementData[index]);
            }
            if (m_AchievementData[index].IsCanReceivedLevel())
            {
                curComplete.Id.Add(index);
            }
        }
        // The write is skipped only when both lists are empty; the old list is already in memory,
        // so the comparison below still uses it.
        if (curComplete.Id.Count > 0 || oldComlete.Id.Count > 0)
        {
            PlayerPrefs.SetString("OnAchievementCompleteShowId", Json.GetJson(curComplete, true));
        }
        bool isAdd = false;
        for (int i = 0; i < curComplete.Id.Count; i++)
        {
            if (!oldComlete.Id.Contains(curComplete.Id[i]))
            {
                return true;
            }
        }
        return isAdd;
    }
    public string GetUnlockCondition(string skinEn)
    {
        string str = "";
        if(m_UnlockCondition.ContainsKey(skinEn))
        {
            str = m_UnlockCondition[skinEn];
        }
        return str;
    }
    private int GetLevelCountAsTypeID(int type)
    {
        int count = 0;
        foreach(var item in m_AchievementConfig)
        {
            // Uses the dictionary key rather than the row ID to count the levels of one type.
            if(item.Key/1000==type)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Fills one type's data: level count, claimed level from PlayerPrefs, config fields of the
    /// current level, and progress.
    /// </summary>
    public void GetSaveDate(int type, AchievementData data)
    {
        data.AllLevel = GetLevelCountAsTypeID(type);
        string ksonStr = PlayerPrefs.GetString("AchievementData_" + type);
        if (!string.IsNullOrEmpty(ksonStr))
        {
            // Only CurReceivedLevel is taken from the saved JSON; every other field is recomputed
            // here.
            AchievementData save = Json.Get<AchievementData>(ksonStr);
            data.CurReceivedLevel = save.CurReceivedLevel;
        }
        int curLevel = data.CurReceivedLevel;
        // After every level is claimed the last level is shown, e.g. AllLevel 4 and claimed 4
        // reads row type*1000+3.
        if (curLevel >= data.AllLevel)
        {
            curLevel = data.AllLevel - 1;
        }
        data.TypeID = type;
        data.CurProgressTarget = m_AchievementConfig[type * 1000 + curLevel].Target;
        data.Title = m_AchievementConfig[type * 1000 + curLevel].Name;
        data.Des1 = m_AchievementConfig[type * 1000 + curLevel].Des1;
        if (data.Des1.Contains("|"))
        {
            string[] strs = data.Des1.Split('|');
            // Same '|' insertion as the constructor, with the target wrapped in a rich-text color
            // tag.
            data.Des1 = strs[0] + "<color=#A8FF00>" + data.CurProgressTarget + "</color>" + strs[1];
        }
        data.Des2 = m_AchievementConfig[type * 1000 + curLevel].Des2;
        int levelType = m_AchievementConfig[type * 1000 + curLevel].Type;
        // TargetType picks which SaveManager counter is the progress, and the row's Type picks
        // between two loaders for it; combinations with no assignment leave CurProgressValue at
        // its previous value.
        switch (m_AchievementConfig[type * 1000 + curLevel].TargetType)
        {
            case 1:
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadKilotonNum();
                }
                break;
            case 2:
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadAddKill();
                }
                else
                {
                    data.CurProgressValue = SaveManager.Instance.LoadBestKill();
                }
                break;
            case 3:
                if (levelType == 0)
                {
                    Debug.Log("没做！");
                }
                else
                {
                    data.CurProgressValue = SaveManager.Instance.LoadBsetScore();
                }
                break;
            case 4:
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadAddDefEnemyAs2();
                }
                break;
            case 5:
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadAddFartToKillEnemy();
                }
                else
                {
                    data.CurProgressValue = SaveManager.Instance.LoadBsetFartToKillEnemy();
                }
                break;
            case 6:
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadAddCDefCount();
                }
                else
                {
                    Debug.Log("没做！");
                }
                break;
            case 7:
                if (levelType == 0)
                {
                    Debug.Log("没做！");
                }
                else
                {
                    data.CurProgressValue = SaveManager.Instance.LoadDefHitNum();
                }
                break;
            case 8:
                if (levelType == 1)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadBestUseSkillCount();
                }
                break;
            case 9:
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadAddSkillKillEnemy();
                }
                break;
            case 10:
                if (levelType == 1)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadBsetLostHpAsKillEnemy();
                }
                break;
            case 11:
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.GetPerfectLanding();
                }
                break;
            case 12:
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.GetPerfectLanding();
                }
                break;
            case 15://当前飞刀数量
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadAddKnifeCount();
                }
                break;
            case 16://飞刀击杀
                if (levelType == 0)
                {
                    data.CurProgressValue = SaveManager.Instance.LoadAddKniefKillEnemyCount();
                }
                break;
        }
    }
    private void SaveData(AchievementData data)
    {
        // Writes the whole object, though GetSaveDate reads back only CurReceivedLevel.
        string ksonStr = Json.GetJson(data, true);
        PlayerPrefs.SetString("AchievementData_" + data.TypeID, ksonStr);
    }
    public int GetCount()
    {
        int count = 0;
        int curId = -1;
        foreach(var item in m_AchievementConfig)
        {
            // A type is counted whenever its index differs from the previous row's, so the count
            // equals the number of distinct types only if rows of one type are enumerated
            // together.
            if(item.Value.ID / 1000 != curId)
            {
                count++;
                curId = item.Value.ID / 1000;
            }
        }
        return count;
    }
    /// <summary>
    /// Same grouping as GetCount, returning the type indices in enumeration order.
    /// </summary>
    public List<int> GetAllID()
    {
        List<int> ids = new List<int>();
        int curId = -1;
        foreach (var item in m_AchievementConfig)
        {
            if (item.Value.ID / 1000 != curId)
            {
                ids.Add(item.Value.ID / 1000);
                curId = item.Value.ID / 1000;
            }
        }
        return ids;
    }
    /// <summary>
    /// Grants the reward of the next unclaimed level, row type*1000+CurReceivedLevel; nothing here
    /// checks progress or remaining levels, so callers are expected to check IsCanReceivedLevel
    /// first.
    /// </summary>
    public void Recieved(AchievementData data)
    {
        Debug.LogError("调用1次");
        int id = data.TypeID * 1000 + data.CurReceivedLevel ;
        // 解锁皮肤
        if (m_AchievementConfig[id].RewardType == 1)
        {
            Debug.Log("当前ID" + id);
            SkinManager.Instance.UnLock(m_AchievementConfig[id].RewardID);
        }
        // 升级天赋
        else if (m_AchievementConfig[id].RewardType == 2)
        {
            BuffManager.Instance.BuffLevelUp(m_AchievementConfig[id].RewardID.ToInt(), true);
            Debug.Log("当前ID" + id);
        }
        // 金币
        else if (m_AchievementConfig[id].RewardType == 0)
        {
            BuffManager.Instance.AddSoul(m_AchievementConfig[id].RewardID.ToInt());
            BuffManager.Instance.SaveBuffSaveData();
        }
        // The increment comes after the reward lookup because the lookup ID uses the level before
        // it.
        data.Recieved();
        AchievementManager.Instance.m_IsCompleteID.Add(id);
        SaveData(data);
    }
    /// <summary>
    /// Returns the reward of the next level, or of the last level once all are claimed, e.g.
    /// AllLevel 3 and claimed 3 reads type*1000+2.
    /// </summary>
    public string GetRecievedName(AchievementData data)
    {
        int id = data.TypeID * 1000 + data.CurReceivedLevel;
        if(data.CurReceivedLevel >= data.AllLevel)
        {
            id -= 1;
        }
        return m_AchievementConfig[id].RewardID;
    }
    /// <summary>
    /// Same level choice as GetRecievedName, returning the reward type instead.
    /// </summary>
    public int GetRecievedType(AchievementData data)
    {
        int id = data.TypeID * 1000 + data.CurReceivedLevel;
        if (data.CurReceivedLevel >= data.AllLevel)
        {
            id -= 1;
        }
        return m_AchievementConfig[id].RewardType;
    }
}

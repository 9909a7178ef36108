/*
 * Keeps the owned skins and the equipped skin, persisted as JSON under one PlayerPrefs key, and
 * reconciles them with the skin config table from DataManager. The constructor loads the config
 * and then merges saved data into a fresh SkinSaveData. Every load also grants each skin whose
 * UnLockType is 0. UnLock and Equipment save immediately and then reload. Name lookups index the
 * config dictionary directly, so a name that is missing from the config throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinSaveData
{
    public List<string> HaveSkin = new List<string>();
    /// <summary>
    /// The equipped skin when nothing has been saved yet.
    /// </summary>
    public string CurSkin = "Qigong_Judo";

    public void UnLock(string skinEnName)
    {
        // The Contains check keeps HaveSkin free of duplicates.
        if (!HaveSkin.Contains(skinEnName))
        {
            HaveSkin.Add(skinEnName);
        }
    }
}
public class SkinManager : Singleton<SkinManager>
{
    private Dictionary<string, Data_SkinConfig> m_SkinConfig = new Dictionary<string, Data_SkinConfig>();

    private SkinSaveData m_SkinData;
    public SkinManager()
    {
        // The config must be loaded before LoadSkinData, because the free-skin pass iterates over
        // it.
        m_SkinConfig = DataManager.Instance.GetSkinConfig();
        m_SkinData = new SkinSaveData();
        LoadSkinData(m_SkinData);
    }

    /// <summary>
    /// Only changes memory; the result is written to PlayerPrefs only when a later UnLock or
    /// Equipment saves.
    /// </summary>
    public void UnLockAll()
    {
        foreach (var item in m_SkinConfig)
        {
            m_SkinData.UnLock(item.Value.NameEN);
        }
    }

    public Dictionary<string, Data_SkinConfig> GetConfig()
    {
        return m_SkinConfig;
    }
    public bool IsUnLock(string skinEnName)
    {
        return m_SkinData.HaveSkin.Contains(skinEnName);
    }

    public bool IsEquipment(string skinEnName)
    {
        return m_SkinData.CurSkin == skinEnName;
    }

    public void UnLock(string skinEnName)
    {
        m_SkinData.UnLock(skinEnName);
        SaveSkinData();
        LoadSkinData(m_SkinData);
    }

    public void Equipment(string skinEnName)
    {
        m_SkinData.CurSkin = skinEnName;
        SaveSkinData();
        LoadSkinData(m_SkinData);
    }

    void SaveSkinData()
    {
        string str = Json.GetJson(m_SkinData, true);
        PlayerPrefs.SetString("HandMaster_SkinSaveData", str);
    }

    /// <summary>
    /// 做一个和表格对比的 操作层
    /// </summary>
    void LoadSkinData(SkinSaveData data)
    {
        string str = PlayerPrefs.GetString("HandMaster_SkinSaveData", "");
        if (!string.IsNullOrEmpty(str))
        {
            SkinSaveData savedata = Json.Get<SkinSaveData>(str);
            // Saved lists replace the in-memory ones wholesale rather than merging with them.
            data.HaveSkin = savedata.HaveSkin;
            data.CurSkin = savedata.CurSkin;
        }
        foreach (var item in m_SkinConfig)
        {
            // UnLockType 0 skins are re-granted on every load, even if they are missing from the
            // save.
            if (item.Value.UnLockType == 0)
                data.UnLock(item.Value.NameEN);
        }
    }
    public int GetSkinCount()
    {
        return m_SkinConfig.Count;
    }

    public int GetBuffId()
    {
        // Throws if CurSkin is not a key in the config.
        return m_SkinConfig[m_SkinData.CurSkin].BuffID;
    }

    public string GetSkinName()
    {
        return m_SkinConfig[m_SkinData.CurSkin].NameEN;
    }

    public Data_SkinConfig GetSkinData(string name)
    {
        return m_SkinConfig[name];
    }
}

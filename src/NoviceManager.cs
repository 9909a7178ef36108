/*
 * Unlocks entries of the novice book (NovicePanel) as the player meets them in play. An unlock is
 * the PlayerPrefs key NoviceUnlock<id> that NovicePanel reads; a new unlock is listed as new until
 * the book is opened, and sets ShowTips so the main screen points at the book. The new list is kept
 * in NoviceNew ("3,7"), so an unlock not yet viewed is still new after a restart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NoviceManager : Singleton<NoviceManager>
{
    private List<int> m_New = new List<int>();

    /// <summary>
    /// 主界面是否提示有新解锁的天书
    /// </summary>
    public bool ShowTips { get; set; }

    public NoviceManager()
    {
        foreach (var id in PlayerPrefs.GetString("NoviceNew", "").Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            m_New.Add(int.Parse(id));
        }
        ShowTips = m_New.Count > 0;
    }

    /// <summary>
    /// 解锁新手引导
    /// </summary>
    public void UnLockAsNovice(int id)
    {
        if (PlayerPrefs.GetInt("NoviceUnlock" + id, 0) == 1)
            return;
        PlayerPrefs.SetInt("NoviceUnlock" + id, 1);
        m_New.Add(id);
        PlayerPrefs.SetString("NoviceNew", string.Join(",", m_New));
        ShowTips = true;
    }

    /// <summary>
    /// 获取新解锁的id
    /// </summary>
    public List<int> GetgNew()
    {
        return m_New;
    }

    public void RemoveNew()
    {
        m_New.Clear();
        PlayerPrefs.DeleteKey("NoviceNew");
    }
}

/*
 * Wraps PlayerPrefs to store settings, records and running totals under keys that share one
 * prefix. The best score, best kill and total kills are stored as decimal strings and parsed back
 * as BigInteger, with a missing or empty key read as 0. Accumulating counters read the current
 * value, add to it and write it back, while "best" counters write only when the new value is
 * larger. Int keys read as 0 when absent, so each counter starts from zero.
 */
using System;
using System.Numerics;
using UnityEngine;
public class SaveManager : Singleton<SaveManager>
{

    /// <summary>
    /// 修改游戏模式
    /// </summary>
    public void SaveGameType(GameType type)
    {
        // Stored as the enum's integer value; GetGameType returns that int, or 0 if it was never
        // saved.
        PlayerPrefs.SetInt("HandMaster_GameType", (int)type);
    }
    /// <summary>
    /// 获取游戏模式
    /// </summary>
    /// <returns></returns>
    public int GetGameType()
    {
        return PlayerPrefs.GetInt("HandMaster_GameType", 0);
    }



    /// <summary>
    /// 更改游戏的玩家类型
    /// </summary>
    /// <param name="isNoob">true为新手，false为高手</param>
    public void SavePlayerType( bool isNoob)
    {
        // true (noob) is stored as 0 and false as 1, so a player with nothing saved reads as 0.
        PlayerPrefs.SetInt("HandMaster_PlayerType", isNoob ? 0 : 1);
    }

    public int GetPlayerType()
    {
        return PlayerPrefs.GetInt("HandMaster_PlayerType", 0);

    }

    /// <summary>
    /// 修改最高分数
    /// </summary>
    public void SaveBestScore(BigInteger value)
    {
        // Stored as a string because PlayerPrefs holds only int, float and string values;
        // LoadBsetScore parses it back.
        PlayerPrefs.SetString("HandMaster_BestScore", value.ToString());
    }
    public BigInteger LoadBsetScore()
    {
        // A missing key and an empty string both give 0; any other non-numeric text makes
        // BigInteger.Parse throw.
        if (!PlayerPrefs.HasKey("HandMaster_BestScore"))
            return 0;
        string s = PlayerPrefs.GetString("HandMaster_BestScore");
        return BigInteger.Parse(string.IsNullOrEmpty(s) ? "0" : s);
    }

    public void SaveBestScoreTicks(long value)
    {
        // Ticks are a long, which a 32-bit PlayerPrefs int cannot hold, so they are kept as text.
        PlayerPrefs.SetString("HandMaster_BestScoreTicks", value.ToString());
    }
    public long LoadBsetScoreTicks()
    {
        if (!PlayerPrefs.HasKey("HandMaster_BestScoreTicks"))
            return 0;
        string s = PlayerPrefs.GetString("HandMaster_BestScoreTicks");
        return long.Parse(string.IsNullOrEmpty(s) ? "0" : s);
    }

    /// <summary>
    /// 修改最大击杀数
    /// </summary>
    public void SaveBestKill(BigInteger value)
    {
        PlayerPrefs.SetString("HandMaster_BestKill", value.ToString());
    }

    public BigInteger LoadBestKill()
    {
        if (!PlayerPrefs.HasKey("HandMaster_BestKill"))
            return 0;
        var s = PlayerPrefs.GetString("HandMaster_BestKill");
        return BigInteger.Parse(string.IsNullOrEmpty(s) ? "0" : s);
    }


    /// <summary>
    /// 玩家累计击杀数
    /// </summary>
    public void SaveAddKill(BigInteger value)
    {
        PlayerPrefs.SetString("HandMaster_AddKill", value.ToString());
    }

    public BigInteger LoadAddKill()
    {
        if (!PlayerPrefs.HasKey("HandMaster_AddKill"))
            return 0;
        string s = PlayerPrefs.GetString("HandMaster_AddKill");
        return BigInteger.Parse(string.IsNullOrEmpty(s) ? "0" : s);
    }

    /// <summary>
    /// 保存奥布的个数
    /// </summary>
    /// <param name="value"></param>
    public void SaveKilotonNum(int value)
    {
        PlayerPrefs.SetInt("HandMaster_KilotonNum", value);
    }
    /// <summary>
    /// 加载奥布的个数
    /// </summary>
    /// <returns></returns>
    public int LoadKilotonNum()
    {
        // An absent key reads as 0.
        return PlayerPrefs.GetInt("HandMaster_KilotonNum");
    }

    /// <summary>
    /// 保存总防反的次数
    /// </summary>
    /// <param name="value"></param>
    public void SaveDefHitNum(int value)
    {
        PlayerPrefs.SetInt("HandMaster_DefHitNum", value);
    }

    /// <summary>
    /// 获取总防反的次数
    /// </summary>
    /// <returns></returns>
    public int LoadDefHitNum()
    {
        return PlayerPrefs.GetInt("HandMaster_DefHitNum");
    }

    /// <summary>
    /// muis是否开启
    /// </summary>
    /// <param name="isOpen"></param>
    public void SaveMusicBg(bool isOpen)
    {
        PlayerPrefs.SetInt("HandMaster_MusicBg", isOpen ? 1 : 0);
    }
    /// <summary>
    /// muis是否开启
    /// </summary>
    public bool LoadMusicBg()
    {
        if (PlayerPrefs.HasKey("HandMaster_MusicBg"))
        {
            // A missing key means on, so both sound switches default to true until SaveMusicBg or
            // SaveMusicEff writes a value.
            return PlayerPrefs.GetInt("HandMaster_MusicBg") == 1 ? true : false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// muis是否开启
    /// </summary>
    /// <param name="isOpen"></param>
    public void SaveMusicEff(bool isOpen)
    {
        PlayerPrefs.SetInt("HandMaster_MusicEff", isOpen ? 1 : 0);
    }
    /// <summary>
    /// muis是否开启
    /// </summary>
    public bool LoadMusicEff()
    {
        if (PlayerPrefs.HasKey("HandMaster_MusicEff"))
        {
            return PlayerPrefs.GetInt("HandMaster_MusicEff") == 1 ? true : false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 玩了几天了
    /// </summary>
    /// <returns></returns>
    public int GetPlayDay()
    {
        return PlayerPrefs.GetInt("HandMaster_PlayDay");
    }
    public void SetPlayDay()
    {
        // The stamp joins year, month and day into one string. The counter rises only when the
        // stamp differs from the stored one, so repeated calls on the same day count once, and the
        // first call ever goes from 0 to 1.
        string month = DateTime.Now.ToString("yyyyMM");
        string day = DateTime.Now.ToString("dd");
        int curDay = PlayerPrefs.GetInt("HandMaster_PlayDay");
        if (PlayerPrefs.GetString("HandMaster_Day") != month + day)
        {
            PlayerPrefs.SetString("HandMaster_Day", month + day);
            PlayerPrefs.SetInt("HandMaster_PlayDay", curDay + 1);
        }


    }

    /// <summary>
    /// 总完美落地的数量
    /// </summary>
    public void SavePerfectLanding()
    {
        // Adds one to the stored total; the overload below adds any amount.
        int curNum = GetPerfectLanding();
        PlayerPrefs.SetInt("HandMaster_PerfectLanding", curNum + 1);
    }
    public void SavePerfectLanding(int newNum)
    {
        int curNum = GetPerfectLanding();
        PlayerPrefs.SetInt("HandMaster_PerfectLanding", curNum + newNum);
    }
    public int GetPerfectLanding()
    {
        return PlayerPrefs.GetInt("HandMaster_PerfectLanding");
    }

    /// <summary>
    /// 众防多少的次数，这里把1个防作为1次
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveAddDefEnemyAs2(int newNum)
    {
        // Read-add-write: the stored total changes by newNum, which is added as given, including
        // zero or negative values.
        int curNum = LoadAddDefEnemyAs2();
        PlayerPrefs.SetInt("HandMaster_AddDefEnemyAs2", curNum + newNum);
    }

    public int LoadAddDefEnemyAs2()
    {
        return PlayerPrefs.GetInt("HandMaster_AddDefEnemyAs2");
    }

    /// <summary>
    /// 累计使用飞镖击杀敌人
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveAddFartToKillEnemy(int newNum)
    {
        int curNum = LoadAddFartToKillEnemy();
        PlayerPrefs.SetInt("HandMaster_AddFartToKillEnemy", curNum + newNum);
    }

    public int LoadAddFartToKillEnemy()
    {
        return PlayerPrefs.GetInt("HandMaster_AddFartToKillEnemy");
    }

    /// <summary>
    /// 保存单局飞镖击杀敌人
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveBsetFartToKillEnemy(int newNum)
    {
        int curNum = LoadBsetFartToKillEnemy();
        // Written only when strictly larger, so equal or lower values leave the record unchanged.
        if (newNum > curNum)
        {
            PlayerPrefs.SetInt("HandMaster_BsetFartToKillEnemy", newNum);
        }
    }

    public int LoadBsetFartToKillEnemy()
    {
        return PlayerPrefs.GetInt("HandMaster_BsetFartToKillEnemy");
    }
    /// <summary>
    /// 防弹反次数
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveAddCDefCount(int newNum)
    {
        int curNum = LoadAddCDefCount();
        PlayerPrefs.SetInt("HandMaster_AddCDefCount", curNum + newNum);
    }

    public int LoadAddCDefCount()
    {
        return PlayerPrefs.GetInt("HandMaster_AddCDefCount");
    }
    /// <summary>
    /// 最大使用技能数量
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveBestUseSkillCount(int newNum)
    {
        // The same keep-the-maximum rule as the other "best" counters.
        int curNum = LoadBestUseSkillCount();
        if (newNum > curNum)
        {
            PlayerPrefs.SetInt("HandMaster_BestUseSkillCount", newNum);
        }
    }

    public int LoadBestUseSkillCount()
    {
        return PlayerPrefs.GetInt("HandMaster_BestUseSkillCount");
    }



    /// <summary>
    /// 累计使用技能击杀敌人
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveAddSkillKillEnemy(int newNum)
    {
        int curNum = LoadAddSkillKillEnemy();
        PlayerPrefs.SetInt("HandMaster_AddSkillKillEnemy", curNum + newNum);
    }

    public int LoadAddSkillKillEnemy()
    {
        return PlayerPrefs.GetInt("HandMaster_AddSkillKillEnemy");
    }
    /// <summary>
    /// 累计收集飞镖数量
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveAddKnifeCount(int newNum)
    {
        // Running total: each call adds newNum to whatever is stored.
        int curNum = LoadAddKnifeCount();
        PlayerPrefs.SetInt("HandMaster_AddKnifeCount", curNum + newNum);
    }

    public int LoadAddKnifeCount()
    {
        return PlayerPrefs.GetInt("HandMaster_AddKnifeCount");
    }

    /// <summary>
    /// 累计使用飞镖击杀敌人数量
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveAddKniefKillEnemyCount(int newNum)
    {
        int curNum = LoadAddKniefKillEnemyCount();
        PlayerPrefs.SetInt("HandMaster_AddKniefKillEnemyCount", curNum + newNum);
    }

    public int LoadAddKniefKillEnemyCount()
    {
        return PlayerPrefs.GetInt("HandMaster_AddKniefKillEnemyCount");
    }



    /// <summary>
    /// 单局最落血量击杀敌人的最大数量
    /// </summary>
    /// <param name="newNum"></param>
    public void SaveBsetLostHpAsKillEnemy(int newNum)
    {
        // Keep-the-maximum again: a new value is stored only when it beats the saved one.
        int curNum = LoadBsetLostHpAsKillEnemy();
        if (newNum > curNum)
        {
            PlayerPrefs.SetInt("HandMaster_BsetLostHpAsKillEnemy", newNum);
        }
    }

    public int LoadBsetLostHpAsKillEnemy()
    {
        return PlayerPrefs.GetInt("HandMaster_BsetLostHpAsKillEnemy");
    }


    public bool IsNoobComplete()
    {

        // Any stored value other than 0 counts as complete; SetNoobComplete writes 1.
        if (PlayerPrefs.GetInt("HandMaster_IsNoob", 0) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void SetNoobComplete()
    {
        PlayerPrefs.SetInt("HandMaster_IsNoob", 1);
    }

    public SaveManager() { }
}

/*
 * Holds the leaderboard-side state: a sensitive-word table loaded from a resource, the player's
 * numeric UID and the latest ranking data. Initialize builds the word table, then makes sure a UID
 * exists, requesting one over HTTP when none is stored. GetUIDCallBack and GetRaningInfoCallBack
 * receive the results. IsContainSensitiveWords masks matched words in a string, and GetCurState
 * compares the last upload recorded by SaveSendRankDate with the server's entry and the local best
 * score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using System.Text;
using UnityEngine;
/// <summary>
/// 排行榜管理器
/// </summary>
public class RankManager : Singleton<RankManager>
{
    #region 敏感词语
    /// <summary>
    /// 敏感词语
    /// </summary>
    string[] sensitiveWordsArray;

    /// <summary>
    /// 关键字符表
    /// </summary>
    Dictionary<char, IList<string>> keyDict;
    public void Initialize()
    {
        var csvText = Resources.Load<TextAsset>("Sensitive").text;
        if (!csvText.Equals(string.Empty) && !csvText.Equals(null))
        {
            // Words are separated by '|'. Each is filed under its first character, so the scanner
            // only tries words that could start at a given position; trailing carriage returns are
            // trimmed from each word.
            this.sensitiveWordsArray = csvText.Split(new char[1] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            keyDict = new Dictionary<char, IList<string>>();
            foreach (string s in this.sensitiveWordsArray)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    if (this.keyDict.ContainsKey(s[0]))
                    {
                        this.keyDict[s[0]].Add(s.Trim('\r'));
                    }
                    else
                    {
                        this.keyDict.Add(s[0], new List<string>() { s.Trim('\r') });
                    }
                }
            }
        }
        IsHaveUID();
    }

    #endregion

    long m_UID;
    RankingInfo m_Info;


    #region 公共属性

    /// <summary>
    /// 获取当前游戏的UID
    /// </summary>
    public long GetUID()
    {
        return m_UID;
    }

    /// <summary>
    /// 是否包含敏感词语
    /// </summary>
    public bool IsContainSensitiveWords(ref string text, out string SensitiveWords)
    {
        bool result = false;
        SensitiveWords = "";
        if (sensitiveWordsArray == null || String.IsNullOrEmpty(text))
        {
            return result;
        }

        int txtLength = text.Length;
        //替换后的文本
        StringBuilder resultText = new StringBuilder(txtLength);
        bool m_FindSensitiveWord = true;

        // Scans left to right. At each position, the words stored under that character are tried
        // in order and the first full match wins, is replaced by that many '*' and is skipped
        // over; for example, with the word "ab", "xaby" becomes "x**y".
        for (int i = 0; i < txtLength; i++)
        {
            if (keyDict.ContainsKey(text[i]))
            {
                foreach (string word in keyDict[text[i]])
                {
                    m_FindSensitiveWord = true;
                    for (int j = 0, index = i; j < word.Length; j++)
                    {
                        // A word that runs past the end of the text counts as no match.
                        if (index < txtLength)
                        {
                            if (word[j] == text[index++])
                            {
                                continue;
                            }
                        }

                        m_FindSensitiveWord = false;
                        break;
                    }

                    if (m_FindSensitiveWord)
                    {
                        // Only the last matched word is reported back.
                        SensitiveWords = word;
                        result = true;
                        // Together with the loop's own increment, this moves i just past the
                        // matched word.
                        i += word.Length - 1;
                        resultText.Append('*', word.Length);
                        break;
                    }
                }
                if (!m_FindSensitiveWord)
                {
                    resultText.Append(text[i]);
                }
            }
            else
            {
                resultText.Append(text[i]);
            }
        }
        // text is rewritten only when something matched; otherwise the caller's string is left as
        // it was.
        if (result)
        {
            text = resultText.ToString();
        }
        return result;
    }

    /// <summary>
    /// 获取当前排行上传状态
    /// </summary>
    public int GetCurState()
    {
        // Reads the score and name saved by SaveSendRankDate, where -1 means no upload was
        // recorded. The result is 0 when there is no entry and no upload, and 1 when the server
        // entry is missing or its score or name differs from the record. It is 2 when the entry
        // equals the local best score, and 3 otherwise.
        long Score = long.Parse(PlayerPrefs.GetString("UpdateScore1", "-1"));
        string Name = PlayerPrefs.GetString("UpdateName1", "");
        if (m_Info.MyInfo == null && Score == -1)
        {
            return 0;//没有排行，没经历过更新分数时间，从未发起过上传
        }
        else if (m_Info.MyInfo == null && Score != -1)
        {
            Debug.LogError("清空！1");
            return 1;// 有重新上传时间，但是排行中不存在信息
        }
        else if (m_Info.MyInfo != null && m_Info.MyInfo.Score != Score)
        {
            Debug.LogError("清空2！  "+Score);
            return 1;
        }
        else if (m_Info.MyInfo != null && m_Info.MyInfo.Name != Name)
        {
            Debug.LogError("清空！3");
            return 1;
        }
        else if (m_Info.MyInfo.Score == Singleton<SaveManager>.Instance.LoadBsetScore())
        {
            return 2;//当前分数正常
        }
        else
        {
            return 3;
        }

    }

    #endregion



    #region 网络请求
    public void GetRaningInfoCallBack(RankingInfo rankingInfo)
    {
        Debug.LogError("GetRaningInfoCallBack");
        m_Info = rankingInfo;
        UIManager.Instance.GetRankPanel().ShowPanel(true);
        Debug.LogError(Json.GetJson(m_Info,true));
    }
    /// <summary>
    /// 网络请求回调获取UUID
    /// </summary>
    public void GetUIDCallBack(long UID)
    {
        m_UID = UID;
        PlayerPrefs.SetString("UID", m_UID.ToString());
        Debug.LogError("UID" + m_UID);
    }

    #endregion

    public void IsHaveUID()
    {
        // 0, which is also the default when nothing is stored, triggers a request; GetUIDCallBack
        // then saves the answer under the same key.
        m_UID = long.Parse(PlayerPrefs.GetString("UID", "0"));
        if (m_UID == 0)
        {
            HttpControlCenter.Instance().RequestUUID();
        }
    }

    /// <summary>
    /// 发送更新排行榜
    /// </summary>
    public void SendUpdateRank(long UID, string Name, long Score, long time)
    {
        HttpControlCenter.Instance().RequestData(Score, Name, UID, time);
    }

    public RankingInfo GetRankInfo()
    {
        // Creates an empty ranking with an empty list, so callers get a non-null object even
        // before any server data arrives.
        if (m_Info == null)
        {
            m_Info = new RankingInfo();
            m_Info.Info = new List<ScoreInfo>();
        }
        return m_Info;
    }
    public void SaveSendRankDate(string name)
    {
        // Records the time in ticks, the best score at upload time and the name, which GetCurState
        // later compares with the server entry.
        PlayerPrefs.SetString("SendRankDate1", DateTime.Now.Ticks.ToString());
        PlayerPrefs.SetString("UpdateScore1", Singleton<SaveManager>.Instance.LoadBsetScore().ToString());
        PlayerPrefs.SetString("UpdateName1", name);
    }


}

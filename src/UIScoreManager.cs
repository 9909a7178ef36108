/*
 * Pools score popups under this object. Start publishes the singleton and pre-builds ten hidden
 * UIScore instances. Show hands the numbers to the first inactive popup and grows the pool only
 * when all of them are busy.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScoreManager : MonoBehaviour
{
    public static UIScoreManager Instance;
    List<UIScore> m_ScoreList = new List<UIScore>();
    void Start()
    {
        // Instance is assigned in Start, so any access before this object's Start runs sees null.
        Instance = this;
        for (int i = 0; i < 10; i++)
        {
            AddNewScore();
        }
    }

    public void Show(int curNum,int addNum)
    {
        for (int i = 0; i < m_ScoreList.Count; i++)
        {
            if (!m_ScoreList[i].gameObject.activeSelf)
            {
                m_ScoreList[i].Show(curNum, addNum);
                return;
            }
        }
        AddNewScore().Show(curNum,addNum);
    }

    UIScore AddNewScore()
    {
        UIScore uiScore = Instantiate(Resources.Load<UIScore>("Prefabs/Effects/Score"));
        m_ScoreList.Add(uiScore);
        uiScore.gameObject.SetActive(false);
        uiScore.transform.SetParent(transform);
        (uiScore.transform as RectTransform).anchoredPosition3D = new Vector3(0, 415, 0);
        uiScore.transform.localScale = Vector3.one;
        return uiScore;
    }
}

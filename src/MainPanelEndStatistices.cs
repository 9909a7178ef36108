/*
 * Drives the end-of-game statistics panel. Init gathers the EndStatistices components under this
 * object and initializes each one. Show(true) then activates the panel and feeds five ScoreManager
 * counters into the first five entries, in the order GetComponentsInChildren returned them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanelEndStatistices : MonoBehaviour
{
    EndStatistices[] m_Statistices;
    public void Init()
    {
        m_Statistices = transform.GetComponentsInChildren<EndStatistices>();
        for (int i = 0; i <m_Statistices.Length; i++)
            m_Statistices[i].Init();
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
        if(show)
        {
            // Needs Init to have run first and at least five entries to have been found, or this
            // indexing throws.
            m_Statistices[0].Show(ScoreManager.Instance.GetCDefCount(), 0);
            m_Statistices[1].Show(ScoreManager.Instance.GetWeakCount(), 0);
            m_Statistices[2].Show(ScoreManager.Instance.GetFartToKillEnemyCount(), 0);
            m_Statistices[3].Show(ScoreManager.Instance.GetUseSkillCount(), 0);
            m_Statistices[4].Show(ScoreManager.Instance.GetBestKillEnemyScoreOnSkillState(), 0);
        }
    }
}

/*
 * Spawns an attack effect once every TriggerConditionsNum state entries, with one counter per
 * grant. Each OnInit adds a zeroed counter under the next integer key. The keys therefore run from
 * 0 to Count-1, which lets the for loop index both dictionaries directly.
 */
using UnityEngine;

public class Buff9 : BuffState
{
    public override void OnClear()
    {
        Clear();
        m_KillCount.Clear();
        m_Last.Clear();
        m_LastKillEnemyNum = 0;
        TriggerConditionsNum = 0;
    }

    public override void OnEnter(E_AniState state)
    {
        for (int i = 0; i < m_KillCount.Count; i++)
        {
            m_KillCount[i]++;
            // This is integer division: with TriggerConditionsNum 3, counts 1 and 2 give 0, and
            // count 3 gives 1, so the effect fires and the counter resets below. In this class
            // m_Last only ever holds 0, so the check reduces to curValue being at least 1.
            var curValue = m_KillCount[i] / TriggerConditionsNum;
            if (curValue >= 1 && curValue != m_Last[i])
            {
                m_Last[i] = 0;
                float dir = PlayerRole.Instance.GetDir();
                var eff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/PlayerOla");
                eff.position = PlayerRole.Instance.transform.position + new Vector3(2 * -dir, 0.1f, 0f);
                // The effect sits two units along x opposite dir, facing 90 degrees when dir is -1
                // and 270 otherwise.
                eff.rotation = Quaternion.Euler(0, dir == -1 ? 90 : 270, 0);
                m_KillCount[i] = 0;
            }
        }
    }

    public override void OnExit()
    {
    }

    private System.Collections.Generic.Dictionary<int, int> m_KillCount = new System.Collections.Generic.Dictionary<int, int>();
    private System.Collections.Generic.Dictionary<int, int> m_Last = new System.Collections.Generic.Dictionary<int, int>();
    private int TriggerConditionsNum;

    #region 以下手动添加, 改动、更新时可以取消注释添加的方法
    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            m_KillCount.Add(m_KillCount.Count, 0);
            m_Last.Add(m_Last.Count, 0);
            TriggerConditionsNum = config.TriggerConditionsNum;
        }
        else
        {
            m_KillCount.Add(m_KillCount.Count, 0);
            m_Last.Add(m_Last.Count, 0);
            TriggerConditionsNum += (int)GetConfigAddValue();
        }
    }
    public override void OnUpdate()
    {

    }

    public override void Upgrade()
    {

    }
    #endregion
}

/*
 * Base class for player buffs. A buff is set up by OnInit, reacts to state entries in OnEnter,
 * runs each frame in OnUpdate and is reset by OnClear. Subclasses treat an OnInit call with
 * m_Config already set as a stacked grant. The helpers below read m_Config, so OnInit must store
 * it first.
 */
using UnityEngine;

public abstract class BuffState : MonoBehaviour
{
    public Data_BuffConfig m_Config;
    protected int m_LastDefHit = 0;

    protected int m_LastKillEnemyNum = 0;

    public bool isSkinBuff = false;

    public abstract void OnInit(Data_BuffConfig config);

    public abstract void OnEnter(E_AniState state);

    public abstract void OnUpdate();

    public abstract void OnExit();

    public abstract void OnClear();

    public abstract void Upgrade();

    /// <summary>
    /// The value 1 doubles as a marker telling CanProbability to use m_Config.Probability.
    /// </summary>
    protected int m_probability = 1;
    #region

    /// <summary>
    /// 概率是否成功
    /// </summary>
    /// <returns></returns>
    public bool CanProbability()
    {
        //随机数
        int probability = Random.Range(0, 101);
        Debug.LogError(probability + "sssssssssssssssssssssss");

        // Random.Range with ints excludes 101, so the roll runs from 0 to 100, and a chance of 30
        // succeeds on 31 of the 101 values.
        if(m_probability == 1)
        { 
        return probability <= m_Config.Probability;
        }

        return probability <= m_probability;
    }

    /// <summary>
    /// 是否击中敌人
    /// </summary>
    /// <returns></returns>
    public bool CanHitTirger()
    {
        bool isTriger = false;
        int value = ScoreManager.Instance.GetCurDefHit() / m_Config.TriggerConditionsNum;

        // A hit count of 2 or less resets the last bucket, so a restarted count can trigger again.
        if (ScoreManager.Instance.GetCurDefHit() <= 2)
        {
            Debug.LogError("初始化！！！！！！！！！！");
            m_LastDefHit = 0;
        }

        // With TriggerConditionsNum 5, hits 5 to 9 give bucket 1 and fire once, and hits 10 to 14
        // give bucket 2 and fire once more.
        if (value >= 1 && value != m_LastDefHit)
        {
            isTriger = true;
            m_LastDefHit = value;
        }
        return isTriger;
    }
    /// <summary>
    /// 是否杀死敌人
    /// </summary>
    /// <returns></returns>
    public bool CanKillCountTirger()
    {
        bool isTriger = false;
        int value = ScoreManager.Instance.GetKillEnemy() / m_Config.TriggerConditionsNum;
        if (value >= 1 && value != m_LastKillEnemyNum)
        {
            isTriger = true;
            m_LastKillEnemyNum = value;
        }

        return isTriger;
    }

    public void Clear()
    {
        m_LastKillEnemyNum = 0;
        m_LastDefHit = 0;
    }

    public float GetConfigAddValue()
    {
        return Singleton<DataManager>.Instance.GetCardConfig()[m_Config.ID].AddValue;
    }
    #endregion
}

/*
 * Tracks one run's combat statistics through the static Instance: a combo-driven per-kill score, a
 * running total shown in the UI, a knife-charge meter, and counters that other systems read back.
 * DefAddHit raises the combo level and restarts a countdown. If the countdown finishes before the
 * next hit, ResetValue records the best combo and clears the combo level and the current kill
 * score. AddScore uses the combo level to pick an increment, caps it, shows it, and then adds it
 * to the total. Update must run every frame to drive the countdown, and ResetAll clears the run's
 * values between runs.
 */
using System;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at whichever instance woke most recently.
    /// </summary>
    public static ScoreManager Instance;
    [InspectorShow("普通模式最大敌人数量")]
    public int MaxKill = 1000;              //生存模式 和 击杀
    [InspectorShow("连击分数上限")]
    public int DefHitComboMaxNum = 500;     //防击连击时的分数上限
    [InspectorShow("夺刀充能上限")]
    public int MaxSnatchknifeValule = 100;  //夺刀最大能量值
    [InspectorShow("攻击时增加夺到数值")]
    public int AtkAsSnatchknifeValule = 10;      //每攻击一次增加数值
    [InspectorShow("驾刀准备期间夺刀消耗/0.1秒")]
    public int DefCostSnatchknifeValule = 10;   //驾刀时消耗能量
    [InspectorShow("连击归0间隔")]
    public float intDefHitTimerValule = 3f;
    public bool m_IsCanResetDefHit = true;

    /// <summary>
    /// Sum of per-kill increments during the current combo, capped at DefHitComboMaxNum and zeroed
    /// by ResetValue when the combo expires.
    /// </summary>
    private int m_CurScore;  //击杀敌人时获得到分数
    /// <summary>
    /// Highest m_CurScore reached since ResetAll; LoadLastKillEnemyScore copies it back into
    /// m_CurScore.
    /// </summary>
    private int m_LastCurScore;  //击杀敌人时获得到分数
    /// <summary>
    /// Running total; AddScore passes the old total to the UI before adding the new m_CurScore to
    /// it.
    /// </summary>
    private int m_CurAllScoreShowUI;  //击杀敌人时获得到的总分
    private int m_CurKillEnemy;  //当前击杀敌人数量
    private int m_CurPower;//当前使用武功的能量系统
    private int m_CurLocalMaxDefHitLevel = 0;//本局中玩家的最大连击数
    private int m_LastOpenCardNum = 0;  //上一次Boss关开启的宝箱黄金数
    [HideInInspector]
    public int m_CurSoul = 0;      //获得的筹码数
    private int m_CurSnatchknifeValule = 0; //当前的夺刀数值
    private bool m_IsKnifeState = false;   //当前是否为暴气夺刀状态
    /// <summary>
    /// Indexed by combo level: level 0 adds 1, level 1 adds 5, level 2 adds 10, and level 3 or
    /// higher adds ExceedScore instead.
    /// </summary>
    private int[] Score = new int[] { 1, 5, 10 }; //击杀敌人时类型时获取分数
    private int ExceedScore = 10; //连击超出标准范围 添加的固定分数
    private float m_DoubleTriggerProbability = 1; //触发二倍概率
    private int m_DoubleCount = 1;  //临时存储 用于存储
    private int m_DefHitLevel = 0; //当前格挡数
    //统计数据
    private int m_CurSkillCount;//使用技能的次数
    private int m_DefEnemyAs2;    //快捷键 挡 克 乱 的累计次数
    [HideInInspector]
    public int m_SkillKillEnemy; //技能期间击杀敌人数量
    private int m_FartKillEnemyCount; //快  攻大 克 防小 乱
    private int m_WeakCount; //防大 克 攻大 乱
    private int m_KnifeCount; //保安刀
    private int m_KniefKillEnemyCount; //驾刀状态击杀敌人的数量
    private int m_CDefCount; //防守大 克 快  乱
    private int m_LostHpAsKillEnemy; //从损失血量到 击杀敌人数量
    private bool m_KillEnemyScoreStart; //技能中击杀敌人获取的记分开始
    /// <summary>
    /// Best per-skill-window score; SkillEnd updates it from m_CurKillEnemyScoreOnSkillState.
    /// </summary>
    private int m_BestKillEnemyScoreOnSkillState = 0; //技能中击杀敌人获取的记分 最大数量
    private int m_CurKillEnemyScoreOnSkillState = 0; //技能中击杀敌人获取的记分 当前数量
    private Timer m_DefHitTimer; //连击倒数


    public void Awake()
    {
        Instance = this;
        // The timer is not looping, so each restart gives exactly one chance to fire ResetValue,
        // and it then stops itself.
        m_DefHitTimer = new Timer(intDefHitTimerValule).OnComplete(() =>
        {
            ResetValue();
        });

    }

    void Update()
    {
        // Without this call the countdown never advances and combos never expire.
        m_DefHitTimer.Update();
    }
    public void SetIsCanResetDefHit(bool isCan)
    {
        m_IsCanResetDefHit = isCan;
    }
    public bool IsCanSnatchknife()
    {
        return m_CurSnatchknifeValule == MaxSnatchknifeValule;
    }
    public bool GetKnifeState()
    {
        return m_IsKnifeState;
    }
    public void SetKnifeState(bool state)
    {
        m_IsKnifeState = state;
        if (state)
        {
            AddKnifeCount();
        }
    }
    /// <summary>
    /// A zero argument becomes AtkAsSnatchknifeValule, so zero can never be added. Example: a
    /// charge of 95 plus the default 10 gives 105, which is clamped to 100. BuffManager is notified
    /// after the update.
    /// </summary>
    public void AddSnatchknife(int value = 0)
    {
        if (value == 0)
            value = AtkAsSnatchknifeValule;
        m_CurSnatchknifeValule += value;
        if (m_CurSnatchknifeValule >= MaxSnatchknifeValule)
        {
            m_CurSnatchknifeValule = MaxSnatchknifeValule;
        }

        BuffManager.Instance.OnPlayerKnifeCharging();
    }
    /// <summary>
    /// Same add-and-clamp as AddSnatchknife, but without notifying
    /// BuffManager.OnPlayerKnifeCharging.
    /// </summary>
    public void AddSnatchknifeValueOnBuffManager(int value = 0)
    {
        if (value == 0)
            value = AtkAsSnatchknifeValule;
        m_CurSnatchknifeValule += value;
        if (m_CurSnatchknifeValule >= MaxSnatchknifeValule)
        {
            m_CurSnatchknifeValule = MaxSnatchknifeValule;
        }
    }
    public int GetSnatchknife()
    {
        return m_CurSnatchknifeValule;
    }

    public void RemoveSnatchknife(float value)
    {
        // Subtracts a float and truncates toward zero: 35 - 9.5 gives 25.5, which is stored as 25.
        m_CurSnatchknifeValule = (int)(m_CurSnatchknifeValule - value);
        if (m_CurSnatchknifeValule <= 0)
        {
            // Draining to zero also leaves the knife state and hides the player's weapon.
            m_CurSnatchknifeValule = 0;
            m_IsKnifeState = false;
            PlayerRole.Instance.ShowWeapon(false);
        }
    }

    public int GetKilotonNum()
    {
        return MaxKill;
    }

    public int GetCurKillEnemyScore()
    {
        return m_CurScore;
    }

    public void LoadLastKillEnemyScore()
    {
        m_CurScore = m_LastCurScore;
    }

    public void AddScore(bool isDouble = false)
    {
        // With isDouble the combo table is bypassed, and 100 is added if the random check passes.
        if (isDouble)
        {
            if (UnityEngine.Random.Range(0, 1) <= m_DoubleTriggerProbability)
            {
                m_CurScore += 100;
            }
        }
        else if (m_DefHitLevel < Score.Length)
            m_CurScore += Score[m_DefHitLevel];
        else
            m_CurScore += ExceedScore;

        if (m_CurScore >= DefHitComboMaxNum)
        {
            m_CurScore = DefHitComboMaxNum;
        }
        if (m_LastCurScore < m_CurScore)
        {
            m_LastCurScore = m_CurScore;
        }
        UIManager.Instance.GetFightPanel().m_AddScoreNum.ShowAni();
        // The UI receives the total before this kill together with the capped current score; only
        // after that is the score added to the total.
        UIScoreManager.Instance.Show(m_CurAllScoreShowUI, m_CurScore);
        m_CurAllScoreShowUI += m_CurScore;

        // Only counted between SkillStart and SkillEnd.
        if (m_KillEnemyScoreStart)
        {
            m_CurKillEnemyScoreOnSkillState += m_CurScore;
        }

        NoviceManager.Instance.UnLockAsNovice(0);
    }

    /// <summary>
    /// Adds the current m_CurScore to the total again without changing it, and shows it the same
    /// way AddScore does.
    /// </summary>
    public void AddCurEnemyScore()
    {
        UIScoreManager.Instance.Show(m_CurAllScoreShowUI, m_CurScore);
        m_CurAllScoreShowUI += m_CurScore;
    }

    public void DefAddHit(E_AniState state)
    {
        // Deaths in these two animation states neither extend the combo nor restart its countdown.
        if (state == E_AniState.FartDie || state == E_AniState.RamDie)
        {
            return;
        }
        m_DefHitLevel++;
        // The combo counter appears only from the second consecutive hit.
        if (m_DefHitLevel > 1)
        {
            UIManager.Instance.ShowDefHitNum(true);
        }
        // Resets the elapsed time, so the combo expires intDefHitTimerValule seconds after the
        // latest hit, not the first.
        m_DefHitTimer.ResetStart();
        BuffManager.Instance.OnPlayerDefHit();
    }

    public Timer GetDefHitTImer()
    {
        return m_DefHitTimer;
    }

    public void AddSoul(int count)
    {
        m_CurSoul += count;
        BuffManager.Instance.OnAddSoul();
        UIManager.Instance.GetFightPanel().m_AddSoulNum.ShowAni();
    }

    public int GetSoul()
    {
        return m_CurSoul;
    }


    //刷新连击数
    public int GetCurDefHit()
    {
        return m_DefHitLevel;
    }
    public int GetSkillKillEnemy()
    {
        return m_SkillKillEnemy;
    }
    public void AddDefEnemyAs2()
    {
        m_DefEnemyAs2++;
    }
    public int GetDefEnemyAs2()
    {
        return m_DefEnemyAs2;
    }
    //快  攻大 克 防小 乱
    public void AddFartToKillEnemyCount()
    {
        m_FartKillEnemyCount++;
    }
    public int GetFartToKillEnemyCount()
    {
        return m_FartKillEnemyCount;
    }
    //防大 克 攻大 乱
    public void AddWeakCount()
    {
        m_WeakCount++;
    }
    public int GetWeakCount()
    {
        return m_WeakCount;
    }
    public void SkillStart()
    {
        m_KillEnemyScoreStart = true;
    }
    public void SkillEnd()
    {
        m_KillEnemyScoreStart = false;
        // Uses >=, so an equal score also overwrites the best. Calling SkillEnd without SkillStart
        // just compares 0.
        if (m_CurKillEnemyScoreOnSkillState >= m_BestKillEnemyScoreOnSkillState)
        {
            m_BestKillEnemyScoreOnSkillState = m_CurKillEnemyScoreOnSkillState;
        }
        m_CurKillEnemyScoreOnSkillState = 0;
    }

    public int GetBestKillEnemyScoreOnSkillState()
    {
        return m_BestKillEnemyScoreOnSkillState;
    }

    public void AddKnifeCount()
    {
        m_KnifeCount++;
    }
    public int GetKnifeCount()
    {
        return m_KnifeCount;
    }

    public void AddKillEnemy()
    {
        m_CurKillEnemy++;
        BuffManager.Instance.OnKillEneymAsTarget();
    }
    public int GetKillEnemy()
    {
        return m_CurKillEnemy;
    }
    /// <summary>
    /// The recorded best is only updated on a reset, so the live level can be higher; this returns
    /// whichever of the two is larger.
    /// </summary>
    public int GetCurMaxDefLevel()
    {
        if (m_CurLocalMaxDefHitLevel <= m_DefHitLevel)
        {
            return m_DefHitLevel;
        }
        return m_CurLocalMaxDefHitLevel;
    }
    public void AddCDefCount()
    {
        m_CDefCount++;
    }
    public int GetCDefCount()
    {
        return m_CDefCount;
    }
    public void AddUseSkillCount()
    {
        m_CurSkillCount++;
    }
    public int GetUseSkillCount()
    {
        return m_CurSkillCount;
    }
    public void AddLostHpCount()
    {
        // -1 marks "not yet recorded" after ResetAll. The first call stores the kill count at that
        // moment, and later calls are ignored until the next ResetAll.
        if (m_LostHpAsKillEnemy == -1)
        {
            m_LostHpAsKillEnemy = GetKillEnemy();
        }
    }
    public int GetLostHpAsKillEnemy()
    {
        return m_LostHpAsKillEnemy;
    }
    //刷新连续格挡
    public void ResetValue()
    {
        // Also runs as the countdown's completion callback, so the best combo is captured before
        // the level is cleared.
        if (m_DefHitLevel > m_CurLocalMaxDefHitLevel)
        {
            m_CurLocalMaxDefHitLevel = m_DefHitLevel;
        }
        m_DefHitLevel = 0;
        m_DoubleCount = 1;
        m_CurScore = 0;
        UIManager.Instance.ShowDefHitNum(false);
    }

    /// <summary>
    /// Keeps the best-combo bookkeeping of ResetValue but leaves the score, m_DoubleCount and the
    /// UI untouched.
    /// </summary>
    private void ResetDefHit()
    {
        if (m_DefHitLevel > m_CurLocalMaxDefHitLevel)
        {
            m_CurLocalMaxDefHitLevel = m_DefHitLevel;
        }
        m_DefHitLevel = 0;
    }
    /// <summary>
    /// Does not touch m_DefHitTimer, so a countdown that is already running can still fire
    /// ResetValue after this call.
    /// </summary>
    public void ResetAll()
    {
        m_DefHitLevel = 0;
        m_DoubleCount = 1;
        m_CurScore = 0;
        m_CurAllScoreShowUI = 0;
        m_CurKillEnemy = 0;
        m_CurLocalMaxDefHitLevel = 0;
        m_LastCurScore = 0;
        m_LastOpenCardNum = 0;
        m_CurSoul = 0;
        m_CurSnatchknifeValule = 0;
        m_IsKnifeState = false;
        m_CurSkillCount = 0;
        m_DefEnemyAs2 = 0;
        m_SkillKillEnemy = 0;
        m_FartKillEnemyCount = 0;
        m_KnifeCount = 0;
        m_KniefKillEnemyCount = 0;
        m_CDefCount = 0;
        // Sentinel value that AddLostHpCount checks for.
        m_LostHpAsKillEnemy = -1;
        m_WeakCount = 0;
        m_KillEnemyScoreStart = false;
        m_BestKillEnemyScoreOnSkillState = 0;
        m_CurKillEnemyScoreOnSkillState = 0;

    }
    public int GetCurShowScore()
    {
        return m_CurAllScoreShowUI;
    }

    public bool IsContinuityDef()
    {
        // True only from the second hit of a combo onward.
        return m_DefHitLevel > 1;
    }

    public void AddKniefKillEnemyCount()
    {
        m_KniefKillEnemyCount++;
    }
    public int GetKniefKillEnemyCount()
    {
        return m_KniefKillEnemyCount;
    }
}

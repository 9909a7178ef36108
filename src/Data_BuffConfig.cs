public class Data_BuffConfig
{
    /// <summary>
    /// 技能ID（0-42，对应BuffManager.Buff列表）
    /// </summary>
    public int ID;

    /// <summary>
    /// 等级（从0开始）
    /// </summary>
    public int Level;

    /// <summary>
    /// 类型 0、1局内卡牌 2皮肤技能
    /// </summary>
    public int Type;

    /// <summary>
    /// 0金币解锁 1初始解锁 2成就解锁
    /// </summary>
    public int IsInit;

    /// <summary>
    /// 稀有度 0精致 1稀有 2传说
    /// </summary>
    public int Rare;

    /// <summary>
    /// 名字
    /// </summary>
    public string Name;

    /// <summary>
    /// 图标名
    /// </summary>
    public string IconName;

    /// <summary>
    /// 描述
    /// </summary>
    public string Remarks;

    /// <summary>
    /// 升到下一级消耗的金币
    /// </summary>
    public int CostSoul;

    /// <summary>
    /// 触发条件 1敌人死亡 2攻击结束 3防御击中 6击杀数 7虚弱 8反防 9刀蓄力 10受击
    /// </summary>
    public int TriggerConditions;

    /// <summary>
    /// 触发次数
    /// </summary>
    public int TriggerConditionsNum;

    /// <summary>
    /// 概率（0-100）
    /// </summary>
    public int Probability;

    /// <summary>
    /// 怒气
    /// </summary>
    public int Anger;

    /// <summary>
    /// 技能时间
    /// </summary>
    public float SkillCD;

    /// <summary>
    /// 计时（秒）
    /// </summary>
    public float Timer;

    /// <summary>
    /// 持续时间（秒）
    /// </summary>
    public float Duration;

    /// <summary>
    /// 技能移动速度（百分比）
    /// </summary>
    public float SkillMoveSpeed;

    /// <summary>
    /// 移动速度（百分比）
    /// </summary>
    public float MoveSpeed;

    /// <summary>
    /// 金币
    /// </summary>
    public int Soul;

    /// <summary>
    /// 数值
    /// </summary>
    public float Value;

    /// <summary>
    /// 飞刀数
    /// </summary>
    public int KnifeCount;

    /// <summary>
    /// 生命上限
    /// </summary>
    public int InitHP;

    /// <summary>
    /// 冲刺距离
    /// </summary>
    public float DashDis;

    /// <summary>
    /// 防御准备时间
    /// </summary>
    public float DefReadyTimer;

    /// <summary>
    /// 消耗飞刀
    /// </summary>
    public int CostKnife;

    /// <summary>
    /// 概率方式 0相加 其他相乘
    /// </summary>
    public int limitType;
}

/// <summary>
/// 角色动画状态（名字即Animator里的状态名）
/// </summary>
public enum E_AniState
{
    /// <summary>
    /// None is the default value 0; EnemyRoleN registers no state for it, so ChangeState(None) only
    /// logs an error and keeps the current state.
    /// </summary>
    None,
    //主角 拳
    Idle,
    Run,
    Dash,
    DefReady,
    Def,
    AtkFast,
    AtkHeavy,
    Skill,
    Weak,
    Open,
    Fire,
    Die,
    //主角 刀
    Player_Dao_Idle,
    Player_Dao_Run,
    Player_Dao_DefReady,
    Player_Dao_DefDone,
    Player_Dao_Atk,
    //敌人
    Walk,
    FakeAtk,
    DefHit,
    Hit,
    AtkHit,
    HitFly,
    HitFly1,
    HitFly2,
    HitFly3,
    Repel,
    RepelThunder,
    RamDie,
    FartDie,
    EnemyFlash,
    EnemyAFlashDie,
    EnemyDartsDie,
}

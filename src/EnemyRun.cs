/// <summary>
/// 敌人跑向主角 到达攻击距离后回到待机
/// </summary>
public class EnemyRun : EnemyMove
{
    protected override E_AniState MoveAni => E_AniState.Run;
}

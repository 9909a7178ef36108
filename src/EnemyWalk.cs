/// <summary>
/// 敌人走向主角 到达攻击距离后回到待机
/// </summary>
public class EnemyWalk : EnemyMove
{
    protected override E_AniState MoveAni => E_AniState.Walk;
}

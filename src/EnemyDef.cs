/*
 * Parried state. On entry it plays the block sound, keeps the enemy at least the heavy-attack
 * distance from the hero, and starts an m_DefToDie-second timer. OnUpdate advances the timer and
 * OnExit stops it, so leaving early cancels the outcome.
 */
using UnityEngine;

/// <summary>
/// 敌人被架招状态
/// </summary>
public class EnemyDef : RoleState
{
    private Timer DefToDieTimer;
    [InspectorShow("被架招时几秒后死亡")]
    public float m_DefToDie = 1f;
    public override void OnEnter()
    {
        DefToDieTimer = new Timer(m_DefToDie).OnComplete(() =>
        {
            // Enemy 3 not yet flashed leaves the hero's hit list and turns to EnemyFlash;
            // otherwise the hero's state picks a normal death or EnemyAFlashDie.
            if ((Role as EnemyRoleN).EnemyID == 3 && !(Role as EnemyRoleN).GetIsFlash())
            {
                PlayerRole.Instance.ClearHitEnemy(Role as EnemyRoleN);
                Role.ChangeState(E_AniState.EnemyFlash);
                return;
            }
            if (PlayerRole.Instance.GetCurState() != E_AniState.Player_Dao_Atk)
            {
                (Role.GetRoleState(E_AniState.Die) as EnemyDie).SetDieDisNor(1f);
                Role.ChangeState(E_AniState.Die);
            }
            else
            {
                Role.ChangeState(E_AniState.EnemyAFlashDie);
            }
        });
        DefToDieTimer.Start();
        Role.PlaySound(E_AniState.Def);
        float dis = (Role.GetRoleState(E_AniState.AtkHeavy) as EnemyHeavyAtk).m_AtkDis;
        // Example: dis 2, hero at x 10, enemy at x 11 with IsTragetDir true: the enemy moves to x
        // 12 and takes the hero's y and z.
        if(Vector3.Distance(transform.position,PlayerRole.Instance.transform.position) < dis)
        {
            if (!(Role as EnemyRoleN).IsTragetDir())
            {
                transform.position = PlayerRole.Instance.transform.position + new Vector3(-dis,0,0);
            }
            else
            {
                transform.position = PlayerRole.Instance.transform.position + new Vector3(dis, 0, 0);
            }
        }
    }
    public override void OnExit()
    {
        DefToDieTimer.Stop();
    }
    public override void OnUpdate()
    {
        DefToDieTimer.Update();
        PlayAni(E_AniState.Def);
    }
}

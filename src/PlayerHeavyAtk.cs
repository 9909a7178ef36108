/*
 * Runs the player's heavy attack. On entry it starts a delayed effect timer and a forward move
 * along the role's facing direction, then records whether a knife is snatched. Each update
 * advances the timer and the move and plays the heavy animation. When the animation ends, the
 * stored knife flag picks which idle state comes next.
 */
using UnityEngine;

[SelfBehaviourName("玩家-重击攻击(TODO-UI 重击状态)")]
public class PlayerHeavyAtk : RoleState
{
    [InspectorShow("攻击位移距离")]
    public float AtkDis;
    [InspectorShow("攻击距离目标多少停止")]
    public float AtkAsTarget = 0.01f;

    [InspectorShow("攻击位移速度")]
    public float AtkSpeed;

    [InspectorShow("攻击特效出现时间")]
    public float AtkEffShowTime;

    private MoveModel m_Move;
    private Timer m_EffShowTimer;

    private bool m_IsAtkComplete;

    private bool m_IsCanSnatchknife = false;

    public override void OnEnter()
    {
        // Power is read once at entry, so the effect the timer shows later uses this value even if
        // power changes before the timer fires.
        int hitnum = PlayerRole.Instance.GetCurPower();
        m_EffShowTimer = new Timer(AtkEffShowTime).OnComplete(()=> {
            (Role as PlayerRole).ShowAtkEff(hitnum);
            UIManager.Instance.GetFightPanel().ShowPowerImg(0);
            if (BuffManager.Instance.IsChangToFire())
            {
                Debug.LogError("允许放");
                BuffManager.Instance.SetIsCanShockWave(true);
            } 
        });
        m_EffShowTimer.Start();
        m_Move = new MoveModel(transform , AtkDis , Role.GetDirV3() , AtkSpeed ,AtkAsTarget);
        m_Move.Start();
        CamerManager.Instance.PlayPull();
        Role.PlaySound(E_AniState.AtkHeavy);
        // The stored flag is read first and written back below. A snatch that is possible now sets
        // it to true; otherwise the earlier value is kept unchanged.
        m_IsCanSnatchknife = ScoreManager.Instance.GetKnifeState();
        
        if (ScoreManager.Instance.IsCanSnatchknife())
        {
            PlayerRole.Instance.GetEnemy().ShowWeapon(false);
            PlayerRole.Instance.ShowWeapon(true);
            m_IsCanSnatchknife = true;
            
        }
        else
        {
            ScoreManager.Instance.AddSnatchknife(0);
            BuffManager.Instance.OnPlayerAtkToFlyEnemyToBuff();

        }
        ScoreManager.Instance.SetKnifeState(m_IsCanSnatchknife);
    }

    public override void OnExit()
    {
        PlayerRole.Instance.ShowHitEff(0);
        m_Move.Stop();
    }

    public override void OnUpdate()
    {
        m_EffShowTimer.Update();
        m_Move.Update();
        PlayAni(E_AniState.AtkHeavy);
        if (IsPlayAniToComplete(E_AniState.AtkHeavy))
        {
            // This reads the flag written at entry, so a snatch during this attack ends in the
            // knife idle state instead of the plain idle.
            if (ScoreManager.Instance.GetKnifeState())
            {
                Role.ChangeState(E_AniState.Player_Dao_Idle);
            }
            else
            {
                Role.ChangeState(E_AniState.Idle);
            }
            
        }
    }
}

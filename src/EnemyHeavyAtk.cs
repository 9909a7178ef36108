/*
 * Runs an enemy's heavy attack: it waits a random cooldown, then plays the AtkHeavy animation.
 * While the m_AtkVote window is open, the player takes a single hit if in front and in range. When
 * the animation completes it returns to Idle, or at once if the player is dead. Entering the state
 * for enemy IDs 2 and 3 unlocks novice steps 3 and 4.
 */
using UnityEngine;

public class EnemyHeavyAtk : RoleState
{
    /// <summary>
    /// Needs at least two entries: the cooldown is drawn from m_AtkCD[0] to m_AtkCD[1].
    /// </summary>
    [InspectorShow("攻击间隔")]
    public float[] m_AtkCD;
    [InspectorShow("攻击距离")]
    public float m_AtkDis=1;
    public Timer m_AtkTimer;

    private bool m_IsCanAtk;

    private bool m_AtkVote;
    private bool m_IsPlayOnce;
    public override void OnEnter()
    {
        m_AtkVote = false;
        m_IsCanAtk = false;
        m_AtkTimer = new Timer(Random.Range(m_AtkCD[0], m_AtkCD[1]),false);
        m_AtkTimer.OnComplete(() => {
            m_IsCanAtk = true;
        });
        m_AtkTimer.Start();
        m_IsPlayOnce = false;
        if ((Role as EnemyRoleN).EnemyID==2)
        {
            Singleton<NoviceManager>.Instance.UnLockAsNovice(3);
        }
        if ((Role as EnemyRoleN).EnemyID == 3)
        {
            
            Singleton<NoviceManager>.Instance.UnLockAsNovice(4);
        }
    }

    public override void OnExit()
    {
        m_AtkTimer.Stop();
        m_IsCanAtk = false;

    }

    public override void OnUpdate()
    {
        if(PlayerRole.Instance.IsDie())
        {
            Role.ChangeState(E_AniState.Idle);
            return;
        }
        m_AtkTimer.Update();
        if(m_IsCanAtk)
        {
            PlayAni(E_AniState.AtkHeavy);
        }

        // m_AtkVote is opened by AtkVote and closed by AtkVoteEnd.
        if(m_AtkVote)
        {
            // The sound plays once per entry into the state.
            if (!m_IsPlayOnce)
            {
                Role.PlaySound(E_AniState.AtkHeavy);
                m_IsPlayOnce = true;
            }
            // 0.1 of slack over m_AtkDis; clearing m_AtkVote after a hit keeps one window from
            // hitting twice.
            if ((Role as  EnemyRoleN).IsFrontRoleIsPlayer() && 
                Vector3.Distance(transform.position, PlayerRole.Instance.transform.position) < m_AtkDis+0.1F && 
                PlayerRole.Instance.IsCanHit())
            {
                if (PlayerRole.Instance.IsCanLostHp())
                {
                    (Role as EnemyRoleN).ShowAtkEff();
                }
                PlayerRole.Instance.OnHit(Role as EnemyRoleN);
                m_AtkVote = false;
            }
        }

        if (IsPlayAniToComplete(E_AniState.AtkHeavy))
        {
            Role.ChangeState(E_AniState.Idle);
        }
    }

    private void AtkVote()
    {
        m_AtkVote = true;
    }

    private void AtkVoteEnd()
    {
        m_AtkVote = false;
    }


    /// <summary>
    /// Calls GetIsShowNoobTip with false when face to face in range, or with true when only the
    /// front role is the player, and only when the fight panel's tip is not already showing.
    /// </summary>
    private void NoobTip()
    {
        if ((Role as EnemyRoleN).IsEyeToEye()  && Vector3.Distance(transform.position, PlayerRole.Instance.transform.position) < m_AtkDis + 0.1F )
        {
            if (!UIManager.Instance.GetFightPanel().IsNoobTipShow())
            {
                GameManager.Instance.GetIsShowNoobTip(false);
            }
        }
        else if ((Role as EnemyRoleN).IsFrontRoleIsPlayer() &&
            Vector3.Distance(transform.position, PlayerRole.Instance.transform.position) < m_AtkDis + 0.1F
            && !UIManager.Instance.GetFightPanel().IsNoobTipShow())
        {
            GameManager.Instance.GetIsShowNoobTip(true);
        }
    }



}

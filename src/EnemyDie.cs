/*
 * Runs an enemy's death state: it scores the kill, sets a random death animation and, when the
 * player's power level is above zero, slides the body backward while an overlap sphere in front of
 * it looks for enemies to knock down in a chain. For each enemy it strikes, it writes the hit
 * flag, level and a halved DieDisNor into that enemy's EnemyDie, then switches it to Die. The
 * struck enemy's OnEnter then takes the hit branch and can pass the chain on. A destroy timer
 * starts once the Die animation has finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDie : RoleState
{

    /// <summary>
    /// Indexed by the player's power level from GetCurPower, like m_DieSpeed and m_DieDisToTarget,
    /// so all three need an entry for every level that can occur, including 0.
    /// </summary>
    [InspectorShow("死亡时被击退距离")]
    public List<float> m_DieDis;
    [InspectorShow("死亡时被击退速度")]
    public List<float> m_DieSpeed;
    [InspectorShow("死亡时被击退距离到达目标点")]
    public List<float> m_DieDisToTarget;
    private MoveModel m_Move;
    public bool m_IsCollider = false;
    /// <summary>
    /// Base knockback for an enemy struck by a flying body, indexed by the striker's level minus
    /// one: level 1 uses entry 0, level 3 uses entry 2.
    /// </summary>
    [InspectorShow("被击退基础距离")]
    public List<float> m_HitDisLevel;
    [InspectorShow("击退特效偏移量")]
    public Vector3 EffOffest = new Vector3(0, 0.7f, -2);
    private int m_AnimatoinID;


    /// <summary>
    /// In the hit branch this keeps the value the striking enemy copied in rather than being read
    /// from the player.
    /// </summary>
    [HideInInspector]
    public int hitNum;
    [HideInInspector]
    public bool hit = false;


    private MoveModel m_HitMove;

    private float hitDis;


    private Timer m_DestroyTimer;

    /// <summary>
    /// Each link of a chain gets half its striker's value: starting at 1, the struck enemies get
    /// 0.5, then 0.25, then 0.125.
    /// </summary>
    [HideInInspector]
    public float DieDisNor = 1;

    /// <summary>
    /// Overlap sphere radius: 2 at launch, shrunk to 0.5 by ScaleRadius 0.1 s later.
    /// </summary>
    private float radius = 0.25f;

    private bool ShowOnce;

    void ScaleRadius()
    {
        radius = 0.5f;
    }
    public override void OnEnter()
    {
        (Role as EnemyRoleN).CreatSoul((Role as EnemyRoleN).EnemyID);
        ShowOnce = false;
        // Started only in OnUpdate after the Die animation ends, then removes the enemy 0.1 to 1.5
        // s later.
        m_DestroyTimer = new Timer(Random.Range(0.1f, 1.5f), false)
            .OnComplete(() => {
                (Role as EnemyRoleN).DestroyEnemy();
            });

        // Chain-hit knockback of hitDis * DieDisNor, opposite the role's facing.
        m_HitMove = new MoveModel(base.transform, hitDis * DieDisNor, -Role.GetDirV3(), 3, 0.2f);
        m_HitMove.OnComplete(()=>
        {
            m_IsCollider = false;
        });
        // A struck body moves and scans only if its scaled knockback exceeds 0.1, so halving ends
        // a chain: hitDis 0.3 gives 0.15 at scale 0.5 but 0.075 at 0.25.
        if (hit)
        {
            ScoreManager.Instance.AddCurEnemyScore();
            if (hitDis*DieDisNor>0.1f)
            {
                m_HitMove?.Start();
                m_IsCollider = true;
            }
            UIManager.Instance.AddAngerKill(UIManager.Instance.AngerGetNumAsKill);
            (Role as EnemyRoleN).Die(E_AniState.RamDie);
        }
        else
        {

            (Role as EnemyRoleN).Die(E_AniState.Die);
            if ((Role as EnemyRoleN).EnemyID == 2)
            {
                PlayerRole.Instance.ShowWeakJumpText(CommonJump.JumpType.Double);
                ScoreManager.Instance.AddScore(true);
            }
            else
            {
                ScoreManager.Instance.AddScore();
            }
            
            UIManager.Instance.AddAngerKill();

            // Normal death: the player's power picks the row, e.g. level 2 moves m_DieDis[2] at
            // m_DieSpeed[2]; the direction is reversed unless UseRealPos was called.
            hitNum = PlayerRole.Instance.GetCurPower();
            m_Move = new MoveModel(base.transform, m_DieDis[hitNum] , m_IsUseRealPos ? Role.GetDirV3():-Role.GetDirV3(), m_DieSpeed[hitNum], m_DieDisToTarget[hitNum]);
            m_Move.OnComplete(() =>
            {
                    m_IsCollider = false;

            });
            // Level 0 leaves the body in place with no scan.
            if (hitNum> 0)
            {
                radius = 2;
                m_Move.Start();
                m_IsCollider = true;
                Role.PlaySound(E_AniState.Hit);
                Invoke("ScaleRadius", 0.1f);
            }
            BuffManager.Instance.OnEnemyNormalDie();
        }
        // Integer Random.Range excludes the upper bound, so the Die parameter is 0 to 7.
        m_AnimatoinID = Random.Range(0, 8);
        Role.GetAnimator().SetFloat("Die", m_AnimatoinID);
        (Role as EnemyRoleN).CreatLostHpEff();
        if(hit)
        {
           
            m_HitMove?.Start();
        }
    }

    public override void OnExit()
    {
        if (m_Move != null)
        {
            m_Move.Stop();
        }
        m_IsCollider = false;
        m_IsUseRealPos = false;
    }

    public override void OnUpdate()
    {
        m_DestroyTimer.Update();
        if (IsPlayAniToComplete(E_AniState.Die) && !m_DestroyTimer.IsStart() && !ShowOnce)
        {
            ShowOnce = true;
            m_DestroyTimer.Start();
        }
        m_Move?.Update();
        m_HitMove?.Update();
        PlayAni(E_AniState.Die);

        // Chain-hit bodies stop scanning shortly before their move ends, later for higher levels:
        // past 0.97, 0.98 or 0.99 of GetCurNor.
        if(hitNum==1 && m_HitMove.IsStart() &&  m_HitMove.GetCurNor()>0.97F)
        {
            m_IsCollider = false;
        }
        if (hitNum == 2 && m_HitMove.IsStart() && m_HitMove.GetCurNor() >0.98F)
        {
            m_IsCollider = false;
        }
        if (hitNum == 3 && m_HitMove.IsStart() && m_HitMove.GetCurNor() > 0.99F)
        {
            m_IsCollider = false;
        }
        // The sphere sits one unit along x in the role's direction.
        if (m_IsCollider && PlayerRole.Instance.GetCurPower() > 0)
        {
       
            Collider[] cols = Physics.OverlapSphere(transform.position + new Vector3(1*Role.GetDir(), 0, 0), radius, LayerMask.GetMask("Enemy"));
            if (cols.Length != 0)
            {
                // A qualifying ID 3 enemy blocks the body: both moves stop and nobody is knocked
                // down this frame.
                if (ShowDefHit(cols))
                {
                   
                    m_Move?.Stop();
                    m_HitMove?.Stop();
                    m_IsCollider = false;
                    Debug.Log("停止！");
                    return;
                }

                for (int i = 0; i < cols.Length; i++)
                {
                    EnemyRoleN enemyRole = cols[i].GetComponent<EnemyRoleN>();
                    if (enemyRole.GetCurState() != E_AniState.Die && enemyRole.GetCurState() != E_AniState.DefHit)
                    {
                        (enemyRole.GetRoleState(E_AniState.Die) as EnemyDie).hit = true;

                        switch (hitNum)
                        {
                            case 1:
                                (enemyRole.GetRoleState(E_AniState.Die) as EnemyDie).SetDieDisNor(DieDisNor * 0.5f);
                                (enemyRole.GetRoleState(E_AniState.Die) as EnemyDie).hitDis = m_HitDisLevel[0];
                                break;
                            case 2:
                                (enemyRole.GetRoleState(E_AniState.Die) as EnemyDie).SetDieDisNor(DieDisNor * 0.5f); 
                                (enemyRole.GetRoleState(E_AniState.Die) as EnemyDie).hitDis = m_HitDisLevel[1];
                                break;
                            case 3:
                                (enemyRole.GetRoleState(E_AniState.Die) as EnemyDie).SetDieDisNor(DieDisNor * 0.5f);
                                (enemyRole.GetRoleState(E_AniState.Die) as EnemyDie).hitDis = m_HitDisLevel[2];
                                break;
                        }
                        (enemyRole.GetRoleState(E_AniState.Die) as EnemyDie).hitNum = hitNum;
                        enemyRole.ChangeState(E_AniState.Die);
                        // This body stops after one knock, but the remaining colliders of this
                        // frame are still processed.
                        if (m_Move != null)
                        {
                            m_Move.Stop();
                        }
                        m_HitMove?.Stop();
                        ShowHitEff();
                        m_IsCollider = false;
                    }
                
                }
            }
        }    

    }
    
    /// <summary>
    /// Switches the ID 3 enemy nearest the player that IsEnemy does not report to DefHit, and
    /// returns whether any was found.
    /// </summary>
    private bool ShowDefHit(Collider[] cols)
    {
        bool needDef = false;
        Collider target = null;
        for (int i = 0; i < cols.Length; i++)
        {
            EnemyRoleN enemyRole = cols[i].GetComponent<EnemyRoleN>();
            if (enemyRole.EnemyID == 3  && !PlayerRole.Instance.IsEnemy(enemyRole))
            {
                needDef = true;
                if (target == null || Vector3.Distance(cols[i].transform.position,PlayerRole.Instance.transform.position) < 
                    Vector3.Distance(target.transform.position, PlayerRole.Instance.transform.position))
                {
                    target = cols[i];
                }

                

            }
        }
        if (needDef)
        {
           
            target.GetComponent<EnemyRoleN>().ChangeState(E_AniState.DefHit);
        }
           
        return needDef;
    }


    private void OnDrawGizmos()
    {
    }



    private bool m_IsUseRealPos;
    public void SetDieDisNor(float nor)
    {
        DieDisNor = nor;
    }

    public void UseRealPos()
    {
        m_IsUseRealPos = true;
    }


    private void ShowHitEff()
    {
        Transform effTrans = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/hitEff_lv2");
        ParticleSystem eff = effTrans.GetComponent<ParticleSystem>();
        eff.transform.position = transform.position + EffOffest;
        // Yaw is 180 when the world z scale is 1, else 0.
        eff.transform.rotation = Quaternion.Euler(0, transform.lossyScale.z==1? 180 : 0, 0);
        Role.PlaySound(E_AniState.Hit);
    }



    public override void ResetRecordValue()
    {
        base.ResetRecordValue();
        m_IsUseRealPos = false;
    }





}

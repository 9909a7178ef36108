/*
 * Shocks nearby enemies when a probability roll succeeds. Entering Hit rolls at double the stored
 * chance, entering AtkHit rolls at the stored chance, and other states never trigger. On success
 * it spawns an effect. It then sends each enemy in the sphere that is not in Repel, and for which
 * IsEnemy returns false, into RepelThunder.
 */
using UnityEngine;

public class Buff35 : BuffState
{
    public override void OnClear()
    {
        m_probability = 1;
    }

    public override void OnEnter(E_AniState state)
    {
        bool isTrigger = false;
        int probability = m_probability;
        if (state == E_AniState.Hit)
        {
            // Doubles m_probability just for this CanProbability roll, so 20 becomes 40. The saved
            // value is restored below, so the doubling never accumulates across hits.
            m_probability = 2 * m_probability;
            if (CanProbability())
            {
                isTrigger = true;
            }
            m_probability = probability;
        }
        else
        {
            if (state == E_AniState.AtkHit && CanProbability())
            {
                isTrigger = true;
            }
        }

        if (isTrigger)
        {
            Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/lightShake_eff");
            Collider[] col = Physics.OverlapSphere(PlayerRole.Instance.transform.position + new Vector3(0, 2.05f, 0), 3.52f, LayerMask.GetMask("Enemy"));
            for (int i = 0; i < col.Length; i++)
            {
                var enemy = col[i].GetComponent<EnemyRoleN>();
                if (enemy.GetCurState() != E_AniState.Repel)
                {
                    if (PlayerRole.Instance.IsEnemy(enemy) == false)
                    {
                        enemy.ChangeState(E_AniState.RepelThunder);
                    }

                }
            }
        }
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        if (m_Config == null)
        {
            m_Config = config;
            m_probability = config.Probability;
        }
        else
        {
            m_probability += (int)GetConfigAddValue();
        }


    }

    public override void OnUpdate()
    {

    }
    public void OnDrawGizmos()
    {
    }

    public override void Upgrade()
    {
    }
}

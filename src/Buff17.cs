/*
 * Init turns on fist max-power mode. Each state entry rolls CanProbability and on success spawns a
 * light-shake effect. It then sends every nearby EnemyRoleN into RepelThunder, unless that enemy
 * is already in Repel or the player's IsEnemy check returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff17 : BuffState
{
    public override void OnClear()
    {
    }

    public override void OnEnter(E_AniState state)
    {
        Random.Range(0f, 100f);
        if (CanProbability())
        {
            Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/lightShake_eff");
            // The sphere has radius 3.52, is centred 2.05 above the player's position and is
            // filtered to the Enemy layer.
            List<Collider> allObjs = new List<Collider>(Physics.OverlapSphere(PlayerRole.Instance.transform.position + new Vector3(0,2.05f,0), 3.52f, LayerMask.GetMask("Enemy")));
            for (int i = 0; i < allObjs.Count; i++)
            {       
                EnemyRoleN enemyRoleN = allObjs[i].GetComponent<EnemyRoleN>();
                if (enemyRoleN.GetCurState() != E_AniState.Repel && PlayerRole.Instance.IsEnemy(enemyRoleN) == false)
                {
                    enemyRoleN.ChangeState(E_AniState.RepelThunder);
                }
            }
        }

    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        m_Config = config;
        PlayerRole.Instance.SetIsMaxPowerAsFist(true);
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

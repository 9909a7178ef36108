/*
 * Reacts to state entries in two separate ways. Entering Hit rolls a fixed 50 out of 100 and, on
 * success, knocks back nearby enemies. Entering any other state rolls CanProbability and, on
 * success, starts m_Timer; the completion callback set in OnInit spawns an effect and plays one of
 * four sounds. OnInit must run before OnEnter or OnUpdate, since both use m_Timer.
 */
using UnityEngine;

public class Buff30 : BuffState
{
    private Timer m_Timer;
    public override void OnClear()
    {
        
    }

    public override void OnEnter(E_AniState state)
    {
        if (state == E_AniState.Hit)
        {

            if (Random.Range(0f, 100f) <= 50f)
            {
                Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/lightShake_eff");
                // The sphere sits 2.05 units above the player with radius 3.52 and only sees the
                // Enemy layer, so each collider it finds must carry an EnemyRoleN.
                Collider[] col = Physics.OverlapSphere(PlayerRole.Instance.transform.position + new Vector3(0, 2.05f, 0), 3.52f, LayerMask.GetMask("Enemy"));
                for (int i = 0; i < col.Length; i++)
                {
                    var enemy = col[i].GetComponent<EnemyRoleN>();
                    // Enemies already in Repel are skipped.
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
        else
        {
            if (CanProbability())
            {
                m_Timer.Start();
            }
        }

    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        m_Config = config;
        m_Timer = new Timer(config.Timer);
        m_Timer.OnComplete(() =>
        {
            Debug.LogError("创建皮！");
            // Random.Range with ints excludes the upper bound, so index runs from 1 to 4.
            var index = Random.Range(1, 5);
            SoundManager.instance.PlaySoundAsPath("Sound/hero/fart0"+index);
            var eff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/NewfartEff");
            float dir = PlayerRole.Instance.GetDir();
            eff.position = PlayerRole.Instance.transform.position + new Vector3(-0.6f * dir, 0f, -0.68f);
            eff.rotation = Quaternion.Euler(0, dir == 1 ? 0 : 180, 0);
            eff.localScale = Vector3.one;
        });
    }

    public override void OnUpdate()
    {
        Debug.Log("放屁");
        m_Timer.Update();
    }

    public override void Upgrade()
    {
    }
}

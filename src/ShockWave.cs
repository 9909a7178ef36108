/*
 * Moves along world x in the direction the player faced when the object was enabled, and removes
 * itself on its first contact. Darts are checked before enemies each frame, so a frame touching
 * both only destroys the dart.
 */
using UnityEngine;

public class ShockWave : MonoBehaviour
{
    public float radius = 1f;
    public float moveSpeed = 2f;
    private float m_dir;

    public void OnEnable()
    {
        m_dir = PlayerRole.Instance.GetDir();
        SoundManager.instance.PlaySoundAsPath("Sound/hero/Qigong_fire");
    }
    public void Update()
    {
        // Scaling by Time.deltaTime makes the speed moveSpeed units per second at any frame rate.
        transform.Translate(new Vector3(m_dir * moveSpeed * Time.deltaTime, 0, 0), Space.World);
        var dartCols = Physics.OverlapSphere(transform.position, radius, LayerMask.GetMask("Dart"));
        // Only the first dart found is handled, because the method returns after destroying
        // itself.
        for (int i = 0; i < dartCols.Length; i++)
        {
            Debug.LogError("销毁！！");
            dartCols[i].GetComponent<Darts>().Destroy();
            var otherEff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/Qigong_Crash");
            otherEff.transform.position = dartCols[i].transform.position;

            Singleton<CreatObjManager>.Instance.DestoryEff(transform);
            return;
        }



        var cols = Physics.OverlapSphere(transform.position, radius, LayerMask.GetMask("Enemy"));
        for (int i = 0; i < cols.Length; i++)
        {
            var enemy = cols[i].GetComponent<EnemyRoleN>();
            // Enemies already in Die are skipped, and the first other enemy found is killed and
            // ends the wave.
            if (enemy.GetCurState() != E_AniState.Die)
            {
                // UseRealPos is called only when the enemy faces dir 1 while to the right of the
                // player, or dir -1 while to the left.
                if (PlayerRole.Instance.transform.position.x < enemy.transform.position.x)
                {

                    if (enemy.GetDir() == 1)
                    {
                        (enemy.GetRoleState(E_AniState.Die) as EnemyDie).UseRealPos();
                    }
                }
                else
                {
                    if (enemy.GetDir() == -1)
                    {
                        (enemy.GetRoleState(E_AniState.Die) as EnemyDie).UseRealPos();
                    }

                }
                (enemy.GetRoleState(E_AniState.Die) as EnemyDie).SetDieDisNor(1);
                enemy.ChangeState(E_AniState.Die);
                var eff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/Qigong_Crash");
                eff.transform.position = transform.position + new Vector3(0, 0, -5);
                Singleton<CreatObjManager>.Instance.DestoryEff(transform);
                return;
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}

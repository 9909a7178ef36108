/*
 * Knife run: the same blocked-by-enemy movement as PlayerRun, using the knife run animation and
 * the inherited m_MoveSpeed.
 */
using UnityEngine;

public class PlayerDao_Run : PlayerRun
{
    public override void OnUpdate()
    {
        PlayAni(E_AniState.Player_Dao_Run);
        RaycastHit hit;
        if (!Physics.Raycast(new Ray(transform.position, Role.GetDirV3()), out hit, 0.8f, LayerMask.GetMask("Enemy")))
        {
            transform.Translate(Role.GetDirV3() * m_MoveSpeed * Time.deltaTime);
        }
    }
}

/*
 * Fire state: entry spawns a shock-wave effect at the role facing its direction; the fire
 * animation then plays and the role returns to Idle when it ends.
 */
using UnityEngine;

/// <summary>
/// 玩家开火状态 放出冲击波
/// </summary>
public class PlayerFire : RoleState
{
    public override void OnEnter()
    {
        Transform shockWave = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/ShockWave");
        shockWave.position = transform.position;
        // Facing 1 leaves the effect unrotated; any other facing turns it 180 degrees about Y.
        shockWave.rotation = Quaternion.Euler(0, Role.GetDir() == 1 ? 0 : 180, 0);
    }

    public override void OnExit()
    {

    }

    public override void OnUpdate()
    {
        PlayAni(E_AniState.Fire);
        if (IsPlayAniToComplete(E_AniState.Fire))
        {
            Role.ChangeState(E_AniState.Idle);
        }
    }
}

/*
 * Shield-block state: plays the block sound and a bling1 flash, advances the state timer in OnUpdate,
 * and returns the role to Idle after PlayDefTime seconds. Update advances the flash's timer, which
 * outlasts the state.
 */
using UnityEngine;

/// <summary>
/// 敌人被举盾 反击飞镖状态
/// </summary>
public class EnemyDefHit : RoleState
{
    [InspectorShow("举盾动画播放时间")]
    public float PlayDefTime = 1;
    [InspectorShow("特效偏移")]
    public Vector2 PosOffest;
    private Timer m_Timer;
    private Timer m_EffDesTimer;
    public override void OnEnter()
    {
        m_Timer = new Timer(PlayDefTime);
        m_Timer.Start();
        m_Timer.OnComplete(() =>
        {
            Role.ChangeState(E_AniState.Idle);
        });
        SoundManager.instance.PlaySoundAsPath("Sound/ninjia/ninjiaDef",false);
        var flash = CreatObjManager.Instance.CreatEff("Prefabs/Effects/bling1");
        var ani = flash.GetComponentInChildren<Animation>();
        ani.Play();
        // PosOffest.x is multiplied by the role's direction: offset (0.5, 1) with direction -1
        // puts the flash 0.5 left and 1 up, at z minus 2.
        ani.transform.position = transform.position + new Vector3(PosOffest.x * Role.GetDir(), PosOffest.y,-2);

        m_EffDesTimer = new Timer(3);
        m_EffDesTimer.OnComplete(() =>
        {
            CreatObjManager.Instance.DestoryEff(flash);
        });
        m_EffDesTimer.Start();
        
    }

    public override void OnExit()
    {
        m_Timer.Stop();
    }

    public override void OnUpdate()
    {
        m_Timer.Update();
        PlayAni(E_AniState.DefHit);
    }

    private void Update()
    {
        m_EffDesTimer?.Update();
    }
}

/*
 * Makes an enemy vanish and reappear beside the player: on entry it hides the model and plays a
 * blink effect and sound. After FlashTimer seconds the timer callback moves it one unit behind the
 * player along x and shows the model again. It then switches to Idle and plays a second effect
 * there.
 */
using UnityEngine;

public class EnemyFlash : RoleState
{

    [InspectorShow("闪现出现时间")]
    public float FlashTimer=0.1f;
    [InspectorShow("木桩特效高度")]
    public float EffHight=0.3f;

    private Timer m_Timer;

    public override void OnEnter()
    {
        m_Timer = new Timer(FlashTimer, false);
        m_Timer.Start();
        m_Timer.OnComplete(() => {

            // Placed on the side opposite the player's facing by negating GetDir.
            Role.transform.position = PlayerRole.Instance.transform.position + new Vector3(-1 * PlayerRole.Instance.GetDir(), 0, 0);
            ShowHero(true); 
            SoundManager.instance.PlaySoundAsPath("Sound/ninjia/ninjia_bom", false);
            Role.ChangeState(E_AniState.Idle);
            Transform blink2 =  Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/ninjia_Blink2");
            blink2.transform.position = transform.position + new Vector3(0, EffHight, 0);

            (Role as EnemyRoleN).SetIsFlash();

            

        });
        ShowHero(false);
        Transform blink = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/ninjia_Blink");
        SoundManager.instance.PlaySoundAsPath("Sound/ninjia/ninjia_bom", false);
        blink.position = transform.position + new Vector3(0, EffHight, 0);
        (Role as EnemyRoleN).ShowWeapon(true);
    }

    public override void OnExit()
    {
        m_Timer.Stop();
    }

    public override void OnUpdate()
    {
        m_Timer.Update();
    }

    private void ShowHero(bool show)
    {
        // Requires a child named "default" holding the visible model.
        transform.Find("default").gameObject.SetActive(show);
    }
}

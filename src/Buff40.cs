/*
 * Each OnInit applies the config's MoveSpeed as a fraction to both run states and adds a new timer
 * of length Timer to m_TimerList. That timer's completion spawns an effect and plays one of four
 * sounds. OnUpdate advances every timer in the list, so repeated grants stack both the speed
 * changes and the timers. OnClear empties the list.
 */
using UnityEngine;

public class Buff40 : BuffState
{
    private System.Collections.Generic.List<Timer> m_TimerList =
    new System.Collections.Generic.List<Timer>();
    public override void OnClear()
    {
        m_TimerList.Clear();
    }

    public override void OnEnter(E_AniState state)
    {

    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        m_Config = config;
        (PlayerRole.Instance.GetRoleState(E_AniState.Run) as PlayerRun).ModifyMoveSpeed(config.MoveSpeed / 100f);
        (PlayerRole.Instance.GetRoleState(E_AniState.Player_Dao_Run) as PlayerDao_Run).ModifyMoveSpeed(config.MoveSpeed / 100f);

        Timer _timer = new Timer(config.Timer, true);
        _timer.Start();
        _timer.OnComplete(() =>
        {
            var eff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/BigfartEff");
            float dir = PlayerRole.Instance.GetDir();
            // The effect sits 0.6 units along x opposite dir and is turned 180 degrees when dir is
            // not 1.
            eff.position = PlayerRole.Instance.transform.position + new Vector3(-0.6f * dir, -0.16f, -0.68f);
            eff.rotation = Quaternion.Euler(0, dir == 1 ? 0 : 180, 0);
            int index = Random.Range(1, 5);
            //音效播放
            SoundManager.instance.PlaySoundAsPath("Sound/hero/fart0" + index);
        });
        m_TimerList.Add(_timer);
    }

    public override void OnUpdate()
    {
        for (int i = 0; i < m_TimerList.Count; i++)
        {
            m_TimerList[i].Update();
        }
    }

    public override void Upgrade()
    {
    }
}

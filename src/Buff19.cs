using UnityEngine;

/// <summary>
/// Adds chance effects on state entry. Entering Hit has a 50% roll to show the resist effect and
/// set BuffManager's m_Resist. Any other state rolls CanProbability to start a timer; on completion
/// it plays a fart clip and spawns a cloud behind the player. OnInit builds that timer, and
/// OnUpdate must tick it.
/// </summary>
public class Buff19 : BuffState
{
    private Timer m_Timer;
    public override void OnClear()
    {
    }

    public override void OnEnter(E_AniState state)
    {
        if (state == E_AniState.Hit)
        {
            if (Random.Range(0, 100f) <= 50f)
            {
                Debug.LogError("ssssssssssss");
                //播放效果
                PlayerRole.Instance.ShowResistEff(true);
                Debug.LogError("sssssss2sssss");
                //设置免死状态
                BuffManager.Instance.m_Resist = true;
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
        m_Timer = new Timer(config.Timer, false);
        m_Timer.OnComplete(()=>
        {
            Debug.LogError("创建皮！");
            // The integer range excludes 5, so the clip suffix is 1 to 4.
            int index = Random.Range(1, 5);
            SoundManager.instance.PlaySoundAsPath("Sound/hero/fart0"+index, false);

            Transform fartEff = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/NewfartEff");
            float dir = PlayerRole.Instance.GetDir();
            // The offset runs against the facing: with dir 1 the cloud sits 0.6 to the left, and
            // it is turned 180° when dir is -1.
            fartEff.position = PlayerRole.Instance.transform.position + new Vector3(-0.6f * dir, 0f, -0.68f);
            fartEff.rotation = Quaternion.Euler(0, dir == 1 ? 0: 180, 0);
            fartEff.localScale = Vector3.one;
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

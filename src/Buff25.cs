/// <summary>
/// Keeps the config on init. Each entry passes the full config Anger to AddAngerKill, rather than a
/// stacked total as Buff0 does.
/// </summary>
public class Buff25 : BuffState
{
    public override void OnClear()
    {
    }

    public override void OnEnter(E_AniState state)
    {
        //每次使用皮肤技能获得额外怒气
        UnityEngine.Debug.LogError("皮肤添加怒气！" + m_Config.Anger);
        UIManager.Instance.AddAngerKill(m_Config.Anger);
        
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        m_Config = config;
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

/// <summary>
/// Every hook is empty, and OnInit does not store the config either, so this buff has no effect.
/// </summary>
public class Buff28 : BuffState
{
    public override void OnClear()
    {
    }

    public override void OnEnter(E_AniState state)
    {
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
    }

    public override void OnUpdate()
    {
    }

    public override void Upgrade()
    {
    }
}

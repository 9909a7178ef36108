/*
 * Passes a value to PlayerRole.SetSoulDis on each grant: the config's Value the first time and the
 * card's AddValue afterwards. The other lifecycle methods do nothing.
 */
using UnityEngine;

public class Buff37 : BuffState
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
        if (m_Config == null)
        {
            m_Config = config;
            PlayerRole.Instance.SetSoulDis(config.Value);
        }
        else
        {
            PlayerRole.Instance.SetSoulDis(GetConfigAddValue());
        }
    }

    public override void OnUpdate()
    {

    }

    public override void Upgrade()
    {

    }
}

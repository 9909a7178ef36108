/*
 * Every OnInit call raises the player's maximum HP by InitHP, with no first-grant check, and every
 * OnEnter adds the config's Soul value through ScoreManager.
 */
using UnityEngine;

public class Buff31 : BuffState
{
    public override void OnClear()
    {

    }

    public override void OnEnter(E_AniState state)
    {
        ScoreManager.Instance.AddSnatchknifeValueOnBuffManager(m_Config.Soul);
    }

    public override void OnExit()
    {
    }

    public override void OnInit(Data_BuffConfig config)
    {
        m_Config = config;
        PlayerRole.Instance.AddMaxHp(config.InitHP);

    }

    public override void OnUpdate()
    {

    }

    public override void Upgrade()
    {

    }
}

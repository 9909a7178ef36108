/*
 * State machine for the player. Init maps E_AniState values to the RoleState components assigned
 * in the inspector, skipping empty slots. ChangeState swaps generic states for knife variants
 * while the knife is held, then runs OnExit on the old state and OnEnter on the new one. _Update
 * forwards each frame to the current state's OnUpdate. Init must run first, and Idle, the starting
 * state, must be registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRoleStateManager : MonoBehaviour
{
    private Dictionary<E_AniState, RoleState> m_Fsm;
    private E_AniState m_CurState = E_AniState.Idle;

    [InspectorShow("移动状态")]
    public RoleState RunState;
    [InspectorShow("冲刺状态")]
    public RoleState DashState;
    [InspectorShow("待机状态")]
    public RoleState IdleState;
    [InspectorShow("架招准备状态")]
    public RoleState DefReadyState;
    [InspectorShow("架招成功状态")]
    public RoleState DefState;
    [InspectorShow("喘气状态")]
    public RoleState WeakState;
    [InspectorShow("击退攻击状态")]
    public RoleState HeavyAtkState;
    [InspectorShow("快速攻击状态")]
    public RoleState FastAtkState;
    [InspectorShow("死亡状态")]
    public RoleState DieState;
    [InspectorShow("技能状态")]
    public RoleState SkillState;
    [InspectorShow("开场动画")]
    public RoleState OpenState;
    [InspectorShow("开火动画")]
    public RoleState FireState;

    [InspectorShow("持刀待机")]
    public RoleState Dao_Idle;
    [InspectorShow("持刀跑步")]
    public RoleState Dao_Run;
    [InspectorShow("持刀架刀准备")]
    public RoleState Dao_DefReady;
    [InspectorShow("持刀架刀")]
    public RoleState Dao_Def;
    /// <summary>
    /// This slot is registered under Player_Dao_Atk, whatever its label says.
    /// </summary>
    [InspectorShow("持刀架刀")]
    public RoleState Dao_Atk;


    public void Init()
    {
        // Each slot has its own key, so Add never meets a duplicate. Calling Init again rebuilds
        // the map from scratch.
        m_Fsm = new Dictionary<E_AniState, RoleState>();
        if (DashState != null)
        {
            m_Fsm.Add(E_AniState.Dash, DashState);
        }
        if (IdleState != null)
        {
            m_Fsm.Add(E_AniState.Idle, IdleState);
        }
        if (DefReadyState != null)
        {
            m_Fsm.Add(E_AniState.DefReady, DefReadyState);
        }
        if (WeakState != null)
        {
            m_Fsm.Add(E_AniState.Weak, WeakState);
        }
        if (HeavyAtkState != null)
        {
            m_Fsm.Add(E_AniState.AtkHeavy, HeavyAtkState);
        }
        if (FastAtkState != null)
        {
            m_Fsm.Add(E_AniState.AtkFast, FastAtkState);
        }
        if (DefState != null)
        {
            m_Fsm.Add(E_AniState.Def, DefState);
        }
        if (DieState != null)
        {
            m_Fsm.Add(E_AniState.Die, DieState);
        }
        if (RunState != null)
        {
            m_Fsm.Add(E_AniState.Run, RunState);
        }
        if (SkillState != null)
        {
            m_Fsm.Add(E_AniState.Skill, SkillState);
        }
        if (OpenState != null)
        {
            m_Fsm.Add(E_AniState.Open, OpenState);
        }
        if (FireState != null)
        {
            m_Fsm.Add(E_AniState.Fire, FireState);
        }
        if (Dao_Idle != null)
        {
            m_Fsm.Add(E_AniState.Player_Dao_Idle, Dao_Idle);
        }
        if(Dao_Run != null)
        {
            m_Fsm.Add(E_AniState.Player_Dao_Run, Dao_Run);
        }
        if (Dao_DefReady != null)
        {
            m_Fsm.Add(E_AniState.Player_Dao_DefReady, Dao_DefReady);
        }
        if (Dao_Def != null)
        {
            // The Dao_Def slot is keyed as Player_Dao_DefDone, the key the Def remap below
            // produces.
            m_Fsm.Add(E_AniState.Player_Dao_DefDone, Dao_Def);
        }
        if (Dao_Atk != null)
        {
            m_Fsm.Add(E_AniState.Player_Dao_Atk, Dao_Atk);
        }
    }

    private void Start()
    {
        
    }

    public void ChangeState(E_AniState state)
    {
        // For example, Idle becomes Player_Dao_Idle while the knife is held. States with no knife
        // variant, such as Dash, Weak or AtkFast, pass through unchanged.
        if (ScoreManager.Instance.GetKnifeState())
        {
            if (state == E_AniState.Idle)
            {
                state = E_AniState.Player_Dao_Idle;
            }
            if (state == E_AniState.Run)
            {
                state = E_AniState.Player_Dao_Run;
            }
            if (state == E_AniState.DefReady)
            {
                state = E_AniState.Player_Dao_DefReady;
            }
            if (state == E_AniState.AtkHeavy)
            {
                state = E_AniState.Player_Dao_Atk;
            }
            if (state == E_AniState.Def)
            {
                state = E_AniState.Player_Dao_DefDone;
            }
        }
        // A request for the current state is ignored, except Player_Dao_Atk. That one re-runs
        // OnExit and OnEnter, which restarts the attack.
        if (m_CurState == state && m_CurState != E_AniState.Player_Dao_Atk) return;
        // An unregistered target only logs an error, and the current state is kept.
        if (m_Fsm.ContainsKey(state))
        {
            // This throws KeyNotFoundException if the current state was never registered, for
            // example when the Idle slot is empty.
            m_Fsm[m_CurState].OnExit();
            m_Fsm[state].OnEnter();
            // The new state is recorded only after OnEnter, so GetCurState inside OnEnter still
            // returns the old state.
            m_CurState = state;
        }
        else
        {
            Debug.LogError("不包含这个动画状态" + state);
        }
    }

    public void _Update()
    {
        m_Fsm[m_CurState].OnUpdate();
    }

    public RoleState GetRoleState(E_AniState state)
    {
        // Throws for any state that is not registered.
        return m_Fsm[state];
    }

    public E_AniState GetCurState()
    {
        return m_CurState;
    }

    public void SetCurState(E_AniState state)
    {
        // Sets the state without calling OnExit or OnEnter.
        m_CurState = state;
    }
}

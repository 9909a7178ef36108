/*
 * Manages a fixed pool of buff icon slots found under this object. Init collects and hides the
 * slots. The first time an id appears, ShowBuff binds it to a slot whose m_BuffId is -1 and reuses
 * that slot afterwards. ResetAll hides and frees every slot and clears all bindings.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightPanelBuff : MonoBehaviour
{
    SmallBuffIcon[] m_IconArr;
    Dictionary<int, SmallBuffIcon> m_BuffIconDic = new Dictionary<int, SmallBuffIcon>();
    public void Init()
    {
        m_IconArr = transform.GetComponentsInChildren<SmallBuffIcon>();
        for (int i = 0; i < m_IconArr.Length; i++)
        {
            m_IconArr[i].Init();
            m_IconArr[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When no slot has m_BuffId of -1, a new id gets no slot and the call does nothing. A call
    /// with show false still binds a slot for a new id.
    /// </summary>
    public void ShowBuff(int buffId,bool show)
    {
        if (m_BuffIconDic.ContainsKey(buffId))
        {
            m_BuffIconDic[buffId].Show(show);
            return;
        }

        for (int i = 0; i < m_IconArr.Length; i++)
        {
            if (m_IconArr[i].m_BuffId == -1)
            {
                m_IconArr[i].SetIcon(buffId);
                m_BuffIconDic.Add(buffId,m_IconArr[i]);
                break;
            }
        }

        if (m_BuffIconDic.ContainsKey(buffId))
        {
            m_BuffIconDic[buffId].Show(show);
        }
    }

    /// <summary>
    /// 复位buff图标
    /// </summary>
    public void ResetAll()
    {
        for (int i = 0; i < m_IconArr.Length; i++)
        {
            m_IconArr[i].Show(false);
            m_IconArr[i].ResetId();
        }
        // The map is cleared along with the slots so that ids and slots stay in step.
        m_BuffIconDic.Clear();
    }
}

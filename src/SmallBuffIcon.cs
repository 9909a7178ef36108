/*
 * One slot of the fight panel's buff bar (FightPanelBuff). The slot's own Image shows the buff's
 * icon in its rarity colour; m_BuffId is -1 while the slot is free.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallBuffIcon : MonoBehaviour
{
    /// <summary>
    /// 当前显示的buff，-1为空
    /// </summary>
    [HideInInspector]
    public int m_BuffId = -1;

    private Image m_Icon;

    public void Init()
    {
        m_Icon = transform.GetComponent<Image>();
    }

    public void SetIcon(int buffId)
    {
        m_BuffId = buffId;
        m_Icon.sprite = BuffManager.Instance.GetBuffIconAsBuffId(buffId);
        m_Icon.color = BuffManager.Instance.GetRareColorAsBuffID(buffId);
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public void ResetId()
    {
        m_BuffId = -1;
    }
}

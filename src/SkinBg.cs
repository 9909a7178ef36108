/*
 * One row of the master panel's skin list (prefab Prefabs/UI/MasterPanel/SkinBG, with a Button on
 * its root). Show draws the skin's icon and name; Refresh greys the icon and shows the lock while
 * the skin is locked, and shows the Equip mark on the skin in use. Select frames the chosen row and
 * Line is the separator under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinBg : MonoBehaviour
{
    [HideInInspector]
    public Data_SkinConfig m_SkinData;

    private Image m_Icon;
    private Text m_Name;
    private Transform m_Select;
    private Transform m_Line;
    private Transform m_Lock;
    private Transform m_Equip;

    private Color32 m_LockColor = new Color32(76, 76, 76, 255);

    public void Init()
    {
        m_Icon = transform.Find("Icon").GetComponent<Image>();
        m_Name = transform.Find("Name").GetComponent<Text>();
        m_Select = transform.Find("Select");
        m_Line = transform.Find("Line");
        m_Lock = transform.Find("Lock");
        m_Equip = transform.Find("Equip");
        ShowSelect(false);
    }

    public void Show(Data_SkinConfig data)
    {
        m_SkinData = data;
        m_Icon.sprite = Singleton<SpriteManager>.Instance.GetIcon(data.NameEN);
        m_Name.text = data.NameCN;
        Refresh();
    }

    /// <summary>
    /// 刷新解锁和出战状态
    /// </summary>
    public void Refresh()
    {
        bool isUnLock = Singleton<SkinManager>.Instance.IsUnLock(m_SkinData.NameEN);
        m_Lock.gameObject.SetActive(!isUnLock);
        if (isUnLock)
            m_Icon.color = Color.white;
        else
            m_Icon.color = m_LockColor;
        m_Equip.gameObject.SetActive(Singleton<SkinManager>.Instance.IsEquipment(m_SkinData.NameEN));
    }

    public void ShowSelect(bool show)
    {
        m_Select.gameObject.SetActive(show);
    }

    public void ShowLine(bool show)
    {
        m_Line.gameObject.SetActive(show);
    }
}

/*
 * Shows one buff slot. Init caches the child widgets and hooks the ButtonEx press events. Show
 * fills the icon, light and count for a buff ID, and SetSize switches between a large centred look
 * and a small side look. A buff ID of -1 marks an empty slot, which hides the visuals and ignores
 * presses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class BuffIcon : MonoBehaviour
{
    private Image m_BuffIcon;

    private Image m_BuffLight;
    private Text m_Name;

    private ButtonEx m_Button;
    private int m_BuffID;

    private Text m_Num;
    public void Init()
    {
        m_BuffIcon = transform.Find("BuffIcon").GetComponent<Image>();
        m_BuffLight = transform.Find("BuffLight").GetComponent<Image>();
        m_Name = transform.Find("Name").GetComponent<Text>();

        m_Num = transform.Find("Num").GetComponent<Text>();


        m_Button = transform.GetComponent<ButtonEx>();

        // onPass opens the shared buff description for this slot's buff, and onPassEnd closes it,
        // passing -1.
        m_Button.onPass.AddListener(() =>
        {
            if (m_BuffID == -1)
            {
                return;
            }
            SoundManager.instance.PlayBtnClick();
            UIManager.Instance.GetCommonPanel().ShowBuffDes(true,m_BuffID);

        });

        m_Button.onPassEnd.AddListener(() =>
        {
            UIManager.Instance.GetCommonPanel().ShowBuffDes(false, -1);
        });     
    }


    public void Show(int BuffId)
    {
        // The ID is stored before the -1 check, so the press handler also sees an empty slot.
        m_BuffID= BuffId;
        if (BuffId == -1)
        {
            m_Num.gameObject.SetActive(false);

            m_BuffIcon.gameObject.SetActive(false);
            m_BuffLight.gameObject.SetActive(false);
            return;
        }


        m_BuffIcon.gameObject.SetActive(true);
        m_BuffLight.gameObject.SetActive(true);
        m_Num.gameObject.SetActive(true);

       

        m_Num.text = "x" + BuffManager.Instance.GetBuffSelectCount(BuffId);

        Debug.LogError(BuffManager.Instance.GetSelectBuffMaxCount(BuffId));
        Debug.LogError(BuffManager.Instance.GetBuffSelectCount(BuffId));
        // The count turns orange-red once the buff has been picked its maximum number of times or
        // more, e.g. 3 of 3.
        if (BuffManager.Instance.GetBuffSelectCount(BuffId) >=BuffManager.Instance.GetSelectBuffMaxCount(BuffId))
        {
            Debug.Log("sssss");
            m_Num.color = new Color32(255, 89, 31, 255);
        }
        else
        {
            Debug.Log("sssss");
            m_Num.color = Color.white;
        }
        m_BuffIcon.sprite = BuffManager.Instance.GetBuffIconAsBuffId(BuffId);
        m_BuffIcon.color = BuffManager.Instance.GetRareColorAsBuffID(BuffId);
        m_BuffLight.color = BuffManager.Instance.GetLightColorAsBuffID(BuffId);
    }

    /// <summary>
    /// A centred slot is 250 square with icon and light scaled by 0.95 and 1.05; other slots are
    /// 177 with 0.6 and 0.73. The name is hidden first and shown only for a centred, non-empty
    /// slot.
    /// </summary>
    public void SetSize(bool isCenter,int BuffId)
    {
        m_Name.gameObject.SetActive(false);
        if ((BuffId!=-1)&&isCenter)
        {
            m_Name.text = BuffManager.Instance.GetBuffNameAsBuffId(BuffId);
            m_Name.gameObject.SetActive(true);
        }

        if (isCenter)
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 250);
            m_BuffIcon.SetSize(0.95f);
            m_BuffLight.SetSize(1.05f);
        }
        else
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(177, 177);
            m_BuffIcon.SetSize(0.6f);
            m_BuffLight.SetSize(0.73f);
        }
    }
}

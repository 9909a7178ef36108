/*
 * Handles one entry in the novice guide list, tied to an index in DataManager's novice config. An
 * entry counts as unlocked when the PlayerPrefs key "NoviceUnlock" plus its index holds 1. For
 * example, index 3 reads "NoviceUnlock3", and a missing key defaults to 0, which means locked.
 * Clicking a locked entry only plays the click sound, and ResetBtn recolors the entry to match its
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoviceBtnBG : MonoBehaviour
{
    int m_CurIndex;

    Button m_Btn;
    Image m_New;
    Image m_Lock;
    public void Init(int index)
    {
        m_CurIndex = index;
        m_Btn = transform.GetComponent<Button>();
        // The index must be inside the novice config list.
        m_Btn.GetComponentInChildren<Text>().text = Singleton<DataManager>.Instance.GetNoviceConfig()[index].NameCN;
        m_New = transform.Find("New").GetComponent<Image>();
        m_Lock = transform.Find("Lock").GetComponent<Image>();
        m_Btn.onClick.AddListener(()=>
        {
            SoundManager.instance.PlayBtnClick();
            if(PlayerPrefs.GetInt("NoviceUnlock" + m_CurIndex, 0) == 1)
            {
                UIManager.Instance.GetNovicePanel().Show(true, m_CurIndex, true);
            }
        });
    }

    public void ResetBtn()
    {
        if(PlayerPrefs.GetInt("NoviceUnlock" + m_CurIndex, 0) == 1)
        {
            m_Btn.GetComponentInChildren<Text>().color = new Color32(26, 255, 193, 255);
            m_Btn.image.color = Color.white;
            m_Lock.gameObject.SetActive(false);
        }
        else
        {
            // Locked entries are dimmed to half alpha and show the lock icon.
            m_Btn.GetComponentInChildren<Text>().color = new Color32(139, 139, 139, 139);
            m_Btn.image.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            m_Lock.gameObject.SetActive(true);
        }
    }

    public void ShowNew(bool show)
    {
        m_New.gameObject.SetActive(show);
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillPanel : MonoBehaviour
{
    private Transform m_Content;
    private Text m_CurSoul;
    private Button m_Close;
    private LevelUpPanel m_LevelUpPanel;

    public void Init()
    {
        m_CurSoul = transform.Find("Soul/Text").GetComponent<Text>();
        m_Content = transform.Find("Scroll View/Viewport/Content");
        m_Close = transform.Find("Close").GetComponent<Button>();
        m_Close.onClick.AddListener(() => {
            SoundManager.instance.PlayBtnClick();
            UIManager.Instance.ShowSkillPanel(false); UIManager.Instance.GetMainPanel().ResetSoulText();
        });
        m_LevelUpPanel = transform.Find("LevelUpPanel").GetComponent<LevelUpPanel>();
        m_LevelUpPanel.Init();
    }

    public void Refresh()
    {
        List<int> id = BuffManager.Instance.GetAllBuffID();
        for (int i = 0; i < id.Count; i++)
        {
            m_BgList[i].Show(id[i]);
        }
    }

    public void ShowPanel(bool show)
    {
        GetComponent<CanvasGroup>().alpha = show ? 1 : 0;
        GetComponent<CanvasGroup>().interactable = show;
        GetComponent<CanvasGroup>().blocksRaycasts = show;
        if (show)
        {
            m_CurSoul.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
            if (m_BgList.Count == 0)
            {
                int count = BuffManager.Instance.GetBuffCount();
                for (int i = 0; i < count; i++)
                {
                    SkillBG go = Instantiate(Resources.Load<SkillBG>("Prefabs/UI/SkIllPanel/SkillBg"));
                    go.transform.SetParent(m_Content);
                    go.transform.localScale = Vector3.one;
                    m_BgList.Add(go);
                    go.Init(m_LevelUpPanel);
                }
            }
            List<int> id = BuffManager.Instance.GetAllBuffID();
            for (int i = 0; i < id.Count; i++)
            {
                m_BgList[i].Show(id[i]);
            }
        }
    }

    public void SetSoul()
    {
        m_CurSoul.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
    }

    private List<SkillBG> m_BgList = new List<SkillBG>();
 
}

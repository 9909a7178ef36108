/*
 * Hosts the scrollable skill list. Init caches the soul label and content root, wires Close to
 * hide the panel and reset the main panel's soul text, and initializes the shared level-up panel.
 * ShowPanel toggles visibility through the CanvasGroup instead of deactivating the object, builds
 * the cards on the first show and fills them. Refresh refills them after an upgrade.
 */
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
        // Card i shows id i, so this assumes ShowPanel(true) has already built at least as many
        // cards as there are ids; otherwise m_BgList indexing throws.
        List<int> ids = BuffManager.Instance.GetAllBuffID();
        for (int i = 0; i < ids.Count; i++)
        {
            m_BgList[i].Show(ids[i]);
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
            // Cards are created only once, one per GetBuffCount, and later shows reuse them.
            if (m_BgList.Count == 0)
            {
                int count = BuffManager.Instance.GetBuffCount();
                for (int i = 0; i < count; i++)
                {
                    SkillBG skillBg = Instantiate(Resources.Load<SkillBG>("Prefabs/UI/SkIllPanel/SkillBg"));
                    // SetParent keeps the world transform by default, which can change the scale,
                    // so the local scale is reset to keep the prefab's size.
                    skillBg.transform.SetParent(m_Content);
                    skillBg.transform.localScale = Vector3.one;
                    m_BgList.Add(skillBg);
                    skillBg.Init(m_LevelUpPanel);
                }
            }
            List<int> ids = BuffManager.Instance.GetAllBuffID();
            for (int i = 0; i < ids.Count; i++)
            {
                m_BgList[i].Show(ids[i]);
            }
        }
    }

    public void SetSoul()
    {
        m_CurSoul.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
    }

    private List<SkillBG> m_BgList = new List<SkillBG>();
 
}

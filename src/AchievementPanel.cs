/*
 * Hosts the achievement list. The first time it opens, ShowPanel builds one AchievementBg row per
 * achievement; on every opening it re-initialises and refreshes each row by ID and orders the rows
 * with Sort. Hiding uses the CanvasGroup rather than deactivating the object. The static Instance
 * lets rows call back for sorting, the soul total and the soul target position.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour
{
    private Button m_CloseBtn;

    private Transform m_Content;

    public static AchievementPanel Instance;

    private List<AchievementBg> m_BgList = new List<AchievementBg>();

    private Text m_SoulText;

    public void Init()
    {
        Instance = this;
   

        m_Content = transform.Find("Scroll View/Viewport/Content");

        m_CloseBtn = transform.Find("Close").GetComponent<Button>();
        m_CloseBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            UIManager.Instance.ShowAchievementPanel(false);
            UIManager.Instance.GetMainPanel().ResetSoulText();
        });
        ShowPanel(false);

        m_SoulText = transform.Find("Soul/Text").transform.GetComponent<Text>();
    }

    public void ShowPanel(bool show)
    {
        GetComponent<CanvasGroup>().alpha = show ? 1 : 0;
        GetComponent<CanvasGroup>().interactable = show;
        GetComponent<CanvasGroup>().blocksRaycasts = show;
        if (show)
        {
            m_SoulText.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();

            // Rows are created once and reused. AllID must have no more entries than the GetCount
            // value used here, since both lists are indexed by the same i.
            if (m_BgList.Count == 0)
            {        
                int Count = AchievementManager.Instance.GetCount();
                for (int i = 0; i < Count; i++)
                {
                    AchievementBg bg = GameObject.Instantiate(Resources.Load<AchievementBg>("Prefabs/UI/AchievementPanel/AchievementBg"));
                    bg.transform.SetParent(m_Content);
                    bg.transform.localScale = Vector3.one;
                    m_BgList.Add(bg);
                }
            }

            var AllID = AchievementManager.Instance.GetAllID();
            Debug.Log("进入！！！");
            for (int i = 0; i < AllID.Count; i++)
            {
                m_BgList[i].Init(AllID[i]);
                m_BgList[i].Show(AllID[i]);
            }

            Sort();
        }
        else
        {
            UIManager.Instance.GetMainPanel().ShowAchievementNew();
        }
    }

    public void Sort()
    {
        // Walking backwards keeps the relative order of rows moved to the front: with A, B and C
        // all claimable, C goes first, then B, then A, giving A, B, C. Finished rows go to the
        // end, and the rest keep their sibling order in between.
        for (int i = m_BgList.Count-1; i >= 0; i--)
        {
            if (m_BgList[i].GetData().IsCanReceivedLevel())
            {
                m_BgList[i].transform.SetAsFirstSibling();
            }
            if (m_BgList[i].GetData().IsReceivedAllLevel())
            {
                m_BgList[i].transform.SetAsLastSibling();
            }
        }
    }

    public Vector2 SoulPos()
    {
        return UIUtil.CalPositionAt(transform.Find("Soul/Image") as RectTransform, transform as RectTransform);
    }

    public void ResetSoulText()
    {
        m_SoulText.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
    }
}

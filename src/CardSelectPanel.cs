/*
 * The card panel between rounds. ShowCard() deals one random buff the player owns to each card
 * (BuffManager.GetRandomBuff); tapping a card adds that buff and starts the next round, and a long
 * press on any icon shows the buff's description (BuffIcon). Show(true, true) only looks at the
 * buffs taken in this run, and Close hides the panel again (LastPanelName names the panel that
 * opened it); Show(true, false) shows them beside the revive panel. Every way the row Buffs lists the buffs
 * taken so far.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardSelectPanel : MonoBehaviour
{
    /// <summary>
    /// 打开卡牌界面的界面
    /// </summary>
    [HideInInspector]
    public string LastPanelName;

    private Transform m_CardRoot;
    private BuffIcon[] m_Cards;
    private int[] m_CardIds;
    private BuffIcon[] m_Buffs;
    private Button m_Close;

    private void Init()
    {
        m_CardRoot = transform.Find("Cards");
        m_Cards = m_CardRoot.GetComponentsInChildren<BuffIcon>();
        m_CardIds = new int[m_Cards.Length];
        for (int i = 0; i < m_Cards.Length; i++)
        {
            int index = i;
            m_Cards[i].Init();
            m_Cards[i].GetComponent<ButtonEx>().onClick.AddListener(() => OnCardClick(index));
        }
        m_Buffs = transform.Find("Buffs").GetComponentsInChildren<BuffIcon>();
        for (int i = 0; i < m_Buffs.Length; i++)
            m_Buffs[i].Init();
        m_Close = transform.Find("Close").GetComponent<Button>();
        m_Close.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            Show(false, true);
        });
    }

    /// <summary>
    /// 显示卡牌界面
    /// </summary>
    /// <param name="show"></param>
    /// <param name="isSee">true只查看已获得的buff（可关闭），false随复活界面显示</param>
    public void Show(bool show, bool isSee)
    {
        Show(show, isSee, false);
    }

    /// <summary>
    /// 一轮结束后选卡
    /// </summary>
    public void ShowCard()
    {
        Show(true, false, true);
    }

    private void Show(bool show, bool isSee, bool isSelect)
    {
        gameObject.SetActive(show);
        if (!show)
            return;
        if (m_Cards == null)
            Init();

        m_Close.gameObject.SetActive(isSee);
        m_CardRoot.gameObject.SetActive(isSelect);
        if (isSelect)
        {
            Data_BuffConfig[] configs = BuffManager.Instance.GetRandomBuff(m_Cards.Length);
            for (int i = 0; i < m_Cards.Length; i++)
            {
                m_CardIds[i] = configs[i].ID;
                m_Cards[i].Show(m_CardIds[i]);
                m_Cards[i].SetSize(true, m_CardIds[i]);
            }
        }

        var buffs = BuffManager.Instance.GetCurAddBuff();
        for (int i = 0; i < m_Buffs.Length; i++)
        {
            m_Buffs[i].gameObject.SetActive(i < buffs.Count);
            if (i < buffs.Count)
            {
                m_Buffs[i].Show(buffs[i].ID);
                m_Buffs[i].SetSize(false, buffs[i].ID);
            }
        }
    }

    /// <summary>
    /// 选卡：加buff，开始下一轮
    /// </summary>
    private void OnCardClick(int index)
    {
        SoundManager.instance.PlayBtnClick();
        BuffManager.Instance.AddBuff(m_CardIds[index]);
        Show(false, false);
        EnemyManager.Instance.StartNext();
        GameManager.Instance.GameContinue();
        UIManager.Instance.ShowFight();
    }
}

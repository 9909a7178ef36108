/*
 * Fills one leaderboard row from a ScoreInfo, serving both as a recycled scroller cell and as the
 * player's own row. SetData initializes itself lazily, then picks one of two layouts. Ranks 1 to 3
 * get a styled layout with a two-layer name and rank-specific icons. Rank 0 and ranks above 3 get
 * a plain layout with a single name line. Both branches set the same visible properties, so a
 * reused cell keeps nothing from its previous row.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class RankItem : EnhancedScrollerCellView {

    private Image RankBg;
    private UIAllScore m_Score;
    private Text m_Rank;
    private Image m_RankTitle;
    /// <summary>
    /// Set by Init, so SetData also works on cells the scroller creates without an explicit Init
    /// call.
    /// </summary>
    private bool isInit;
    #region 我的排名状态
    private Transform m_Name2;
    private Text m_PlayerName;
    private Text m_PlayerNameTop;
    private Text m_PlayerNameDown;
    private Image m_Num;
    private Image m_Win;
    private Image m_Bg;
    #endregion
    public void Init() {
        m_PlayerName = transform.Find("Name1").GetComponent<Text>();
        m_Name2 = transform.Find("Name2");
        m_PlayerNameTop = transform.Find("Name2/NameDown/NameTop").GetComponent<Text>();
        m_PlayerNameDown = transform.Find("Name2/NameDown").GetComponent<Text>();
        m_Num = transform.Find("Name2/Num").GetComponent<Image>();
        m_Win = transform.Find("Name2/Win").GetComponent<Image>();
        m_Score = transform.Find("Score").GetComponent<UIAllScore>();
        m_Rank = transform.Find("Rank/Text").GetComponent<Text>();
        m_RankTitle = transform.Find("Rank").GetComponent<Image>();
        m_Bg = transform.Find("TopBG").GetComponent<Image>();
        RankBg = transform.GetComponent<Image>();
        isInit = true;
    }

    public void SetData(ScoreInfo info) {
        if (!isInit) {
            Init();
        }

        m_PlayerName.text = info.Name;
        // Rank 0 is excluded here, so an unranked entry takes the plain layout and shows rank 0
        // unless SetTitle overrides it.
        m_Bg.gameObject.SetActive(info.Rank <= 3 && info.Rank != 0);
        if (info.Rank <= 3 && info.Rank != 0) {
            m_Rank.fontSize = 35;
            if (info.Rank == 1) {
                m_Rank.text = "排名：宇宙之巅";
            }
            else if (info.Rank == 2) {
                m_Rank.text = "排名：世界之巅";
            }
            else {
                m_Rank.text = "排名：差一巅";   //排名
            }
            m_RankTitle.SetColor(72, 3, 3);//排名框颜色
            // Spacing and scale differ per layout: -88 and 0.42 for the top three, -98 and 0.35
            // otherwise.
            m_Score.GetComponent<HorizontalLayoutGroup>().spacing = -88;
            m_Score.ShowNumBer((int)info.Score, false, new byte[] { 252, 255, 25, 255 });
            m_Score.SetSize(0.42f);
            m_Rank.color = new Color32(255, 108, 0, 255);
            RankBg.color = new Color32(211, 42, 16, 255);

            m_PlayerName.gameObject.SetActive(false);
            m_Name2.gameObject.SetActive(true);
            m_PlayerNameTop.text = info.Name;
            m_PlayerNameDown.text = info.Name;
            // Icon names are built from the rank; for example, rank 2 loads "cambo2" and "Cub2".
            m_Num.sprite = Singleton<SpriteManager>.Instance.GetIcon("cambo" + info.Rank);
            m_Win.sprite = Singleton<SpriteManager>.Instance.GetIcon("Cub" + info.Rank);
            // The player's own row is tinted green in both layouts. It is matched by UID against
            // RankManager.
            if (IsSelf(info)) {
                m_PlayerNameTop.color = new Color32(168, 255, 0, 255);
                m_PlayerNameDown.color = new Color32(113, 192, 0, 255);
            }
            else {
                m_PlayerNameTop.color = new Color32(255, 255, 26, 255);
                m_PlayerNameDown.color = new Color32(255, 140, 13, 255);
            }
        }
        else {
            m_Rank.fontSize = 28;
            m_Rank.text = "排名：" + info.Rank;   //排名
            m_Score.GetComponent<HorizontalLayoutGroup>().spacing = -98;
            m_Score.ShowNumBer((int)info.Score, false, new byte[] { 255, 70, 20, 255 });
            m_Score.SetSize(0.35f);
            m_RankTitle.SetColor(253, 52, 20);
            m_Rank.color = new Color32(252, 255, 26, 255);
            RankBg.color = new Color32(166, 23, 23, 255);
            m_PlayerName.gameObject.SetActive(true);
            m_Name2.gameObject.SetActive(false);
            if (IsSelf(info)) {
                m_PlayerName.fontSize = 50;
                m_PlayerName.color = new Color32(168, 255, 0, 255);
            }
            else {
                m_PlayerName.fontSize = 32;
                m_PlayerName.color = Color.white;
            }

        }

    }

    /// <summary>
    /// Replaces only the rank text, so it must be called after SetData, which would otherwise
    /// overwrite it.
    /// </summary>
    public void SetTitle(string title) {
        m_Rank.text = title;
    }

    private bool IsSelf(ScoreInfo info) {
        return info.UID == Singleton<RankManager>.Instance.GetUID();
    }
}

/*
 * Scene-wide UI hub: Awake publishes the instance, and Init, which must run before any getter or
 * Show method, finds each panel under this canvas by name and sets it up once. The Show methods
 * switch between main, fight, pause and end screens by toggling the fight panel's CanvasGroup
 * together with the main and ad panels. It also keeps the row of health icons under m_HpRoot and
 * the kill anger value, held within 0 to 100.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI管理：画布下所有界面的初始化与切换，血量图标，怒气值
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    [InspectorShow("击杀时增加的怒气")]
    public int AngerGetNumAsKill = 10;

    [InspectorShow("被击中时增加的怒气")]
    public int AngerGetNumAsHit = 5;

    [InspectorShow("血量图标的父物体（战斗界面下）")]
    public Transform m_HpRoot;

    [InspectorShow("黑屏过渡动画")]
    public Animation m_BlackMask;

    [HideInInspector]
    public int m_AngerKill;

    [HideInInspector]
    public SkillPanel m_SkillPanel;

    /// <summary>
    /// 气泡左右交替出现的计数
    /// </summary>
    [HideInInspector]
    public int QiPaoPos;

    private MainPanel m_MainPanel;
    private FightPanel m_FightPanel;
    private CommonPanel m_CommonPanel;
    private MasterPanel m_MasterPanel;
    private UnLockPanel m_UnLockPanel;
    private RankPanel m_RankPanel;
    private AchievementPanel m_AchievementPanel;
    private NovicePanel m_NovicePanel;
    private OtherPanel m_OtherPanel;
    private AdPanel m_AdPanel;
    private CardSelectPanel m_CardSelectPanel;

    private void Awake()
    {
        // Set in Awake so other scripts reach the manager through Instance; if several exist, the
        // last to wake is kept.
        Instance = this;
    }

    /// <summary>
    /// 找到每个界面并各初始化一次
    /// </summary>
    public void Init()
    {
        m_MainPanel = transform.Find("MainPanel").GetComponent<MainPanel>();
        m_FightPanel = transform.Find("FightPanel").GetComponent<FightPanel>();
        m_CommonPanel = transform.Find("CommonPanel").GetComponent<CommonPanel>();
        m_SkillPanel = transform.Find("SkillPanel").GetComponent<SkillPanel>();
        m_MasterPanel = transform.Find("MasterPanel").GetComponent<MasterPanel>();
        m_UnLockPanel = transform.Find("UnLockPanel").GetComponent<UnLockPanel>();
        m_RankPanel = transform.Find("RankPanel").GetComponent<RankPanel>();
        m_AchievementPanel = transform.Find("AchievementPanel").GetComponent<AchievementPanel>();
        m_NovicePanel = transform.Find("NovicePanel").GetComponent<NovicePanel>();
        m_OtherPanel = transform.Find("OtherPanel").GetComponent<OtherPanel>();
        m_AdPanel = transform.Find("AdPanel").GetComponent<AdPanel>();
        m_CardSelectPanel = transform.Find("CardSelectPanel").GetComponent<CardSelectPanel>();

        m_MainPanel.Init();
        m_FightPanel.Init();
        m_CommonPanel.Init();
        m_SkillPanel.Init();
        m_MasterPanel.Init();
        m_UnLockPanel.Init();
        m_RankPanel.Init();
        m_AchievementPanel.Init();
        m_NovicePanel.Init();
        m_OtherPanel.Init();
        // These two panels get no Init call here; they are only hidden.
        m_CardSelectPanel.Show(false, false);
        m_AdPanel.ShowPanel(false);
    }

    public MainPanel GetMainPanel() { return m_MainPanel; }
    public FightPanel GetFightPanel() { return m_FightPanel; }
    public CommonPanel GetCommonPanel() { return m_CommonPanel; }
    public SkillPanel GetSkillPanel() { return m_SkillPanel; }
    public MasterPanel GetMasterPanel() { return m_MasterPanel; }
    public UnLockPanel GetUnLockPanel() { return m_UnLockPanel; }
    public RankPanel GetRankPanel() { return m_RankPanel; }
    public NovicePanel GetNovicePanel() { return m_NovicePanel; }
    public OtherPanel GetOtherPanel() { return m_OtherPanel; }
    public CardSelectPanel GetCardSelectPanel() { return m_CardSelectPanel; }

    private void ShowFightPanel(bool show)
    {
        // The fight panel is hidden through its CanvasGroup rather than SetActive, so it stays
        // active while invisible, and with raycasts blocked off it ignores touches.
        var group = m_FightPanel.GetComponent<CanvasGroup>();
        group.alpha = show ? 1 : 0;
        group.interactable = show;
        group.blocksRaycasts = show;
    }

    public void ShowMain()
    {
        ShowFightPanel(false);
        m_AdPanel.ShowPanel(false);
        m_MainPanel.ShowPanel(false);
        m_MainPanel.ShowMain();
    }

    public void ShowFight()
    {
        m_AdPanel.ShowPanel(false);
        m_MainPanel.ShowPanel(true);
        ShowFightPanel(true);
    }

    public void ShowPause()
    {
        GameManager.Instance.GamePause();
        ShowFightPanel(false);
        m_MainPanel.ShowPanel(false);
        m_MainPanel.ShowPuase();
    }

    /// <summary>
    /// 一轮结束，打开选卡
    /// </summary>
    public void ShowCard()
    {
        m_CardSelectPanel.ShowCard();
    }

    public void SetEndPanel()
    {
        ShowFightPanel(false);
        m_AdPanel.ShowPanel(false);
        m_MainPanel.ShowPanel(false);
        m_MainPanel.SetEndPanel();
    }

    /// <summary>
    /// 死亡后看广告复活的界面
    /// </summary>
    public void ShowAdPanel(bool show)
    {
        m_AdPanel.ShowPanel(show);
    }

    /// <summary>
    /// The mask object is switched on before Play, since a legacy Animation on an inactive object
    /// does not play.
    /// </summary>
    public void BlackMaskPlay()
    {
        m_BlackMask.gameObject.SetActive(true);
        m_BlackMask.Play();
    }

    public void ShowMasterPanel(bool show, string skinEnName = "", bool isSkin = true)
    {
        m_MasterPanel.ShowPanel(show, skinEnName, isSkin);
    }

    public void ShowAchievementPanel(bool show)
    {
        m_AchievementPanel.ShowPanel(show);
    }

    public void ShowSkillPanel(bool show)
    {
        m_SkillPanel.ShowPanel(show);
    }

    public void ShowDefHitNum(bool show)
    {
        m_FightPanel.ShowDefHitNum(show);
    }

    /// <summary>
    /// 血量上限：显示对应个数的血量图标
    /// </summary>
    public void SetHpImgCount(int max)
    {
        // Only missing icons are created: with 3 children and max 5 it adds Hp3 and Hp4; none are
        // destroyed, so a lower max leaves extras that the next loop hides.
        for (int i = m_HpRoot.childCount; i < max; i++)
        {
            var hp = new GameObject("Hp" + i).AddComponent<Image>();
            // Passing false keeps the new icon's local values instead of its world position, so it
            // lays out under the root.
            hp.transform.SetParent(m_HpRoot, false);
        }
        for (int i = 0; i < m_HpRoot.childCount; i++)
        {
            m_HpRoot.GetChild(i).gameObject.SetActive(i < max);
        }
        // After a resize the bar shows full health over every child, hidden ones included.
        ResetHp();
    }

    /// <summary>
    /// 当前血量：失去的血量图标变暗
    /// </summary>
    public void ChangeHpImge(int cur)
    {
        for (int i = 0; i < m_HpRoot.childCount; i++)
        {
            // Icons below cur use hp1 and the rest hp2: cur 2 with 5 icons gives hp1, hp1, hp2,
            // hp2, hp2; hidden icons are set too.
            m_HpRoot.GetChild(i).GetComponent<Image>().sprite = Singleton<SpriteManager>.Instance.GetIcon(i < cur ? "hp1" : "hp2");
        }
    }

    public void ResetHp()
    {
        ChangeHpImge(m_HpRoot.childCount);
    }

    public int GetAngerKill()
    {
        return m_AngerKill;
    }

    public void SetAngerKill(int anger)
    {
        // Anger stays within 0 to 100: 95 plus a kill's 10 gives 100, and any negative result
        // gives 0.
        m_AngerKill = Mathf.Clamp(anger, 0, 100);
    }

    /// <summary>
    /// Adds the inspector kill amount, default 10, through the clamp in SetAngerKill.
    /// </summary>
    public void AddAngerKill()
    {
        AddAngerKill(AngerGetNumAsKill);
    }

    public void AddAngerKill(int anger)
    {
        SetAngerKill(m_AngerKill + anger);
    }
}

/*
 * Shows the leaderboard. Acting as the EnhancedScroller's delegate, it feeds RankManager's ranking
 * list to the scroller and fills the player's own row according to RankManager's upload state. It
 * also runs a 60-second cooldown on the upload button. ShowPanel must follow Init: it loads the
 * data before reloading the scroller, then refreshes the own row and restores the cooldown from
 * the upload time saved in PlayerPrefs. Update ticks the timer every frame and switches the button
 * between its countdown and ready looks.
 */
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using System;

public class RankPanel : MonoBehaviour, IEnhancedScrollerDelegate {

    private RankingInfo m_Info;

    public RankItem Prefab;
    public EnhancedScroller m_Scroller;

    private Text m_SDay;
    private Text m_WinText;
    private RankItem m_MyRank;
    private Text m_Wait;
    private Button m_UpdateBtn;
    private Button m_CloseBtn;
    private RankPanelUpdate m_UpdatePanel;
    /// <summary>
    /// Null until an upload within the last 60 seconds is found; after that it reports whether the
    /// cooldown is running.
    /// </summary>
    private Timer m_Timer;

    public void Init() {

        m_UpdatePanel = transform.Find("Update").GetComponent<RankPanelUpdate>();
        m_UpdatePanel.Init();
        m_Scroller.Init();
        m_MyRank = transform.Find("Rank/MyRank").GetComponent<RankItem>();
        m_MyRank.Init();
        m_SDay = transform.Find("SurplusText").GetComponent<Text>();
        m_UpdateBtn = transform.Find("Rank/Upload").GetComponent<Button>();
        m_UpdateBtn.onClick.AddListener(() => {
            SoundManager.instance.PlayBtnClick();
            // While the cooldown runs, a click only shows a tip. Otherwise the rank view is hidden
            // and the upload panel opens.
            if (m_Timer != null && m_Timer.IsStart()) {
                UIManager.Instance.GetCommonPanel().ShowTips(true, "功能冷却中...");
                return;
            }
            transform.Find("Rank").gameObject.SetActive(false);
            m_UpdatePanel.Show(true);
        });
        gameObject.SetActive(false);
        m_CloseBtn = transform.Find("Rank/Close").GetComponent<Button>();
        m_CloseBtn.onClick.AddListener(() => {
            SoundManager.instance.PlayBtnClick();
            gameObject.SetActive(false);
        });
        m_WinText = transform.Find("Rank/Win").GetComponent<Text>();
        m_Wait = transform.Find("Rank/MyRank/Text").GetComponent<Text>();
    }

    void Update() {

        if (m_Timer != null) {
            m_Timer.Update();
        }
        if (m_Timer != null) {
            if (m_Timer.IsStart()) {
                int curValue = (int)MathfUtil.NormalizedToValue(1 - m_Timer.GetCurNor(), 60, 0);
                // The remaining value is padded to two digits; for example, 7 becomes "00:00:07".
                string value = curValue > 9 ? curValue.ToString() : "0" + curValue.ToString();
                m_UpdateBtn.GetComponentInChildren<Text>().text = "00:00:" + value;
                m_UpdateBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing06_Button");
                m_UpdateBtn.GetComponentInChildren<Text>().color = new Color32(85, 85, 85, 255);
            }
            else {
                // The ready look is reapplied every frame once a timer exists and is not running.
                m_UpdateBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing01_Button");
                m_UpdateBtn.GetComponentInChildren<Text>().color = new Color32(84, 129, 0, 255);
                m_UpdateBtn.GetComponentInChildren<Text>().text = "上传分数";
            }

        }
    }

    #region Enhanced
    /// <summary>
    /// Cells come from the scroller's pool, so RankItem.SetData must restyle every field. dataIndex
    /// indexes m_Info.Info directly.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        RankItem cellView = scroller.GetCellView(Prefab) as RankItem;
        cellView.SetData(m_Info.Info[dataIndex]);
        return cellView;
    }
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        // Every row has the fixed height 100.
        return 100;
    }
    public int GetNumberOfCells(EnhancedScroller scroller) {
        return m_Info.Info.Count;
    }
    #endregion

    public void ShowPanel(bool show) {
        gameObject.SetActive(show);
        if (show) {
            // m_Info is set before the delegate is assigned and ReloadData runs, because
            // GetNumberOfCells and GetCellView both read it.
            m_Info = Singleton<RankManager>.Instance.GetRankInfo();;
            m_Scroller.Delegate = this;
            m_Scroller.ReloadData();
            m_SDay.text = "本轮赛季剩余：" + TimeUtil.GetMonthlySurplusDays() + "天";;
            SetMyRankInfo();
            SetUpdateBtn();
        }
    }
    public void SetMyRankInfo() {
        Debug.LogError("状态" + Singleton<RankManager>.Instance.GetCurState());
        // States handled here: 0 means no upload yet; 1 means an upload whose rank is still being
        // checked; 2 shows the server's own entry; 3 shows it with a note that a newer score can
        // be uploaded. Any other value leaves the row as it was.
        switch (Singleton<RankManager>.Instance.GetCurState()) {
            case 0:
                m_MyRank.SetData(new ScoreInfo() { Name = "？？？", Rank = 0, Score = 0, UID = Singleton<RankManager>.Instance.GetUID() });
                m_MyRank.SetTitle("我的排名：??????");
                m_WinText.text = "您超过了<Color=#A8FF00><size=60>0</size>%</color>的玩家！";
                m_Wait.gameObject.SetActive(true);
                m_Wait.text = "分数未上传，暂无排名...";

                break;
            case 1:
                // In state 1 the row shows the name and score saved locally at upload. The server
                // rank is kept only when MyInfo exists with rank at most 3; otherwise rank 0 and a
                // placeholder title are shown.
                if (m_Info.MyInfo != null && m_Info.MyInfo.Rank <= 3) {
                    
                    m_MyRank.SetData(new ScoreInfo() { Name = PlayerPrefs.GetString("UpdateName1"), Rank = m_Info.MyInfo.Rank, Score = long.Parse(PlayerPrefs.GetString("UpdateScore1","0")), UID = Singleton<RankManager>.Instance.GetUID() });
                }
                else {
                    m_MyRank.SetData(new ScoreInfo() { Name = PlayerPrefs.GetString("UpdateName1"), Rank = 0, Score = long.Parse(PlayerPrefs.GetString("UpdateScore1", "0")), UID = Singleton<RankManager>.Instance.GetUID() });
                    m_MyRank.SetTitle("我的排名：??????");
                }

                if (m_Info.MyInfo == null) {
                    m_WinText.text = "您超过了<Color=#A8FF00><size=60>0</size>%</color>的玩家！";
                }
                else {
                    m_WinText.text = "您超过了<Color=#A8FF00><size=60>" + m_Info.WinRate + "</size>%</color>的玩家！";
                }
                m_Wait.gameObject.SetActive(true);
                m_Wait.text = "排名校对中，请关闭排行榜，稍后再打开查看...";

                break;
            case 2:
                m_MyRank.SetData(m_Info.MyInfo);
                m_WinText.text = "您超过了<Color=#A8FF00><size=60>" + m_Info.WinRate + "</size>%</color>的玩家！";
                m_Wait.gameObject.SetActive(false);
                break;
            case 3:
                m_MyRank.SetData(m_Info.MyInfo);
                m_WinText.text = "您超过了<Color=#A8FF00><size=60>" + m_Info.WinRate + "</size>%</color>的玩家！";
                m_Wait.gameObject.SetActive(true);
                m_Wait.text = "有新分数可上传！";
                break;
        }
    }

    public void SetUpdateBtn() {
        // The saved value is DateTime ticks stored as a string. The default "0" means no upload
        // was recorded, and then the timer is left unchanged.
        long lastTime = long.Parse(PlayerPrefs.GetString("SendRankDate1", "0"));
        if (lastTime != 0) {
            TimeSpan lastSend = new TimeSpan(lastTime);
            TimeSpan now = new TimeSpan(DateTime.Now.Ticks);
            // Duration keeps the gap positive even if the clock moved backwards.
            TimeSpan elapsed = now.Subtract(lastSend).Duration();
            if ((int)elapsed.TotalSeconds < 60) {
                Debug.LogError("定时器！"+ (60 - (int)elapsed.TotalSeconds));
                // Example: an upload 45 s ago gives an elapsed value of 45, which is passed to
                // SetProgress on a fresh 60-second timer. When the timer completes, score info is
                // requested again for this UID.
                m_Timer = new Timer(60, false);
                m_Timer.OnComplete(() => {
                    HttpControlCenter.Instance().RequestScoreInfo(Singleton<RankManager>.Instance.GetUID());
                });
                m_Timer.SetProgress((int)elapsed.TotalSeconds);
                m_Timer.ProgressStart();
            }
            else {
                // Once the cooldown has passed, any running timer is stopped, so Update shows the
                // ready button.
                m_Timer?.Stop();
            }
        }
    }
}

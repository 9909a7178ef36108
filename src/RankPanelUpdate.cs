/*
 * Runs the leaderboard upload dialog. Init wires its buttons and fields and hides it, and Show
 * fills the name from the player's existing rank entry and shows the saved best score. The upload
 * button trims and validates the name, then sends it with the best score and its ticks. Closing
 * reactivates the sibling Rank object and asks the rank panel to refresh its button and own-entry
 * display.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class RankPanelUpdate : MonoBehaviour
{
    public void Init()
    {
        m_UpdateBtn = transform.Find("PanelBG/Upload").GetComponent<Button>();
        m_UpdateBtn.onClick.AddListener(() => { SoundManager.instance.PlayBtnClick(); UpdateClick(); });
        m_Close = transform.Find("PanelBG/Close").GetComponent<Button>();
        m_Close.onClick.AddListener(() => { SoundManager.instance.PlayBtnClick(); ClosePanel(); });
        m_PlayerName = transform.Find("PanelBG/NameInput").GetComponent<InputField>();
        m_Score = transform.Find("PanelBG/Score/ScoreNum").GetComponent<UIAllScore>();
        this.gameObject.SetActive(false);
    }

    public void Show(bool show)
    {
        this.gameObject.SetActive(show);
        if (show)
        {
            if (Singleton<RankManager>.Instance.GetRankInfo().MyInfo == null)
            {
                m_PlayerName.text = string.Empty;
            }
            else
            {
                m_PlayerName.text = Singleton<RankManager>.Instance.GetRankInfo().MyInfo.Name;
            }
            m_Score.ShowNumBer((int)Singleton<SaveManager>.Instance.LoadBsetScore(), false, new byte[4] { 255, 70, 20, 255 });
        }
    }

    private void UpdateClick()
    {
        // The trimmed text is written back to the field, so the equality check, the upload and the
        // saved name all see the same value.
        m_PlayerName.text = m_PlayerName.text.Trim();
        if (IsCanUpdate())
        {
            Singleton<RankManager>.Instance.SendUpdateRank(Singleton<RankManager>.Instance.GetUID(), m_PlayerName.text, (long)Singleton<SaveManager>.Instance.LoadBsetScore(), Singleton<SaveManager>.Instance.LoadBsetScoreTicks());
            Singleton<RankManager>.Instance.SaveSendRankDate(m_PlayerName.text);
            ClosePanel();
        }
    }

    private void ClosePanel()
    {
        this.gameObject.transform.parent.Find("Rank").gameObject.SetActive(true);
        this.gameObject.SetActive(false);
        UIManager.Instance.GetRankPanel().SetUpdateBtn();
        UIManager.Instance.GetRankPanel().SetMyRankInfo();
    }

    private bool IsCanUpdate()
    {
        if (string.IsNullOrEmpty(m_PlayerName.text.Trim()))
        {
            UIManager.Instance.GetCommonPanel().ShowTips(true, "请输入一个帅气的排行榜昵称");
            return false;
        }
        // Re-uploading is refused only when both the name and the best score equal the existing
        // entry; changing either one allows it.
        if (Singleton<RankManager>.Instance.GetRankInfo().MyInfo != null && m_PlayerName.text == Singleton<RankManager>.Instance.GetRankInfo().MyInfo.Name && (long)Singleton<SaveManager>.Instance.LoadBsetScore() == Singleton<RankManager>.Instance.GetRankInfo().MyInfo.Score)
        {
            UIManager.Instance.GetCommonPanel().ShowTips(true, "没有信息需要变更");
            return false;
        }
        string playerName = m_PlayerName.text.Trim();
        string sensitiveWords = "";
        Debug.LogError(playerName);
        // The name is trimmed into a local copy that is passed by ref for the checks, but the
        // upload reads the field text, not this copy.
        if (Singleton<RankManager>.Instance.IsContainSensitiveWords(ref playerName, out sensitiveWords) || IsIllegalCharacter(playerName))
        {
            UIManager.Instance.GetCommonPanel().ShowTips(true, "名字中存在非法字符，无法上传");
            return false;
        }
        return true;
    }

    private bool IsIllegalCharacter(string text)
    {
        // Accepts one or more CJK ideographs, ASCII letters or digits; "王五abc1" passes, while "a
        // b" (space) or "名字!" fails.
        string pattern = @"^[\u4E00-\u9FA5A-Za-z0-9]+$";
        Regex regex = new Regex(pattern);
        Match match = regex.Match(text);
        return !match.Success;

    }
    private Button m_Close;
    private Button m_UpdateBtn;
    private InputField m_PlayerName;
    private UIAllScore m_Score;
}

/*
 * Drives a novice guide panel with two modes: a scroll list holding one NoviceBtnBG entry per
 * guide config, and a paged viewer that shows one unlocked guide's image, title and tip text. Init
 * must run first. It caches the child components, saves config-marked unlocks to PlayerPrefs and
 * builds the list. Each time the panel opens, Show reads the unlock flags back and maps page
 * numbers to config indexes in m_UnLockID. The Up and Down handlers step through that map, while
 * SetBtnColor and ShowImg refresh the dots, arrows and content.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class NovicePanel : MonoBehaviour {

    private Transform m_ShowPanel;
    private Image m_ShowBg;
    private Image m_ShowImg;
    private Button m_ShowBtn;
    private Text m_Tips;
    private Vector2 m_TipsSize;
    private Text m_Title;
    private Button m_Close;
    private Button m_Up;
    private Button m_Down;
    private Text m_DownTips;
    /// <summary>
    /// Page indicator images, one per child Image under Img/Page. Only the first m_UnLockID.Count
    /// of them are shown.
    /// </summary>
    private Image[] m_Dots;
    /// <summary>
    /// Maps a page number (0-based, in unlock order) to a config index. It is rebuilt on every
    /// Show.
    /// </summary>
    private Dictionary<int, int> m_UnLockID;
    /// <summary>
    /// Current page number. It is a key of m_UnLockID, not a config index.
    /// </summary>
    private int m_CurShowIndex;
    private ScrollRect m_Root;
    private Dictionary<int, Data_NoviceConfig> m_NoviceDic;
    public void Init() {
        m_NoviceDic = Singleton<DataManager>.Instance.GetNoviceConfig();
        m_ShowPanel = transform.Find("Img");
        m_Close = transform.Find("Close").GetComponent<Button>();
        m_ShowBg = transform.Find("Img/Show").GetComponent<Image>();
        m_ShowImg = transform.Find("Img/Show/Image").GetComponent<Image>();
        m_ShowBtn = transform.Find("Img/Show/Image").GetComponent<Button>();
        m_ShowBtn.onClick.AddListener(() => {
            UIManager.Instance.GetMainPanel().m_GameTips.gameObject.SetActive(true);
        });
        m_Tips = transform.Find("Img/Tips").GetComponent<Text>();
        m_TipsSize = m_Tips.rectTransform.sizeDelta;
        m_Up = transform.Find("Img/Up").GetComponent<Button>();
        m_Down = transform.Find("Img/Down").GetComponent<Button>();
        m_Root = transform.Find("Scroll View").GetComponent<ScrollRect>();
        m_Dots = transform.Find("Img/Page").GetComponentsInChildren<Image>();
        m_Title = transform.Find("Title/Text").GetComponent<Text>();
        // Configs are read by index 0..Count-1, so the dictionary keys must run from 0 with no
        // gaps; a missing key throws KeyNotFoundException. Flags are only ever set to 1 here, so
        // an unlock persists across runs.
        for (int i = 0; i < m_NoviceDic.Count; i++) {
            if (m_NoviceDic[i].Unlcok) {
                PlayerPrefs.SetInt("NoviceUnlock" + i, 1);
            }
        }
        for (int i = 0; i < m_NoviceDic.Count; i++) {
            // One entry is built per config, locked ones included, so a list index equals a config
            // index; Show relies on this when marking new entries.
            NoviceBtnBG btnBg = Instantiate(Resources.Load<NoviceBtnBG>("Prefabs/UI/Novice/NoviceBg"));
            btnBg.Init(i);
            btnBg.transform.SetParent(m_Root.content.transform);
            // SetParent keeps the world transform by default, which can rescale the entry, so its
            // scale is reset to one.
            btnBg.transform.localScale = Vector3.one;
            m_NoviceList.Add(btnBg);
        }
        m_Close.onClick.AddListener(() => {
            gameObject.SetActive(false);
        });
        gameObject.SetActive(false);
        m_Up.onClick.AddListener(OnUpBtnClick);
        m_Down.onClick.AddListener(OnDownBtnClick);
    }
    /// <summary>
    /// The field initializer creates the list, so it exists before Init adds to it.
    /// </summary>
    private List<NoviceBtnBG> m_NoviceList = new List<NoviceBtnBG>();

    public void Show(bool show, int curIndex = 0, bool showImg = false) {
        gameObject.SetActive(show);
        if (show) {
            // Example: if flags are set for configs 0, 2 and 5, the map becomes {0:0, 1:2, 2:5}
            // and three dots are shown.
            m_UnLockID = new Dictionary<int, int>();
            int unlockedCount = 0;
            for (int i = 0; i < m_NoviceDic.Count; i++) {
                if (PlayerPrefs.GetInt("NoviceUnlock" + i, 0) == 1) {
                    m_UnLockID.Add(unlockedCount, i);
                    unlockedCount++;
                }
            }
            for (int i = 0; i < m_Dots.Length; i++) {
                m_Dots[i].gameObject.SetActive(i < m_UnLockID.Count);
            }
            if (showImg) {
                // Finds the page whose config index is curIndex; with the map above, curIndex 2
                // gives page 1. If curIndex is not unlocked, m_CurShowIndex keeps its previous
                // value.
                foreach (var key in m_UnLockID) {
                    if (key.Value == curIndex) {
                        m_CurShowIndex = key.Key;
                    }
                }
                m_ShowPanel.gameObject.SetActive(true);
                SetBtnColor();
                ShowImg(m_NoviceDic[m_UnLockID[m_CurShowIndex]]);
                m_Root.gameObject.SetActive(false);
            }
            else {
                m_Title.text = "天书密卷";
                m_ShowPanel.gameObject.SetActive(false);
                m_Root.gameObject.SetActive(true);
                for (int i = 0; i < m_NoviceList.Count; i++) {
                    m_NoviceList[i].ResetBtn();
                    m_NoviceList[i].ShowNew(false);
                }
                // Entries listed by NoviceManager are marked new before RemoveNew clears that
                // record, so each marker appears for one opening of the list.
                for (int i = 0; i < Singleton<NoviceManager>.Instance.GetgNew().Count; i++) {
                    int index = Singleton<NoviceManager>.Instance.GetgNew()[i];
                    m_NoviceList[index].ShowNew(true);
                }
                Singleton<NoviceManager>.Instance.RemoveNew();

            }
        }
    }

    private void OnUpBtnClick() {
        // Decrements first and restores 0 on underflow, so Up on the first page only plays the
        // refusal sound.
        m_CurShowIndex--;
        if (m_CurShowIndex < 0) {
            SoundManager.instance.PlaySoundAsPath("Sound/noMoneyBtn");
            m_CurShowIndex = 0;
        }
        else {
            SoundManager.instance.PlaySoundAsPath("Sound/bookView");
            int index = m_UnLockID[m_CurShowIndex];
            ShowImg(m_NoviceDic[index]);
            SetBtnColor();
        }
    }
    private void OnDownBtnClick() {
        SoundManager.instance.PlayBtnClick();
        m_CurShowIndex++;
        // Clamps to the last page, Count - 1, the same way Up clamps to 0.
        if (m_CurShowIndex > m_UnLockID.Count - 1) {
            SoundManager.instance.PlaySoundAsPath("Sound/noMoneyBtn");
            m_CurShowIndex = m_UnLockID.Count - 1;
        }
        else {
            SoundManager.instance.PlaySoundAsPath("Sound/bookView");
            int index = m_UnLockID[m_CurShowIndex];
            ShowImg(m_NoviceDic[index]);
            SetBtnColor();
        }
    }
    private void SetBtnColor() {
        for (int i = 0; i < m_Dots.Length; i++) {
            m_Dots[i].color = i == m_CurShowIndex ? new Color32(255, 225, 26, 255) : new Color32(77, 77, 77, 255);
        }
        // The last-page check comes first. With one unlocked page (0 equals Count - 1), only Down
        // is greyed with the Fangxing06 sprite. On the first page Up is greyed instead; otherwise
        // both use Fangxing03 with orange text.
        if (m_CurShowIndex == m_UnLockID.Count - 1) {
            m_Up.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing03_Button");
            m_Down.GetComponentInChildren<Text>().color = new Color32(85, 85, 85, 255);
            m_Down.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing06_Button");
            m_Up.GetComponentInChildren<Text>().color = new Color32(212, 104, 14, 255);
        }
        else if (m_CurShowIndex == 0) {
            m_Down.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing03_Button");
            m_Up.GetComponentInChildren<Text>().color = new Color32(85, 85, 85, 255);
            m_Up.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing06_Button");
            m_Down.GetComponentInChildren<Text>().color = new Color32(212, 104, 14, 255);
        }
        else {
            m_Down.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing03_Button");
            m_Up.GetComponentInChildren<Text>().color = new Color32(212, 104, 14, 255);
            m_Up.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing03_Button");
            m_Down.GetComponentInChildren<Text>().color = new Color32(212, 104, 14, 255);
        }

    }
    private void ShowImg(Data_NoviceConfig config) {
        m_Tips.text = config.Tip;
        // The verbatim @"\r" is the two characters backslash and r as stored in the config text;
        // they are turned into real line breaks.
        m_Tips.text = m_Tips.text.Replace(@"\r", "\r\n");
        m_Title.text = config.NameCN;
        m_ShowImg.sprite = Resources.Load<Sprite>("Texture/" + config.ImgName);
        m_ShowImg.SetSize(1f);
        // Only the config with ID 0 makes the image clickable; a click opens the main panel's game
        // tips.
        m_ShowBtn.enabled = config.ID == 0;
        // Only Size 0 also overrides the image size after SetSize; other sizes just move and
        // shrink the background.
        if (config.Size == 0) {
            m_ShowBg.rectTransform.anchoredPosition = new Vector2(0, 89);
            m_ShowBg.rectTransform.sizeDelta = new Vector2(1174, 670);
            m_ShowImg.rectTransform.sizeDelta = new Vector2(1152, 648);
        }
        else {
            m_ShowBg.rectTransform.anchoredPosition = new Vector2(0, 165);
            m_ShowBg.rectTransform.sizeDelta = new Vector2(872, 500);
        }
        // Types other than 0, 1 and 2 keep the tip layout of the previously shown page. Types 0
        // and 2 restore the size captured in Init.
        if (config.Type == 0) {
            if (config.Size == 0) {
                m_Tips.rectTransform.anchoredPosition = new Vector2(0, -330);
            }
            else {
                m_Tips.rectTransform.anchoredPosition = new Vector2(0, -170);
            }
            m_Tips.rectTransform.sizeDelta = m_TipsSize;
            m_Tips.alignment = TextAnchor.MiddleCenter;
            m_Tips.fontSize = 28;
        }
        else if (config.Type == 1) {
            m_Tips.rectTransform.anchoredPosition = new Vector2(262, -224);
            m_Tips.rectTransform.sizeDelta = new Vector2(1396, 87);
            m_Tips.alignment = TextAnchor.MiddleLeft;
            m_Tips.fontSize = 28;
        }
        else if (config.Type == 2) {
            m_Tips.rectTransform.anchoredPosition = new Vector2(0, -344);
            m_Tips.rectTransform.sizeDelta = m_TipsSize;
            m_Tips.alignment = TextAnchor.MiddleCenter;
            m_Tips.fontSize = 50;
        }

    }

}

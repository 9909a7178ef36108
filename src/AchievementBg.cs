/*
 * Drives one row of the achievement list. Init caches child widgets by path and wires the claim
 * and reward buttons. Show loads the saved AchievementData for a type ID and restyles the
 * progress, title and reward to match it. The reward kind comes from
 * AchievementManager.GetRecievedType: 0 shows a soul icon with a count, 1 a skin image and 2 a
 * buff icon. A claim records itself, reloads the row with Show, and then the panel re-sorts. Init
 * must run before Show, and Show before either button is used, since both handlers read m_Data.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievementBg : MonoBehaviour
{
    /// <summary>
    /// Kept so the row can reload itself with Show after a claim without the caller passing the ID
    /// again.
    /// </summary>
    private int m_TypeID;

    private Transform m_AllReceived;
    private Text m_ProgressValue;
    private Text m_ProgressLevel;

    private Button m_ReceivedBtn;
    private Image m_ReceivedSkin;
    private Image m_ReceivedBuff;
    private Image m_ReceivedBuffLight;
    private Button m_ReceivedImgBtn;
    private Image m_TitleBg;

    private Text m_Title;
    private Text m_Des1;
    private Text m_Des2;

    private Image m_Soul;
    private Text m_SoulText;

    private Transform m_IsAllReceived;
    /// <summary>
    /// Replaced with a fresh instance on every Show; GetData hands it to AchievementPanel.Sort.
    /// </summary>
    private AchievementData m_Data;



    /// <summary>
    /// Palette for the row states: yellow marks a claimable level, blue the idle or finished level
    /// count, and gray unmet progress. The title and button colors follow the same split between
    /// yellow and blue or gray.
    /// </summary>
    private Color32 m_ProgressLevelBlue = new Color32(158,212,227,255);
    private Color32 m_ProgressLevelYellow = new Color32(255, 201, 26, 255);
    private Color32 m_ProgressLevelGray = new Color32(168, 168, 168, 255);

    private Color32 m_TitleYellow = new Color32(255, 255, 26, 255);
    private Color32 m_TitleBlue = new Color32(73, 255, 219, 255);

    private Color32 m_TitleBGYellow = new Color32(210, 65, 1, 255);
    private Color32 m_TitleBGBlue = new Color32(70, 79, 101, 255);

    private Color32 m_BtnYellow = new Color32(212,104,14,255);
    private Color32 m_BtnGray = new Color32(85, 85, 85, 255);

    public void Init(int TypeId)
    {
        m_TypeID = TypeId;

        m_AllReceived = transform.Find("OnComplete");

        m_ProgressValue = transform.Find("Progress").GetComponent<Text>();
        m_ProgressLevel = transform.Find("ProgressLevel").GetComponent<Text>();

        m_ReceivedBtn = transform.Find("RewardBtn").GetComponent<Button>();
        // Init runs every time the panel opens, so clearing first keeps a single handler instead
        // of adding one more per opening.
        m_ReceivedBtn.onClick.RemoveAllListeners();
        // Sort runs after the claim has reloaded this row, so the row's new state decides its
        // position.
        m_ReceivedBtn.onClick.AddListener(() =>
        {
            OnReceivedBtnClick();
            AchievementPanel.Instance.Sort();
        });

        m_Title = transform.Find("Title/Text").GetComponent<Text>();
        m_Des1 = transform.Find("DesBg/Des1").GetComponent<Text>();
        m_Des2 = transform.Find("DesBg/Des2").GetComponent<Text>();

        m_TitleBg = transform.Find("Title").GetComponent<Image>();

        m_ReceivedSkin= transform.Find("Reward/Skin").GetComponent<Image>();
        m_ReceivedImgBtn = transform.Find("Reward").GetComponent<Button>();
        m_ReceivedBuff = transform.Find("Reward/Buff/Icon").GetComponent<Image>();
        m_ReceivedBuffLight = transform.Find("Reward/Buff").GetComponent<Image>();
        m_ReceivedImgBtn.onClick.RemoveAllListeners();
        // Only skin (1) and buff (2) rewards open the master panel, with the last argument true
        // for a skin and false for a buff; a soul reward (0) just plays the click.
        m_ReceivedImgBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();

            if (AchievementManager.Instance.GetRecievedType(m_Data) == 0)
            {
                return;
            }
            if (AchievementManager.Instance.GetRecievedType(m_Data) == 1)
            {
                UIManager.Instance.ShowMasterPanel(true,AchievementManager.Instance.GetRecievedName(m_Data),true);
            }
            if (AchievementManager.Instance.GetRecievedType(m_Data) == 2)
            {
                UIManager.Instance.ShowMasterPanel(true, AchievementManager.Instance.GetRecievedName(m_Data), false);
            }
        });

        m_Soul= transform.Find("Reward/Soul").GetComponent<Image>();
        m_SoulText= transform.Find("Reward/Soul/Text").GetComponent<Text>();


        m_IsAllReceived = transform.Find("Reward/Rewarded");
      
    }

    public AchievementData GetData()
    {
        return m_Data;
    }

    private void OnReceivedBtnClick()
    {
        SoundManager.instance.PlayBtnClick();

        if (m_Data.IsCanReceivedLevel())
        {
            // The reward type and name are read before Recieved is called, so the effect shown
            // belongs to the level being claimed.
            if (AchievementManager.Instance.GetRecievedType(m_Data) == 1)
            {
                UIManager.Instance.GetUnLockPanel().ShowPanel(true, AchievementManager.Instance.GetRecievedName(m_Data), true);

            }
            else if (AchievementManager.Instance.GetRecievedType(m_Data) == 2)
            {
                UIManager.Instance.GetUnLockPanel().ShowPanel(true, AchievementManager.Instance.GetRecievedName(m_Data), false);
            }
            else if(AchievementManager.Instance.GetRecievedType(m_Data) == 0)
            {
                CreatSoulMove();
            }

            SoundManager.instance.PlaySoundAsPath("Sound/skillUp", false);
            
            // Order matters: the claim is recorded first. Show then reloads the row from saved
            // data, and ResetSoulText rereads the player's soul count, so both reflect the state
            // after the claim.
            AchievementManager.Instance.Recieved(m_Data);
            Show(m_TypeID);
            AchievementPanel.Instance.ResetSoulText();
        }
    }


    /// <summary>
    /// Spawns the soul effect at this row's soul icon and sends it to the panel's soul counter
    /// image, whose position comes from SoulPos.
    /// </summary>
    private void CreatSoulMove()
    {
        var soulImg = CreatObjManager.Instance.CreatEff("Prefabs/Effects/SoulImg");
        soulImg.SetParent(AchievementPanel.Instance.transform);
        // The soul icon's position is converted into the panel's space because the effect is now a
        // child of the panel, not of this row.
        soulImg.GetComponent<RectTransform>().anchoredPosition = UIUtil.CalPositionAt(m_Soul.rectTransform,AchievementPanel.Instance.transform as RectTransform);

        // SetParent keeps the world transform by default, which can leave a local scale other than
        // 1, so it is reset here.
        soulImg.localScale = Vector3.one;
        soulImg.GetComponent<SoulImg>().Move(AchievementPanel.Instance.SoulPos());
    }

    /// <summary>
    /// Reloads this row from saved data and restyles it; called from AchievementPanel.ShowPanel and
    /// again after each claim.
    /// </summary>
    public void Show(int  TypeID)
    {
        m_Data = new AchievementData();
        AchievementManager.Instance.GetSaveDate(TypeID, m_Data);

        SetReceiveBtn(m_Data);

        SetTitle(m_Data);

        // Each branch turns on its own reward visual and turns off the other two, so one of skin,
        // buff or soul is visible; a type other than 0, 1 or 2 changes no reward visual.
        if (AchievementManager.Instance.GetRecievedType(m_Data) == 1)
        {
            m_ReceivedBuff.transform.parent.gameObject.SetActive(false);
            m_Soul.gameObject.SetActive(false);

            m_ReceivedSkin.gameObject.SetActive(true);
            m_ReceivedSkin.sprite = SpriteManager.Instance.GetIcon(AchievementManager.Instance.GetRecievedName(m_Data));
            // Once every level is claimed, the Rewarded overlay is shown. Otherwise it is hidden,
            // and the skin is full color when a level is claimable and dark gray when not.
            if (m_Data.IsReceivedAllLevel())
            {
                m_IsAllReceived.gameObject.SetActive(true);
            }
            else
            {
                m_IsAllReceived.gameObject.SetActive(false);
                if (m_Data.IsCanReceivedLevel())
                {
                    m_ReceivedSkin.color = Color.white;
                }
                else
                {
                    m_ReceivedSkin.color =  new Color32(76, 76, 76, 255);
                }
            }

        }
        else if (AchievementManager.Instance.GetRecievedType(m_Data) == 2)
        {
            m_ReceivedBuff.transform.parent.gameObject.SetActive(true);
            m_Soul.gameObject.SetActive(false);
            m_ReceivedSkin.gameObject.SetActive(false);

            // For a buff reward, the reward name is parsed as a buff ID with ToInt, and that ID
            // gives the icon, its rarity tint and the light color.
            m_ReceivedBuff.sprite =BuffManager.Instance. GetBuffIconAsBuffId(AchievementManager.Instance.GetRecievedName(m_Data).ToInt());
            m_ReceivedBuff.color = BuffManager.Instance.GetRareColorAsBuffID(AchievementManager.Instance.GetRecievedName(m_Data).ToInt());
            m_ReceivedBuffLight.color = BuffManager.Instance.GetLightColorAsBuffID(AchievementManager.Instance.GetRecievedName(m_Data).ToInt());
            if (m_Data.IsReceivedAllLevel())
            {
                m_IsAllReceived.gameObject.SetActive(true);
            }
            else
            {
                m_IsAllReceived.gameObject.SetActive(false);
                if (!m_Data.IsCanReceivedLevel())
                {
                    // When no level can be claimed yet, both colors are scaled to 30% brightness
                    // with alpha forced to 1, e.g. a light of (1, 0.5, 0.2) becomes (0.3, 0.15,
                    // 0.06).
                    m_ReceivedBuffLight.color = new Color(m_ReceivedBuffLight.color.r*0.3f, m_ReceivedBuffLight.color.g* 0.3f, m_ReceivedBuffLight.color.b * 0.3f, 1);
                    m_ReceivedBuff.color= new Color(m_ReceivedBuff.color.r*0.3f, m_ReceivedBuff.color.g* 0.3f, m_ReceivedBuff.color.b * 0.3f, 1);
                }
            }
        }
        else if(AchievementManager.Instance.GetRecievedType(m_Data) == 0)
        {
            m_Soul.gameObject.SetActive(true);
            m_ReceivedBuff.transform.parent.gameObject.SetActive(false);
            m_ReceivedSkin.gameObject.SetActive(false);

            // For a soul reward, the reward name is the amount, shown as e.g. "x50". The colors
            // are reset to bright first and darkened below only when no level can be claimed.
            m_SoulText.text = "x" + AchievementManager.Instance.GetRecievedName(m_Data);
            m_Soul.color = Color.white;
            m_SoulText.color = new Color32(255, 239, 59, 255);

            if (m_Data.IsReceivedAllLevel())
            {
                m_IsAllReceived.gameObject.SetActive(true);
            }
            else
            {
                m_IsAllReceived.gameObject.SetActive(false);
                if (!m_Data.IsCanReceivedLevel())
                {
                    m_SoulText.color = new Color32(63, 61, 43, 255);
                    m_Soul.color = new Color32(76, 76, 76, 255);
                }
            }
        }



    }

    /// <summary>
    /// Fills the title and both description lines, with Des2 wrapped in curly quotation marks. The
    /// title turns yellow once the row is claimable or finished, and stays blue while progress is
    /// short.
    /// </summary>
    private void SetTitle(AchievementData data)
    {
        m_Title.text = data.Title;
        m_Des1.text = data.Des1;
        m_Des2.text = "“" + data.Des2 + "”";
        if (data.IsCanReceivedLevel() || data.IsReceivedAllLevel())
        {
            m_TitleBg.color = m_TitleBGYellow;
            m_Title.color = m_TitleYellow;
        }
        else
        {
            m_TitleBg.color = m_TitleBGBlue;
            m_Title.color = m_TitleBlue;
        }
    }
    /// <summary>
    /// Sets the progress texts and the claim button for one of three states: all levels claimed, a
    /// level ready to claim, or progress still short of the target.
    /// </summary>
    private void SetReceiveBtn(AchievementData data)
    {
        if (data.IsReceivedAllLevel())
        {
            m_AllReceived.gameObject.SetActive(true);
            m_ProgressValue.gameObject.SetActive(false);

            m_ProgressLevel.color = m_ProgressLevelBlue;

            m_ReceivedBtn.gameObject.SetActive(false);
            // With all levels claimed, the level count shows the total on both sides, e.g. 5/5,
            // and the claim button and per-level progress are hidden.
            m_ProgressLevel.text= data.AllLevel + "/" + data.AllLevel;
        }
        else
        {
            if (data.IsCanReceivedLevel())
            {
                m_AllReceived.gameObject.SetActive(false);
                m_ProgressValue.gameObject.SetActive(true);

                m_ReceivedBtn.gameObject.SetActive(true);

                m_ProgressValue.color = m_ProgressLevelYellow;
                m_ProgressLevel.color = m_ProgressLevelYellow;
                m_ReceivedBtn.image.sprite= SpriteManager.Instance.GetIcon("Fangxing03_Button");

                // The button label depends on the reward kind: a soul reward gets one wording, and
                // a skin or buff gets another.
                if (AchievementManager.Instance.GetRecievedType(data) == 0)
                {
                    m_ReceivedBtn.GetComponentInChildren<Text>().text = "可领取";
                }
                else
                {
                    m_ReceivedBtn.GetComponentInChildren<Text>().text = "可解锁";
                }
                m_ReceivedBtn.GetComponentInChildren<Text>().color = m_BtnYellow;

                // Progress reads the current value over the target, e.g. 30/100, and the level
                // count reads claimed over total, e.g. 2/5.
                m_ProgressValue.text = data.CurProgressValue + "/" + data.CurProgressTarget;
                m_ProgressLevel.text = data.CurReceivedLevel + "/" + data.AllLevel;

            }
            else
            {
                m_AllReceived.gameObject.SetActive(false);
                m_ProgressValue.gameObject.SetActive(true);

                m_ReceivedBtn.gameObject.SetActive(true);

                m_ProgressValue.color = m_ProgressLevelGray;
                m_ProgressLevel.color = m_ProgressLevelBlue;
                m_ReceivedBtn.image.sprite = SpriteManager.Instance.GetIcon("Fangxing06_Button");

                m_ReceivedBtn.GetComponentInChildren<Text>().text = "未达成";
                m_ReceivedBtn.GetComponentInChildren<Text>().color = m_BtnGray;

                m_ProgressValue.text = data.CurProgressValue + "/" + data.CurProgressTarget;
                m_ProgressLevel.text = data.CurReceivedLevel + "/" + data.AllLevel;
            }
        }



    }
}

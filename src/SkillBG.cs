/*
 * Drives one skill card in the upgrade list. Init caches its child widgets and makes the icon open
 * the shared level-up panel. Show fills colors, rarity, name, description and level text from
 * BuffManager, then SetLevelBtn restyles the upgrade button and rebinds its click. The button
 * states are: maxed, locked achievement buff, affordable, and too little soul. A successful click
 * levels the buff, redraws this card, then updates the skill panel's soul count and refreshes
 * every card.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillBG : MonoBehaviour
{

    private Image m_BuffLight;
    private Image m_BuffIcon;
    private Text m_Rare;
    private Text m_BuffName;
    private Text m_BuffLevel;
    private Text m_BuffDes;
    private Button m_BuffBtn;

    private Button m_LevelUpBtn;
    private Image m_BtnImg;
    private Text m_LevelUpCost;
    private Text m_IsMax;
    private LevelUpPanel m_LevelPanel;
    /// <summary>
    /// Last id passed to Show; the icon's click handler reads it at click time, so a reused card
    /// opens the buff it currently shows.
    /// </summary>
    private int m_BuffId;
    private Image m_Lock;
    private CanvasGroup m_Canvas;
    private Transform m_Tip;
    /// <summary>
    /// Must run before Show, which relies on these cached references; the description object needs
    /// a CanvasGroup for the dimming in SetLevelBtn.
    /// </summary>
    public void Init(LevelUpPanel panel)
    {
        //buff相关
        m_BuffLight = transform.Find("BuffBG/BuffLight").GetComponent<Image>();
        m_BuffIcon = transform.Find("BuffBG/BuffIcon").GetComponent<Image>();
        m_Rare = transform.Find("Rare").GetComponent<Text>();
        m_BuffName = transform.Find("NameBG/BG/NameText").GetComponent<Text>();
        m_BuffLevel = transform.Find("NameBG/BG/LevelText").GetComponent<Text>();
        m_BuffDes = transform.Find("Des/Text").GetComponent<Text>();
        m_LevelUpBtn = transform.Find("Button").GetComponent<Button>();
        m_BtnImg = transform.Find("Button/Icon").GetComponent<Image>();
        m_IsMax = transform.Find("Text").GetComponent<Text>();
        m_LevelUpCost = transform.Find("Soul/Num").GetComponent<Text>();
        m_BuffBtn = transform.Find("BuffBG").GetComponent<Button>();
        m_LevelPanel = panel;
        m_BuffBtn.onClick.AddListener(() => { SoundManager.instance.PlayBtnClick(); m_LevelPanel.Show(true, m_BuffId); });
        m_Lock = transform.Find("NameBG/BG/Lock").GetComponent<Image>();
        m_Canvas = m_BuffDes.GetComponent<CanvasGroup>();
        m_Tip = transform.Find("Tip");
    }

    public void Show(int BuffId)
    {
        m_BuffId = BuffId;
        m_BuffLight.color = BuffManager.Instance.GetLightColorAsBuffID(BuffId);
        m_BuffIcon.sprite = BuffManager.Instance.GetBuffIconAsBuffId(BuffId);
        m_BuffIcon.color= BuffManager.Instance.GetRareColorAsBuffID(BuffId);
        m_Rare.text = BuffManager.Instance.GetRareStrAsBuffID(BuffId);
        m_Rare.color = BuffManager.Instance.GetRareColorAsBuffID(BuffId);
        m_BuffName.text = BuffManager.Instance.GetBuffNameAsBuffId(BuffId);

        int level = BuffManager.Instance.GetCurBuffLevel(BuffId);
        // Level 0 means the buff is not owned yet, so the card previews description index 0 and
        // shows "1/max". At level n it shows description index n-1; for example, level 3 of max 5
        // shows index 2 and "3/5级".
        if (level == 0)
        {
            m_BuffDes.text =  BuffManager.Instance.GetBuffDesAsBuffId(BuffId, level);
            m_BuffLevel.text = "1/" + BuffManager.Instance.GetBuffMaxLevel(BuffId) + "级";
            
        }
        else
        {
            m_BuffDes.text = BuffManager.Instance.GetBuffDesAsBuffId(BuffId, level-1);
            m_BuffLevel.text = level + "/" + BuffManager.Instance.GetBuffMaxLevel(BuffId) + "级";
        }
        
        // The cost text is filled even at max level; SetLevelBtn then hides its row.
        m_LevelUpCost.text = BuffManager.Instance.GetBuffLevelUpCostSoul(BuffId).ToString();
        SetLevelBtn(BuffId);
    }

    private void SetLevelBtn(int BuffId)
    {
        // The level is read again here rather than passed in, so this method can be called with
        // only an id.
        int level = BuffManager.Instance.GetCurBuffLevel(BuffId);
        m_Tip.gameObject.SetActive(false);
        m_Lock.gameObject.SetActive(level==0);
        // Unowned skills show their description at 30% opacity.
        m_Canvas.alpha = level==0?0.3f:1;
        // The cost row is turned back on for every call, because cards are reused and the maxed
        // and achievement branches hide it.
        m_LevelUpCost.transform.parent.gameObject.SetActive(true);
        // Only an exact match with the max level counts as maxed.
        if (level == BuffManager.Instance.GetBuffMaxLevel(BuffId))
        {
            
            m_LevelUpBtn.gameObject.SetActive(false);
            m_LevelUpCost.transform.parent.gameObject.SetActive(false);
            m_IsMax.gameObject.SetActive(true);
        }
        else
        {
            m_LevelUpBtn.gameObject.SetActive(true);
            m_IsMax.gameObject.SetActive(false);
            // Each call adds one handler, so the previous Show's handler is cleared first;
            // otherwise one click would fire several level-ups.
            m_LevelUpBtn.onClick.RemoveAllListeners();
            if (level == 0)
            {
                // Unowned cards hide the glow (alpha 0) and tint the icon dark grey, overriding
                // the rarity colors Show just set.
                m_BuffLight.color = new Color32(0, 0, 0, 0);
                m_BuffIcon.color = new Color32(47, 55, 71, 255);
                // Achievement buffs cannot be bought here. The cost is hidden, a grey lock and the
                // tip are shown, and the click only plays a sound; the early return skips the
                // purchase branches.
                if(BuffManager.Instance.IsAchievement(BuffId))
                {
                    m_LevelUpCost.transform.parent.gameObject.SetActive(false);
                    m_LevelUpBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing06_Button");
                    m_BtnImg.sprite = Singleton<SpriteManager>.Instance.GetIcon("suo7");
                    m_BtnImg.color = new Color32(85, 85, 85, 255);
                    m_BtnImg.SetNativeSize();
                    m_BtnImg.transform.localScale = Vector3.one * 0.7f;
                    m_Tip.gameObject.SetActive(true);
                    m_LevelUpBtn.onClick.AddListener(() => { SoundManager.instance.PlayBtnClick(); });
                    return;
                }
                
                // Buying is allowed when soul equals the cost, e.g. 50 soul against a cost of 50
                // passes.
                if (BuffManager.Instance.GetPlayerHaveSoul() >= BuffManager.Instance.GetBuffLevelUpCostSoul(BuffId))
                {
                    m_LevelUpBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing01_Button");
                    m_BtnImg.sprite = Singleton<SpriteManager>.Instance.GetIcon("suo7");
                    m_BtnImg.color = new Color32(84, 129, 0, 255);
                    m_BtnImg.SetNativeSize();
                    m_BtnImg.transform.localScale = Vector3.one * 0.7f;
                    m_LevelUpBtn.onClick.AddListener(() => {
                        SoundManager.instance.PlayBtnClick();
                        // BuffLevelUp runs before Show so the redraw sees the new level; the panel
                        // Refresh then redraws every card, this one included.
                        BuffManager.Instance.BuffLevelUp(BuffId, false);
                        Show(BuffId);
                        UIManager.Instance.m_SkillPanel.SetSoul();
                        UIManager.Instance.GetSkillPanel().Refresh();
                        SoundManager.instance.PlaySoundAsPath("Sound/skillUp", false);
                    });
                }
                else
                {
                    m_LevelUpBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing06_Button");
                    m_BtnImg.sprite = Singleton<SpriteManager>.Instance.GetIcon("suo6");
                    m_BtnImg.color = new Color32(85, 85, 85, 255);
                    m_BtnImg.SetNativeSize();
                    m_BtnImg.transform.localScale = Vector3.one * 0.6f;
                    m_LevelUpBtn.onClick.AddListener(() => {
                        SoundManager.instance.PlaySoundAsPath("Sound/noMoneyBtn", false);
                        UIManager.Instance.GetCommonPanel().ShowTips(true, "金币不足！");
                    });
                }

                
            }
            else
            {
                // Same affordability rule for upgrading an owned skill; unlike the unlock handler,
                // this handler plays only the skill-up sound, not the button click.
                if (BuffManager.Instance.GetPlayerHaveSoul() >= BuffManager.Instance.GetBuffLevelUpCostSoul(BuffId))
                {
                    m_LevelUpBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing03_Button");
                    m_BtnImg.sprite = Singleton<SpriteManager>.Instance.GetIcon("Jia01_Home");
                    m_BtnImg.color = new Color32(212, 104, 14, 255);
                    m_BtnImg.SetNativeSize();
                    m_BtnImg.transform.localScale = Vector3.one * 0.5f;
                    m_LevelUpBtn.onClick.AddListener(() => {
                        BuffManager.Instance.BuffLevelUp(BuffId, false);
                        Show(BuffId);
                        UIManager.Instance.m_SkillPanel.SetSoul();
                        UIManager.Instance.GetSkillPanel().Refresh();
                        SoundManager.instance.PlaySoundAsPath("Sound/skillUp", false);
                    });
                }
                else
                {
                    m_LevelUpBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing06_Button");
                    m_BtnImg.sprite = Singleton<SpriteManager>.Instance.GetIcon("Jia01_Home");
                    m_BtnImg.color = new Color32(85, 85, 85, 255);
                    m_BtnImg.SetNativeSize();
                    m_BtnImg.transform.localScale = Vector3.one * 0.5f;
                    m_LevelUpBtn.onClick.AddListener(() => {
                        SoundManager.instance.PlaySoundAsPath("Sound/noMoneyBtn", false);
                        UIManager.Instance.GetCommonPanel().ShowTips(true, "金币不足！");
                    });
                }
            }

        }
    }


 }

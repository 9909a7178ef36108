/*
 * Fills and shows a skill upgrade panel for one buff id, reading all of its data from BuffManager
 * and the player's soul count. Init must run once first to bind the child UI elements by path.
 * After that, Show fills the labels, icon and colours and then calls SetBtn, which rebuilds the
 * upgrade button for one of four states: locked achievement, locked, unlocked, or max level. A
 * successful unlock or upgrade calls Show again, so the panel and its button are rebuilt from the
 * new level.
 */
using UnityEngine;
using UnityEngine.UI;
///<summary>
///技能面板中长按显示出的技能升级面板
///</summary>
public class LevelUpPanel : MonoBehaviour
{

    //获取控制组件  
    private Button m_CloseBtn;//关闭
    private Text m_CurDes;//当前状态描述
    private Text m_NextDes;//升级后状态描述
    private Text m_Rare;//技能稀有度
    private Text m_Name;//技能名称
    private Text m_Level;//当前技能等级
    private Text m_CostSoul;//升级需要的货币
    private Text m_IsMax;//是否满级
    private Button m_LevelUpBtn;//升级按钮
    private Image m_BuffLight;//技能发出光芒
    private Image m_BuffIcon;//技能图片
    /// <summary>
    /// Only shown by SetBtn, for a locked buff that unlocks through an achievement.
    /// </summary>
    private Text m_Tip;

    //初始化
    public void Init()
    {
        //绑定
        m_CloseBtn = transform.Find("BG/Close").GetComponent<Button>();
        //绑定监听关闭
        m_CloseBtn.onClick.AddListener(() => {
            SoundManager.instance.PlayBtnClick();
            // The 0 id is harmless, because Show reads buffId only when show is true.
            Show(false,0);
        });
        //绑定升级按钮
        m_LevelUpBtn = transform.Find("BG/LevelUpBtn").GetComponent<Button>();
        // These lookups use fixed child paths under BG, so renaming a child in the prefab breaks
        // Init, and later calls to Show then fail on unbound fields.
        m_CurDes = transform.Find("BG/CurDesBg/Text").GetComponent<Text>();
        m_NextDes = transform.Find("BG/NextDesBg/Text").GetComponent<Text>();
        m_Rare = transform.Find("BG/BuffBG/Rare").GetComponent<Text>();
        m_Name = transform.Find("BG/NameText").GetComponent<Text>();
        m_Level = transform.Find("BG/LevelText").GetComponent<Text>();
        m_CostSoul = transform.Find("BG/Soul/Text").GetComponent<Text>();
        m_IsMax = transform.Find("BG/IsMax").GetComponent<Text>();
        m_BuffLight = transform.Find("BG/BuffBG/BuffLight").GetComponent<Image>();
        m_BuffIcon = transform.Find("BG/BuffBG/BuffIcon").GetComponent<Image>();
        m_Tip= transform.Find("BG/Tip").GetComponent<Text>();

    }

    ///<summary>
    ///显示
    ///</summary>
    public void Show(bool show, int buffId)
    {
        // When hiding, nothing else runs, so BuffManager is not queried.
        gameObject.SetActive(show);
        if (show)
        {
            int level = BuffManager.Instance.GetCurBuffLevel(buffId);
            int max = BuffManager.Instance.GetBuffMaxLevel(buffId);
            m_Name.text = BuffManager.Instance.GetBuffNameAsBuffId(buffId);

            // A locked buff is labelled as level 1; with max 5 this shows "1/5级", and the current
            // text uses description index 0.
            if (level == 0)//如果未解锁
            {
                m_Level.text = "1/" + BuffManager.Instance.GetBuffMaxLevel(buffId)+"级";
                m_CurDes.text = BuffManager.Instance.GetBuffDesAsBuffId(buffId, level);
            }
            else
            {
                // Descriptions are read with the index one below the level, so level 2 of 5 shows
                // index 1 as current and the label "2/5级".
                m_CurDes.text = BuffManager.Instance.GetBuffDesAsBuffId(buffId, level - 1);//显示已有的效果
                m_Level.text = BuffManager.Instance.GetCurBuffLevel(buffId) + "/" + BuffManager.Instance.GetBuffMaxLevel(buffId)+"级";
            }

            m_Rare.text = BuffManager.Instance.GetRareStrAsBuffID(buffId);
            m_Rare.color = BuffManager.Instance.GetRareColorAsBuffID(buffId);
            m_BuffIcon.sprite = BuffManager.Instance.GetBuffIconAsBuffId(buffId);
            m_CostSoul.text = BuffManager.Instance.GetBuffLevelUpCostSoul(buffId).ToString();

            m_BuffLight.color= BuffManager.Instance.GetLightColorAsBuffID(buffId);
            m_BuffIcon.color = BuffManager.Instance.GetRareColorAsBuffID(buffId);

            // The next-level box is switched back on each time, because an earlier max-level view
            // may have hidden it.
            m_NextDes.transform.parent.gameObject.SetActive(true);
            // For level 0 the next text is index 1; for level 2 it is index 2, one above the
            // current index 1.
            m_NextDes.text = BuffManager.Instance.GetBuffDesAsBuffId(buffId, level == 0 ? 1 : level);//已解锁时level即下一级的效果

            

            if (level >= max) {//满级处理
                m_NextDes.transform.parent.gameObject.SetActive(false);
            }
            if (level >= max)//满级处理
            {
                m_NextDes.transform.parent.gameObject.SetActive(false);
            }
            // SetBtn reads level and max again itself, rather than taking them from Show.
            SetBtn(buffId);
        }
    }


    //按钮赋值
    void SetBtn(int buffId) {
        // Clearing listeners first stops handlers from piling up each time the panel is rebuilt
        // for this or another buff.
        m_LevelUpBtn.onClick.RemoveAllListeners();
        int level = BuffManager.Instance.GetCurBuffLevel(buffId);
        int max = BuffManager.Instance.GetBuffMaxLevel(buffId);
        //刷新UI
        m_IsMax.gameObject.SetActive(false);
        // The defaults are reset here so that a state hidden by an earlier buff does not carry
        // over.
        m_LevelUpBtn.gameObject.SetActive(true);
        m_Tip.gameObject.SetActive(false); 
        m_CostSoul.transform.parent.gameObject.SetActive(true);
        int costSoul = BuffManager.Instance.GetBuffLevelUpCostSoul(buffId);
        if (level == 0) //如果是未解锁
        {
            // An achievement buff cannot be bought, so the cost and the button are hidden and the
            // unlock condition is shown instead.
            if (BuffManager.Instance.IsAchievement(buffId))//是否是成就
            {
                m_CostSoul.transform.parent.gameObject.SetActive(false);
                m_LevelUpBtn.gameObject.SetActive(false);
                m_Tip.gameObject.SetActive(true);
                m_Tip.text = "达成成就时解锁：“" + AchievementManager.Instance.GetUnlockCondition(buffId.ToString()) + "”！";
            }
            else//不是特殊技能
            {
                m_LevelUpBtn.transform.GetComponentInChildren<Text>().text = "点击解锁";
                // The check is inclusive, so a soul count exactly equal to the cost allows the
                // purchase.
                if (BuffManager.Instance.GetPlayerHaveSoul() >= costSoul)//若金币足够
                {
                    m_LevelUpBtn.image.sprite =SpriteManager.Instance.GetIcon("Fangxing01_Button");
                    //初始化按钮颜色
                    m_LevelUpBtn.transform.GetComponentInChildren<Text>().color = new Color32(84, 129, 0, 255);
                    m_LevelUpBtn.onClick.AddListener(() =>
                    {
                        BuffManager.Instance.BuffLevelUp(buffId, false);
                        // Show is called again so the panel shows the new level, the new cost and
                        // a fresh button, and the skill panel behind it is refreshed too.
                        Show(true, buffId);
                        UIManager.Instance.m_SkillPanel.ShowPanel(true);
                        SoundManager.instance.PlaySoundAsPath("Sound/skillUp");
                    }) ;
                }
                else//金币不足
                {
                    m_LevelUpBtn.image.sprite = SpriteManager.Instance.GetIcon("Fangxing06_Button");
                    //初始化按钮颜色
                    m_LevelUpBtn.transform.GetComponentInChildren<Text>().color = new Color32(84, 84, 84, 255);
                    // When the player cannot afford it, the button stays clickable but only plays
                    // a sound and shows a tip.
                    m_LevelUpBtn.onClick.AddListener(() =>
                    {
                        SoundManager.instance.PlaySoundAsPath("Sound/noMoneyBtn");
                        UIManager.Instance.GetCommonPanel().ShowTips(true, "金币不足！");
                    }) ;
                }
                
            }
        }
        else//如果是已经解锁
        {
            m_LevelUpBtn.transform.GetComponentInChildren<Text>().text = "点击升级";
            if (BuffManager.Instance.GetPlayerHaveSoul() >= costSoul)//若金币足够
            {
                m_LevelUpBtn.image.sprite = SpriteManager.Instance.GetIcon("Fangxing03_Button");
                //初始化按钮颜色
                m_LevelUpBtn.transform.GetComponentInChildren<Text>().color = new Color32(212, 104, 14, 255);
                m_LevelUpBtn.onClick.AddListener(() =>
                {
                    BuffManager.Instance.BuffLevelUp(buffId, false);
                    Show(true, buffId);
                    UIManager.Instance.m_SkillPanel.ShowPanel(true);
                    SoundManager.instance.PlaySoundAsPath("Sound/skillUp");
                });
            }
            else//金币不足
            {
                m_LevelUpBtn.image.sprite = SpriteManager.Instance.GetIcon("Fangxing06_Button");
                //初始化按钮颜色
                m_LevelUpBtn.transform.GetComponentInChildren<Text>().color = new Color32(85, 85, 85, 255);
                m_LevelUpBtn.onClick.AddListener(() =>
                {
                    SoundManager.instance.PlaySoundAsPath("Sound/noMoneyBtn");
                    UIManager.Instance.GetCommonPanel().ShowTips(true, "金币不足！");
                });
            }
        }

        // This runs after every branch above and overrides them, hiding the button and the cost
        // and showing the max label.
        if (level >= max)//满级处理
        {
            m_LevelUpBtn.gameObject.SetActive(false);
            m_IsMax.gameObject.SetActive(true);
            m_CostSoul.transform.parent.gameObject.SetActive(false);
        }
    }

}

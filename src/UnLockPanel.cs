/*
 * Shows an unlock detail popup for either a skin or a buff, chosen by the isSkin flag. Init caches
 * the texts, model viewer and buff icon, wires Close to hide the object, and leaves the panel
 * inactive. For a skin, ShowPanel shows the model and fills the name, ability and background text
 * from SkinManager. For a buff, it hides the model and background text, treats name as the buff
 * id, and fills the name, first-level description, icon and colors from BuffManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UnLockPanel : MonoBehaviour
{
    #region Text
    private Text m_PanelTitle;                  //标题

    private Text m_UnlockConditionText;         //解锁条件

    private Text m_AbilityDes;                  //能力描述

    private Text m_BGDes;                       //背景描述
    #endregion

    #region Btn
    private Button m_CloseBtn;                  //关闭面板按钮
    #endregion

    #region Transfrom
    private Transform Model;

    private Transform m_DesTitleBG;             //描述的标题

    private Transform m_ScrollView;
    #endregion

    /// <summary>
    /// Assigned in Init from SkinShow/Model; public so other code can reach the model viewer, but
    /// hidden from the Inspector.
    /// </summary>
    [HideInInspector]
    public ShowModel m_ShowModel;

    /// <summary>
    /// buff相关
    /// </summary>
    private Image m_BuffLight;
    private Image m_BuffIcon;
    private Transform m_UnlockCostSoul;
    private Text m_UnlockCostSoulText;
    private Text m_PlayerHaveSoul;
    /// <summary>
    /// The same orange and grey as the icon tints used on skill cards for affordable and
    /// unaffordable buttons.
    /// </summary>
    private Color32 BtnYellow = new Color32(212, 104, 14, 255);
    private Color32 BtnGray = new Color32(85, 85, 85, 255);
    public void Init()
    {
        m_PanelTitle = transform.Find("Title/Text").GetComponent<Text>();
        m_AbilityDes = transform.Find("BottomPanel/AbilityDes/Text").GetComponent<Text>();
        m_BGDes = transform.Find("BottomPanel/BGDes/Text").GetComponent<Text>();
        m_CloseBtn = transform.Find("Close").GetComponent<Button>();
        m_CloseBtn.onClick.AddListener(() => {SoundManager.instance.PlayBtnClick(); this.gameObject.SetActive(false); });
        m_DesTitleBG = transform.Find("BottomPanel/Title");
        m_ScrollView = transform.Find("Scroll View");
        m_UnlockConditionText = transform.Find("SkinShow/UnLockShow").GetComponent<Text>();

        m_ShowModel = transform.Find("SkinShow/Model").GetComponent<ShowModel>();
        m_ShowModel.Init();
        // buff相关
        m_BuffLight = transform.Find("BuffIcon").GetComponent<Image>();
        m_BuffIcon = transform.Find("BuffIcon/Icon").GetComponent<Image>();
        

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="name"></param>
    /// <param name="isSkin"></param>
    public void ShowPanel(bool isShow, string name, bool isSkin)
    {
        this.gameObject.SetActive(isShow);

        if (isShow)
        {
            // The background text is re-enabled on every show because the buff branch hides it and
            // the object is reused between modes.
            m_BGDes.gameObject.SetActive(true);
            if (isSkin)
            {
                this.m_ShowModel.Show(true);
                this.m_ShowModel.ChangeSkin(name);
                m_BGDes.gameObject.SetActive(true);
                m_BuffLight.gameObject.SetActive(false);
                // This label receives the skin's NameCN, whatever its field name suggests.
                m_UnlockConditionText.text = Singleton<SkinManager>.Instance.GetSkinData(name).NameCN;
                m_AbilityDes.text = Singleton<SkinManager>.Instance.GetSkinData(name).AbilityDes;
                m_BGDes.text = Singleton<SkinManager>.Instance.GetSkinData(name).BGDes;
            }
            else
            {
                this.m_ShowModel.Show(false);
                m_BGDes.gameObject.SetActive(false);
                m_BuffLight.gameObject.SetActive(true);
                // Here name carries the buff id as text, converted with ToInt on every use.
                m_UnlockConditionText.text = BuffManager.Instance.GetBuffNameAsBuffId(name.ToInt());
                // Index 0 is the first-level description, the same preview SkillBG shows for an
                // unowned buff.
                m_AbilityDes.text = BuffManager.Instance.GetBuffDesAsBuffId(name.ToInt(),0);
                m_BuffIcon.sprite = BuffManager.Instance.GetBuffIconAsBuffId(name.ToInt());
                m_BuffIcon.color= BuffManager.Instance.GetRareColorAsBuffID(name.ToInt());
                m_BuffLight.color = BuffManager.Instance.GetLightColorAsBuffID(name.ToInt());
            }

        }

    }


}

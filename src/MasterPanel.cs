/*
 * Runs the skin gallery and the detail view that goes with it. ShowPanel has three modes: with no
 * name it shows the full gallery, building the SkinBg list from SkinManager's config the first
 * time; with a skin name it previews only that skin; with isSkin false it parses the name as a
 * buff id and shows that buff. Clicking a list entry makes it m_CurSkinBg and fills the detail
 * pane through SetDesTitle. The bottom button then equips an unlocked skin, or opens
 * MasterUnLockPanel for coin-unlock skins; that panel calls RefreshAll once the unlock is done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MasterPanel : MonoBehaviour
{
    Text m_PanelTitle;
    Text m_UnlockConditionText;
    Text m_DesTitle;
    Text m_AbilityDes;
    Text m_BGDes;
    Transform m_Content;
    Button m_EquipmentBtn;
    Button m_CloseBtn;
    Transform Model;
    Transform m_DesTitleBG;
    Transform m_ScrollView;
    /// <summary>
    /// The selected list entry. It is only set in gallery mode, and the equip button and RefreshAll
    /// both read it.
    /// </summary>
    SkinBg m_CurSkinBg;
    [HideInInspector]
    public ShowModel m_ShowModel;
    Image m_BuffLight;
    Image m_BuffIcon;

    Transform m_UnlockCostSoul;
    Text m_UnlockCostSoulText;
    Text m_PlayerHaveSoul;
    Color32 BtnYellow = new Color32(212, 104, 14, 255);
    Color32 BtnGray = new Color32(85, 85, 85, 255);

    MasterUnLockPanel m_UnLockPanel;

    /// <summary>
    /// Filled once, on the first gallery opening, and kept afterwards; its order matches the order
    /// in which m_SkinDic was enumerated at that time.
    /// </summary>
    List<SkinBg> m_SkinBgList = new List<SkinBg>();
    Dictionary<string, Data_SkinConfig> m_SkinDic = new Dictionary<string, Data_SkinConfig>();

    public void Init()
    {
        m_PanelTitle = transform.Find("Title/Text").GetComponent<Text>();
        m_DesTitle = transform.Find("BottomPanel/Title/Text").GetComponent<Text>();
        m_AbilityDes = transform.Find("BottomPanel/AbilityDes/Text").GetComponent<Text>();
        m_BGDes = transform.Find("BottomPanel/BGDes/Text").GetComponent<Text>();
        m_Content = transform.Find("Scroll View/Viewport/Content");
        m_EquipmentBtn = transform.Find("BottomPanel/Button").GetComponent<Button>();
        m_CloseBtn = transform.Find("Close").GetComponent<Button>();
        m_CloseBtn.onClick.AddListener(()=> { 
            SoundManager.instance.PlayBtnClick(); 
            UIManager.Instance.ShowMasterPanel(false); 
            UIManager.Instance.GetMainPanel().ResetSoulText();
        });

        m_DesTitleBG = transform.Find("BottomPanel/Title");
        m_ScrollView = transform.Find("Scroll View");
        m_EquipmentBtn.onClick.AddListener(OnEquipmentBtnClick);
        m_UnlockConditionText = transform.Find("SkinShow/UnLockShow").GetComponent<Text>();
        m_ShowModel = transform.Find("SkinShow/Model").GetComponent<ShowModel>();
        m_ShowModel.Init();

        // Hiding only touches m_ShowModel and the CanvasGroup, so it works here before the
        // remaining fields below are looked up.
        ShowPanel(false);

        m_UnlockCostSoul = transform.Find("BottomPanel/Button/Soul");
        m_UnlockCostSoulText = transform.Find("BottomPanel/Button/Soul/Text").GetComponent<Text>();
        m_PlayerHaveSoul = transform.Find("Soul/Text").GetComponent<Text>();
        m_UnLockPanel = transform.Find("UnLockPanel").GetComponent<MasterUnLockPanel>();
        m_UnLockPanel.Init();


        m_BuffLight = transform.Find("BuffIcon").GetComponent<Image>();
        m_BuffIcon = transform.Find("BuffIcon/Icon").GetComponent<Image>();
    }

    /// <summary>
    /// The bottom button is only active in gallery mode, so m_CurSkinBg has already been set before
    /// this runs.
    /// </summary>
    void OnEquipmentBtnClick()
    {
        if(Singleton<SkinManager>.Instance.IsUnLock(m_CurSkinBg.m_SkinData.NameEN))
        {
            if(!Singleton<SkinManager>.Instance.IsEquipment(m_CurSkinBg.m_SkinData.NameEN))
            {
                Singleton<SkinManager>.Instance.Equipment(m_CurSkinBg.m_SkinData.NameEN);
                SetDesTitle(m_CurSkinBg.m_SkinData);
                //刷新皮肤列表
                SoundManager.instance.PlaySoundAsPath("Sound/skinUse");
                for (int i = 0; i < m_SkinBgList.Count; i++)
                    m_SkinBgList[i].Refresh();
            }
            else
            {
                SoundManager.instance.PlayBtnClick();
            }
        }
        else
        {
            // The balance is checked for every locked skin. Only UnLockType 2 goes on to the
            // confirm dialog; other types just play the no-money sound even when the player has
            // enough soul.
            if (BuffManager.Instance.GetPlayerHaveSoul() >= m_CurSkinBg.m_SkinData.Soul)
            {
                if (m_CurSkinBg.m_SkinData.UnLockType == 2)
                {
                    // The model is hidden while the dialog is open; MasterUnLockPanel shows it
                    // again when the dialog closes.
                    m_ShowModel.Show(false);
                    m_UnLockPanel.ShowPanel(true, m_CurSkinBg.m_SkinData);
                }
                else
                {
                    SoundManager.instance.PlaySoundAsPath("Sound/noMoneyBtn");
                }
            }
            else
            {
                SoundManager.instance.PlaySoundAsPath("Sound/noMoneyBtn");
                UIManager.Instance.GetCommonPanel().ShowTips(true, "金币不足！");
            }
        }
    }

    public void RefreshAll()
    {
        for (int i = 0; i < m_SkinBgList.Count; i++)
            m_SkinBgList[i].Refresh();
        // Runs after an unlock, so the button label and the soul count both show the new state.
        SetDesTitle(m_CurSkinBg.m_SkinData);
        m_PlayerHaveSoul.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
    }


    void SetDesTitle(Data_SkinConfig data)
    {
        // Turned back on because buff mode hides it.
        m_BGDes.gameObject.SetActive(true);
        m_DesTitle.text = data.NameCN;
        m_AbilityDes.text = data.AbilityDes;
        m_BGDes.text = data.BGDes;
        m_UnlockConditionText.text = "<Size=40>解锁条件：</Size>" + Singleton<AchievementManager>.Instance.GetUnlockCondition(data.NameEN);
        //判断装备
        if (Singleton<SkinManager>.Instance.IsUnLock(data.NameEN))
        {
            m_UnlockConditionText.gameObject.SetActive(false);
            m_UnlockCostSoul.gameObject.SetActive(false);
            if(Singleton<SkinManager>.Instance.IsEquipment(data.NameEN))
            {
                m_EquipmentBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing06_Button");
                m_EquipmentBtn.GetComponentInChildren<Text>().text = "已出战";
                m_EquipmentBtn.GetComponentInChildren<Text>().color = BtnGray;
            }
            else
            {
                m_EquipmentBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing03_Button");
                m_EquipmentBtn.GetComponentInChildren<Text>().text = "出战";
                m_EquipmentBtn.GetComponentInChildren<Text>().color = BtnYellow;
            }
            return;
        }
        else
        {
            //解锁方式 1 成就解锁  2 金币解锁
            if (data.UnLockType == 2)
            {
                m_UnlockCostSoul.gameObject.SetActive(true);
                m_UnlockCostSoulText.text = data.Soul.ToString();
                m_EquipmentBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing03_Button");
                m_EquipmentBtn.GetComponentInChildren<Text>().text = "解锁";
                m_EquipmentBtn.GetComponentInChildren<Text>().color = BtnYellow;
                m_UnlockConditionText.gameObject.SetActive(true);
            }
            else
            {
                m_EquipmentBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("Fangxing06_Button");
                m_EquipmentBtn.GetComponentInChildren<Text>().text = "未解锁";
                m_EquipmentBtn.GetComponentInChildren<Text>().color = BtnGray;
                m_UnlockConditionText.gameObject.SetActive(true);
                m_UnlockCostSoul.gameObject.SetActive(false);
            }
        }
        // Only reached for locked skins, and it overrides the two branches above: the condition
        // text stays visible only for UnLockType 1, so a locked type-2 skin ends up showing its
        // cost and no condition.
        m_UnlockConditionText.gameObject.SetActive(data.UnLockType == 1 ? true : false);
    }

    /// <summary>
    /// skinEnName carries either a skin's English name or, when isSkin is false, a buff id in
    /// string form.
    /// </summary>
    public void ShowPanel(bool isShow, string skinEnName = "", bool isSkin = true)
    {
        m_ShowModel.Show(isShow);
        // Hiding works through the CanvasGroup, so the GameObject stays active and keeps its built
        // list between openings.
        GetComponent<CanvasGroup>().alpha = isShow ?1:0;
        GetComponent<CanvasGroup>().interactable = isShow;
        GetComponent<CanvasGroup>().blocksRaycasts = isShow;

        if (isShow)
        {
            m_PlayerHaveSoul.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
            // Gallery mode, chosen by an empty or null name.
            if (string.IsNullOrEmpty(skinEnName))
            {
                m_ShowModel.Show(true);
                m_BuffLight.gameObject.SetActive(false);
                m_PanelTitle.text = "大师档案";
                m_DesTitleBG.gameObject.SetActive(true);
                m_ScrollView.gameObject.SetActive(true);
                m_EquipmentBtn.gameObject.SetActive(true);
                m_PlayerHaveSoul.transform.parent.gameObject.SetActive(true);
                // The list is built only once. Later openings reuse the entries and the last
                // selection, and only refresh what each entry shows.
                if(m_SkinBgList.Count == 0)
                {
                    m_SkinDic = Singleton<SkinManager>.Instance.GetConfig();
                    foreach (var item in m_SkinDic)
                    {
                        SkinBg bg = GameObject.Instantiate<SkinBg>(Resources.Load<SkinBg>("Prefabs/UI/MasterPanel/SkinBG"));
                        bg.m_SkinData = item.Value;
                        bg.transform.SetParent(m_Content);
                        bg.transform.localScale = Vector3.one;
                        bg.Init();
                        // Each pass of the loop gets its own bg, so every listener selects the
                        // entry it was attached to: it clears all highlights, highlights this one,
                        // fills the detail pane and swaps the model to the skin, colored by
                        // whether the skin is unlocked.
                        bg.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            SoundManager.instance.PlayBtnClick();
                            for (int i = 0; i < m_SkinBgList.Count; i++)
                                m_SkinBgList[i].ShowSelect(false);
                            bg.ShowSelect(true);
                            SetDesTitle(bg.m_SkinData);
                            m_CurSkinBg = bg;
                            m_ShowModel.ChangeSkin(m_CurSkinBg.m_SkinData.NameEN);
                            m_ShowModel.SetColor(Singleton<SkinManager>.Instance.IsUnLock(m_CurSkinBg.m_SkinData.NameEN));
                        });
                        m_SkinBgList.Add(bg);
                    }
                    // Assumes the config holds at least one skin. The last entry hides its
                    // separator line, and the first entry becomes the default selection.
                    m_SkinBgList[m_SkinBgList.Count - 1].ShowLine(false);

                    m_CurSkinBg = m_SkinBgList[0];
                    m_CurSkinBg.ShowSelect(true);
                }
                SetDesTitle(m_CurSkinBg.m_SkinData);
                m_ShowModel.ChangeSkin(m_CurSkinBg.m_SkinData.NameEN);
                m_ShowModel.SetColor(Singleton<SkinManager>.Instance.IsUnLock(m_CurSkinBg.m_SkinData.NameEN));

                // Pairs each list entry with the config value at the same position in m_SkinDic,
                // the same order that was used when the entries were created.
                int skinIndex = 0;
                foreach (var item in m_SkinDic)
                {
                    m_SkinBgList[skinIndex].Show(item.Value);
                    skinIndex++;
                }

            }
            else
            {
                // Preview modes hide the list, the title background and the equip button, so the
                // equip path cannot run without a selection.
                m_DesTitleBG.gameObject.SetActive(false);
                m_ScrollView.gameObject.SetActive(false);
                m_EquipmentBtn.gameObject.SetActive(false);
                m_UnlockConditionText.text = "<Size=40>解锁条件：</Size>" + Singleton<AchievementManager>.Instance.GetUnlockCondition(skinEnName);

                if (isSkin)
                {
                    m_ShowModel.Show(true);
                    m_BuffLight.gameObject.SetActive(false);
                    m_PanelTitle.text = Singleton<SkinManager>.Instance.GetSkinData(skinEnName).NameCN;
                    m_ShowModel.ChangeSkin(skinEnName);
                    SetDesTitle(Singleton<SkinManager>.Instance.GetSkinData(skinEnName));
                }
                else
                {
                    // Buff mode: the name is parsed with ToInt, and that id drives the
                    // description, the title, the icon and the two colors, all taken from
                    // BuffManager.
                    m_ShowModel.Show(false);
                    m_BGDes.gameObject.SetActive(false);
                    m_BuffLight.gameObject.SetActive(true);
                    m_AbilityDes.text = BuffManager.Instance.GetBuffDesAsBuffId(skinEnName.ToInt(), 0);
                    m_PanelTitle.text = BuffManager.Instance.GetBuffNameAsBuffId(skinEnName.ToInt());
                    m_BuffIcon.sprite = BuffManager.Instance.GetBuffIconAsBuffId(skinEnName.ToInt());
                    m_BuffIcon.color = BuffManager.Instance.GetRareColorAsBuffID(skinEnName.ToInt());
                    m_BuffLight.color = BuffManager.Instance.GetLightColorAsBuffID(skinEnName.ToInt());
                }
  
                m_PlayerHaveSoul.transform.parent.gameObject.SetActive(false);
            }
        }
    }

}

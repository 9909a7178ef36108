/*
 * A confirm dialog for unlocking a skin with coins, opened by MasterPanel for UnLockType 2 skins.
 * ShowPanel stores the config and shows the cost and the current balance. Confirming unlocks the
 * skin, subtracts its Soul cost, saves, and opens the unlock result panel; both close and confirm
 * put the master panel's model back, since MasterPanel hid it before opening this dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class MasterUnLockPanel : MonoBehaviour
{
    Button m_Close;
    Button m_UnLock;
    Image m_Icon;
    Text m_Tips;
    Text m_PlayerHaveSoul;
    Data_SkinConfig m_Config;
    public void Init()
    {
        m_Close = transform.Find("BG/Close").GetComponent<Button>();
        m_UnLock = transform.Find("BG/LevelUpBtn").GetComponent<Button>();
        m_Icon = transform.Find("BG/SkinBG/SkinIcon").GetComponent<Image>();
        m_Tips = transform.Find("BG/SkinBG/Tips").GetComponent<Text>();
        m_PlayerHaveSoul = transform.Find("Soul/Text").GetComponent<Text>();
        m_Close.onClick.AddListener(()=> { SoundManager.instance.PlayBtnClick(); gameObject.SetActive(false);
            UIManager.Instance.GetMasterPanel().m_ShowModel.Show(true);
        });
        // OnBtnClick runs before RefreshAll so that the master panel redraws with the skin already
        // unlocked and the lower balance.
        m_UnLock.onClick.AddListener(() => { SoundManager.instance.PlayBtnClick(); OnBtnClick(); 
            UIManager.Instance.GetMasterPanel().m_ShowModel.Show(true);
            UIManager.Instance.GetMasterPanel().RefreshAll();
        });
    }

    public void ShowPanel(bool show, Data_SkinConfig config)
    {
        gameObject.SetActive(show);
        if(show)
        {
            m_Config = config;
            m_PlayerHaveSoul.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
            m_Icon.sprite = Singleton<SpriteManager>.Instance.GetIcon(config.NameEN);
            m_Tips.text = "确定消耗<Color=#FFEF3B>" + m_Config.Soul + "</Color>金币解锁该角色？";
        }
    }

    /// <summary>
    /// Does not check the balance again; it relies on the check MasterPanel made before opening.
    /// For example, a cost of 300 calls AddSoul(-300) and then saves it.
    /// </summary>
    void OnBtnClick()
    {
        Singleton<SkinManager>.Instance.UnLock(m_Config.NameEN);
        BuffManager.Instance.AddSoul(-m_Config.Soul);
        BuffManager.Instance.SaveBuffSaveData();
        gameObject.SetActive(false);
        SoundManager.instance.PlaySoundAsPath("Sound/skillUp");
        UIManager.Instance.GetUnLockPanel().ShowPanel(true, m_Config.NameEN, true);
    }
}

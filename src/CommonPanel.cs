/*
 * Drives three pop-ups under this object: a buff description card, a text tip that hides itself,
 * and a confirm panel with Sure and Clean buttons. Init must run first, because it looks up every
 * child by path, wires both buttons and builds the one-second timer that the other methods and
 * Update rely on. The tip closes only because Update ticks that timer each frame.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// 各种基础弹窗提示面板
/// </summary>
public class CommonPanel : MonoBehaviour
{
    private Transform m_BuffDes;
    private Text m_Name;
    private Text m_Des;
    private Text m_Rare;

    private Transform m_Tips;
    private Text m_TipsText;
    private Timer m_Timer;

    private Transform m_BtnTipsPanel;
    private Text m_BtnTips;
    private Button m_BtnTipsSureBtn;
    private Button m_BtnTipsCleanBtn;
    /// <summary>
    /// Callback for the Sure button; each ShowBtnTipsPanle call replaces it, and the Clean button
    /// never invokes it.
    /// </summary>
    private Action OnSure;


    public void Init()
    {
        m_BuffDes = transform.Find("BuffDesTop");
        m_Tips = transform.Find("Tips");
        
        m_Name = m_BuffDes.transform.Find("Title").GetComponent<Text>();
        m_Des = m_BuffDes.transform.Find("Text").GetComponent<Text>();
        m_Rare = m_BuffDes.transform.Find("Rare").GetComponent<Text>();
        
        m_TipsText = m_Tips.transform.Find("Text").GetComponent<Text>();
    
        // One-second timer whose completion hides the tip; ShowTips restarts it.
        m_Timer = new Timer(1).OnComplete(() =>
        {
            ShowTips(false);
        });
        m_Timer.SetUseRealyTime();

        m_BtnTipsPanel = transform.Find("BtnTips");
        m_BtnTips = transform.Find("BtnTips/Text").GetComponent<Text>();
        m_BtnTipsSureBtn = transform.Find("BtnTips/Sure").GetComponent<Button>();
        m_BtnTipsCleanBtn = transform.Find("BtnTips/Clean").GetComponent<Button>();
        
        m_BtnTipsCleanBtn.onClick.AddListener(() =>
        {
            m_BtnTipsPanel.gameObject.SetActive(false);
        });
        m_BtnTipsSureBtn.onClick.AddListener(() =>
        {
            // The callback runs before the panel is hidden.
            OnSure?.Invoke();
            m_BtnTipsPanel.gameObject.SetActive(false);
        });
    }

    public void ShowBtnTipsPanle(bool show, string text = "", Action onSure = null)
    {
        m_BtnTipsPanel.gameObject.SetActive(show);
        m_BtnTips.text = text;
        OnSure = onSure;

    }

    public void ShowBuffDes(bool show, int buffId = -1)
    {
        m_BuffDes.gameObject.SetActive(show);
        if (show)
        {
            m_Name.text = BuffManager.Instance.GetBuffNameAsBuffId(buffId);
            var level = BuffManager.Instance.GetCurBuffLevel(buffId);
            // Level is capped below the max and then shifted down by one for the lookup: with max
            // 3 and current level 3, level becomes 2 and index 1 is read; current level 1 reads
            // index 0.
            if (level >= BuffManager.Instance.GetBuffMaxLevel(buffId))
            {
                level = BuffManager.Instance.GetBuffMaxLevel(buffId)-1;
            }
            m_Des.text = BuffManager.Instance.GetCardSelectDes(buffId, level-1);
            m_Rare.text = BuffManager.Instance.GetRareStrAsBuffID(buffId);
            m_Rare.color = BuffManager.Instance.GetRareColorAsBuffID(buffId);
        }
    }
    
    public void ShowTips(bool show, string tip = "")
    {
        // Restarts on every call, hide calls included, so each new tip gets a full second.
        m_Timer.Start();
        m_Tips.gameObject.SetActive(show);
        m_TipsText.text = tip;
    }

    public void Update()
    {
        // Without this tick the tip never hides itself.
        m_Timer.Update();
    }
}

/*
 * Runs the continue-or-end screen. ShowPanel resets the buttons and starts a countdown, and Update
 * redraws the remaining seconds each frame and opens the end panel when they run out. Either ad
 * button stops the countdown and swaps the buttons for the AdPlayTips button, whose click
 * resurrects the player and returns to the fight. GoToEnd skips straight to the end panel. Awake
 * must run before ShowPanel, which uses the cached buttons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class AdPanel : MonoBehaviour
{
    /// <summary>
    /// Countdown length in seconds; also used for the number sprite and the slider fill.
    /// </summary>
    private float m_CountNumCd = 6;



    private Button m_AdBtn;
    private Button m_AdTextBtn;
    private Image m_Slider;
    private Image m_Num;
    private Timer m_CountDown;
    private Button m_NextBtn;
    private Transform m_Btns;

    private bool m_IsCountDown;

    private Button GotoEndPanelBtn;

    private Animator m_AdBtnAni;

    private void Awake()
    {
        m_Btns = transform.Find("Btns");
        m_AdBtn= transform.Find("Btns/ADBtn").GetComponent<Button>();
        m_AdTextBtn=transform.Find("Btns/Text").GetComponent<Button>();
        m_NextBtn=transform.Find("AdPlayTips").GetComponent<Button>();
        m_Slider = transform.Find("Btns/SliderBG/Slider").GetComponent<Image>();
        m_Num=transform.Find("Btns/SliderBG/Num").GetComponent<Image>();

        m_CountDown = new Timer(m_CountNumCd, false);
        m_CountDown.OnComplete(null);

        m_AdBtnAni = m_AdBtn.GetComponent<Animator>();

        m_AdBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            m_NextBtn.gameObject.SetActive(true);
            m_Btns.gameObject.SetActive(false);
            m_CountDown.Stop();
            GotoEndPanelBtn.gameObject.SetActive(false);
        });

        m_AdTextBtn.onClick.AddListener(() =>

        {
            m_NextBtn.gameObject.SetActive(true);
            m_Btns.gameObject.SetActive(false);
            m_CountDown.Stop();
            GotoEndPanelBtn.gameObject.SetActive(false);
        });

        m_NextBtn.onClick.AddListener(() =>
        {
            PlayAdOnGameEnd();
        });

        m_NextBtn.gameObject.SetActive(false);


        GotoEndPanelBtn = transform.Find("GoToEnd").GetComponent<Button>();
        GotoEndPanelBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            m_IsCountDown = false;
            m_CountDown.Stop();
            UIManager.Instance.SetEndPanel();
        });


    }

    private void Update()
    {
        m_CountDown.Update();
        // The remaining seconds are truncated, e.g. 6 minus a current time of 2.4 gives 3 and the
        // sprite "number3".
        int secondsLeft = (int)(m_CountNumCd - m_CountDown.GetCurTime());
        m_Num.sprite=SpriteManager.Instance.GetIcon("number" + secondsLeft);
        m_Slider.fillAmount = MathfUtil.Normalized(secondsLeft, m_CountNumCd, 0);

        // m_IsCountDown makes the end panel open once: it is cleared here and by GoToEnd, and set
        // only by ShowPanel. Zero is reached as soon as less than one second is left, since the
        // cast truncates, e.g. 0.7 becomes 0.
        if (m_IsCountDown)
        {
            if ((int)(m_CountNumCd-m_CountDown.GetCurTime()) == 0)
            {
                m_IsCountDown = false;
                m_CountDown.Stop();
                UIManager.Instance.SetEndPanel();
            }
        }
    }
    

    private void PlayAdOnGameEnd()
    {
        m_CountDown.Stop();

        SoundManager.instance.PlayBtnClick();
        UIManager.Instance.ShowFight();
        PlayerRole.Instance.PlayerResurrected();
        PlayerRole.Instance.gameObject.SetActive(true);
        PlayerRole.Instance.ChangeState(E_AniState.Idle);
        GameManager.Instance.SetPlayAdOnGameEnd(true);
    }
    public void ShowPanel(bool show)
    {
        GetComponent<CanvasGroup>().alpha = show ? 1 : 0;
        GetComponent<CanvasGroup>().interactable = show;
        GetComponent<CanvasGroup>().blocksRaycasts = show;

        m_Btns.gameObject.SetActive(true);
        m_NextBtn.gameObject.SetActive(false);
        GotoEndPanelBtn.gameObject.SetActive(true);
        if (show)
        {
            // Only showing restarts the timer; hiding still resets the buttons for the next
            // showing.
            m_CountDown.ResetStart();
            m_IsCountDown = true;
            m_AdBtnAni.Play("ContinueAni");
        }

        UIManager.Instance.GetCardSelectPanel().Show(show,false);
    }



}

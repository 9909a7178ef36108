/*
 * A tutorial overlay for the fight scene. ShowText pauses the game and shows a speech bubble, and
 * the Next button runs the callback that was stored with it. OnGameStart begins the sequence: it
 * blocks all four buttons, and its callback unblocks them and starts the move-button animations.
 * Touching left or right during that step closes the overlay, starts enemy spawning and resumes
 * the game. The defense button has to stay pressed for 0.25 s, measured by m_Timer, which is
 * ticked only from this component's Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoobTips : MonoBehaviour
{

    Text m_Text;
    public Animator m_SkillAni;
    public Animator m_DefAni;
    public Animator m_LeftAni;
    public Animator m_RightAni;
    public MyButton m_SkillBtn;
    public MyButton m_DefBtn;
    public MyButton m_LeftBtn;
    public MyButton m_RightBtn;
    public GameObject m_DefTips;
    public Button m_Next;

    CanvasGroup m_CanvasGroup;
    System.Action m_Action;
    /// <summary>
    /// Set to true by the OnGameStart callback and read by the move-button handlers.
    /// </summary>
    public bool m_IsMove;

    Timer m_Timer;
    public void Init()
    {
        m_DefTips.gameObject.SetActive(false);
        // When it completes, which happens only if the defense button is held the full 0.25 s, it
        // ends the defense tip and resumes the game.
        m_Timer = new Timer(0.25f, false);
        m_Timer.SetUseRealyTime();
        m_Timer.OnComplete(()=> {
            if (UIManager.Instance.GetFightPanel().IsNoobTipShow())
            {
                m_DefTips.gameObject.SetActive(false);
                GameManager.Instance.GameContinue();
                UIManager.Instance.GetFightPanel().ShowNoobTip(false, false);
            }
        });
        m_CanvasGroup = transform.GetComponent<CanvasGroup>();
        m_Text = transform.Find("Hero/Qipao/Text").GetComponent<Text>();
        m_Next.onClick.AddListener(()=> {
            transform.Find("Hero").gameObject.SetActive(false); m_Next.gameObject.SetActive(false); 
            m_Action?.Invoke();
            // Resets the scale the button animation may have left on it.
            m_Next.transform.localScale = Vector3.one;
        });
        m_LeftBtn.OnEnterOnce = () =>
        {
            // Both move handlers check m_LeftAni.enabled, because PlayMoveBtnAni turns the two
            // animators on and off together and that makes it the flag for the move step being
            // active.
            if(m_IsMove && m_LeftAni.enabled)
            {
                gameObject.SetActive(false);
                PlayMoveBtnAni(false);
                EnemyManager.Instance.StartCreatEnemy();
                GameManager.Instance.GameContinue();
            }
        };
        m_RightBtn.OnEnterOnce += () =>
        {
            if (m_IsMove && m_LeftAni.enabled)
            {
                gameObject.SetActive(false);
                PlayMoveBtnAni(false);
                EnemyManager.Instance.StartCreatEnemy();
                GameManager.Instance.GameContinue();
            }
        };

        // Pressing the defense button starts the hold timer; releasing it early shows m_DefTips on
        // top and stops the timer, so the player has to press again.
        m_DefBtn.OnEnterOnce += () => { if (UIManager.Instance.GetFightPanel().IsNoobTipShow()) m_Timer.Start(); };

        m_DefBtn.OnExit += () =>
        {
            if (UIManager.Instance.GetFightPanel().IsNoobTipShow())
            {
                m_DefTips.gameObject.SetActive(true);
                m_DefTips.transform.SetAsLastSibling();
                m_Timer.Stop();
            }
        };
        gameObject.SetActive(false);
    }

    public void SetShow(bool show)
    {
        m_CanvasGroup.alpha = show ? 1 : 0;
        m_CanvasGroup.blocksRaycasts = show;
        m_CanvasGroup.interactable = show;
    }

    public void ShowText(bool show, string text, System.Action action, bool showBtn = true)
    {
        gameObject.SetActive(true);
        transform.Find("Hero").gameObject.SetActive(true);
        m_Text.text = text;
        GameManager.Instance.GamePause();
        m_Action = action;
        // showBtn false leaves no Next button, so the stored action does not run from here.
        m_Next.gameObject.SetActive(showBtn);
        m_Next.GetComponent<Animator>().Play("NoobBtn2");
    }

    public void InteractableBtn(bool show)
    {
        m_SkillBtn.gameObject.SetActive(show);
        m_DefBtn.gameObject.SetActive(show);
    }


    public void PlayMoveBtnAni(bool isPlay)
    {
        if (isPlay)
        {
            m_LeftAni.enabled = true;
            m_LeftAni.Play("NoobBtn2");
            m_RightAni.enabled = true;
            m_RightAni.Play("NoobBtn2");
        }
        else
        {
            // Also resets the scale, because the animation can stop partway through a scaled
            // frame.
            m_LeftAni.enabled = false;
            m_RightAni.enabled = false;
            m_LeftAni.transform.localScale = Vector3.one;
            m_RightAni.transform.localScale = Vector3.one;
        }
    }

    public void CanBtnOnClick(bool isCan)
    {
        m_SkillBtn.image.raycastTarget = isCan;
        m_DefBtn.image.raycastTarget = isCan;
        m_LeftBtn.image.raycastTarget = isCan;
        m_RightBtn.image.raycastTarget = isCan;
    }

    public void OnGameStart()
    {
        // Moved to the bottom of the sibling order, so it draws behind the other buttons.
        m_SkillBtn.transform.SetAsFirstSibling();
        CanBtnOnClick(false);
        ShowText(true, "俺是来入白刃的，得先找人，找人，找人出刀你知道不！快带我去<Color=#F95D24><Size=55>找人砍我！</size></Color>", ()=> 
        {
            UIManager.Instance.GetFightPanel().GetNoobTips().CanBtnOnClick(true);
            PlayMoveBtnAni(true);
            // Moving the move buttons to the top draws them above the overlay's other children.
            m_LeftBtn.transform.SetAsLastSibling();
            m_RightBtn.transform.SetAsLastSibling();
            m_IsMove = true;
        }, true);
    }

    public void OnReset()
    {
        CanBtnOnClick(true);
        PlayMoveBtnAni(false);
        InteractableBtn(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The timer does not tick by itself; it only advances here while this object is active.
    /// </summary>
    public void Update()
    {
        if (m_Timer.IsStart())
            m_Timer.Update();
    }
}

/*
 * Drives the in-fight HUD: Init looks up child widgets by path and wires button callbacks to
 * PlayerRole actions. Update then polls UIManager, ScoreManager, EnemyManager and PlayerRole each
 * frame to redraw the anger and knife bars, the counters and the skill-button sprites. The other
 * public methods are called from elsewhere to show tips, the title, buffs and a dart warning. Init
 * must run before Update or LateUpdate, because most widget fields are only filled there.
 * m_LastKey tracks the direction held through either the Left/Right buttons or MoveBtn, and the
 * two dart timers advance only from Update.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FightPanel : MonoBehaviour
{
    public Button ChangeBtn;
    //左移
    private MyButton m_LeftBtn;
    //右移
    private MyButton m_RightBtn;
    //格挡
    private MyButton m_DefBtn;
    private Button m_Puase;
    private MyButton m_SkillBtn;
    private Image m_AngetBar;
    private Transform m_NoobTip;
    public MoveBtn m_MoveBtn;
    MyButton m_SkillNewBtn;
    private Tweener m_AngerTween;
    UIAllScore m_KillNum;
    Image m_AngerMaxPowerBar;
    Animation m_AngerAni;
    bool m_IsSkill;
    Transform m_DefHitTrans;
    DefHitNum m_DefHitNum;
    Image m_PowerImg;
    bool m_IsShowPowerImg;
    [HideInInspector]
    public KeyCode m_LastKey;
    [HideInInspector]
    public AddScore m_AddScoreNum;
    [HideInInspector]
    public AddScore m_AddSoulNum;
    Image DefLogoImg;
    UIAllScore m_SurvivEnemy;

    [HideInInspector]
    public PlayerQIPao m_Qipao;

    Animation m_TitleAni;
    Text m_TitleText;

    Image m_KnifeBar;
    Animation m_KnifeAni;
    Image m_KnifePowerBar;
    float m_LastKnifeValue;

    bool m_IsFire;
    Image m_DefHitImg;

    FightPanelBuff m_FightBuff;

    NoobTips m_NoobTips;

    KeySet m_KeySet;

    Animator m_DartTip;
    Timer waitTimer;
    Timer flashTime;

    public bool UseNewMove = true;

    bool m_IsMoveTip = false;

    /// <summary>
    /// Ends the dash tutorial when the player dashes. This happens only while the tip overlay is
    /// visible and m_IsMoveTip is false: it fades the power bar out, resumes the game and hides the
    /// tip.
    /// </summary>
    private void OnDashGameTips()
    {
        if (UIManager.Instance.GetFightPanel().IsNoobTipShow() && !m_IsMoveTip)
        {
            ShowPowerImg(0);
            GameManager.Instance.GameContinue();
            UIManager.Instance.GetFightPanel().ShowNoobTip(false, false);
        }
    }

    /// <summary>
    /// Call once before the panel is used; a second call would add the pause, ChangeBtn and
    /// OnMoveValue listeners again.
    /// </summary>
    public void Init()
    {
        Singleton<SaveManager>.Instance.SetPlayDay();
        m_Puase = transform.Find("Top/Pause").GetComponent<Button>();
        m_Puase.onClick.AddListener(UIManager.Instance.ShowPause);
        m_AngetBar = transform.Find("AngerBar/Bar").GetComponent<Image>();
        m_SkillBtn = transform.Find("Down/Skill").GetComponent<MyButton>();
        m_KillNum = transform.Find("Top/KillNum/Score").GetComponent<UIAllScore>(); 
        m_AngerAni = transform.Find("AngerBar/MaxPower").GetComponent<Animation>();
        m_AngerMaxPowerBar = transform.Find("AngerBar/MaxPower").GetComponent<Image>();
        m_LeftBtn = transform.Find("Down/Left").GetComponent<MyButton>();
        m_RightBtn = transform.Find("Down/Right").GetComponent<MyButton>();
        m_DefBtn = transform.Find("Down/Def").GetComponent<MyButton>();
        m_MoveBtn = transform.Find("Down/MoveBtn").GetComponent<MoveBtn>();
        m_SkillNewBtn = transform.Find("Down/SkillBtn").GetComponent<MyButton>();
        m_MoveBtn.OnMoveValue += OnMoveBtn;
        // OnEnterOnce plays the click sound, and OnEnter/OnExit start and stop running. The bool
        // passed to Run and RunToIdle is true here and false for the right button.
        m_LeftBtn.OnEnterOnce = SoundManager.instance.PlayBtnClick;
        m_LeftBtn.OnEnter = () =>
        {
            PlayerRole.Instance.Run(true);
            m_LastKey = KeyCode.A;
        };
        m_LeftBtn.OnExit = () =>
        {
            PlayerRole.Instance.RunToIdle(true);
            m_LastKey = KeyCode.None;
        };
        m_LeftBtn.OnDouble = () =>
        {
            OnMoveBtn(MoveBtn.E_MoveType.LeftDash);
        };
        m_RightBtn.OnEnterOnce = SoundManager.instance.PlayBtnClick;
        m_RightBtn.OnEnter = () =>
        {
            PlayerRole.Instance.Run(false);
            m_LastKey = KeyCode.D;
        };
        m_RightBtn.OnExit = () =>
        {
            PlayerRole.Instance.RunToIdle(false);
            m_LastKey = KeyCode.None;
        };
        m_RightBtn.OnDouble = () =>
        {
            OnMoveBtn(MoveBtn.E_MoveType.LeftDash);
        };
        m_DefBtn.OnEnterOnce = SoundManager.instance.PlayBtnClick;
        // When a shockwave is available, the press fires it, consumes the flag and sets m_IsFire
        // so that neither this press nor its release enters the defend pose. Otherwise the press
        // starts DefReady.
        m_DefBtn.OnEnter = () =>
        {
            if (BuffManager.Instance.GetIsCanShockWave())
            {
                PlayerRole.Instance.Fire();
                BuffManager.Instance.SetIsCanShockWave(false);
                m_IsFire = true;
                return;
            }
            // While m_IsFire is set, further OnEnter calls during the same press are ignored.
            if (m_IsFire)
                return;
            PlayerRole.Instance.DefReady();
        };
        // The release returns to idle only if this press did not fire, then clears m_IsFire for
        // the next press.
        m_DefBtn.OnExit = () =>
        {
            if (!m_IsFire)
            {
                PlayerRole.Instance.DefToIdle();
            }
            m_IsFire = false;
        };
        m_SkillBtn.OnEnterOnce = SoundManager.instance.PlayBtnClick;
        m_SkillBtn.OnEnter = () =>
        {
            StartSkill();
        };
        m_SkillNewBtn.OnEnterOnce = SoundManager.instance.PlayBtnClick;
        m_SkillNewBtn.OnEnter = () =>
        {
            UseSkill();
        };
        m_DefHitTrans = transform.Find("DefHitNum");
        m_DefHitNum = transform.Find("DefHitNum/Score").GetComponent<DefHitNum>();
        m_PowerImg = transform.Find("PowerBg/Power").GetComponent<Image>();
        m_AddScoreNum = transform.Find("Top/AddScoreBG/Text/AddScore").GetComponent<AddScore>();
        m_AddSoulNum = transform.Find("Top/AddSoulBg/Text/AddScore").GetComponent<AddScore>();
        DefLogoImg = transform.Find("Logo").GetComponent<Image>();
        m_Qipao = transform.Find("PlayerQiPao").GetComponent<PlayerQIPao>();
        m_TitleAni = transform.Find("Title").GetComponent<Animation>();
        m_TitleText = m_TitleAni.GetComponentInChildren<Text>();
        m_SurvivEnemy = transform.Find("Top/SurvivEnemy/Score").GetComponent<UIAllScore>();
        m_KnifeBar = transform.Find("knifeBar/Bar").GetComponent<Image>();
        m_KnifeAni = transform.Find("knifeBar/MaxPower").GetComponent<Animation>();
        m_KnifePowerBar = transform.Find("knifeBar/MaxPower").GetComponent<Image>();
        m_FightBuff = transform.Find("Top/Buff").GetComponent<FightPanelBuff>();
        m_FightBuff.Init();
        m_DefHitImg = transform.Find("DefHit/BG").GetComponent<Image>();
        m_NoobTip = transform.Find("Down/NoobTips");
        m_NoobTips = transform.Find("Down/NoobTips").GetComponent<NoobTips>();
        m_NoobTips.Init();
        m_KeySet = transform.Find("Down/KeySet").GetComponent<KeySet>();
        m_KeySet.Init();
        m_DartTip = transform.Find("Root/DartTip").GetComponent<Animator>();

        ChangeBtn.onClick.AddListener(() =>
        {
            OnChange();
        });
    }

    /// <summary>
    /// Swaps between the two control layouts. The first line flips MoveBtn, and each following line
    /// reads its new state. For example, if MoveBtn was active it turns off, so Left, Right and the
    /// old skill button turn on and the new skill button turns off.
    /// </summary>
    void OnChange()
    {
        m_MoveBtn.transform.gameObject.SetActive(!m_MoveBtn.gameObject.activeSelf);
        m_LeftBtn.transform.gameObject.SetActive(!m_MoveBtn.gameObject.activeSelf);
        m_RightBtn.transform.gameObject.SetActive(!m_MoveBtn.gameObject.activeSelf);
        m_SkillNewBtn.transform.gameObject.SetActive(m_MoveBtn.gameObject.activeSelf);
        m_SkillBtn.transform.gameObject.SetActive(!m_MoveBtn.gameObject.activeSelf);
    }

    /// <summary>
    /// Turns a MoveBtn event, or a double tap on Left/Right, into player actions and keeps
    /// m_LastKey in step: A for left, D for right, None when stopping.
    /// </summary>
    private void OnMoveBtn(MoveBtn.E_MoveType moveType)
    {
        switch (moveType)
        {
            case MoveBtn.E_MoveType.None:
                PlayerRole.Instance.RunToIdle();
                m_LastKey = KeyCode.None;
                break;
            // RunStop differs from None only in also resetting the MoveBtn through OnMoveBtnRest.
            case MoveBtn.E_MoveType.RunStop:
                PlayerRole.Instance.RunToIdle();
                m_MoveBtn.OnMoveBtnRest();
                m_LastKey = KeyCode.None;
                break;
            case MoveBtn.E_MoveType.Left:
                Debug.Log("左绿");
                PlayerRole.Instance.Run(moveType);
                m_MoveBtn.ShowImg(true, false);
                m_LastKey = KeyCode.A;
                break;
            case MoveBtn.E_MoveType.Right:
                Debug.Log("右绿");
                PlayerRole.Instance.Run(moveType);
                m_MoveBtn.ShowImg(false, false);
                m_LastKey = KeyCode.D;
                break;
            // Both dash types share one path. The highlighted arrow is chosen from
            // PlayerRole.GetDir after Dash, with -1 taken as left, rather than from the event
            // type.
            case MoveBtn.E_MoveType.LeftDash:
            case MoveBtn.E_MoveType.RightDash:
                OnDashGameTips();
                PlayerRole.Instance.Dash();
                if (PlayerRole.Instance.GetDir() == -1)
                    m_MoveBtn.ShowImg(true, true);
                else
                {
                    m_MoveBtn.ShowImg(false, true);
                }
                break;
        }
    }

    /// <summary>
    /// At exactly 100 anger the old skill button fires the skill; at any other value it dashes.
    /// This matches the dash1 sprite that Update shows below full.
    /// </summary>
    void StartSkill()
    {
        if (UIManager.Instance.GetAngerKill() == 100)
        {
            PlayerRole.Instance.ChangeSkill();
            return;
        }

        PlayerRole.Instance.Dash();
    }

    /// <summary>
    /// The new skill button does nothing below 100 anger.
    /// </summary>
    void UseSkill()
    {
        if (UIManager.Instance.GetAngerKill() == 100)
        {
            PlayerRole.Instance.ChangeSkill();
        }
    }

    public NoobTips GetNoobTips()
    {
        return m_NoobTips;
    }
    
    /// <summary>
    /// Shows or hides the tutorial overlay, and a show request while it is already visible is
    /// ignored. isDash chooses the double-tap dash tip, which highlights Left/Right and hides the
    /// hero image, or the hold-defend tip, which highlights Def.
    /// </summary>
    public void ShowNoobTip(bool isDash,bool show)
    {
        if (m_NoobTip.gameObject.activeSelf)
        {
            if (show)
            {
                return;
            }
        }
        m_NoobTip.gameObject.SetActive(show);

        PlayerRole.Instance.ShowNoobTip(show);
        m_NoobTip.transform.Find("Hero").gameObject.SetActive(!isDash);
        // Moving the tip to the last sibling draws it above the other children of its parent.
        m_NoobTip.transform.SetAsLastSibling();

        // Hiding stops the highlight animators and restores scales. Skill and Def go back to x =
        // -1, so they stay mirrored, while Left and Right return to 1.
        if (!show)
        {
            m_SkillBtn.transform.GetComponent<Animator>().enabled = false;
            m_DefBtn.transform.GetComponent<Animator>().enabled = false;
            m_SkillBtn.transform.localScale = new Vector3(-1, 1, 1);
            m_DefBtn.transform.localScale = new Vector3(-1, 1, 1);

            m_LeftBtn.transform.GetComponent<Animator>().enabled = false;
            m_RightBtn.transform.GetComponent<Animator>().enabled = false;
            m_LeftBtn.transform.localScale = new Vector3(1, 1, 1);
            m_RightBtn.transform.localScale = new Vector3(1, 1, 1);
            return;
        }

        m_NoobTips.InteractableBtn(true);
        // Within a UGUI parent, sibling order sets draw order and raycast priority. The
        // highlighted buttons are moved after NoobTips so they sit above the overlay and stay
        // tappable, and the others are moved before it.
        if (isDash)
        {
            m_DefBtn.transform.SetAsFirstSibling();
            m_NoobTips.transform.SetAsLastSibling();
            m_LeftBtn.transform.SetAsLastSibling();
            m_RightBtn.transform.SetAsLastSibling();
            // CanBtnOnClick is turned off around ShowText and turned back on once the highlight
            // animation has started.
            m_NoobTips.CanBtnOnClick(false);
            m_NoobTips.ShowText(true, "新手提示：<Color=#F95D24><Size=55>双击</size></Color>任意方向的移动按钮立即<Color=#F95D24><Size=55>闪避</size></Color>", () => { }, false);
            
            m_LeftBtn.transform.GetComponent<Animator>().enabled = true;
            m_LeftBtn.transform.GetComponent<Animator>().Play("NoobBtn2");
            m_RightBtn.transform.GetComponent<Animator>().enabled = true;
            m_RightBtn.transform.GetComponent<Animator>().Play("NoobBtn2");

            m_NoobTips.CanBtnOnClick(true);
        }
        else
        {
            m_LeftBtn.transform.SetAsFirstSibling();
            m_RightBtn.transform.SetAsFirstSibling();
            m_NoobTips.transform.SetAsLastSibling();
            m_SkillBtn.transform.SetAsFirstSibling();
            m_DefBtn.transform.SetAsLastSibling();
            m_NoobTips.CanBtnOnClick(false);
            m_NoobTips.ShowText(true, "新手提示：<Color=#F95D24><Size=55>【按住】</size>入白刃按钮!!!</Color>", () => { }, false);
            m_DefBtn.transform.GetComponent<Animator>().enabled = true;
            m_DefBtn.transform.GetComponent<Animator>().Play("NoobBtn");
            m_NoobTips.CanBtnOnClick(true);
        }
    }
    public bool IsNoobTipShow()
    {
        return m_NoobTip.gameObject.activeSelf;
    }

    /// <summary>
    /// Acts only at exactly 100 anger. It sets both skill buttons to skill2, fires the skill, sets
    /// m_IsSkill and tweens UIManager.m_AngerKill down to 0 over SkillTimer plus 0.5 s. With a
    /// SkillTimer of 5, the bar drains over 5.5 s. On completion the max-power animation is hidden
    /// and m_IsSkill cleared, so Update can switch the old button back to dash1.
    /// </summary>
    public void OnSkillBtn()
    {
        if (UIManager.Instance.GetAngerKill() == 100)
        {
            m_SkillBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("skill2");
            m_SkillNewBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("skill2");
            PlayerRole.Instance.ChangeSkill();
            m_IsSkill = true;
            float value = ((PlayerSkill)PlayerRole.Instance.GetRoleState(E_AniState.Skill)).SkillTimer;

            // The tween handle is kept so ResetUI can complete it early.
            m_AngerTween = DOTween.To(() => UIManager.Instance.m_AngerKill, (x) =>
            {
                UIManager.Instance.m_AngerKill = x;
            }, 0, value + 0.5f)
             .OnComplete(() =>
             {
                 m_AngerAni.gameObject.SetActive(false);
                 m_AngerAni.Stop();
                 m_IsSkill = false;
             });
        }
    }

    /// <summary>
    /// Bars and counters update every frame even while paused; only the dart timers depend on the
    /// game being started and not paused.
    /// </summary>
    public void Update()
    {
        if (GameManager.Instance.IsGameStart() && GameManager.Instance.IsGamePause() == false)
        {
            waitTimer?.Update();
            flashTime?.Update();
        }

        m_AngetBar.fillAmount = MathfUtil.Normalized(UIManager.Instance.GetAngerKill(), 100f, 0f);
        m_AngerMaxPowerBar.fillAmount = MathfUtil.Normalized(UIManager.Instance.GetAngerKill(), 100f, 0f);

        // At full anger both buttons switch to skill1. Comparing sprite names makes the swap and
        // the animation restart happen only on the first full frame, not every frame.
        if (m_AngetBar.fillAmount == 1)
        {
            if (m_SkillBtn.image.sprite.name != "skill1")
            {
                m_AngerAni.gameObject.SetActive(true);
                m_SkillBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("skill1");
                m_SkillBtn.spriteState = new SpriteState()
                {
                    pressedSprite = Singleton<SpriteManager>.Instance.GetIcon("skill2")
                };

                m_SkillNewBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("skill1");
                m_SkillNewBtn.spriteState = new SpriteState()
                {
                    pressedSprite = Singleton<SpriteManager>.Instance.GetIcon("skill3")
                };
                m_AngerAni.Play();
            }
        }
        else
        {
            // Below full anger the old button returns to dash1 unless a skill is running.
            if (m_SkillBtn.image.sprite.name != "dash1" && !m_IsSkill)
            {
                m_SkillBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("dash1");
                m_SkillBtn.spriteState = new SpriteState()
                {
                    pressedSprite = Singleton<SpriteManager>.Instance.GetIcon("dash2")
                };
            }

            // The new button shows skill4 below full. During a skill the next check replaces it
            // with skill3, so each frame it is set to skill4 and then back to skill3.
            if (m_SkillNewBtn.image.sprite.name != "skill4")
            {
                
                m_SkillNewBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("skill4");
            }

            if (m_IsSkill && m_SkillNewBtn.image.sprite.name != "skill3")
            {
                m_SkillNewBtn.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("skill3");
            }
        }

        m_KillNum.ShowNumBer(ScoreManager.Instance.GetKillEnemy(), false, null);
        m_SurvivEnemy.ShowNumBer(EnemyManager.Instance.GetSurvivingEnemy(), false, null);

        // The defend button cannot be pressed while the player is in the Weak state.
        if (PlayerRole.Instance.GetCurState() == E_AniState.Weak)
        {
            m_DefBtn.interactable = false;
        }
        else
        {
            m_DefBtn.interactable = true;
        }

        m_AddScoreNum.ShowNumBer(ScoreManager.Instance.GetCurKillEnemyScore(), true, null);
        m_AddSoulNum.ShowNumBer(ScoreManager.Instance.GetSoul(), false, new byte[]{ 255,239,59,255});

        // The knife power overlay copies the bar fill, so both images always show the same amount.
        m_KnifeBar.fillAmount = MathfUtil.Normalized(ScoreManager.Instance.GetSnatchknife(), ScoreManager.Instance.MaxSnatchknifeValule, 0);
        m_KnifePowerBar.fillAmount = m_KnifeBar.fillAmount;

        //满时
        if (!ScoreManager.Instance.GetKnifeState() && m_LastKnifeValue != 1 && m_KnifeBar.fillAmount == 1)
        {
            // Full-bar transitions compare against m_LastKnifeValue from the previous frame.
            // maxPower starts only on the frame the bar first reaches 1 while the knife state is
            // off. The overlay is hidden when the knife state is on and the bar stayed at 1 across
            // two frames.
            m_KnifeAni.gameObject.SetActive(true);
            m_KnifeAni.Play("maxPower");
        }
        else if (ScoreManager.Instance.GetKnifeState() && m_LastKnifeValue == 1 && m_KnifeBar.fillAmount == 1)
        {
            m_KnifeAni.gameObject.SetActive(false);
        }

        //衰减时
        if (ScoreManager.Instance.GetKnifeState() && m_KnifeBar.fillAmount <= 0.1f)
        {
            // While the knife state is on and the bar has drained to 0.1 or less, maxPower2 plays.
            // The IsPlaying check stops it from restarting every frame.
            m_KnifeAni.gameObject.SetActive(true);
            if (!m_KnifeAni.IsPlaying("maxPower2"))
                m_KnifeAni.Play("maxPower2");
        }

        if (!ScoreManager.Instance.GetKnifeState() && m_KnifeBar.fillAmount <= 0 && m_KnifeAni.isPlaying)
        {
            // Once the knife state is off and the bar is empty, a still-playing animation's object
            // is hidden.
            m_KnifeAni.gameObject.SetActive(false);
        }

        // Stored for the next frame's full-bar checks above.
        m_LastKnifeValue = m_KnifeBar.fillAmount;

        // The def-hit ring fill is 1 minus GetCurNor; for example, 0.25 gives a fill of 0.75.
        m_DefHitImg.fillAmount = 1 - ScoreManager.Instance.GetDefHitTImer().GetCurNor();
    }

    /// <summary>
    /// Fills the rich-text title with the saved day and perfect-landing counts, then plays titleIn
    /// or titleOut. The text is refreshed even when hiding.
    /// </summary>
    public void ShowTitle(bool show)
    {
        var day = Singleton<SaveManager>.Instance.GetPlayDay();
        var perfectLanding = Singleton<SaveManager>.Instance.GetPerfectLanding();
        m_TitleText.text = $"入场第<size=70><color=#FFFFFF>{day}</color></size>天，完美落地<size=70><color=#FFFFFF>{perfectLanding}</color></size>次！";
        m_TitleAni.Play(show ? "titleIn" : "titleOut");
    }

    /// <summary>
    /// Completing the anger tween jumps m_AngerKill to 0 and runs its OnComplete, which clears
    /// m_IsSkill. After that the power bar is made fully transparent and the buffs and tutorial are
    /// reset.
    /// </summary>
    public void ResetUI()
    {
        m_AngerTween?.Complete();
        m_AngerAni.Stop();
        m_AngerAni.gameObject.SetActive(false);
        m_PowerImg.transform.parent.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        m_PowerImg.color = new Color(1, 1, 1, 0);
        m_FightBuff.ResetAll();
        m_NoobTips.OnReset();
    }

    public void ShowDefLogo(bool show)
    {
        DefLogoImg.sprite = Singleton<SpriteManager>.Instance.GetIcon(show ? "GameLogo_Small1" : "GameLogo_Small2");
    }

    /// <summary>
    /// Shows the current def-hit count minus one, and only when that is 0 or more. When the count
    /// is 0, the number already on screen stays.
    /// </summary>
    public void ShowDefHitNum(bool show)
    {
        m_DefHitTrans.gameObject.SetActive(show);
        m_DefHitImg.transform.parent.gameObject.SetActive(show);

        if (ScoreManager.Instance.GetCurDefHit() - 1 >= 0)
        {
            m_DefHitNum.ShowNumBer(ScoreManager.Instance.GetCurDefHit() - 1, false, null);
        }
    }

    /// <summary>
    /// Any nonzero value snaps the background to half-transparent black and the bar to opaque,
    /// activates it and sets the fill, so repeated calls just update progress.
    /// </summary>
    public void ShowPowerImg(float value)
    {
        //value==0时关闭进度条
        if (value == 0)
        {
            // A value of 0 fades both images over 0.2 s without deactivating them or clearing
            // m_IsShowPowerImg.
            m_PowerImg.transform.parent.GetComponent<Image>().DOFade(0, 0.2f);
            m_PowerImg.DOFade(0, 0.2f);
            return;
        }

        m_PowerImg.transform.parent.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        m_PowerImg.color = new Color(1, 1, 1, 1);

        m_PowerImg.transform.parent.gameObject.SetActive(true);
        m_IsShowPowerImg = true;
        m_PowerImg.fillAmount = value;
    }

    /// <summary>
    /// Runs after all Update calls and places the power bar 2.3 units above the player, converted
    /// into this panel's UI space through the camera tagged UICamera.
    /// </summary>
    private void LateUpdate()
    {
        if (m_IsShowPowerImg)
        {
            m_PowerImg.transform.parent.GetComponent<RectTransform>().anchoredPosition =
                UIUtil.WorldToUGUIPosition(transform as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(),
                    PlayerRole.Instance.transform.position + new Vector3(0, 2.3f, 0)
                    );
        }
    }
    
    public void ShowBuffIcon(int buffId,bool show)
    {
        m_FightBuff.ShowBuff(buffId,show);
    }

    public KeySet GetKeySet()
    {
        return m_KeySet;
    }

    public void CloseDartTips()
    {
        m_DartTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each call replaces both timers, which Update advances. When waitTimerCD ends the tip is
    /// placed, shown and animated; flashTime starts only then and hides the tip once flashTimeCD
    /// ends.
    /// </summary>
    public void ShowDartTip(Transform trans,bool isLeft,float waitTimerCD,float flashTimeCD)
    {
        waitTimer = new Timer(waitTimerCD, false);
        flashTime = new Timer(flashTimeCD, false);
        
        waitTimer.Start();
        waitTimer.OnComplete(() =>
        {
            Camera uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

            // The height follows the target's world position. The x is 5% or 95% of the viewport
            // width, chosen by isLeft, so the tip sits at the screen edge on the dart's side; both
            // are converted into the parent's rect space.
            float y = UIUtil.WorldToUGUIPosition(transform.parent as RectTransform, uiCamera, trans.position).y;
            float x =
                UIUtil.ScreenToUGUIPosition(transform.parent  as RectTransform, uiCamera, uiCamera.ViewportToScreenPoint(new Vector3(isLeft ? 0.05f : 0.95f, 0, 0))).x;

            m_DartTip.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
            m_DartTip.gameObject.SetActive(true);
            m_DartTip.Play("dartTipAnim");

            flashTime.Start();
            flashTime.OnComplete(() =>
            {
                m_DartTip.gameObject.SetActive(false);
            });
        });
    }
}

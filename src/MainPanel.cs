/*
 * Drives the main menu panel, which is reused in three layouts: the home screen, the in-game pause
 * screen and the end-of-run result screen. Init looks up every child by path, wires all button
 * listeners and registers an ad reward listener, so it must run before any other method. The UI
 * manager then calls ShowMain, ShowPuase or SetEndPanel. Each of these toggles which stat rows,
 * side buttons and music buttons are visible, then hands the centre buttons to SetCenterBtn with a
 * layout number. Most button handlers act through game, sound, save and UI singletons and do not
 * keep their own state; the start timer, driven by Update, is the exception.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using static MyAdManager;

public class MainPanel : MonoBehaviour
{
    /// <summary>
    /// Each Trans/score pair is one stat row: the Transform is shown or hidden as a whole and owns
    /// the "New" badge child, and the UIAllScore is its "Score" child, which
    /// SetBestScoreAndBsetKill fills from saved values.
    /// </summary>
    Transform m_BestKillTrans;
    UIAllScore m_BestKill;
    Transform m_BestScoreTrans;
    UIAllScore m_BestScore;
    Transform m_AddKillTrans;
    UIAllScore m_AddKill;
    Transform m_KilotonTrans;
    UIAllScore m_Kiloton;
    Transform m_ComboTrans;
    UIAllScore m_Combo;


    /// <summary>
    /// Soul counter row; its text shows BuffManager's current soul total and is refreshed by
    /// SetCenterBtn and ResetSoulText.
    /// </summary>
    Transform m_Soul;
    Text m_SoulText;

    Button m_BGMusic;
    Button m_EffMusic;

    Button m_GameTipsBtn;
    /// <summary>
    /// Public so other code can reach it; Init hides it, and clicking it hides it again.
    /// </summary>
    [HideInInspector]
    public Button m_GameTips;

    Button StartButton;

    Button m_KeySet;

    ButtonEx m_BuffBtn;

    /// <summary>
    /// One-shot 0.7 second delay between pressing Start and the game actually starting; Update
    /// advances it every frame.
    /// </summary>
    Timer m_StartTimer;

    Button m_ContinueButton;
    Button m_RestStartButton;
    Button m_HomeButton;
    Button m_SeeButton;
    Button m_AdButton;

    /// <summary>
    /// Result block for the finished run, made visible only by SetEndPanel and hidden by ShowMain
    /// and ShowPuase.
    /// </summary>
    Transform m_LocalScore;

    UIAllScore m_LocalScoreNum;
    UIAllScore m_LoaclKillNum;
    /// <summary>
    /// Shows the soul gained this run; the ad reward listener animates it upward.
    /// </summary>
    UIAllScore m_AddSoul;
    public Animation m_HeroAni;
    Animation KilotonAni;

    Button m_Skill;
    Button m_Master;
    Button m_Achievement;
    Button m_Rank;
    Button m_GameType;
    Button m_PlayerType;

    Image m_BottomBg;

    /// <summary>
    /// Dimming layer, shown in the pause and end layouts and hidden on the home layout.
    /// </summary>
    Image m_Mask;

    MainPanelEndStatistices m_EndStatistices;
    MainPanelNoob m_MainPanelNoob;

    Transform m_NoviceTips;

    /// <summary>
    /// Every lookup uses a path relative to this panel, so renaming or moving a child in the prefab
    /// leaves Find returning null and the following GetComponent call throws.
    /// </summary>
    public void Init()
    {
        m_Mask = transform.Find("Mask").GetComponent<Image>();

        m_BestScoreTrans = transform.Find("MainStatistics/BestScore");
        m_BestKillTrans = transform.Find("MainStatistics/BestKill");
        m_AddKillTrans = transform.Find("MainStatistics/AddKill");
        m_KilotonTrans = transform.Find("MainStatistics/Kilotonkill");
        m_ComboTrans = transform.Find("MainStatistics/BestCombo");
        m_NoviceTips = transform.Find("Tips");

        m_BestKill = transform.Find("MainStatistics/BestKill/Score").GetComponent<UIAllScore>();
        m_BestScore = transform.Find("MainStatistics/BestScore/Score").GetComponent<UIAllScore>();
        m_AddKill = transform.Find("MainStatistics/AddKill/Score").GetComponent<UIAllScore>();
        m_Kiloton = transform.Find("MainStatistics/Kilotonkill/Score").GetComponent<UIAllScore>();
        m_Combo = transform.Find("MainStatistics/BestCombo/Score").GetComponent<UIAllScore>();

        m_BGMusic = transform.Find("TrRoot/MusicBg").GetComponent<Button>();
        m_EffMusic = transform.Find("TrRoot/MusicEff").GetComponent<Button>();
        m_KeySet = transform.Find("TrRoot/KeySet").GetComponent<Button>();

        m_BGMusic.onClick.AddListener(OnBGMusicClick);
        m_EffMusic.onClick.AddListener(OnEffMusicClick);
       

        StartButton = transform.Find("StartBtn").GetComponent<Button>();
        StartButton.onClick.AddListener(OnStartBtn);
        // The timer is created before OnComplete registers its callback further down; until Init
        // runs, Update's null-conditional call does nothing.
        m_StartTimer = new Timer(0.7f, false);

        // The key settings view lives on the fight panel, so the game is paused first and the UI
        // then switches to the fight screen to show it.
        m_KeySet.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            GameManager.Instance.GamePause();
            UIManager.Instance.GetFightPanel().GetKeySet().Show();
            UIManager.Instance.ShowFight();
        });

        m_GameTipsBtn = transform.Find("TrRoot/GameTipsBtn").GetComponent<Button>();
        // Opening the tips also stops the pulsing animator that ShowMain may have started, and
        // resets the scale the animation may have left mid-pulse.
        m_GameTipsBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            UIManager.Instance.GetNovicePanel().Show(true, 0,false);
            m_NoviceTips.gameObject.SetActive(false);
            m_GameTipsBtn.GetComponent<Animator>().enabled = false;
            m_GameTipsBtn.transform.localScale = Vector3.one;
        });

        m_GameTips = transform.Find("GameTips").GetComponent<Button>();
        m_GameTips.onClick.AddListener(() => {
            SoundManager.instance.PlayBtnClick();
            m_GameTips.gameObject.SetActive(false);
        });

        m_GameTips.gameObject.SetActive(false);

        // When the 0.7 s delay ends the game starts and the UI switches to the fight screen;
        // OnStartBtn only starts this timer.
        m_StartTimer.OnComplete(() =>
        {
            GameManager.Instance.GameStart();
            UIManager.Instance.ShowFight();
        });


        KilotonAni = transform.Find("LocalScore/Kiloton").GetComponent<Animation>();

        m_ContinueButton = transform.Find("Btns/Continue").GetComponent<Button>();
        m_RestStartButton = transform.Find("Btns/RestStart").GetComponent<Button>();
        m_HomeButton = transform.Find("Btns/Home").GetComponent<Button>();
        m_SeeButton = transform.Find("LocalScore/See").GetComponent<Button>();
        m_AdButton = transform.Find("Btns/Ad").GetComponent<Button>();
        m_BuffBtn = transform.Find("Btns/Buff").GetComponent<ButtonEx>();

        m_LocalScore = transform.Find("LocalScore");
        m_LocalScoreNum = transform.Find("LocalScore/Score").GetComponent<UIAllScore>();
        m_LoaclKillNum = transform.Find("LocalScore/Kill/Score").GetComponent<UIAllScore>();
        m_AddSoul = transform.Find("LocalScore/AddScoreBG/Text/AddScore").GetComponent<UIAllScore>();
        m_MainPanelNoob = transform.Find("NoobTips").GetComponent<MainPanelNoob>();
        m_MainPanelNoob.Init();

        // Resuming from pause: the fight UI is shown, the camera is unpaused, and then
        // GameContinue runs.
        m_ContinueButton.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            UIManager.Instance.ShowFight();
            CamerManager.Instance.Pause(false);
            GameManager.Instance.GameContinue();
        });
        m_RestStartButton.onClick.AddListener(() =>
        {
            // When a resurrection ad is still owed, a confirm dialog appears; its callback only
            // plays the ResurrectionToRest ad and clears the flag, and OnResetBtnClick is not
            // called from this branch.
            if (GameManager.Instance.GetPlayAdOnGameEnd())
            {
                UIManager.Instance.GetCommonPanel().ShowBtnTipsPanle(true, "【重新开局】前将播放先前“复活”功能所调用的广告，是否继续？", () =>
                {
                    Singleton<MyAdManager>.Instance.PlayAd(E_AdType.ResurrectionToRest);
                    GameManager.Instance.SetPlayAdOnGameEnd(false);
                });
                
            }
            else
            {
                // The player type is set to false before the restart runs.
                GameManager.Instance.SetPlayerType(false);
                OnResetBtnClick();
            }
            
        });
        m_HomeButton.onClick.AddListener(() =>
        {
            // Same owed-ad check as restart; here the whole return-home sequence runs inside the
            // confirm callback, after the Resurrection ad request, and it matches the plain branch
            // below.
            if (GameManager.Instance.GetPlayAdOnGameEnd())
            {
                UIManager.Instance.GetCommonPanel().ShowBtnTipsPanle(true, "【返回主界面】前将播放先前“复活”功能所调用的广告，是否继续？", () =>
                {
                    Singleton<MyAdManager>.Instance.PlayAd(E_AdType.Resurrection);
                    GameManager.Instance.SetPlayAdOnGameEnd(false);
                    // On a novice run whose tutorial has not yet been marked complete, the noob
                    // tips are shown, SetPlayerType() is called and the tutorial is saved as
                    // complete so this happens only once; the type is then set to false in every
                    // case.
                    if (GameManager.Instance.GetPlayerType()
                       && !Singleton<SaveManager>.Instance.IsNoobComplete())
                    {
                        m_MainPanelNoob.Show();
                        GameManager.Instance.SetPlayerType();
                        Singleton<SaveManager>.Instance.SetNoobComplete();
                    }
                    GameManager.Instance.SetPlayerType(false);

                    SoundManager.instance.PlayBtnClick();
                    // Play assets are saved before GameReset; the main UI and the map position are
                    // then restored.
                    GameManager.Instance.SavePlayAsset();
                    GameManager.Instance.GameReset();
                    UIManager.Instance.ShowMain();
                    MapManager.Instance.ResetMapPos();
                });
            }
            else
            {
                if (GameManager.Instance.GetPlayerType()
                  && !Singleton<SaveManager>.Instance.IsNoobComplete())
                {
                    m_MainPanelNoob.Show();
                    GameManager.Instance.SetPlayerType();
                    Singleton<SaveManager>.Instance.SetNoobComplete();
                }
                GameManager.Instance.SetPlayerType(false);

                SoundManager.instance.PlayBtnClick();
                GameManager.Instance.SavePlayAsset();
                GameManager.Instance.GameReset();
                UIManager.Instance.ShowMain();
                MapManager.Instance.ResetMapPos();
            }
           
        });

        // Reward for the Card_GameStart ad, which m_AdButton requests. The run's soul total may be
        // multiplied, added to the player's souls, and counted up on the result screen.
        Singleton<MyAdManager>.Instance.AddListener(E_AdType.Card_GameStart, () =>
        {
            // Both locals read the same value: intSoul stays as the base and tween counter, and
            // addSoul becomes the multiplied bonus.
            int intSoul = ScoreManager.Instance.GetSoul();
            int addSoul = ScoreManager.Instance.GetSoul();
            // per is in 0..100. At or below 4 the bonus is x4 (about 4%), up to 7 it is x3 (about
            // 3%), up to 11 it is x2 (about 4%), and otherwise it is x1. Example: 50 souls and per
            // = 5.2 give addSoul 150.
            float per = UnityEngine.Random.Range(0.0f, 100.0f);
            if (per <= 4.0f)
            {
                addSoul *= 4;
            }
            else if(per <= 7.0f)
            {
                addSoul *= 3;
            }
            else if(per <= 11.0f)
            {
                addSoul *= 2;
            }else
            {
                addSoul *= 1;
            }
            // The amount passed is base plus bonus; with the example above that is 200.
            BuffManager.Instance.AddSoul(addSoul + intSoul);
            // Counts intSoul up to base plus bonus over 1.5 s and redraws m_AddSoul on every tween
            // update; in the example it counts from 50 to 200.
            DOTween.To(() => intSoul, x => intSoul = x, intSoul + addSoul, 1.5f)
                .OnUpdate(() =>
                {
                    m_AddSoul.ShowNumBer(intSoul,false, new byte[]{ 255,239,59,255});
                    m_AddSoul.SetSize(0.27f);
                });
            // Redraws the end layout with isegg false, so the ad and buff buttons are hidden and
            // restart and home move to their two-button positions.
            SetCenterBtn(3,isegg:false);
            SoundManager.instance.PlaySoundAsPath("Sound/hun_Uiadd");
        });

        m_AdButton.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            Singleton<MyAdManager>.Instance.PlayAd(E_AdType.Card_GameStart);
        });

        m_SeeButton.onClick.AddListener(() =>
        {
            
            SoundManager.instance.PlayBtnClick();
            // LastPanelName records that the card panel was opened from here.
            UIManager.Instance.GetCardSelectPanel().Show(true,true);
            UIManager.Instance.GetCardSelectPanel().LastPanelName = "Main";
        });

        //成就
        m_Achievement = transform.Find("LeftBtn/Achievement").GetComponent<Button>();
        m_Achievement.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            UIManager.Instance.ShowAchievementPanel(true);
        });

        //大师
        m_Master = transform.Find("LeftBtn/Master").GetComponent<Button>();
        m_Master.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            UIManager.Instance.ShowMasterPanel(true, "", true);

        });

        //技能
        m_Skill = transform.Find("LeftBtn/Skill").GetComponent<Button>();
        m_Skill.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            UIManager.Instance.ShowSkillPanel(true);

        });

        //排行
        m_Rank = transform.Find("LeftBtn/Rank").GetComponent<Button>();
        m_Rank.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            // Ranking is requested with the stored UID; nothing in this handler opens a panel.
            HttpControlCenter.Instance().RequestScoreInfo(Singleton<RankManager>.Instance.GetUID());

        });

        //玩家类型
        m_PlayerType = transform.Find("LeftBtn/PlayerType").GetComponent<Button>();
        m_PlayerType.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            // The toggle state lives in GameManager; after SetPlayerType() the button is redrawn
            // and the tip chosen from GetPlayerType.
            GameManager.Instance.SetPlayerType();
            SetPlayerTypeBtn();
            if(GameManager.Instance.GetPlayerType())
                UIManager.Instance.GetCommonPanel().ShowTips(true, "开局引导开启");
            else
                UIManager.Instance.GetCommonPanel().ShowTips(true, "开局引导关闭");


        });

        m_GameType = transform.Find("LeftBtn/GameType").GetComponent<Button>();
        m_GameType.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            // Endless mode needs at least 3 recorded kiloton completions; with 1 saved, the tip
            // shows 3 - 1 = 2 remaining and the game type is left unchanged.
            var kilotonNum = Singleton<SaveManager>.Instance.LoadKilotonNum();
            if (kilotonNum >= 3)
            {
                GameManager.Instance.SetGameType();
                SetGameTypeBtn();
            }
            else
            {
                int tipsNum = 3 - Singleton<SaveManager>.Instance.LoadKilotonNum();
                UIManager.Instance.GetCommonPanel().ShowTips(true, $"开启无尽模式还需要完成<Color=#00FFC6>{tipsNum}</color>次千人击破！");
            }
        });
                                               

        //底部Ui
        m_BottomBg = transform.Find("BG").GetComponent<Image>();

        m_EndStatistices = transform.Find("EndStatistices").GetComponent<MainPanelEndStatistices>();
        m_EndStatistices.Init();

        // Brings both toggle buttons in line with GameManager's current state on startup.
        SetPlayerTypeBtn();
        SetGameTypeBtn();

        // m_Soul and m_SoulText are looked up last, and SetCenterBtn uses them, so no layout
        // method may run before Init finishes.
        m_Soul = transform.Find("TrRoot/Soul");
        m_SoulText = transform.Find("TrRoot/Soul/Text").GetComponent<Text>();
    }

    /// <summary>
    /// Restart path shared by the restart button: the role is reset, assets saved, and the game
    /// started at once without the Start button's delay, behind a black mask transition.
    /// </summary>
    public void OnResetBtnClick()
    {
        PlayerRole.Instance.RestRoleOnGameReset();
        SoundManager.instance.PlayBtnClick();
        GameManager.Instance.SavePlayAsset();
        GameManager.Instance.GameStart();
        UIManager.Instance.BlackMaskPlay();
        UIManager.Instance.ShowFight();
    }

    void Update()
    {
        // Null-conditional, so frames before Init have no effect.
        m_StartTimer?.Update();
    }

    /// <summary>
    /// A Endless game mirrors the button with x scale -1 and also gives its child text -1, which
    /// cancels against the parent so the label still reads normally. The highlighted half of the
    /// label marks the active mode.
    /// </summary>
    void SetGameTypeBtn()
    {
        m_GameType.transform.localScale = new Vector3(GameManager.Instance.GetGameType() == GameType.Endless ? -1 : 1,1,1);
        m_GameType.GetComponentInChildren<Text>().transform.localScale = new Vector3(GameManager.Instance.GetGameType() == GameType.Endless ? -1 : 1, 1, 1);
        if(GameManager.Instance.GetGameType() == GameType.Kilotn)
            m_GameType.GetComponentInChildren<Text>().text = "<Color=#00FFC6>千人</Color>/无尽";
        else
            m_GameType.GetComponentInChildren<Text>().text = "千人/<Color=#00FFC6>无尽</Color>";
    }


    /// <summary>
    /// Same mirroring scheme as SetGameTypeBtn, except the button is mirrored when GetPlayerType is
    /// false.
    /// </summary>
    void SetPlayerTypeBtn()
    {
        Debug.Log(GameManager.Instance);
        m_PlayerType.transform.localScale = new Vector3(!GameManager.Instance.GetPlayerType()? -1 : 1, 1, 1);
        m_PlayerType.GetComponentInChildren<Text>().transform.localScale = new Vector3(!GameManager.Instance.GetPlayerType() ? -1 : 1, 1, 1);
        if (GameManager.Instance.GetPlayerType())
            m_PlayerType.GetComponentInChildren<Text>().text = "<Color=#00FFC6>新手</Color>/大师";
        else
            m_PlayerType.GetComponentInChildren<Text>().text = "新手/<Color=#00FFC6>大师</Color>";
    }

    /// <summary>
    /// hide = true makes the panel invisible and ignore input while it stays active; hide = false
    /// also restores the raycast blocking that OnStartBtn turned off.
    /// </summary>
    public void ShowPanel(bool hide)
    {
        GetComponent<CanvasGroup>().alpha = hide ? 0 : 1;
        GetComponent<CanvasGroup>().interactable = !hide;
        GetComponent<CanvasGroup>().blocksRaycasts = !hide;
        m_HeroAni.gameObject.SetActive(!hide);
    }

    void OnStartBtn()
    {
        m_HeroAni.Play("mainHeroUIAni_open");
        // The guard keeps repeated presses during the 0.7 s delay from restarting the timer.
        if (!m_StartTimer.IsStart())
        {
            m_StartTimer.Start();
        }
        
        // The integer overload excludes the upper bound, so one of shout1 to shout5 is played.
        var index = UnityEngine.Random.Range(1, 6);
        SoundManager.instance.PlaySoundAsPath("Sound/hero/shout" + index);
        // Blocks further clicks on the panel until ShowPanel(false) restores raycasts.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    /// <summary>
    /// Inverts the saved sound-effect setting. Saving comes first because SetMusicEffBtn reads the
    /// saved value to pick its sprites.
    /// </summary>
    void OnEffMusicClick()
    {
        var isOn = Singleton<SaveManager>.Instance.LoadMusicEff();
        Singleton<SaveManager>.Instance.SaveMusicEff(!isOn);
        SetMusicEffBtn();
        SoundManager.instance.m_IsCanPlayEffSound = !isOn;
        SoundManager.instance.SetCanPalyEff(!isOn);
        if (!isOn)
        {
            SoundManager.instance.StopAll();
        }
        SoundManager.instance.PlayBtnClick();
    }

    /// <summary>
    /// Inverts the saved music setting. Switching it on plays the in-game track during a game and a
    /// random main-menu track otherwise; switching it off stops the music.
    /// </summary>
    void OnBGMusicClick()
    {
        var isOn = Singleton<SaveManager>.Instance.LoadMusicBg();
        Singleton<SaveManager>.Instance.SaveMusicBg(!isOn);
        SetMusicBgBtn();
        SoundManager.instance.m_IsCanPlayBgSound = !isOn;
        if (!isOn)
        {
            if (GameManager.Instance.IsGameStart())
                SoundManager.instance.PlayBg();
            else
                SoundManager.instance.RandomPlayMainBg();
        }
        else
            SoundManager.instance.StopBg();
        SoundManager.instance.PlayBtnClick();
    }

    /// <summary>
    /// Fills the result block: the score uses the true flag of ShowNumBer and the kill count does
    /// not, and the soul row starts from the run's unmultiplied soul count.
    /// </summary>
    void SetLoaclScore(int score, int killnum)
    {
        m_LocalScoreNum.ShowNumBer(score, true, null);
        m_LoaclKillNum.ShowNumBer(killnum, false, null);
        m_AddSoul.ShowNumBer(ScoreManager.Instance.GetSoul(), false,new byte[]{255,239,59,255});
        m_AddSoul.SetSize(0.27f);
    }

    /// <summary>
    /// Two sprite pairs by saved state: the normal sprite is set directly and the pressed sprite
    /// through a fresh SpriteState, which replaces any other transition sprites on the button.
    /// </summary>
    void SetMusicBgBtn()
    {
        if (Singleton<SaveManager>.Instance.LoadMusicBg())
        {
            m_BGMusic.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("music1");
            SpriteState spriteState = new SpriteState();
            spriteState.pressedSprite = Singleton<SpriteManager>.Instance.GetIcon("music2");
            m_BGMusic.spriteState = spriteState;

        }
        else
        {
            m_BGMusic.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("close1");
            SpriteState spriteState = new SpriteState();
            spriteState.pressedSprite = Singleton<SpriteManager>.Instance.GetIcon("close2");
            m_BGMusic.spriteState = spriteState;
        }
    }

    void SetMusicEffBtn()
    {
        if (Singleton<SaveManager>.Instance.LoadMusicEff())
        {
            m_EffMusic.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("effmusic1");
            SpriteState spriteState = new SpriteState();
            spriteState.pressedSprite = Singleton<SpriteManager>.Instance.GetIcon("effmusic2");
            m_EffMusic.spriteState = spriteState;

        }
        else
        {
            m_EffMusic.image.sprite = Singleton<SpriteManager>.Instance.GetIcon("closeeffmusic1");
            SpriteState spriteState = new SpriteState();
            spriteState.pressedSprite = Singleton<SpriteManager>.Instance.GetIcon("closeeffmusic2");
            m_EffMusic.spriteState = spriteState;
        }
    }

    /// <summary>
    /// Fills the five home stat rows from saved records.
    /// </summary>
    void SetBestScoreAndBsetKill()
    {
        m_BestKill.ShowNumBer(Singleton<SaveManager>.Instance.LoadBestKill(), false);
        m_BestScore.ShowNumBer(Singleton<SaveManager>.Instance.LoadBsetScore(), false);
        m_AddKill.ShowNumBer(Singleton<SaveManager>.Instance.LoadAddKill(), false);
        m_Kiloton.ShowNumBer(Singleton<SaveManager>.Instance.LoadKilotonNum(), false, null);
        m_Combo.ShowNumBer(Singleton<SaveManager>.Instance.LoadDefHitNum(), false, null);
    }

    public void ResetSoulText() {
        m_SoulText.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
    }

    /// <summary>
    /// Home layout. It turns on everything the pause and end layouts hide, refreshes the records
    /// and music icons, and sets the centre buttons to layout 1.
    /// </summary>
    public void ShowMain()
    {
        m_EndStatistices.Show(false);
        m_HeroAni.gameObject.SetActive(true);
        m_HeroAni.Play("mainHeroUIAni_idle");
        StartButton.gameObject.SetActive(true);
        m_BestScoreTrans.gameObject.SetActive(true);
        m_BestKillTrans.gameObject.SetActive(true);
        m_AddKillTrans.gameObject.SetActive(true);
        m_KilotonTrans.gameObject.SetActive(true);
        m_ComboTrans.gameObject.SetActive(true);
        m_BGMusic.gameObject.SetActive(true);
        m_EffMusic.gameObject.SetActive(true);
        m_GameTipsBtn.gameObject.SetActive(true);
        m_Master.gameObject.SetActive(true);
        m_Skill.gameObject.SetActive(true);
        m_BottomBg.gameObject.SetActive(true);
        m_Achievement.gameObject.SetActive(true);
        m_Rank.gameObject.SetActive(true);
        m_GameType.gameObject.SetActive(true);
        m_PlayerType.gameObject.SetActive(true);


        SetMusicBgBtn();
        SetMusicEffBtn();
        SetBestScoreAndBsetKill();

        m_LocalScore.gameObject.SetActive(false);
        SetCenterBtn(1);
        SetPlayerTypeBtn();
        SetGameTypeBtn();

        // The other panel is passed false only when a new achievement exists; the badge on the
        // achievement button is refreshed either way.
        if (Singleton<AchievementManager>.Instance.IsHaveNewComplete())
        {
            SoundManager.instance.PlaySoundAsPath("Sound/chengjiuGet");
            UIManager.Instance.GetOtherPanel().Show(false);
        }
        ShowAchievementNew();

        // The pulse is reset every time. It is re-enabled only when NoviceManager asks for tips,
        // and that flag is cleared so the pulse plays on one visit.
        m_GameTipsBtn.GetComponent<Animator>().enabled = false;
        m_GameTipsBtn.transform.localScale = Vector3.one;
        if (Singleton<NoviceManager>.Instance.ShowTips)
        {
            Singleton<NoviceManager>.Instance.ShowTips = false;
            m_NoviceTips.gameObject.SetActive(true);
            m_GameTipsBtn.GetComponent<Animator>().enabled = true;
            m_GameTipsBtn.GetComponent<Animator>().Play("NoobBtn2");
        }
    }

    public void ShowAchievementNew()
    {
        // Badge visibility follows AchievementManager each time this is called.
        m_Achievement.transform.Find("New").gameObject.SetActive(Singleton<AchievementManager>.Instance.IsAchievementNew());
    }

    /// <summary>
    /// Pause layout: the camera is paused, the home stats and side buttons are hidden, and home,
    /// music and tips stay available, with layout 2 for the centre buttons.
    /// </summary>
    public void ShowPuase()
    {
        m_EndStatistices.Show(false);
        CamerManager.Instance.Pause(true);
        m_HeroAni.gameObject.SetActive(false);
        m_BGMusic.gameObject.SetActive(true);
        m_EffMusic.gameObject.SetActive(true);
        m_HomeButton.gameObject.SetActive(true);


        m_GameTipsBtn.gameObject.SetActive(true);
        m_LocalScore.gameObject.SetActive(false);
        m_BestScoreTrans.gameObject.SetActive(false);
        m_BestKillTrans.gameObject.SetActive(false);
        m_AddKillTrans.gameObject.SetActive(false);
        m_KilotonTrans.gameObject.SetActive(false);
        m_ComboTrans.gameObject.SetActive(false);
        m_Master.gameObject.SetActive(false);
        m_Skill.gameObject.SetActive(false);
        m_BottomBg.gameObject.SetActive(false);
        m_Achievement.gameObject.SetActive(false);
        m_Rank.gameObject.SetActive(false);
        m_GameType.gameObject.SetActive(false);
        m_PlayerType.gameObject.SetActive(false);

        SetMusicBgBtn();
        SetMusicEffBtn();
        SetCenterBtn(2);
    }

    /// <summary>
    /// End-of-run layout: the result block is filled from ScoreManager, the home-only elements are
    /// hidden, and the centre buttons use layout 3.
    /// </summary>
    public void SetEndPanel()
    {
        m_EndStatistices.Show(true);
        SetLoaclScore(ScoreManager.Instance.GetCurShowScore(), ScoreManager.Instance.GetKillEnemy());
        m_HeroAni.gameObject.SetActive(false);
        m_LocalScore.gameObject.SetActive(true);
        m_BGMusic.gameObject.SetActive(false);
        m_EffMusic.gameObject.SetActive(false);
        m_BestScoreTrans.gameObject.SetActive(false);
        m_BestKillTrans.gameObject.SetActive(false);
        m_AddKillTrans.gameObject.SetActive(false);
        m_KilotonTrans.gameObject.SetActive(false);
        StartButton.gameObject.SetActive(false);
        m_ComboTrans.gameObject.SetActive(false);
        m_GameTipsBtn.gameObject.SetActive(false);
        m_Master.gameObject.SetActive(false);
        m_Skill.gameObject.SetActive(false);
        m_BottomBg.gameObject.SetActive(false);
        m_Achievement.gameObject.SetActive(false);
        m_Rank.gameObject.SetActive(false);
        m_GameType.gameObject.SetActive(false);
        m_PlayerType.gameObject.SetActive(false);

        SetMusicBgBtn();
        SetMusicEffBtn();
        SetCenterBtn(3);


        // The kiloton animation plays only when at least 1000 enemies were killed in Kilotn mode;
        // otherwise its object is hidden.
        if (ScoreManager.Instance.GetKillEnemy() >= 1000 && GameManager.Instance.GetGameType() == GameType.Kilotn)
        {
            KilotonAni.gameObject.SetActive(true);
            KilotonAni.Play();
        }
        else
        {
            KilotonAni.gameObject.SetActive(false);
        }

        SoundManager.instance.PlaySoundAsPath("Sound/winGame");
    }


    /// <summary>
    /// Centre buttons per layout: 1 is home, 2 is pause, 3 is the end screen. Soul text is
    /// refreshed on every call, and m_Soul is shown and then hidden again by layouts 2 and 3. Any
    /// other type value only refreshes the soul row.
    /// </summary>
    private void SetCenterBtn(int type, bool isegg = true)
    {
        m_SoulText.text = BuffManager.Instance.GetPlayerHaveSoul().ToString();
        m_Soul.gameObject.SetActive(true);
        // Home: all the pause and end buttons and the mask are hidden, and the Start button is
        // left to ShowMain.
        if (type == 1)
        {
            m_ContinueButton.gameObject.SetActive(false);
            m_RestStartButton.gameObject.SetActive(false);
            m_HomeButton.gameObject.SetActive(false);
            m_AdButton.gameObject.SetActive(false);
            m_SeeButton.gameObject.SetActive(false);
            m_BuffBtn.gameObject.SetActive(false);
            m_Mask.gameObject.SetActive(false);
            m_GameTipsBtn.gameObject.SetActive(true);

            m_KeySet.gameObject.SetActive(false);
        }
        else if (type == 2)
        {
            // Pause: continue, restart and home, with restart and home set to fixed anchored
            // positions and the continue animation played.
            m_Mask.gameObject.SetActive(true);
            m_ContinueButton.gameObject.SetActive(true);
            m_RestStartButton.gameObject.SetActive(true);
            StartButton.gameObject.SetActive(false);
            m_AdButton.gameObject.SetActive(false);
            m_SeeButton.gameObject.SetActive(false);
            m_BuffBtn.gameObject.SetActive(false);
            (m_RestStartButton.transform as RectTransform).anchoredPosition = new Vector2(474.5872f, -34f);
            (m_HomeButton.transform as RectTransform).anchoredPosition = new Vector2(821.1454f, -34f);

            m_KeySet.gameObject.SetActive(true);
            m_GameTipsBtn.gameObject.SetActive(false);
            m_Soul.gameObject.SetActive(false);
            m_ContinueButton.GetComponent<Animator>().Play("ContinueAni");

        }
        else if (type == 3)
        {
            // End: continue is always hidden, while restart, home and See are always shown.
            m_Soul.gameObject.SetActive(false);
            m_Mask.gameObject.SetActive(true);
            float per = UnityEngine.Random.Range(0.0f, 1.0f);
            m_KeySet.gameObject.SetActive(false);
            m_GameTipsBtn.gameObject.SetActive(false);
            // Random.Range with floats can return 1.0 inclusive, so this check holds for any per,
            // and the branch depends on isegg alone.
            if (per <= 1.0f && isegg != false)
            {
                m_AdButton.gameObject.SetActive(true);
                m_SeeButton.gameObject.SetActive(true);
                m_HomeButton.gameObject.SetActive(true);
                m_RestStartButton.gameObject.SetActive(true);
                (m_RestStartButton.transform as RectTransform).anchoredPosition = new Vector2(512f, -34f);
                (m_HomeButton.transform as RectTransform).anchoredPosition = new Vector2(821.1454f, -34f);
                m_BuffBtn.gameObject.SetActive(true);
                m_AdButton.GetComponent<Animator>().Play("ContinueAni");
            }
            else
            {
                // Without the ad button, restart and home move to their two-button positions.
                m_AdButton.gameObject.SetActive(false);
                m_SeeButton.gameObject.SetActive(true);
                m_RestStartButton.gameObject.SetActive(true);
                m_HomeButton.gameObject.SetActive(true);
                m_BuffBtn.gameObject.SetActive(false);
                (m_RestStartButton.transform as RectTransform).anchoredPosition = new Vector2(335f, -34f);
                (m_HomeButton.transform as RectTransform).anchoredPosition = new Vector2(644f, -34f);
            }
            m_ContinueButton.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Each Set...New shows or hides the "New" badge under its stat row; callers decide when a
    /// record is new.
    /// </summary>
    public void SetBestKillNew(bool show)
    {
        m_BestKillTrans.transform.Find("New").gameObject.SetActive(show);
    }

    public void SetBestScoreNew(bool show)
    {
        m_BestScoreTrans.transform.Find("New").gameObject.SetActive(show);
    }
    public void SetAddKillNew(bool show)
    {
        m_AddKillTrans.transform.Find("New").gameObject.SetActive(show);
    }
    public void SetKilotonNew(bool show)
    {
        m_KilotonTrans.transform.Find("New").gameObject.SetActive(show);
    }
    public void SetComboNew(bool show)
    {
        m_ComboTrans.transform.Find("New").gameObject.SetActive(show);
    }
}

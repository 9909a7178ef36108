/*
 * Runs the main scene's round cycle. Awake loads the JSON config, initialises the UI, registers
 * two ad callbacks, starts networking and ranking, and builds the timer that ramps Time.timeScale
 * back to 1. GameStart and GameReset both go through ClearRound, which resets every round manager.
 * GameStop ends play and shows either the end panel or the revive ad panel. SavePlayAsset compares
 * the round's ScoreManager figures with SaveManager's records and sets the main panel's new-record
 * flags. Pause, continue and the ramp all write Time.timeScale, and Update skips the ramp while
 * paused.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏管理：主场景的启动、开局、暂停、继续、结束与重置，以及本局成绩的保存
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    [InspectorShow("主场景中的对象（按初始化顺序）")]
    public string[] m_SceneObjects = new string[] { "Managers", "Main Camera", "UI Camera", "EventSystem", "Map", "Canvas", "Player" };

    [InspectorShow("入白刃时的时间缩放")]
    public float[] TimeScale = new float[] { 0.2f };

    [InspectorShow("时间缩放恢复所用的真实时间")]
    public float m_TimeScaleBackTime = 0.5f;

    [HideInInspector]
    public bool m_IsGameStart;

    private bool m_IsGamePause;

    private bool m_IsPlayAdOnGameEnd;

    private bool m_IsRecordValue;

    //结算界面的广告已付了本局的魂
    private bool m_IsSoulPaid;

    private Timer m_TimeScaleTimer;

    private float m_TimeScaleFrom;

    private void Awake()
    {
        Instance = this;
        Singleton<DataManager>.Instance.LoadJson();
        foreach (var path in m_SceneObjects)
        {
            GameObject.Find(path);
        }
        UIManager.Instance.Init();
        //补看复活广告后再重新开局
        Singleton<MyAdManager>.Instance.AddListener(MyAdManager.E_AdType.ResurrectionToRest, () =>
        {
            SetPlayerType(false);
            UIManager.Instance.GetMainPanel().OnResetBtnClick();
        });
        // Completing this ad sets m_IsSoulPaid, which makes SavePlayAsset skip adding the round's
        // soul; ClearRound clears the flag on every start or reset.
        Singleton<MyAdManager>.Instance.AddListener(MyAdManager.E_AdType.Card_GameStart, () => m_IsSoulPaid = true);
        FindObjectOfType<HttpControlCenter>().Init();
        Singleton<RankManager>.Instance.Initialize();

        // The timer length is m_TimeScaleBackTime and it runs after SetUseRealyTime; on completion
        // it sets timeScale to exactly 1, so the ramp always ends at normal speed.
        m_TimeScaleTimer = new Timer(m_TimeScaleBackTime, false);
        m_TimeScaleTimer.SetUseRealyTime();
        m_TimeScaleTimer.OnComplete(() => SetGameTimeScale(1));
    }

    private void Start()
    {
        UIManager.Instance.ShowMain();
        SoundManager.instance.RandomPlayMainBg();
    }

    private void Update()
    {
        // While paused the ramp is frozen, so it cannot overwrite the 0 time scale set by
        // GamePause.
        if (m_IsGamePause)
        {
            return;
        }
        m_TimeScaleTimer.Update();
        if (m_TimeScaleTimer.IsStart())
        {
            // Linear ramp: starting from 0.2, a progress of 0.5 gives 0.2 + 0.8 × 0.5 = 0.6.
            Time.timeScale = Mathf.Lerp(m_TimeScaleFrom, 1, m_TimeScaleTimer.GetCurNor());
        }
    }

    /// <summary>
    /// 开局：重置角色、分数、敌人、道具与Buff，加上皮肤的Buff并让角色入场
    /// </summary>
    public void GameStart()
    {
        // Player values are recorded only on the first start in this GameManager's life, before
        // any round reset.
        if (!m_IsRecordValue)
        {
            PlayerRole.Instance.RecordValue();
            m_IsRecordValue = true;
        }
        // Order matters: ClearRound calls BuffManager.Clear, and the skin buff is added only after
        // that.
        ClearRound();
        PlayerRole.Instance.RestRoleOnGameReset();
        BuffManager.Instance.AddSkinBuff();
        PlayerRole.Instance.ChangeSkin();
        UIManager.Instance.SetAngerKill(0);
        UIManager.Instance.ResetHp();
        m_IsGameStart = true;
        SoundManager.instance.StopBg();
        SoundManager.instance.PlayBg();
        PlayerRole.Instance.ContinuPlaying();
    }

    /// <summary>
    /// 结束本局并回到待机：角色隐藏，清掉敌人、特效、魂与道具
    /// </summary>
    public void GameReset()
    {
        ClearRound();
        PlayerRole.Instance.RestRoleOnGameReset();
        SoundManager.instance.StopBg();
        SoundManager.instance.RandomPlayMainBg();
    }

    private void ClearRound()
    {
        // Shared by GameStart and GameReset: it marks the game as not started and not paused,
        // stops any ramp and forces timeScale to 1 before resetting each manager.
        m_IsGameStart = false;
        m_IsGamePause = false;
        m_IsSoulPaid = false;
        m_TimeScaleTimer.Stop();
        Time.timeScale = 1;
        ScoreManager.Instance.ResetAll();
        EnemyManager.Instance.RestAll();
        PropManager.Instance.ResetManager();
        BuffManager.Instance.Clear();
        Singleton<CreatObjManager>.Instance.DestoryAllEnemy();
        Singleton<CreatObjManager>.Instance.DestoryAllEff();
        Singleton<CreatObjManager>.Instance.DestroyAllSoul();
        UIManager.Instance.GetFightPanel().ResetUI();
        CamerManager.Instance.ResetSetting();
    }

    public void GamePause()
    {
        m_IsGamePause = true;
        Time.timeScale = 0;
        SoundManager.instance.PauseAudio();
    }

    public void GameContinue()
    {
        m_IsGamePause = false;
        // If a ramp was running when the game paused, the next Update replaces this 1 with the
        // ramp's current value.
        Time.timeScale = 1;
        SoundManager.instance.ContinueAudio();
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="isEnd">true：千人击破或关卡结束，直接结算；false：玩家死亡，先给一次看广告复活的机会</param>
    public void GameStop(bool isEnd)
    {
        m_IsGameStart = false;
        PropManager.Instance.ResetManager();
        CamerManager.Instance.PlayGameOver();
        // Player death offers the ad panel only while m_IsPlayAdOnGameEnd is false; once it is
        // set, death goes straight to the end panel, as isEnd does.
        if (isEnd || m_IsPlayAdOnGameEnd)
        {
            UIManager.Instance.SetEndPanel();
        }
        else
        {
            UIManager.Instance.ShowAdPanel(true);
        }
    }

    public bool IsGameStart()
    {
        return m_IsGameStart;
    }

    public bool IsGamePause()
    {
        return m_IsGamePause;
    }

    public GameType GetGameType()
    {
        return (GameType)Singleton<SaveManager>.Instance.GetGameType();
    }

    /// <summary>
    /// 千人与无尽模式切换
    /// </summary>
    public void SetGameType()
    {
        // Nor equals Kilotn, so Nor also flips to Endless; any stored value other than 0 switches
        // to Kilotn.
        Singleton<SaveManager>.Instance.SaveGameType(GetGameType() == GameType.Kilotn ? GameType.Endless : GameType.Kilotn);
    }

    /// <summary>
    /// true为新手
    /// </summary>
    public bool GetPlayerType()
    {
        // A stored player type of 0 means novice; any other value means not.
        return Singleton<SaveManager>.Instance.GetPlayerType() == 0;
    }

    public void SetPlayerType()
    {
        SetPlayerType(!GetPlayerType());
    }

    public void SetPlayerType(bool isNoob)
    {
        Singleton<SaveManager>.Instance.SavePlayerType(isNoob);
    }

    public bool GetPlayAdOnGameEnd()
    {
        return m_IsPlayAdOnGameEnd;
    }

    public void SetPlayAdOnGameEnd(bool play)
    {
        m_IsPlayAdOnGameEnd = play;
    }

    /// <summary>
    /// 敌人出刀前的新手提示：暂停游戏，提示入白刃或闪避
    /// </summary>
    public void GetIsShowNoobTip(bool isDash)
    {
        // Tips go only to novices and not while a tip is already shown, so repeated calls do not
        // pause twice.
        if (!GetPlayerType() || UIManager.Instance.GetFightPanel().IsNoobTipShow())
        {
            return;
        }
        GamePause();
        UIManager.Instance.GetFightPanel().ShowNoobTip(isDash, true);
    }

    public void SetGameTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    /// <summary>
    /// 从当前的时间缩放用真实时间恢复到正常速度
    /// </summary>
    public void StartTimeScalePlay()
    {
        // The current scale becomes the ramp start, for example 0.2 rising to 1 over
        // m_TimeScaleBackTime.
        m_TimeScaleFrom = Time.timeScale;
        m_TimeScaleTimer.ResetStart();
    }

    /// <summary>
    /// 保存本局的成绩、统计与魂
    /// </summary>
    public void SavePlayAsset()
    {
        var save = Singleton<SaveManager>.Instance;
        var score = ScoreManager.Instance;
        var main = UIManager.Instance.GetMainPanel();

        // Only a strictly greater score is a new best; a tie leaves the saved score unchanged and
        // the flag false.
        bool isBestScore = score.GetCurShowScore() > save.LoadBsetScore();
        if (isBestScore)
        {
            save.SaveBestScore(score.GetCurShowScore());
            save.SaveBestScoreTicks(DateTime.Now.Ticks);
        }
        main.SetBestScoreNew(isBestScore);

        bool isBestKill = score.GetKillEnemy() > save.LoadBestKill();
        if (isBestKill)
        {
            save.SaveBestKill(score.GetKillEnemy());
        }
        main.SetBestKillNew(isBestKill);

        // Cumulative kills grow by this round's count; the flag lights whenever at least one kill
        // was made.
        save.SaveAddKill(save.LoadAddKill() + score.GetKillEnemy());
        main.SetAddKillNew(score.GetKillEnemy() > 0);

        // A Kilotn clear counts only in that mode, when kills reach GetKilotonNum, and adds one to
        // the saved count.
        bool isKiloton = GetGameType() == GameType.Kilotn && score.GetKillEnemy() >= score.GetKilotonNum();
        if (isKiloton)
        {
            save.SaveKilotonNum(save.LoadKilotonNum() + 1);
        }
        main.SetKilotonNew(isKiloton);

        bool isBestCombo = score.GetCurMaxDefLevel() > save.LoadDefHitNum();
        if (isBestCombo)
        {
            save.SaveDefHitNum(score.GetCurMaxDefLevel());
        }
        main.SetComboNew(isBestCombo);

        save.SaveAddDefEnemyAs2(score.GetDefEnemyAs2());
        save.SaveAddFartToKillEnemy(score.GetFartToKillEnemyCount());
        save.SaveBsetFartToKillEnemy(score.GetFartToKillEnemyCount());
        save.SaveAddCDefCount(score.GetCDefCount());
        save.SaveBestUseSkillCount(score.GetUseSkillCount());
        save.SaveAddSkillKillEnemy(score.GetSkillKillEnemy());
        save.SaveAddKnifeCount(score.GetKnifeCount());
        save.SaveAddKniefKillEnemyCount(score.GetKniefKillEnemyCount());
        save.SaveBsetLostHpAsKillEnemy(score.GetLostHpAsKillEnemy());

        // Soul is added only if the ad has not already paid it; buff data and PlayerPrefs are then
        // written out.
        if (!m_IsSoulPaid)
        {
            BuffManager.Instance.AddSoul(score.GetSoul());
        }
        BuffManager.Instance.SaveBuffSaveData();
        PlayerPrefs.Save();
    }
}

/*
 * Plays rounds until the hero dies and checks what follows. This covers the ad panel's countdown
 * to the end screen, the saved best score, kill and soul totals, pause, revive by ad, and the ad
 * owed after a revive. PlayUntilDead can guard for a few seconds to get kills, then lets blows
 * land until the ad panel's GoToEnd shows. Shown strips the "path: " prefix from a line. The tests
 * read Advertisement.shownCount to tell whether an ad was played.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[Collection("game")]
public class DeathTests
{
    /// <summary>Runs the game half a second at a time until the condition holds (at most the given seconds).</summary>
    static void Until(Func<bool> done, float seconds = 40)
    {
        // Polls every 0.5 s up to the limit and then asserts, so a timeout fails here and not in a
        // later assert.
        for (float t = 0; t < seconds && !done(); t += 0.5f) GameHost.Run("wait 0.5");
        Assert.True(done());
    }

    /// <summary>A round in master mode: guards a few blows (kills), then takes blows until the ad panel shows.</summary>
    static void PlayUntilDead(bool guard = true)
    {
        GameHost.StartRound();
        // After 3 s of play, the guard is held for 3 s and then let go for the rest of the round.
        if (guard) GameHost.Run("wait 3", "hold Space", "wait 3", "release Space");
        Until(() => GameHost.Line("Canvas/AdPanel/GoToEnd") != null);
    }

    /// <summary>
    /// Skips the path and the ": " after it, so "A/B: 7" for path "A/B" gives "7". A hidden element
    /// gives null.
    /// </summary>
    static string Shown(string path) => GameHost.Line(path)?.Substring(path.Length + 2);

    [Fact]
    public void DeathEndsTheRound_TheCountdownShowsTheEndScreenWithTheKillsAndScore()
    {
        GameHost.Start(GameHost.Prefs());
        PlayUntilDead();
        int kills = ScoreManager.Instance.GetKillEnemy();
        Assert.True(kills > 0);
        Assert.False(GameManager.Instance.IsGameStart());
        Assert.Equal("hp2", Shown("Canvas/FightPanel/Top/Hp/Hp0"));
        // The countdown runs out within 7 s. The end screen then shows this round's kills and its
        // shown score.
        GameHost.Run("wait 7");
        Assert.Null(GameHost.Line("Canvas/AdPanel/GoToEnd"));
        Assert.Equal(kills.ToString(), Shown("Canvas/MainPanel/LocalScore/Kill/Score"));
        Assert.Equal(ScoreManager.Instance.GetCurShowScore().ToString(), Shown("Canvas/MainPanel/LocalScore/Score"));
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/EndStatistices/CDef/Score"));
    }

    [Fact]
    public void HomeSavesTheBestScore_TheMainPanelAndANewStartShowIt()
    {
        string prefs = GameHost.Prefs();
        GameHost.Start(prefs);
        PlayUntilDead();
        string score = ScoreManager.Instance.GetCurShowScore().ToString();
        // GoToEnd skips the countdown. Home returns to the main panel with the best score shown
        // and no enemy left active.
        GameHost.Run("tap Canvas/AdPanel/GoToEnd", "tap Canvas/MainPanel/Btns/Home", "wait 0.5");
        Assert.Equal(score, Shown("Canvas/MainPanel/MainStatistics/BestScore/Score"));
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/StartBtn"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<EnemyRoleN>().Where(e => e.gameObject.activeInHierarchy));
        // A second start on the same prefs value shows the same best score, so it was saved.
        GameHost.Start(prefs);
        Assert.Equal(score, Shown("Canvas/MainPanel/MainStatistics/BestScore/Score"));
    }

    [Fact]
    public void ALowerScoreKeepsTheBest_KillsAndSoulsAddUp()
    {
        // Seeds a best of 100000, 7 total kills and 5 souls. The best must stay, AddKill and souls
        // must grow by this round's counts, and BestKill must equal this round's kills.
        GameHost.Start(GameHost.Prefs("{\"HandMaster_BestScore\":\"100000\",\"HandMaster_AddKill\":\"7\",\"HandMaster_BuffSaveData\":\"{\\\"UnlockAndLevel\\\":{\\\"0\\\":1},\\\"SoulCount\\\":5}\"}"));
        PlayUntilDead();
        int kills = ScoreManager.Instance.GetKillEnemy(), souls = ScoreManager.Instance.GetSoul();
        GameHost.Run("tap Canvas/AdPanel/GoToEnd", "tap Canvas/MainPanel/Btns/Home", "wait 0.5");
        Assert.Equal("100000", Shown("Canvas/MainPanel/MainStatistics/BestScore/Score"));
        Assert.Equal((7 + kills).ToString(), Shown("Canvas/MainPanel/MainStatistics/AddKill/Score"));
        Assert.Equal(kills.ToString(), Shown("Canvas/MainPanel/MainStatistics/BestKill/Score"));
        Assert.Equal((5 + souls).ToString(), Shown("Canvas/MainPanel/TrRoot/Soul/Text"));
    }

    [Fact]
    public void PauseStopsEnemiesAndTime_ContinueResumes()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        // paused during a parry's slow motion, which must not run out while paused
        GameHost.Run("wait 3", "hold Space", "wait 2.1", "release Space", "tap Canvas/FightPanel/Top/Pause");
        // Enemy positions and Time.time are taken right after pausing. Five seconds later both
        // must be unchanged, and the hero must still have full hp.
        var enemies = UnityEngine.Object.FindObjectsOfType<EnemyRoleN>().Where(e => e.gameObject.activeInHierarchy).ToArray();
        var at = enemies.Select(e => e.transform.position).ToArray();
        float time = Time.time;
        GameHost.Run("wait 5");
        Assert.NotEmpty(enemies);
        Assert.Equal(time, Time.time);
        Assert.Equal(at, enemies.Select(e => e.transform.position).ToArray());
        Assert.Equal(3, PlayerRole.Instance.GetCurHp());
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/Btns/Continue"));
        GameHost.Run("tap Canvas/MainPanel/Btns/Continue");
        // After Continue, time moves again and a blow lands within 10 s.
        Until(() => PlayerRole.Instance.GetCurHp() < 3, 10);
        Assert.True(Time.time > time);
        Assert.Null(GameHost.Line("Canvas/MainPanel/Btns/Continue"));
    }

    [Fact]
    public void ThePauseViewsKeySetOpensTheLayoutEditorStillPaused()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        GameHost.Run("tap Canvas/FightPanel/Top/Pause", "tap Canvas/MainPanel/TrRoot/KeySet", "wait 0.5");
        Assert.NotNull(GameHost.Line("Canvas/FightPanel/Down/KeySet/SaveBtn"));
        // The editor opens with time scale 0, so the game stays paused.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ARevive_RestoresFullHp_TheRoundGoesOn_ANextDeathEndsWithoutAnotherRevive()
    {
        GameHost.Start(GameHost.Prefs());
        PlayUntilDead(false);
        // The ad button and then the play tip revive the hero: hp is 3 again and the round is
        // running. GetPlayAdOnGameEnd turns true, and the next death goes straight to the end
        // screen without the ad panel.
        GameHost.Run("tap Canvas/AdPanel/Btns/ADBtn", "tap Canvas/AdPanel/AdPlayTips", "wait 0.5");
        Assert.Equal(3, PlayerRole.Instance.GetCurHp());
        Assert.Equal("hp1", Shown("Canvas/FightPanel/Top/Hp/Hp2"));
        Assert.True(GameManager.Instance.IsGameStart());
        Assert.True(GameManager.Instance.GetPlayAdOnGameEnd());
        Until(() => !GameManager.Instance.IsGameStart());
        Assert.Null(GameHost.Line("Canvas/AdPanel/GoToEnd"));
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/LocalScore/Kill/Score"));
    }

    [Fact]
    public void AReviveWhenTheKillsHaveReachedTheMaximumEndsTheRound()
    {
        GameHost.Start(GameHost.Prefs());
        PlayUntilDead();
        // Setting the round's maximum to the kills already made means the revive ends the round at
        // once.
        EnemyManager.Instance.m_NorMaxCount = EnemyManager.Instance.GetKillNum();
        GameHost.Run("tap Canvas/AdPanel/Btns/ADBtn", "tap Canvas/AdPanel/AdPlayTips", "wait 0.5");
        Assert.False(GameManager.Instance.IsGameStart());
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/LocalScore/Kill/Score"));
    }

    [Fact]
    public void TheEndScreenAdAddsAtLeastTheRoundsSouls()
    {
        GameHost.Start(GameHost.Prefs());
        PlayUntilDead();
        GameHost.Run("tap Canvas/AdPanel/GoToEnd");
        // souls is this round's count and before is the stored total. The ad must add at least
        // twice the round's souls, and the end screen shows the amount added.
        int souls = ScoreManager.Instance.GetSoul(), before = BuffManager.Instance.GetPlayerHaveSoul();
        Assert.True(souls > 0);
        GameHost.Run("tap Canvas/MainPanel/Btns/Ad", "wait 2");
        int added = BuffManager.Instance.GetPlayerHaveSoul() - before;
        Assert.True(added >= 2 * souls);
        Assert.Equal(added.ToString(), Shown("Canvas/MainPanel/LocalScore/AddScoreBG/Text/AddScore"));
        // The ad button is gone once used, and the added souls are still there after going home.
        Assert.Null(GameHost.Line("Canvas/MainPanel/Btns/Ad"));
        GameHost.Run("tap Canvas/MainPanel/Btns/Home", "wait 0.5");
        Assert.Equal(before + added, BuffManager.Instance.GetPlayerHaveSoul());
    }

    [Fact]
    public void WithTheAdOwed_RestartAsksFirst_CleanStays_SurePlaysTheAdAndRestarts()
    {
        GameHost.Start(GameHost.Prefs());
        PlayUntilDead(false);
        // After Btns/Text and the play tip the round runs again until the hero falls. With the ad
        // owed, RestStart then asks first.
        GameHost.Run("tap Canvas/AdPanel/Btns/Text", "tap Canvas/AdPanel/AdPlayTips");
        Until(() => !GameManager.Instance.IsGameStart());
        GameHost.Run("tap Canvas/MainPanel/Btns/RestStart");
        Assert.Contains("重新开局", GameHost.Line("Canvas/CommonPanel/BtnTips/Text"));
        // Clean closes the prompt without restarting and without an ad.
        GameHost.Run("tap Canvas/CommonPanel/BtnTips/Clean", "wait 1");
        Assert.False(GameManager.Instance.IsGameStart());
        Assert.Equal(0, Advertisement.shownCount);
        // Sure plays the ad once, restarts with full hp and clears the owed flag.
        GameHost.Run("tap Canvas/MainPanel/Btns/RestStart", "tap Canvas/CommonPanel/BtnTips/Sure", "wait 1");
        Assert.Equal(1, Advertisement.shownCount);
        Assert.True(GameManager.Instance.IsGameStart());
        Assert.False(GameManager.Instance.GetPlayAdOnGameEnd());
        Assert.Equal(3, PlayerRole.Instance.GetCurHp());
        Assert.Null(GameHost.Line("Canvas/MainPanel/Btns/RestStart"));
    }

    [Fact]
    public void WithTheAdOwed_HomeFromThePauseViewPlaysTheAdAndGoesHome()
    {
        GameHost.Start(GameHost.Prefs());
        PlayUntilDead(false);
        GameHost.Run("tap Canvas/AdPanel/Btns/ADBtn", "tap Canvas/AdPanel/AdPlayTips", "wait 0.5");
        // Home from the pause view asks as well. Sure plays the owed ad, ends the round, shows the
        // main panel and sets the time scale back to 1.
        GameHost.Run("tap Canvas/FightPanel/Top/Pause", "tap Canvas/MainPanel/Btns/Home");
        Assert.Contains("返回主界面", GameHost.Line("Canvas/CommonPanel/BtnTips/Text"));
        GameHost.Run("tap Canvas/CommonPanel/BtnTips/Sure", "wait 1");
        Assert.Equal(1, Advertisement.shownCount);
        Assert.False(GameManager.Instance.IsGameStart());
        Assert.False(GameManager.Instance.GetPlayAdOnGameEnd());
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/StartBtn"));
        Assert.Equal(1, Time.timeScale);
    }
}

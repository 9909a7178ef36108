/*
 * Checks modes and the tutorial through taps and held buttons: the endless toggle gated on kiloton
 * wins, the tutorial round's tips and pauses, the tips book's New and locked rows, and the
 * one-time popup after going home.
 */
using UnityEngine;
using Xunit;

[Collection("game")]
public class ModeTests
{
    const string Book = "Canvas/NovicePanel/Scroll View/Viewport/Content/NoviceBg(Clone)";

    /// <summary>Runs until the game is paused with the given tip text, for at most the given seconds.</summary>
    static bool WaitForTip(string text, float seconds)
    {
        // Each poll runs 0.1 s of game time, so 10 seconds means about 100 polls; the tip text
        // alone is not enough, because the game must also be paused.
        for (float t = 0; t < seconds; t += 0.1f)
        {
            GameHost.Run("wait 0.1");
            string line = GameHost.Line("Canvas/FightPanel/Down/NoobTips/Hero/Qipao/Text");
            if (GameManager.Instance.IsGamePause() && line != null && line.Contains(text)) return true;
        }
        return false;
    }

    /// <summary>The screen lines of the n-th row of the book (from 1).</summary>
    static string Row(int n)
    {
        // Splitting on the row path makes rows[0] the text before the first row and rows[n] the
        // n-th row; the last row is cut where the Title lines begin.
        var rows = GameHost.Screen().Split(Book + ": ");
        return n < rows.Length ? rows[n].Split("\nCanvas/NovicePanel/Title")[0] : null;
    }

    [Fact]
    public void GameTypeIsRefusedBeforeThreeKilotonWinsAndSwitchesAndPersistsAfter()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/GameType");
        // Without three kiloton wins the toggle only raises the refusal tip, and the type stays
        // Kilotn.
        Assert.Contains("开启无尽模式还需要完成<Color=#00FFC6>3</color>次千人击破！", GameHost.Line("Canvas/CommonPanel/Tips/Text"));
        Assert.Equal(GameType.Kilotn, GameManager.Instance.GetGameType());

        string prefs = GameHost.Prefs("{\"HandMaster_KilotonNum\": 3}");
        GameHost.Start(prefs);
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/GameType");
        Assert.Contains("千人/<Color=#00FFC6>无尽</Color>", GameHost.Line("Canvas/MainPanel/LeftBtn/GameType"));
        GameHost.Start(prefs);
        Assert.Equal(GameType.Endless, GameManager.Instance.GetGameType());
        Assert.Contains("千人/<Color=#00FFC6>无尽</Color>", GameHost.Line("Canvas/MainPanel/LeftBtn/GameType"));
    }

    [Fact]
    public void ANoviceRoundRunsTheTipsAndPausesAtTheFirstWindUpUntilTheGuard()
    {
        GameHost.Start(GameHost.Prefs());
        // PlayerType is not tapped, so this round runs the tutorial, and no enemy is out at its
        // first tip.
        GameHost.Run("tap Canvas/MainPanel/StartBtn", "wait 3");
        Assert.Contains("快带我去", GameHost.Line("Canvas/FightPanel/Down/NoobTips/Hero/Qipao/Text"));
        Assert.Equal(0, EnemyManager.Instance.GetSurvivingEnemy());
        // Next, then a half-second press of Left, leads to the pause at the wind-up tip; Next then
        // resumes play.
        GameHost.Run("tap Canvas/FightPanel/Down/NoobTips/Next", "down Canvas/FightPanel/Down/Left", "wait 0.5", "up Canvas/FightPanel/Down/Left");
        Assert.True(WaitForTip("耐心等待敌人出刀", 10));
        GameHost.Run("tap Canvas/FightPanel/Down/NoobTips/Next");
        Assert.False(GameManager.Instance.IsGamePause());

        Assert.True(WaitForTip("入白刃按钮", 10));
        Assert.True(UIManager.Instance.GetFightPanel().IsNoobTipShow());
        GameHost.Run("wait 1");
        Assert.True(GameManager.Instance.IsGamePause());
        // The tip shows before the pause, which follows within a second; pressing Def, held with
        // no release, resumes play and leaves the hero in DefReady.
        GameHost.Run("down Canvas/FightPanel/Down/Def", "wait 0.5");
        Assert.False(GameManager.Instance.IsGamePause());
        Assert.False(UIManager.Instance.GetFightPanel().IsNoobTipShow());
        Assert.Equal(E_AniState.DefReady, PlayerRole.Instance.GetCurState());
    }

    [Fact]
    public void AnUnlockIsNewInTheBookUntilViewedEvenAcrossARestart()
    {
        string prefs = GameHost.Prefs();
        GameHost.Start(prefs);
        GameHost.StartRound();
        // A kill in a master round unlocks the first book row; the restart shows the main panel's
        // Tips mark, and only row 1 is New.
        GameHost.Run("wait 6", "hold Space", "wait 3", "release Space");
        Assert.True(ScoreManager.Instance.GetKillEnemy() >= 1);

        GameHost.Start(prefs);
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/Tips"));
        GameHost.Run("tap Canvas/MainPanel/TrRoot/GameTipsBtn");
        Assert.Contains("/New: New", Row(1));
        Assert.DoesNotContain("/Lock", Row(1));
        Assert.DoesNotContain("/New", Row(2));

        GameHost.Run("tap Canvas/NovicePanel/Close", "tap Canvas/MainPanel/TrRoot/GameTipsBtn");
        Assert.DoesNotContain("/New", Row(1));
    }

    [Fact]
    public void ARowOpensItsOwnPageAndALockedRowIsRefused()
    {
        GameHost.Start(GameHost.Prefs());
        // With fresh prefs the first row is still locked, so tapping it opens no page, while the
        // sixth row opens its own.
        GameHost.Run("tap Canvas/MainPanel/TrRoot/GameTipsBtn", "tap " + Book + "#1");
        Assert.Null(GameHost.Line("Canvas/NovicePanel/Img/Tips"));
        GameHost.Run("tap " + Book + "#6");
        Assert.Contains("飞镖", GameHost.Line("Canvas/NovicePanel/Title/Text"));
        Assert.Contains("飞镖来袭时防御可将其弹回", GameHost.Line("Canvas/NovicePanel/Img/Tips"));
    }

    [Fact]
    public void GoingHomeAfterTheFirstNoviceRoundShowsTheTutorialPopupOnce()
    {
        GameHost.Start(GameHost.Prefs());
        // Pausing out of the first tutorial round and going home brings the popup, and the player
        // type is still the tutorial one; a second round after switching brings none.
        GameHost.Run("tap Canvas/MainPanel/StartBtn", "wait 3", "tap Canvas/FightPanel/Top/Pause", "tap Canvas/MainPanel/Btns/Home");
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/NoobTips/OK"));
        Assert.False(GameManager.Instance.GetPlayerType());
        GameHost.Run("tap Canvas/MainPanel/NoobTips/OK", "tap Canvas/MainPanel/LeftBtn/PlayerType");
        GameHost.Run("tap Canvas/MainPanel/StartBtn", "wait 3", "tap Canvas/FightPanel/Top/Pause", "tap Canvas/MainPanel/Btns/Home");
        Assert.Null(GameHost.Line("Canvas/MainPanel/NoobTips/OK"));
    }
}

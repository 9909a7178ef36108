/*
 * Plays the game through GameHost and checks buffs against the manager singletons. GameHost starts
 * the game from a prefs value, runs scripted input and wait commands, and reports a UI element as
 * a "path: text" line, or null when it is not shown. The tests share one game through the "game"
 * collection, so each one begins with GameHost.Start and, for play, GameHost.StartRound. A second
 * Start on the same prefs value sees what the earlier run saved. The tests cover the card pick
 * after a cleared round, buff hooks fired directly, icon slots on the fight panel's buff bar, and
 * buying levels with souls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class BuffTests
{
    /// <summary>
    /// Prefix of the card slots: add an index 0–2 and a child path to name one card's part. A
    /// non-null Cards + "0/BuffIcon" line therefore means the card panel is open.
    /// </summary>
    const string Cards = "Canvas/CardSelectPanel/Cards/Card";
    /// <summary>
    /// With no suffix, the line reads the first cloned skill row. In a tap, "#n" picks the nth
    /// clone, as the upgrade test does.
    /// </summary>
    const string Row = "Canvas/SkillPanel/Scroll View/Viewport/Content/SkillBg(Clone)";

    /// <summary>Guards and counters until the round's last enemy is down and the card panel opens.</summary>
    static void ClearRound()
    {
        // Runs up to 40 cycles of a 1.5 s guard and then a release. It stops as soon as the first
        // card's icon shows. If the icon never shows, it returns quietly and leaves the failure to
        // the caller's asserts.
        for (int i = 0; i < 40 && GameHost.Line(Cards + "0/BuffIcon") == null; i++)
            GameHost.Run("hold Space", "wait 1.5", "release Space", "wait 0.2");
    }

    [Fact]
    public void ClearingARoundOpensTheCards_APickShowsOnTheBuffBarStartsTheNextRoundAndSeeListsIt()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        ClearRound();
        // The panel is expected only once no enemy survives, and the game stays paused while the
        // panel is open.
        Assert.Equal(0, EnemyManager.Instance.GetSurvivingEnemy());
        Assert.True(GameManager.Instance.IsGamePause());
        string screen = GameHost.Screen();
        // The cards can be dealt in any order, so k finds the slot holding Buff5. First throws if
        // none of slots 0, 1 and 2 has it.
        int k = Enumerable.Range(0, 3).First(i => screen.Contains($"Card{i}/BuffIcon: Buff5"));
        Assert.Contains(Cards + k + "/Name: 识破", screen);

        // a long press shows the description and picks nothing
        GameHost.Run($"down {Cards}{k}", "wait 0.3");
        // A 0.3 s press counts as a long press. The description line shows while the finger is
        // down and is gone after release, and nothing is added to the current buffs.
        Assert.EndsWith(": 每10秒看破一次敌人的虚招", GameHost.Line("Canvas/CommonPanel/BuffDesTop/Text"));
        GameHost.Run($"up {Cards}{k}");
        Assert.Null(GameHost.Line("Canvas/CommonPanel/BuffDesTop/Text"));
        Assert.Empty(BuffManager.Instance.GetCurAddBuff());

        // A tap picks the card. The panel closes, the buff takes bar icon 0, the pause ends and
        // the next round's enemy cap rises.
        GameHost.Run($"tap {Cards}{k}");
        Assert.Null(GameHost.Line(Cards + "0/BuffIcon"));
        Assert.Equal("Canvas/FightPanel/Top/Buff/Icon0: Buff5", GameHost.Line("Canvas/FightPanel/Top/Buff/Icon0"));
        Assert.False(GameManager.Instance.IsGamePause());
        // Worked value: 5 * 1.1f is about 5.5, which the cast truncates to 5, and adding 15 gives
        // 20.
        Assert.Equal((int)(5 * 1.1f) + 15, EnemyManager.Instance.GetCurLevelMaxEnemyCount());
        GameHost.Run("wait 3");
        Assert.True(EnemyManager.Instance.GetSurvivingEnemy() > 0);

        // no more guarding: the hero falls, the revive offer runs out, and See on the end screen lists the buff
        for (int i = 0; i < 30 && GameHost.Line("Canvas/MainPanel/LocalScore/See") == null; i++)
            GameHost.Run("wait 2");
        // Up to 30 two-second waits without guarding let the hero fall and the revive offer lapse.
        // See then lists the round's buffs, with a count each, on the card select panel while the
        // card slots stay hidden.
        GameHost.Run("tap Canvas/MainPanel/LocalScore/See");
        Assert.Equal("Canvas/CardSelectPanel/Buffs/Buff0/BuffIcon: Buff5", GameHost.Line("Canvas/CardSelectPanel/Buffs/Buff0/BuffIcon"));
        Assert.EndsWith(": x1", GameHost.Line("Canvas/CardSelectPanel/Buffs/Buff0/Num"));
        Assert.Null(GameHost.Line(Cards + "0/BuffIcon"));
        // Close hides the list again.
        GameHost.Run("tap Canvas/CardSelectPanel/Close");
        Assert.Null(GameHost.Line("Canvas/CardSelectPanel/Buffs/Buff0/BuffIcon"));
    }

    [Fact]
    public void OneBuffOfEachTriggerFamilyActsWhenItsEventFires()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        var buffs = BuffManager.Instance;
        var score = ScoreManager.Instance;

        // combo (3): every 10 guard hits, 铁布衫 blocks breathlessness for its window and shows on the bar
        buffs.AddBuff(4);
        // Waits 3.5 s into the round so that IsCanPlayerWeakStart is true before the ten guard
        // hits and false right after them.
        GameHost.Run("wait 3.5");
        Assert.True(buffs.IsCanPlayerWeakStart());
        for (int i = 0; i < 10; i++) score.DefAddHit(E_AniState.Die);
        Assert.False(buffs.IsCanPlayerWeakStart());
        // The icon is checked only after a short stretch of play.
        GameHost.Run("wait 0.1");
        Assert.EndsWith(": Buff4", GameHost.Line("Canvas/FightPanel/Top/Buff/Icon0"));

        // enemy death (1) and perfect guard (8) add anger
        buffs.AddBuff(0);
        buffs.AddBuff(25);
        // Anger is read before the enemy-death hook. The expected gain is the Anger value in the
        // config of Buff[0], read through a cast to BuffState.
        int anger = UIManager.Instance.GetAngerKill();
        buffs.OnEnemyNormalDie();
        anger += ((BuffState)buffs.Buff[0]).m_Config.Anger;
        Assert.Equal(anger, UIManager.Instance.GetAngerKill());
        // The perfect-guard hook must add exactly 10 more anger.
        buffs.OnPlayCDef();
        Assert.Equal(anger + 10, UIManager.Instance.GetAngerKill());

        // knife charging (9) and breathlessness (7) add to the knife gauge
        buffs.AddBuff(24);
        int knife = score.GetSnatchknife();
        // AddSnatchknife(0) still fires the charge hook. The gauge grows by AtkAsSnatchknifeValule
        // plus 3, so if AtkAsSnatchknifeValule were 10 it would rise by 13.
        score.AddSnatchknife(0);
        Assert.Equal(knife + score.AtkAsSnatchknifeValule + 3, score.GetSnatchknife());
        buffs.AddBuff(31);
        knife = score.GetSnatchknife();
        // Changing the hero to Weak fires the breathlessness hook, which must add exactly 2.
        PlayerRole.Instance.ChangeState(E_AniState.Weak);
        Assert.Equal(knife + 2, score.GetSnatchknife());

        // kill count (6): the Alpha1 key adds 气浪, which sends a wave at every 10th kill
        GameHost.Run("key Alpha1");
        // No PlayerOla is active after 9 kills and one is active after the 10th. After the 20th,
        // two are active, so the first wave is still out when the second starts.
        for (int i = 0; i < 9; i++) score.AddKillEnemy();
        Assert.DoesNotContain(Object.FindObjectsOfType<PlayerOla>(), o => o.gameObject.activeInHierarchy);
        score.AddKillEnemy();
        Assert.Contains(Object.FindObjectsOfType<PlayerOla>(), o => o.gameObject.activeInHierarchy);
        for (int i = 0; i < 10; i++) score.AddKillEnemy();
        Assert.Equal(2, Object.FindObjectsOfType<PlayerOla>().Count(o => o.gameObject.activeInHierarchy));

        // ImplementBuff acts for the buff it is given: 雷霆之怒 strikes lightning at its chance
        buffs.AddBuff(17);
        // Each call may or may not strike, so up to 50 calls are made until a LightShakeEff is
        // active. The 1.5 s wait then checks that the effect hides itself.
        for (int i = 0; i < 50 && !Object.FindObjectsOfType<LightShakeEff>().Any(o => o.gameObject.activeInHierarchy); i++)
            buffs.ImplementBuff(17);
        Assert.Contains(Object.FindObjectsOfType<LightShakeEff>(), o => o.gameObject.activeInHierarchy);
        GameHost.Run("wait 1.5");
        Assert.DoesNotContain(Object.FindObjectsOfType<LightShakeEff>(), o => o.gameObject.activeInHierarchy);

        // hero hit (10): 雷霆护体 strikes lightning at its doubled chance
        buffs.AddBuff(35);
        for (int i = 0; i < 50 && !Object.FindObjectsOfType<LightShakeEff>().Any(o => o.gameObject.activeInHierarchy); i++)
            buffs.OnPlayerHit();
        Assert.Contains(Object.FindObjectsOfType<LightShakeEff>(), o => o.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheBuffBarGivesEachBuffItsOwnIcon_InANewRoundAndWhenAllIconsAreTaken()
    {
        const string Icon = "Canvas/FightPanel/Top/Buff/Icon";
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        var bar = UIManager.Instance.GetFightPanel();
        // An icon shown before GameStart does not survive it. After GameStart, Buff5 takes slot 0
        // and Buff4 takes slot 1, and the icon name follows the id passed in.
        bar.ShowBuffIcon(4, true);
        GameManager.Instance.GameStart();
        bar.ShowBuffIcon(5, true);
        bar.ShowBuffIcon(4, true);
        Assert.Equal(Icon + "0: Buff5", GameHost.Line(Icon + "0"));
        Assert.Equal(Icon + "1: Buff4", GameHost.Line(Icon + "1"));

        // a fifth buff finds no free icon and shows nothing
        for (int id = 0; id < 3; id++) bar.ShowBuffIcon(id, true);
        Assert.Equal(Icon + "3: Buff1", GameHost.Line(Icon + "3"));
    }

    [Fact]
    public void AnUpgradeWithEnoughSoulsRaisesTheLevelAndLowersTheSouls_OneWithoutIsRefused_BothKept()
    {
        // Seeds 130 souls and an empty UnlockAndLevel map. The buff save data is JSON stored as a
        // string inside the prefs JSON, hence the double escaping.
        string prefs = GameHost.Prefs("{\"HandMaster_BuffSaveData\":\"{\\\"UnlockAndLevel\\\":{},\\\"SoulCount\\\":130}\"}");
        GameHost.Start(prefs);
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Skill");
        // Even with the empty map, the first row shows level 1 of 2 and a price of 100.
        Assert.EndsWith(": 1/2级", GameHost.Line(Row + "/NameBG/BG/LevelText"));
        Assert.EndsWith(": 100", GameHost.Line(Row + "/Soul/Num"));

        // the first row (怒火攻心, level 1) goes up for 100 souls
        GameHost.Run($"tap {Row}#1/Button");
        Assert.EndsWith(": 2/2级", GameHost.Line(Row + "/NameBG/BG/LevelText"));
        Assert.EndsWith(": 30", GameHost.Line("Canvas/SkillPanel/Soul/Text"));

        // the fourth (连环屁, locked) costs 120: its level-up panel refuses
        GameHost.Run($"tap {Row}#4/BuffBG", "tap Canvas/SkillPanel/LevelUpPanel/BG/LevelUpBtn");
        Assert.EndsWith(": 金币不足！", GameHost.Line("Canvas/CommonPanel/Tips/Text"));
        Assert.Equal(0, BuffManager.Instance.GetCurBuffLevel(3));
        Assert.Equal(30, BuffManager.Instance.GetPlayerHaveSoul());

        // Starting again from the same prefs value loads what the upgrade saved: level 2 for id 0
        // and 30 souls.
        GameHost.Start(prefs);
        Assert.Equal(2, BuffManager.Instance.GetCurBuffLevel(0));
        Assert.Equal(30, BuffManager.Instance.GetPlayerHaveSoul());
    }
}

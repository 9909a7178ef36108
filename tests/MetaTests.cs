/*
 * Drives the master panel's skin list and the achievement list through taps, seeding each run with
 * a prefs file whose JSON keys set souls, owned skins or stat counters. GameHost.Start runs again
 * on the same prefs file to check what a new start keeps. The Row helper slices the flat screen
 * text into rows of a cloned list, so each assertion lands on one skin or achievement.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Skins (master panel) and achievements, played through the main panel's buttons.</summary>
[Collection("game")]
public class MetaTests
{
    /// <summary>
    /// Each path names a list of rows cloned from one prefab, so every row shares the path and Row
    /// tells the rows apart by their order.
    /// </summary>
    const string Skins = "Canvas/MasterPanel/Scroll View/Viewport/Content/SkinBG(Clone)";
    const string Achievements = "Canvas/AchievementPanel/Scroll View/Viewport/Content/AchievementBg(Clone)";

    /// <summary>The screen lines of the n-th row (from 1) of a list whose rows share one name.</summary>
    static string Row(string rows, int n)
    {
        // Keeps only the lines under the list and strips the shared prefix, so each line begins
        // with a row's child name.
        var lines = GameHost.Screen().Split('\n').Where(l => l.StartsWith(rows + "/")).Select(l => l.Substring(rows.Length + 1)).ToList();
        // A row starts wherever the first line's leading name comes back; splitting on '/' and ':'
        // gets that name from child paths and value lines alike. An empty list throws here.
        string first = lines[0].Split('/', ':')[0];
        var starts = lines.Select((l, i) => (l, i)).Where(x => x.l.StartsWith(first + "/") || x.l.StartsWith(first + ":")).Select(x => x.i).ToList();
        // Example: lines "Name: A", "Equip: Equip", "Name: B", "Lock: Lock" give starts [0, 2]; n
        // = 1 takes indexes 0 to 1, and n = 2 runs from 2 to the end. n must be from 1 to
        // starts.Count.
        int end = n < starts.Count ? starts[n] : lines.Count;
        return string.Join("\n", lines.Skip(starts[n - 1]).Take(end - starts[n - 1]));
    }

    /// <summary>
    /// The buff save data is a JSON string nested in the prefs JSON, so Souls(150) stores
    /// {"SoulCount":150} under HandMaster_BuffSaveData.
    /// </summary>
    static string Souls(int count) => GameHost.Prefs("{\"HandMaster_BuffSaveData\":\"{\\\"SoulCount\\\":" + count + "}\"}");

    [Fact]
    public void MasterPanelListsTheSkins_BuyingOneWithEnoughSoulsOwnsItAndLowersTheSouls()
    {
        GameHost.Start(Souls(150));
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Master");
        Assert.Contains("Name: 气功大师", Row(Skins, 1));
        Assert.Contains("Equip: Equip", Row(Skins, 1));
        Assert.Contains("Lock: Lock", Row(Skins, 3));
        Assert.EndsWith(": 已出战", GameHost.Line("Canvas/MasterPanel/BottomPanel/Button/Text"));

        GameHost.Run("tap " + Skins + "#3");
        Assert.EndsWith(": 完美防御时额外获得10点怒气", GameHost.Line("Canvas/MasterPanel/BottomPanel/AbilityDes/Text"));
        Assert.EndsWith(": 解锁", GameHost.Line("Canvas/MasterPanel/BottomPanel/Button/Text"));
        GameHost.Run("tap Canvas/MasterPanel/BottomPanel/Button");
        // The dialog quotes a price of 100, so confirming it leaves 150 - 100 = 50 souls, checked
        // on the panel and in BuffManager.
        Assert.Contains("100", GameHost.Line("Canvas/MasterPanel/UnLockPanel/BG/SkinBG/Tips"));
        GameHost.Run("tap Canvas/MasterPanel/UnLockPanel/BG/LevelUpBtn");

        Assert.EndsWith(": 武僧", GameHost.Line("Canvas/UnLockPanel/SkinShow/UnLockShow"));
        Assert.EndsWith(": 50", GameHost.Line("Canvas/MasterPanel/Soul/Text"));
        Assert.DoesNotContain("Lock", Row(Skins, 3));
        Assert.EndsWith(": 出战", GameHost.Line("Canvas/MasterPanel/BottomPanel/Button/Text"));
        Assert.Equal(50, BuffManager.Instance.GetPlayerHaveSoul());
    }

    [Fact]
    public void ASkinIsRefused_WithTooFewSouls_OrWhenOnlyAnAchievementUnlocksIt()
    {
        // 50 souls fall short of the 100 price, so the tap only raises the common tip and the
        // unlock dialog never appears.
        GameHost.Start(Souls(50));
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Master", "tap " + Skins + "#3", "tap Canvas/MasterPanel/BottomPanel/Button");
        Assert.EndsWith(": 金币不足！", GameHost.Line("Canvas/CommonPanel/Tips/Text"));
        Assert.Null(GameHost.Line("Canvas/MasterPanel/UnLockPanel/BG/SkinBG/Tips"));

        // With 500 souls, price is not the only gate: the second skin's unlock text names an
        // achievement condition, and the skin stays locked at no cost.
        GameHost.Start(Souls(500));
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Master", "tap " + Skins + "#2", "tap Canvas/MasterPanel/BottomPanel/Button");
        Assert.EndsWith(": 未解锁", GameHost.Line("Canvas/MasterPanel/BottomPanel/Button/Text"));
        Assert.Contains("完美落地2次", GameHost.Line("Canvas/MasterPanel/SkinShow/UnLockShow"));
        Assert.Null(GameHost.Line("Canvas/MasterPanel/UnLockPanel/BG/SkinBG/Tips"));
        Assert.Contains("Lock: Lock", Row(Skins, 2));
        Assert.EndsWith(": 500", GameHost.Line("Canvas/MasterPanel/Soul/Text"));
    }

    [Fact]
    public void AnEquippedSkinLastsAcrossANewStart_AndTheGameStartAddsItsBuffAndTextures()
    {
        // Both skins are owned from the start, so equipping the third needs no purchase; the
        // second Start on this file checks that the choice was saved.
        string prefs = GameHost.Prefs("{\"HandMaster_SkinSaveData\":\"{\\\"HaveSkin\\\":[\\\"Qigong_Judo\\\",\\\"Qigong_Monk\\\"]}\"}");
        GameHost.Start(prefs);
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Master", "tap " + Skins + "#3", "tap Canvas/MasterPanel/BottomPanel/Button");
        Assert.EndsWith(": 已出战", GameHost.Line("Canvas/MasterPanel/BottomPanel/Button/Text"));

        GameHost.Start(prefs);
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Master");
        Assert.DoesNotContain("Equip", Row(Skins, 1));
        Assert.Contains("Equip: Equip", Row(Skins, 3));
        GameHost.Run("tap Canvas/MasterPanel/Close");

        Assert.Equal(0, BuffManager.Instance.GetBuffSelectCount(25));
        GameHost.StartRound();
        Assert.Equal(1, BuffManager.Instance.GetBuffSelectCount(25));
        Assert.EndsWith("Qigong_Monk", GameObject.Find("Player/Model").GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
    }

    [Fact]
    public void AStatPastATargetCompletesTheAchievement_ClaimingPaysTheSoulsOnce_AndTheClaimLasts()
    {
        // A kiloton count of 2 already passes the first level's target of 1, so the first row can
        // be claimed at once.
        string prefs = GameHost.Prefs("{\"HandMaster_KilotonNum\":2}");
        GameHost.Start(prefs);
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Achievement");
        Assert.Contains("Title/Text: 千人斩", Row(Achievements, 1));
        Assert.Contains("Progress: 2/1", Row(Achievements, 1));
        Assert.Contains("RewardBtn/Text: 可领取", Row(Achievements, 1));
        Assert.Contains("Title/Text: 初出茅庐", Row(Achievements, 2));
        Assert.Contains("RewardBtn/Text: 未达成", Row(Achievements, 2));

        GameHost.Run("tap " + Achievements + "/RewardBtn");
        // Fresh prefs hold no souls, so 300 is this level's reward; the row then moves to the next
        // target, 2/5, which is not yet met.
        Assert.EndsWith(": 300", GameHost.Line("Canvas/AchievementPanel/Soul/Text"));
        Assert.NotNull(GameHost.Line("Canvas/AchievementPanel/SoulImg(Clone)"));
        Assert.Contains("Progress: 2/5", Row(Achievements, 1));
        Assert.Contains("RewardBtn/Text: 未达成", Row(Achievements, 1));
        GameHost.Run("tap " + Achievements + "/RewardBtn", "wait 1");
        Assert.EndsWith(": 300", GameHost.Line("Canvas/AchievementPanel/Soul/Text"));
        Assert.Null(GameHost.Line("Canvas/AchievementPanel/SoulImg(Clone)"));

        GameHost.Start(prefs);
        Assert.EndsWith(": 300", GameHost.Line("Canvas/MainPanel/TrRoot/Soul/Text"));
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Achievement");
        Assert.Contains("ProgressLevel: 1/2", Row(Achievements, 1));
        Assert.Contains("RewardBtn/Text: 未达成", Row(Achievements, 1));
    }

    [Fact]
    public void ASkinRewardUnlocksTheSkin_AndABuffRewardUnlocksTheBuff()
    {
        // Three perfect landings make the second row's skin reward claimable, and claiming it
        // unlocks Qigong_Ninja in SkinManager.
        GameHost.Start(GameHost.Prefs("{\"HandMaster_PerfectLanding\":3}"));
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Achievement");
        Assert.Contains("Reward/Skin: Qigong_Ninja", Row(Achievements, 2));
        Assert.Contains("RewardBtn/Text: 可解锁", Row(Achievements, 2));
        GameHost.Run("tap " + Achievements + "#2/RewardBtn");
        Assert.EndsWith(": 忍者", GameHost.Line("Canvas/UnLockPanel/SkinShow/UnLockShow"));
        Assert.True(SkinManager.Instance.IsUnLock("Qigong_Ninja"));

        // Two taps on the first row end with buff 13 at level 1 and 100 souls; the new skin later
        // shows unlocked in the master list.
        GameHost.Run("tap Canvas/UnLockPanel/Close", "tap " + Achievements + "/RewardBtn", "tap " + Achievements + "/RewardBtn");
        Assert.EndsWith(": 金刚不坏", GameHost.Line("Canvas/UnLockPanel/SkinShow/UnLockShow"));
        Assert.Equal(1, BuffManager.Instance.GetCurBuffLevel(13));
        Assert.EndsWith(": 100", GameHost.Line("Canvas/AchievementPanel/Soul/Text"));

        GameHost.Run("tap Canvas/UnLockPanel/Close", "tap Canvas/AchievementPanel/Close", "tap Canvas/MainPanel/LeftBtn/Master");
        Assert.DoesNotContain("Lock", Row(Skins, 2));
    }

    [Fact]
    public void TheSkinListOpenedAgainAfterARewardsViewShowsTheSelectedSkin()
    {
        // The Reward tap on row 2 opens the master panel, which is closed here; reopening the list
        // from the main panel must show the selected skin's title and texture again.
        GameHost.Start(GameHost.Prefs("{\"HandMaster_PerfectLanding\":3}"));
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Master", "tap Canvas/MasterPanel/Close", "tap Canvas/MainPanel/LeftBtn/Achievement",
            "tap " + Achievements + "#2/Reward", "tap Canvas/MasterPanel/Close", "tap Canvas/AchievementPanel/Close", "tap Canvas/MainPanel/LeftBtn/Master");
        Assert.EndsWith(": 气功大师", GameHost.Line("Canvas/MasterPanel/BottomPanel/Title/Text"));
        Assert.EndsWith("Qigong_Judo", GameObject.Find("Canvas/MasterPanel/SkinShow/Model").GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture.name);
    }

    [Fact]
    public void ACompletionShowsTheBannerOnce_AndTheNewMarkUntilItIsClaimed()
    {
        GameHost.Start(GameHost.Prefs());
        Assert.Null(GameHost.Line("Canvas/MainPanel/LeftBtn/Achievement/New"));
        Assert.Null(GameHost.Line("Canvas/OtherPanel/Achievement"));

        // 100 kills, stored as a string, complete an achievement at boot, so both the New mark and
        // the banner appear.
        string prefs = GameHost.Prefs("{\"HandMaster_AddKill\":\"100\"}");
        GameHost.Start(prefs);
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/LeftBtn/Achievement/New"));
        Assert.NotNull(GameHost.Line("Canvas/OtherPanel/Achievement"));

        // On the next start the banner stays hidden, and the mark remains until the reward is
        // claimed; only opening the list does not clear it.
        GameHost.Start(prefs);
        Assert.Null(GameHost.Line("Canvas/OtherPanel/Achievement"));
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/LeftBtn/Achievement/New"));
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Achievement", "tap Canvas/AchievementPanel/Close");
        Assert.NotNull(GameHost.Line("Canvas/MainPanel/LeftBtn/Achievement/New"));
        GameHost.Run("tap Canvas/MainPanel/LeftBtn/Achievement", "tap " + Achievements + "/RewardBtn", "tap Canvas/AchievementPanel/Close");
        Assert.Null(GameHost.Line("Canvas/MainPanel/LeftBtn/Achievement/New"));

        // the claimed type's next level shows the banner when it completes
        GameHost.Start(prefs);
        // GameHost.Start saves PlayerPrefs before it resets, so this value reaches the prefs file
        // that the next start loads.
        PlayerPrefs.SetString("HandMaster_AddKill", "1000");
        GameHost.Start(prefs);
        Assert.NotNull(GameHost.Line("Canvas/OtherPanel/Achievement"));
    }

    [Fact]
    public void AHitBeforeAnyKillKeepsTheKillsBeforeTheFirstHitAtZero()
    {
        // The first hit lands at zero kills; the second, after three kills, must not overwrite the
        // stored value for kills before the first hit.
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        BuffManager.Instance.OnPlayerLostHp();
        for (int i = 0; i < 3; i++) ScoreManager.Instance.AddKillEnemy();
        BuffManager.Instance.OnPlayerLostHp();
        Assert.Equal(0, ScoreManager.Instance.GetLostHpAsKillEnemy());
    }
}

/*
 * Plays combat as a player would, through GameHost input commands and short waits, and checks the
 * hero, the enemies, the score and the fight-panel bars. The helpers find a living enemy near the
 * hero, detect the early part of a heavy swing, turn the hero toward a target and poll a condition
 * in 0.05 s steps. Parry chains these into one timed guard. Several tests edit config
 * probabilities or score fields between GameHost.Start and StartRound, so the round spawns what
 * the test needs. The tests cover the knife gauge, souls, a knocked-back body against a shield
 * enemy, the anger skill, the shockwave and darts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class CombatTests
{
    static PlayerRole Hero => PlayerRole.Instance;

    /// <summary>
    /// Returns the first enemy, in FindObjectsOfType order, that is not dead, is horizontally
    /// closer than dis to the hero and passes the optional filter. Returns null if there is none.
    /// </summary>
    static EnemyRoleN Near(float dis, System.Func<EnemyRoleN, bool> also = null) => Object.FindObjectsOfType<EnemyRoleN>()
        .FirstOrDefault(e => !e.IsDie() && Mathf.Abs(e.transform.position.x - Hero.transform.position.x) < dis && (also == null || also(e)));

    static bool Swinging(EnemyRoleN e)
    {
        // True only while the enemy's state is AtkHeavy and its AtkHeavy clip is within the first
        // 40 % of its play. Parry takes this window as the cue to start guarding.
        var clip = e.GetAnimator().GetCurrentAnimatorStateInfo(0);
        return e.GetCurState() == E_AniState.AtkHeavy && clip.IsName("AtkHeavy") && clip.normalizedTime <= 0.4f;
    }

    static void Face(Component target)
    {
        // The product is negative only when the target is behind the hero, and then one key press
        // turns him. Example: the hero at x 0 facing 1 and a target at x -2 give -2, so A is
        // pressed.
        if ((target.transform.position.x - Hero.transform.position.x) * Hero.GetDir() < 0) GameHost.Run(Hero.GetDir() == 1 ? "key A" : "key D");
    }

    /// <summary>As a player would: waits for an enemy next to the hero to swing, faces it and holds the guard until it
    /// is parried, then lets go.</summary>
    static void Parry()
    {
        // Up to 400 polls of 0.05 s, about 20 s, waiting for a swing within 1.2 of the hero.
        for (int i = 0; i < 400; i++)
        {
            var enemy = Near(1.2f, Swinging);
            // && binds tighter than ||, so this waits when no enemy is swinging or when the hero
            // is in neither the plain nor the knife idle state.
            if (enemy == null || Hero.GetCurState() != E_AniState.Idle && Hero.GetCurState() != E_AniState.Player_Dao_Idle)
            {
                GameHost.Run("wait 0.05");
                continue;
            }
            Face(enemy);
            GameHost.Run("hold Space");
            // Keeps the guard held while the hero stays in either DefReady state, for at most 40
            // polls (2 s). It then releases and gives the parry 1.5 s to play out before the
            // caller checks.
            for (int j = 0; j < 40 && (Hero.GetCurState() == E_AniState.DefReady || Hero.GetCurState() == E_AniState.Player_Dao_DefReady); j++)
                GameHost.Run("wait 0.05");
            GameHost.Run("release Space", "wait 1.5");
            return;
        }
        // Reached only if no suitable swing came within the 400 polls.
        Assert.Fail("no blow to parry");
    }

    /// <summary>Waits until the condition holds, for at most the given seconds of play.</summary>
    static void Until(System.Func<bool> done, float seconds = 20)
    {
        // t counts played seconds in 0.05 steps, so the default 20 s allows about 400 polls before
        // the assert fails.
        for (float t = 0; !done(); t += 0.05f)
        {
            Assert.True(t < seconds, "timed out");
            GameHost.Run("wait 0.05");
        }
    }

    /// <summary>Whether a pooled effect of that name is on show.</summary>
    static bool Showing(string effect) => Object.FindObjectsOfType<Transform>().Any(t => t.name == effect + "(Clone)" && t.gameObject.activeInHierarchy);

    /// <summary>
    /// Reads the knife gauge line, for example "...: KnifeBar 100%".
    /// </summary>
    static string KnifeBar => GameHost.Line("Canvas/FightPanel/knifeBar/Bar");

    [Fact]
    public void CountersFillTheKnifeGauge_TheNextCounterTakesTheWeapon_TheKnifeGuardDrainsItAndEmptyEndsTheKnife()
    {
        GameHost.Start(GameHost.Prefs());
        ScoreManager.Instance.MaxSnatchknifeValule = 10; // a gauge that one counter fills
        GameHost.StartRound();
        Parry();
        // A full gauge alone does not start the knife.
        Assert.Equal("Canvas/FightPanel/knifeBar/Bar: KnifeBar 100%", KnifeBar);
        Assert.False(ScoreManager.Instance.GetKnifeState());

        // The next parry does start the knife, and the hero then idles in Player_Dao_Idle with the
        // Weapon child active.
        Parry();
        Assert.True(ScoreManager.Instance.GetKnifeState());
        Assert.Equal(E_AniState.Player_Dao_Idle, Hero.GetCurState());
        Assert.True(Hero.transform.Find("Weapon").gameObject.activeSelf);

        // Within 0.1 s of guarding with the knife, the state is plain DefReady, the weapon is
        // hidden and the gauge reads 0 %.
        GameHost.Run("hold Space", "wait 0.1");
        Assert.False(ScoreManager.Instance.GetKnifeState());
        Assert.Equal(E_AniState.DefReady, Hero.GetCurState());
        Assert.False(Hero.transform.Find("Weapon").gameObject.activeSelf);
        Assert.Equal("Canvas/FightPanel/knifeBar/Bar: KnifeBar 0%", KnifeBar);
        GameHost.Run("release Space");
    }

    [Fact]
    public void TheKnifeCounterIsAFlashThatKillsTheEnemyInFront()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        // Adding 100 through the buff path fills the gauge before any parry. The first parry then
        // starts the knife and the second one is the knife counter.
        ScoreManager.Instance.AddSnatchknifeValueOnBuffManager(100);
        Parry();
        Assert.True(ScoreManager.Instance.GetKnifeState());
        Parry();
        Assert.Equal(1, ScoreManager.Instance.GetKniefKillEnemyCount());
        // After the counter, the gauge must sit between 1 and 90, neither full nor empty.
        Assert.InRange(ScoreManager.Instance.GetSnatchknife(), 1, 90);
    }

    [Fact]
    public void ASoulIsCountedAfterAKill()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        // Souls start at 0 in a new round. The parry's kill must raise them, and the add-soul text
        // must no longer read 0.
        Assert.Equal(0, ScoreManager.Instance.GetSoul());
        Parry();
        Assert.True(ScoreManager.Instance.GetSoul() >= 1);
        Assert.DoesNotContain(": 0", GameHost.Line("Canvas/FightPanel/Top/AddSoulBg/Text/AddScore"));
    }

    [Fact]
    public void AKnockedBackBodyIsBlockedByTheShieldEnemyItHits_NotByAnotherEnemyBeforeIt()
    {
        GameHost.Start(GameHost.Prefs());
        // Takes row 3 of each level's enemy config, the row spawned with EnemyID 3. Probability 0
        // keeps that enemy out until two others are alive, and 100 then brings it in next.
        var shield = Singleton<DataManager>.Instance.GetEnemyConfig().Values.Select(level => level[3]).ToList();
        shield.ForEach(row => row.CreatProbability = 0);
        GameHost.StartRound();
        Until(() => EnemyManager.Instance.GetSurvivingEnemy() == 2);
        shield.ForEach(row => row.CreatProbability = 100);
        EnemyRoleN[] line = null;
        // Snapshots the active enemies on each poll until one has EnemyID 3. line keeps the last
        // snapshot.
        Until(() => (line = Object.FindObjectsOfType<EnemyRoleN>().Where(e => e.gameObject.activeInHierarchy).ToArray()).Any(e => e.EnemyID == 3));
        // in line as they came, so the body knocked back from the front meets the other one before the shield enemy
        line = line.Take(2).Append(line.First(e => e.EnemyID == 3)).ToArray();
        // side is +1 or -1 toward the first enemy. The three enemies go on that side at 1, 1.6 and
        // 2.2 from the hero, so the body knocked from line[0] reaches line[1] before the shield
        // enemy.
        float side = Mathf.Sign(line[0].transform.position.x - Hero.transform.position.x);
        for (int i = 0; i < 3; i++) line[i].transform.position = Hero.transform.position + new Vector3(side * (1 + 0.6f * i), 0, 0);
        // Waits for the front enemy's early heavy swing while the hero is idle, so that holding
        // Space parries it.
        Until(() => Swinging(line[0]) && Hero.GetCurState() == E_AniState.Idle);
        Face(line[0]);
        GameHost.Run("hold Space");
        bool otherBlocks = false, shieldBlocks = false;
        // Samples both enemies every 0.05 s for 2 s and latches any DefHit seen, because the state
        // need not last until the end.
        for (int i = 0; i < 40; i++)
        {
            GameHost.Run("wait 0.05");
            otherBlocks |= line[1].GetCurState() == E_AniState.DefHit;
            shieldBlocks |= line[2].GetCurState() == E_AniState.DefHit;
        }
        GameHost.Run("release Space");
        Assert.True(line[0].IsDie());
        Assert.True(shieldBlocks);
        Assert.False(otherBlocks);
        // The bling1 flash shows after the block and is gone 3 s later.
        Assert.True(Showing("bling1"));
        GameHost.Run("wait 3");
        Assert.False(Showing("bling1"));
    }

    [Fact]
    public void FullAngerStartsTheSkillOnF_WhichKillsAnEnemyInReachAndEnds()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        Until(() => Near(1.2f) != null);
        // At 99 anger F must not start the skill. One more point fills the bar, and after the
        // redraw wait the bar reads 100 %.
        UIManager.Instance.SetAngerKill(99);
        GameHost.Run("key F");
        Assert.NotEqual(E_AniState.Skill, Hero.GetCurState());

        UIManager.Instance.AddAngerKill(1);
        GameHost.Run("wait 0.05");
        Assert.Equal("Canvas/FightPanel/AngerBar/Bar: AngerBar 100%", GameHost.Line("Canvas/FightPanel/AngerBar/Bar"));
        // Within 0.5 s of F the skill is running and has killed at least one enemy within reach.
        GameHost.Run("key F", "wait 0.5");
        Assert.Equal(E_AniState.Skill, Hero.GetCurState());
        Assert.True(ScoreManager.Instance.GetSkillKillEnemy() >= 1);
        Assert.True(ScoreManager.Instance.GetKillEnemy() >= 1);
        GameHost.Run("wait 4");
        Assert.NotEqual(E_AniState.Skill, Hero.GetCurState());
        // After 4 s the skill has ended and the hero is back at height 0.
        Assert.Equal(0, Hero.transform.position.y);
    }

    [Fact]
    public void AnArmedShockwaveFiresOnSpaceInsteadOfTheGuardAndKillsTheEnemyInFront()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        Until(() => Near(3) != null);
        // Turns toward an enemy within 3 before arming, since the test expects the enemy in front
        // to die.
        Face(Near(3));
        BuffManager.Instance.SetIsCanShockWave(true);
        // With the shockwave armed, Space fires instead of guarding: the state becomes Fire and
        // the armed flag is cleared.
        GameHost.Run("key Space");
        Assert.Equal(E_AniState.Fire, Hero.GetCurState());
        Assert.False(BuffManager.Instance.GetIsCanShockWave());
        GameHost.Run("wait 1");
        Assert.Equal(1, ScoreManager.Instance.GetKillEnemy());
    }

    /// <summary>Every chance throws a dart; returns it once it is on its way.</summary>
    static Darts ADart()
    {
        // Sets every dart row's probability to 100 before StartRound, then returns the first Darts
        // object once one exists.
        foreach (var row in Singleton<DataManager>.Instance.GetDartConfig().Values) row.CreatProbability = 100;
        GameHost.StartRound();
        Until(() => Object.FindObjectOfType<Darts>() != null);
        return Object.FindObjectOfType<Darts>();
    }

    /// <summary>
    /// Horizontal distance only.
    /// </summary>
    static float Gap(Darts dart) => Mathf.Abs(dart.transform.position.x - Hero.transform.position.x);

    [Fact]
    public void AShockwaveGoesOnPastADartFarBehindTheHero()
    {
        GameHost.Start(GameHost.Prefs());
        var dart = ADart();
        // Side gives -1 or +1 for which side of the hero something is on. The wave is aimed at an
        // enemy on the side away from the dart, and it is fired once the dart is more than 5 away.
        float Side(Component c) => Mathf.Sign(c.transform.position.x - Hero.transform.position.x);
        Until(() => Near(3, e => Side(e) != Side(dart)) != null && Gap(dart) > 5);
        Face(Near(3, e => Side(e) != Side(dart)));
        BuffManager.Instance.SetIsCanShockWave(true);
        GameHost.Run("key Space", "wait 1");
        Assert.Equal(1, ScoreManager.Instance.GetKillEnemy());
    }

    [Fact]
    public void ADartHitsAnUnguardedHero_AfterTheEdgeWarning()
    {
        GameHost.Start(GameHost.Prefs());
        var dart = ADart();
        // Hp and anger are taken before the dart arrives. The hit must cost exactly one hp and
        // give no anger.
        int hp = Hero.GetCurHp(), anger = UIManager.Instance.GetAngerKill();
        bool warned = false;
        float side = Mathf.Sign(dart.transform.position.x - Hero.transform.position.x);
        // The |= runs on every poll, so a tip shown only briefly still counts. The wait ends once
        // the tip has been seen and the dart is on the hero's other side, that is, it has passed
        // through him, within 5 s.
        Until(() => (warned |= GameHost.Line("Canvas/FightPanel/Root/DartTip") != null) && Mathf.Sign(dart.transform.position.x - Hero.transform.position.x) != side, 5);
        GameHost.Run("wait 0.1");
        Assert.True(warned);
        Assert.Equal(hp - 1, Hero.GetCurHp());
        Assert.Equal(anger, UIManager.Instance.GetAngerKill());
    }

    [Fact]
    public void AGuardFacingTheDartReflectsIt_WithAngerAndNoHpLost()
    {
        GameHost.Start(GameHost.Prefs());
        var dart = ADart();
        int hp = Hero.GetCurHp();
        // Faces the dart, then holds the guard from the moment it is within 3 until it is more
        // than 3 away again. Until fails if that takes over 2 s.
        Face(dart);
        Until(() => Gap(dart) < 3, 5);
        GameHost.Run("hold Space");
        Until(() => Gap(dart) > 3, 2);
        GameHost.Run("release Space");
        Assert.Equal(hp, Hero.GetCurHp());
        // The reflection gives at least the dart's Anger value and counts as one guard hit.
        Assert.True(UIManager.Instance.GetAngerKill() >= dart.Anger);
        Assert.Equal(1, ScoreManager.Instance.GetCurDefHit());
        Assert.True(Showing("Eff_Dart") && Showing("bling1"));
        // Both effects must hide themselves within 2 s.
        GameHost.Run("wait 2");
        Assert.False(Showing("Eff_Dart") || Showing("bling1"));
    }
}

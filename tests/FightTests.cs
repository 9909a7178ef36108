/*
 * Plays a master-mode round twice on fresh prefs: holding Space for three seconds once enemies are
 * up must kill at least one, raise the score and move its counter line off ": 0", while idling
 * five seconds must drop HP below 3 with no kill.
 */
using UnityEngine;
using Xunit;

[Collection("game")]
public class FightTests
{
    [Fact]
    public void AGuardedBlowIsCounteredAndKills_RaisingKillsAndScore()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        GameHost.Run("wait 3");
        Assert.True(EnemyManager.Instance.GetSurvivingEnemy() > 0);
        GameHost.Run("hold Space", "wait 3", "release Space");
        Assert.True(ScoreManager.Instance.GetKillEnemy() >= 1);
        Assert.True(ScoreManager.Instance.GetCurShowScore() > 0);
        Assert.DoesNotContain(": 0", GameHost.Line("Canvas/FightPanel/Top/KillNum/Score"));
    }

    [Fact]
    public void ABlowTakenWithoutGuardCostsHpAndKillsNoEnemy()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        GameHost.Run("wait 5");
        Assert.True(PlayerRole.Instance.GetCurHp() < 3);
        Assert.Equal(0, ScoreManager.Instance.GetKillEnemy());
    }
}

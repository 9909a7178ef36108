/*
 * Boots the game twice from the same saved preferences and checks that the main panel shows each
 * saved record, the soul count and both mode labels on each start.
 */
using Xunit;

[Collection("game")]
public class BootTests
{
    [Fact]
    public void MainPanelShowsSavedRecordsAndLabels_AndAgainAfterANewStart()
    {
        // Some records are stored as JSON strings and others as numbers, and the buff data is
        // itself a JSON string whose SoulCount of 42 must reach the Soul text.
        string prefs = GameHost.Prefs("{\"HandMaster_BestScore\":\"120\",\"HandMaster_BestKill\":\"7\",\"HandMaster_AddKill\":\"35\",\"HandMaster_KilotonNum\":2,\"HandMaster_DefHitNum\":9,\"HandMaster_BuffSaveData\":\"{\\\"SoulCount\\\":42}\"}");
        // The second pass repeats the whole boot with the same preferences, so each value must
        // come back after a new start too.
        for (int start = 0; start < 2; start++)
        {
            GameHost.Start(prefs);
            Assert.Equal("Canvas/MainPanel/MainStatistics/BestScore/Score: 120", GameHost.Line("Canvas/MainPanel/MainStatistics/BestScore/Score"));
            Assert.EndsWith(": 7", GameHost.Line("Canvas/MainPanel/MainStatistics/BestKill/Score"));
            Assert.EndsWith(": 35", GameHost.Line("Canvas/MainPanel/MainStatistics/AddKill/Score"));
            Assert.EndsWith(": 2", GameHost.Line("Canvas/MainPanel/MainStatistics/Kilotonkill/Score"));
            Assert.EndsWith(": 9", GameHost.Line("Canvas/MainPanel/MainStatistics/BestCombo/Score"));
            Assert.EndsWith(": 42", GameHost.Line("Canvas/MainPanel/TrRoot/Soul/Text"));
            Assert.Contains("千人", GameHost.Line("Canvas/MainPanel/LeftBtn/GameType"));
            Assert.Contains("新手", GameHost.Line("Canvas/MainPanel/LeftBtn/PlayerType"));
        }
    }
}

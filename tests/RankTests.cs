/*
 * Tests the rank board against a RankServer.dll process that each test starts on a free loopback
 * port and stops in Dispose, with RANK_SERVER_URL pointed at it. The server answers in wall-clock
 * time, so Until interleaves real sleeps with game frames; Boot, OpenBoard and Upload build on it,
 * and Rows flattens board entries into "rank name score" text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The rank board against the rank server stand-in, which each test starts on a free port of its own.
/// The server answers in real time, so the tests run frames until its answer has come.</summary>
[Collection("game")]
public class RankTests : IDisposable
{
    /// <summary>
    /// Ends in a space so the name can be appended to form the type command.
    /// </summary>
    const string Name = "type Canvas/RankPanel/Update/PanelBG/NameInput ";
    const string Send = "tap Canvas/RankPanel/Update/PanelBG/Upload";
    readonly Process m_Server;

    public RankTests()
    {
        // Port 0 lets the OS pick a free port; the listener is stopped to release it for the
        // server.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_Server = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { ServerDll(), port.ToString() }, RedirectStandardOutput = true });
        // Blocks until the server prints its first line, so no game boots before the server is
        // listening.
        m_Server.StandardOutput.ReadLine(); // "listening on ..."
        Environment.SetEnvironmentVariable("RANK_SERVER_URL", "http://127.0.0.1:" + port);
    }

    public void Dispose()
    {
        m_Server.Kill();
        m_Server.WaitForExit();
        m_Server.Dispose();
        // Cleared so games started after this test do not aim at the stopped server.
        Environment.SetEnvironmentVariable("RANK_SERVER_URL", null);
    }

    /// <summary>The server's build beside the tests' own: tests/bin/... -> stubs/RankServer/bin/..., or artifacts bin/Tests -> bin/RankServer.</summary>
    static string ServerDll()
    {
        char s = Path.DirectorySeparatorChar;
        string dir = AppContext.BaseDirectory;
        // Example: a base directory ending in tests/bin/Release/ becomes
        // stubs/RankServer/bin/Release/; a path without either pattern is left as is, and First
        // throws when no candidate holds the DLL.
        return new[] { dir.Replace($"{s}tests{s}bin{s}", $"{s}stubs{s}RankServer{s}bin{s}"), dir.Replace($"{s}bin{s}Tests{s}", $"{s}bin{s}RankServer{s}") }
            .Select(d => Path.Combine(d, "RankServer.dll")).First(File.Exists);
    }

    static void Until(Func<bool> done)
    {
        // The 10 s limit is wall time, checked before each retry; each retry sleeps 20 ms and then
        // runs 0.05 s of game.
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "no answer from the rank server");
            Thread.Sleep(20);
            GameHost.Run("wait 0.05");
        }
    }

    static long Uid() => Singleton<RankManager>.Instance.GetUID();

    /// <summary>Starts the game on the prefs and waits for the player's UID.</summary>
    static void Boot(string prefs)
    {
        GameHost.Start(prefs);
        Until(() => Uid() != 0);
    }

    /// <summary>
    /// Best score and its ticks are stored as strings; adding the score to the ticks gives each
    /// player a distinct value.
    /// </summary>
    static string Player(int bestScore) => GameHost.Prefs("{\"HandMaster_BestScore\":\"" + bestScore + "\",\"HandMaster_BestScoreTicks\":\"" + (638000000000000000 + bestScore) + "\"}");

    /// <summary>Opens the board, closing and opening it again (as its own hint says) until ready.</summary>
    static void OpenBoard(Func<bool> ready = null)
    {
        Until(() =>
        {
            // If the board is already up, it is closed first so that the Rank tap opens it afresh.
            if (GameHost.Line("Canvas/RankPanel/SurplusText") != null) GameHost.Run("tap Canvas/RankPanel/Rank/Close");
            GameHost.Run("tap Canvas/MainPanel/LeftBtn/Rank");
            // This inner Until has its own 10 s clock, so the outer one may retry the open.
            Until(() => GameHost.Line("Canvas/RankPanel/SurplusText") != null);
            return ready == null || ready();
        });
    }

    static void Upload(string prefs, string name)
    {
        Boot(prefs);
        OpenBoard();
        GameHost.Run("tap Canvas/RankPanel/Rank/Upload", Name + name, Send);
    }

    /// <summary>The rows under a prefix as "rank name score", in screen order.</summary>
    static List<string> Rows(string item = "Canvas/RankPanel/Rank/Scroller/Content/RankItem(Clone)/")
    {
        var rows = new List<string>();
        foreach (var line in GameHost.Screen().Split('\n').Where(l => l.StartsWith(item)))
        {
            // A Rank/Text line starts a new row, and the name and score lines append to it:
            // "Rank/Text: R", "Name1: Bob", "Score: 300" make "R Bob 300".
            string part = line.Substring(item.Length), value = part.Substring(part.IndexOf(": ") + 2);
            if (part.StartsWith("Rank/Text:")) rows.Add(value);
            else if (part.StartsWith("Name1:") || part.StartsWith("Name2/NameDown:") || part.StartsWith("Score:")) rows[rows.Count - 1] += " " + value;
        }
        return rows;
    }

    static string Tip() => GameHost.Line("Canvas/CommonPanel/Tips/Text");

    [Fact]
    public void ANewPlayerGetsAUid_KeptOnANewStart()
    {
        string prefs = GameHost.Prefs();
        Boot(prefs);
        long uid = Uid();
        Assert.Equal(uid.ToString(), PlayerPrefs.GetString("UID"));
        Boot(GameHost.Prefs());
        // A different prefs file gets a different UID, while the first file's UID is back right
        // after Start, with no waiting.
        Assert.NotEqual(uid, Uid());
        GameHost.Start(prefs);
        Assert.Equal(uid, Uid());
    }

    [Fact]
    public void TwoPlayersUpload_TheBoardRanksThemByScore_EachSeesOwnRank()
    {
        string a = Player(120), b = Player(300);
        Upload(a, "甲abc");
        Upload(b, "Bob");
        var board = new List<string> { "排名：宇宙之巅 Bob 300", "排名：世界之巅 甲abc 120" };
        Boot(a);
        OpenBoard(() => Rows().Count == 2);
        Assert.Equal(board, Rows());
        Assert.Equal(new List<string> { "排名：世界之巅 甲abc 120" }, Rows("Canvas/RankPanel/Rank/MyRank/"));
        // With two entries on the board, the 300 score shows 50 in the Win line and the 120 score
        // shows 0.
        Assert.Contains("<size=60>0</size>%", GameHost.Line("Canvas/RankPanel/Rank/Win"));
        Boot(b);
        OpenBoard(() => Rows().Count == 2);
        Assert.Equal(board, Rows());
        Assert.Equal(new List<string> { "排名：宇宙之巅 Bob 300" }, Rows("Canvas/RankPanel/Rank/MyRank/"));
        Assert.Contains("<size=60>50</size>%", GameHost.Line("Canvas/RankPanel/Rank/Win"));
    }

    [Fact]
    public void EmptySensitiveOrIllegalNamesAreRefused_AndNothingIsUploaded()
    {
        Boot(Player(120));
        OpenBoard();
        GameHost.Run("tap Canvas/RankPanel/Rank/Upload");
        foreach (var (name, tip) in new[] { ("", "请输入一个帅气的排行榜昵称"), ("我是GM", "名字中存在非法字符，无法上传"), ("a_b", "名字中存在非法字符，无法上传") })
        {
            GameHost.Run(Name + name, Send);
            Assert.EndsWith(": " + tip, Tip());
            // The upload dialog stays open after each refused name.
            Assert.NotNull(GameHost.Line("Canvas/RankPanel/Update/PanelBG/Upload"));
        }
        GameHost.Run("tap Canvas/RankPanel/Update/PanelBG/Close");
        OpenBoard();
        Assert.Empty(Rows());
        Assert.EndsWith(": 分数未上传，暂无排名...", GameHost.Line("Canvas/RankPanel/Rank/MyRank/Text"));
    }

    [Fact]
    public void AnUploadCoolsDown_AndAnUnchangedEntryIsRefused()
    {
        string prefs = Player(120);
        Upload(prefs, "甲abc");
        GameHost.Run("tap Canvas/RankPanel/Rank/Upload");
        Assert.EndsWith(": 功能冷却中...", Tip());
        Assert.Null(GameHost.Line("Canvas/RankPanel/Update/PanelBG/Upload"));
        // back two minutes later, with the same best score
        PlayerPrefs.SetString("SendRankDate1", DateTime.Now.AddMinutes(-2).Ticks.ToString());
        Boot(prefs);
        OpenBoard(() => GameHost.Line("Canvas/RankPanel/Rank/MyRank/Text") == null);
        GameHost.Run("tap Canvas/RankPanel/Rank/Upload", Send);
        Assert.EndsWith(": 没有信息需要变更", Tip());
    }
}

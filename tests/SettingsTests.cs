/*
 * Checks the sound toggles, the FPS display with its log switch, and the antialiasing camera, each
 * after a fresh GameHost.Start; the sound test starts again on the same prefs to see the toggles
 * persist.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("game")]
public class SettingsTests
{
    const string Bg = "Canvas/MainPanel/TrRoot/MusicBg", Eff = "Canvas/MainPanel/TrRoot/MusicEff";

    [Fact]
    public void MusicAndEffectTogglesPersist_AndTheSoundManagerFollowsThemAfterANewStart()
    {
        string prefs = GameHost.Prefs();
        GameHost.Start(prefs);
        Assert.NotNull(SoundManager.instance.bgSource.clip);
        // Each toggle swaps its icon to the closed sprite, and background music stops at once.
        GameHost.Run("tap " + Bg, "tap " + Eff);
        Assert.Equal(Bg + ": close1", GameHost.Line(Bg));
        Assert.Equal(Eff + ": closeeffmusic1", GameHost.Line(Eff));
        Assert.False(SoundManager.instance.bgSource.isPlaying);

        GameHost.Start(prefs);
        GameHost.Run("wait 3");
        Assert.Equal(Bg + ": close1", GameHost.Line(Bg));
        Assert.Equal(Eff + ": closeeffmusic1", GameHost.Line(Eff));
        // After the new start, with music off no background clip is loaded, and effect sounds are
        // barred.
        Assert.Null(SoundManager.instance.bgSource.clip);
        Assert.False(SoundManager.instance.IsCanPlayEffSound());

        GameHost.Run("tap " + Bg, "wait 1");
        Assert.Equal(Bg + ": music1", GameHost.Line(Bg));
        Assert.True(SoundManager.instance.bgSource.isPlaying);
    }

    [Fact]
    public void TheFpsButtonShowsAndHidesTheFrameRate_AndTheLogFlagOffSilencesTheLog()
    {
        GameHost.Start(GameHost.Prefs());
        Assert.Null(GameHost.Line("Canvas/FPS/Text"));
        // The frame rate line appears only after the tap, and it reads 60 after 2.5 s.
        GameHost.Run("tap Canvas/FPS/Button", "wait 2.5");
        Assert.StartsWith("Canvas/FPS/Text: 60", GameHost.Line("Canvas/FPS/Text"));
        GameHost.Run("tap Canvas/FPS/Button");
        Assert.Null(GameHost.Line("Canvas/FPS/Text"));

        var old = Debug.Out;
        try
        {
            var log = new StringWriter();
            Debug.Out = log;
            GameHost.StartRound();
            GameHost.Run("wait 2", "hold Space", "wait 3", "release Space", "wait 3");
            Assert.NotEqual("", log.ToString());

            // the settings asset with its Log flag off, read by an FPS display as it starts
            ((GameConfigSetting)Resources.Load("GameSettingConfig")).Log = false;
            // The copy's start reads the flag cleared just above; the 0.1 s wait lets that start
            // run before the log is emptied and the fight is repeated.
            Object.Instantiate(GameObject.Find("Canvas/FPS"), GameObject.Find("Canvas").transform);
            GameHost.Run("wait 0.1");
            log.GetStringBuilder().Clear();
            GameHost.Run("hold Space", "wait 3", "release Space", "wait 3");
            Assert.Equal("", log.ToString());
        }
        finally
        {
            // Restores the writer and turns the Unity logger back on for later tests.
            Debug.Out = old;
            Debug.unityLogger.logEnabled = true;
        }
    }

    [Fact]
    public void TheMainCameraShowsTheAntialiasedFrameEveryFrame()
    {
        GameHost.Start(GameHost.Prefs());
        int before = Antialiasing.RenderTexture.discards;
        GameHost.Run("wait 1");
        // One second of waiting adds 60 discards, one per frame at 60 frames.
        Assert.Equal(before + 60, Antialiasing.RenderTexture.discards);
        Assert.Same(Antialiasing.RenderTexture, GameObject.Find("Main Camera/AntialiasingCamera").GetComponent<Camera>().targetTexture);
    }
}

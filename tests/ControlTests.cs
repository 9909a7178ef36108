/*
 * Checks movement input through the fight panel's on-screen buttons and the layout editor. The
 * direction buttons run the hero, and a quick second press dashes. ChangeBtn switches to the
 * joystick scheme, where drag length decides between moving and dashing. Place reads a button's
 * anchoredPosition, which dragging in the key set editor changes and a second GameHost.Start on
 * the same prefs value restores.
 */
using UnityEngine;
using Xunit;

[Collection("game")]
public class ControlTests
{
    static float HeroX => PlayerRole.Instance.transform.position.x;

    static Vector2 Place(string button) => ((RectTransform)GameObject.Find("Canvas/FightPanel/Down/" + button).transform).anchoredPosition;

    [Fact]
    public void PressingLeftRunsTheHeroLeftAndReleasingStopsHim()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        float x = HeroX;
        GameHost.Run("down Canvas/FightPanel/Down/Left", "wait 1");
        Assert.Equal(E_AniState.Run, PlayerRole.Instance.GetCurState());
        Assert.True(HeroX < x - 1);
        GameHost.Run("up Canvas/FightPanel/Down/Left");
        x = HeroX;
        GameHost.Run("wait 0.5");
        Assert.Equal(E_AniState.Idle, PlayerRole.Instance.GetCurState());
        // Stopping is immediate: half a second after release the x position has not moved at all.
        Assert.Equal(x, HeroX);
    }

    [Fact]
    public void ADoublePressDashesAndTwoSlowPressesDoNot()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        // a press before ChangeBtn hid the button does not pair with the first press after it shows again
        GameHost.Run("tap Canvas/FightPanel/Down/Right", "tap Canvas/FightPanel/ChangeBtn", "wait 2", "tap Canvas/FightPanel/ChangeBtn", "tap Canvas/FightPanel/Down/Right");
        Assert.NotEqual(E_AniState.Dash, PlayerRole.Instance.GetCurState());
        // Two presses 0.5 s apart are too slow to pair. The third press follows the second at once
        // and dashes.
        GameHost.Run("tap Canvas/FightPanel/Down/Left", "wait 0.5", "tap Canvas/FightPanel/Down/Left");
        Assert.NotEqual(E_AniState.Dash, PlayerRole.Instance.GetCurState());
        GameHost.Run("tap Canvas/FightPanel/Down/Left");
        Assert.Equal(E_AniState.Dash, PlayerRole.Instance.GetCurState());
    }

    [Fact]
    public void TheJoystickSchemeRunsOnASlowDragAndDashesOnASwipe()
    {
        GameHost.Start(GameHost.Prefs());
        GameHost.StartRound();
        // ChangeBtn hides the direction buttons and shows the skill button alongside the joystick.
        GameHost.Run("tap Canvas/FightPanel/ChangeBtn");
        Assert.Null(GameHost.Line("Canvas/FightPanel/Down/Left"));
        Assert.NotNull(GameHost.Line("Canvas/FightPanel/Down/SkillBtn"));
        float x = HeroX;
        // A 30-unit drag moves the hero and leaves him Idle, while a 100-unit drag dashes.
        GameHost.Run("drag Canvas/FightPanel/Down/MoveBtn -30 0");
        Assert.True(HeroX < x);
        Assert.Equal(E_AniState.Idle, PlayerRole.Instance.GetCurState());
        GameHost.Run("drag Canvas/FightPanel/Down/MoveBtn 100 0");
        Assert.Equal(E_AniState.Dash, PlayerRole.Instance.GetCurState());
    }

    [Fact]
    public void ADraggedAndSavedLayoutIsRestoredAtTheNextStart()
    {
        string prefs = GameHost.Prefs();
        GameHost.Start(prefs);
        GameHost.StartRound();
        // The key set editor is reached through the pause view.
        GameHost.Run("tap Canvas/FightPanel/Top/Pause", "tap Canvas/MainPanel/TrRoot/KeySet");
        Vector2 left = Place("Left"), right = Place("Right");
        GameHost.Run("drag Canvas/FightPanel/Down/Left 100 50", "drag Canvas/FightPanel/Down/Def -200 0");
        // Only more than half of each drag offset has to show in the anchored position. Right was
        // not dragged, so it must not move.
        Assert.True(Place("Left").x > left.x + 50 && Place("Left").y > left.y + 25);
        Assert.Equal(right, Place("Right"));
        Vector2 moved = Place("Left"), movedDef = Place("Def");
        GameHost.Run("tap Canvas/FightPanel/Down/KeySet/SaveBtn");
        Assert.Contains("按键配置成功！", GameHost.Line("Canvas/CommonPanel/Tips/Text"));

        // The saved layout is back before any round starts. InitBtn then returns Left to where it
        // first was.
        GameHost.Start(prefs);
        Assert.Equal(moved, Place("Left"));
        Assert.Equal(movedDef, Place("Def"));
        GameHost.StartRound();
        GameHost.Run("tap Canvas/FightPanel/Top/Pause", "tap Canvas/MainPanel/TrRoot/KeySet", "tap Canvas/FightPanel/Down/KeySet/InitBtn");
        Assert.Equal(left, Place("Left"));
    }
}

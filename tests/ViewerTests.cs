/*
 * Drives the viewer through text commands (clicks, taps and waits) and checks the one-line screen
 * summary it prints after each run of commands. Helpers replay commands and capture console
 * output. Each test begins with Viewer.Start, which puts the summary back at the StartUp prefix.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job: each loads SampleScene and plays it as Main does. The engine is shared, so they stay in this one class.
/// </summary>
public class ViewerTests
{
    /// <summary>
    /// Commands run in order, and only the summary after the last one is returned, so an assertion
    /// sees just the final state.
    /// </summary>
    static string Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Viewer.Run(command);
        }
        return Viewer.Screen();
    }

    /// <summary>
    /// Console.Out is swapped for a StringWriter while the action runs and restored in finally, so
    /// an action that throws still leaves the console as it was.
    /// </summary>
    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// This is only a prefix, which the tests match with StartsWith, because the summary goes on
    /// past speed.
    /// </summary>
    const string StartUp = "canvases=PlaySceneBgCanvas,PlayScenesButtonsCanvas sounds=muted character=Model0 controller=A state=1 speed=1.000";

    [Fact]
    public void StartUpMutesTheSoundsSpawnsCharacterZeroAndBuildsAButtonPerThumbnail()
    {
        Viewer.Start();
        Assert.StartsWith(StartUp, Viewer.Screen());
        Transform content = SampleScene.selectCanvas.transform.Find("CharacterSelectSV").Find("Viewport").Find("Content");
        Assert.Equal(new[] { "CharacterAddButton0", "CharacterAddButton1" }, Enumerable.Range(0, content.childCount).Select(n => content.GetChild(n).name));
    }

    [Fact]
    public void AddingACharacterNeedsNoneThereAndAPrefabOfThatNumber()
    {
        Viewer.Start();
        // Adding while a character is already present logs a message and keeps Model0, and the
        // select canvas stays open.
        Assert.Contains("자식이 이미 있음.", Log(() => Play("click Characters", "click CharacterAddButton1")));
        Assert.StartsWith("canvases=CharacterSelectCanvas,PlaySceneBgCanvas,PlayScenesButtonsCanvas sounds=muted character=Model0", Viewer.Screen());
        Assert.Contains("character=none", Play("click Delete"));
        // Number 7 has no prefab, so the call logs a message and spawns nothing, which leaves
        // character=none.
        Assert.Contains("프리팹없음", Log(() => SampleScene.selectCanvas.GetComponent<GameContorl>().CharacterAddButtonClick(7)));
        Assert.StartsWith("canvases=CharacterSelectCanvas,PlaySceneBgCanvas,PlayScenesButtonsCanvas sounds=muted character=none", Play("wait 0.1"));
        Assert.StartsWith("canvases=PlaySceneBgCanvas,PlayScenesButtonsCanvas sounds=muted character=Model1 controller=A state=1", Play("click CharacterAddButton1"));
    }

    [Fact]
    public void NextStepsThroughTheClipsThenFadesBackToTheFirst()
    {
        Viewer.Start();
        foreach (string state in new[] { "2", "3-1", "4", "5" })
        {
            Assert.Contains("state=" + state + " ", Play("click Next"));
        }
        // A Next on state 5 starts a fade. At 0.3 seconds the state still reads 5 and the dim is
        // not yet off.
        Assert.Contains("state=5", Play("click Next", "wait 0.3"));
        Assert.DoesNotContain("dim=off", Viewer.Screen());
        Assert.Matches("state=1 .* dim=off", Play("wait 2"));
    }

    [Fact]
    public void AClipButtonSetsItsStateAndLightsItsButton()
    {
        Viewer.Start();
        Assert.Contains("state=4 speed=1.000 lit=Clip4 gauge=hidden", Play("click Clip4", "wait 0.1"));
        Assert.Contains("state=3-1 speed=1.000 lit=Clip3-1 gauge=shown", Play("click Clip3-1", "wait 0.1"));
    }

    [Fact]
    public void AControllerChangesBehindTheFadeIgnoresASecondClickOrANextAndSetsTheTapStep()
    {
        Viewer.Start();
        Assert.DoesNotContain("dim=off", Play("click ControllerB"));
        // ControllerC, clicked during ControllerB's fade, is ignored, so the controller ends as B.
        Assert.Matches("controller=B state=1 .* dim=off", Play("click ControllerC", "wait 2"));
        // Under controller B one tap raises the speed by 0.050, against 0.025 under A.
        Assert.Contains("speed=1.050", Play("click Clip3-1", "tap"));
        // Both the ControllerC click and the Next fall inside the same fade, and Next is ignored
        // there.
        Assert.Matches("controller=C state=1 .* dim=off", Play("click Clip5", "click ControllerC", "click Next", "wait 2"));
    }

    [Fact]
    public void TapsInThreeOneSpeedUpAndFillTheGaugeUntilTheTwentyFirstAndElsewhereGoToTheNextClip()
    {
        Viewer.Start();
        Assert.Contains("state=3-1 speed=1.025 lit=Clip3-1 gauge=shown", Play("click Clip3-1", "tap"));
        Assert.Contains("speed=1.025", Play("click Characters"));
        // Ten taps at 0.025 from 1.000 give 1.250.
        Assert.Contains("speed=1.250 lit=Clip3-1 gauge=shown fill=0.49", Play(Enumerable.Repeat("tap", 9).Append("wait 3").ToArray()));
        // Ten more taps reach 1.500, still in 3-1.
        Assert.Contains("state=3-1 speed=1.500", Play(Enumerable.Repeat("tap", 10).ToArray()));
        // The twenty-first tap leaves 3-1 for state 4 and puts the speed back to 1.000.
        Assert.Contains("state=4 speed=1.000", Play("tap"));
        Assert.Contains("state=5", Play("tap"));
    }

    [Fact]
    public void ResetReturnsTheSpeedTheGaugeAndTheCount()
    {
        Viewer.Start();
        Play("click Clip3-1", "tap", "tap", "tap", "tap", "wait 3");
        Assert.Contains("speed=1.000", Play("click Reset"));
        Assert.Contains("fill=0.01", Play("wait 3"));
        // A speed of 1.025 after one tap shows that the tap count restarted.
        Assert.Contains("speed=1.025", Play("tap"));
    }

    [Fact]
    public void ReloadBuildsTheSceneAnewInItsStartUpState()
    {
        Viewer.Start();
        GameObject control = GameObject.Find("Control");
        Assert.StartsWith(StartUp, Play("click Next", "click Delete", "click Reload", "wait 0.1"));
        // Reload builds a new Control object, so the reference taken before it no longer matches.
        Assert.NotSame(control, GameObject.Find("Control"));
    }

    [Fact]
    public void ExitQuits()
    {
        Viewer.Start();
        Assert.Contains("종료", Log(() => Play("click Exit")));
        // Exit both logs a message and sets Engine.QuitCalled.
        Assert.True(Engine.QuitCalled);
    }
}

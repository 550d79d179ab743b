/*
 * These tests cover the UI widgets. One test drags the touch pad in AdViewScene and checks how the
 * camera turns around its target. One drives the radial progress bar through the harness and
 * counts its completion events. One checks the `ProgressValue` arithmetic directly, without a
 * running game.
 */
using System.Linq;
using System.Reflection;
using ProgressBar;
using ProgressBar.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void AdCameraTurnsRoundItsTargetWhileDraggedAndStopsOnRelease()
    {
        using var g = new Game();
        g.AtHome().Do("call InterstitialAdTest.NextScene", "wait 0.1", "pointer TouchPad down 0 0", "wait 0.1");
        Transform cam = g["MainCamera"].transform;
        // The camera only starts turning while the pad is held down, so no rotation has happened
        // yet.
        Assert.Equal(0f, cam.eulerAngles.y, 2);
        g.Do("pointer TouchPad drag 0 40", "wait 0.1");
        // A drag of 40 units turns the yaw to 50 degrees, and the camera stays at its orbit
        // radius, the length of (0, 2, -10), about 10.2.
        Assert.Equal(50f, cam.eulerAngles.y, 2);
        Assert.Equal(new Vector3(0, 2, -10).magnitude, cam.position.magnitude, 3);
        g.Do("pointer TouchPad drag 0 -40", "wait 0.06");
        Assert.Equal(20f, cam.eulerAngles.y, 2);
        // Once the pointer is released, the yaw stays at 20 degrees.
        g.Do("pointer TouchPad up", "wait 0.1");
        Assert.Equal(20f, cam.eulerAngles.y, 2);
    }

    [Fact]
    public void RadialBarFillsAtItsSpeedShowsPercentClampsAndCompletesOnce()
    {
        using var g = new Game();
        g.AtHome().Do("call HomeSceneManager.setTrue LoadingCanvas", "wait 0.02");
        var bar = g.Get<ProgressRadialBehaviour>("ProgressBar");
        int completed = 0;
        ((OnCompleteEvent)typeof(ProgressRadialBehaviour).GetField("OnCompleteMethods", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar)).AddListener(() => completed++);
        bar.TriggerOnComplete = true;
        g.Do("set ProgressRadialBehaviour.Value 50", "wait 0.5");
        // After 0.5 s the displayed value has climbed to 25 of 100, a fill of 0.25, so it moves
        // toward the target of 50 at 50 units per second.
        Assert.Equal(0.25f, g.Get<Image>("ProgressBar").fillAmount, 3);
        Assert.Equal("25 %", g.Child("Percent").text);
        g.Do("wait 0.6");
        Assert.Equal(0.5f, g.Get<Image>("ProgressBar").fillAmount, 3);
        Assert.Equal(50f, bar.Value);
        // 50 + 80 is clamped to 100, and completion fires once.
        g.Do("call ProgressRadialBehaviour.IncrementValue 80", "wait 2");
        Assert.Equal(100f, bar.Value);
        Assert.True(bar.isDone);
        Assert.Equal("100 %", g.Child("Percent").text);
        Assert.Equal(1, completed);
        // Going down from 100 by 150 clamps to 0, and completion does not fire.
        g.Do("call ProgressRadialBehaviour.DecrementValue 150", "wait 3");
        Assert.Equal(0f, g.Get<Image>("ProgressBar").fillAmount);
        Assert.Equal(1, completed);
        // Fifty steps of 2 reach 100 again, and completion fires a second time.
        g.Do(Enumerable.Repeat("call ProgressRadialBehaviour.IncrementValue 2", 50).Append("wait 3").ToArray());
        Assert.True(bar.isDone);
        Assert.Equal(2, completed);
    }

    [Fact]
    public void ProgressValueNormalizesAndTruncatesThePercent()
    {
        var value = new ProgressValue(30, 120);
        Assert.Equal(0.25f, value.Normalized);
        // 50 / 120 is 41.67 %, which is truncated to 41.
        value.Set(50);
        Assert.Equal(41f, value.PercentAsInt);
    }
}

/*
 * Drives the garage through host commands: each test skips the first run, goes from Home to Garage
 * with the given prefs, calls the GarageSceneManager methods the buttons call, and then reads
 * prefs and labels. As the assertions read them, child 0 under an upgrade row is its level label
 * and child 1 its price.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
    static Game Garage(string prefs)
    {
        var g = new Game("FirstTime=0 " + prefs);
        g.AtHome().Do("call HomeSceneManager.switchGarage", "wait 0.1");
        return g;
    }

    [Fact]
    public void UpgradesTakeThePriceAndRaiseLevelAndStat()
    {
        using var g = Garage("TotalCoins=5000");
        Assert.Equal("0 / 10", g.Child("Engine", 0).text);
        Assert.Equal("500 $", g.Child("Engine", 1).text);
        Assert.Equal("5000", g.Child("Coins").text);
        // One of each upgrade on truck 0 costs 500 + 400 + 300, which leaves 3800. Each index
        // moves to 1, the stats become 3000, 190 and 6200, and the next brake price rises from 300
        // to 600.
        g.Do("call GarageSceneManager.EngineUpgrade", "call GarageSceneManager.SpeedUpgrade", "call GarageSceneManager.BrakeUpgrade");
        Assert.Equal(5000 - 500 - 400 - 300, g.Pref("TotalCoins"));
        Assert.Equal("3800", g.Child("Coins").text);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { g.Pref("E0Index"), g.Pref("S0Index"), g.Pref("B0Index") });
        Assert.Equal(new[] { 3000, 190, 6200 }, new[] { g.Pref("E0"), g.Pref("S0"), g.Pref("B0") });
        Assert.Equal("1 / 10", g.Child("Speed", 0).text);
        Assert.Equal("600 $", g.Child("Brake", 1).text);
    }

    [Fact]
    public void TheLastUpgradeCostsTheTenthPriceAndShowsCompleted()
    {
        // Index 9 still shows a price, the tenth one of 5000, while index 10 shows Completed. The
        // engine stat is rebuilt from the index as 3300 plus 200 per level, which is 5100 here.
        // Buying it spends exactly the 5000 held, and a speed upgrade at 10 changes nothing.
        using var g = Garage("TotalCoins=5000 SelectedTruckIndex=1 E1Index=9 S1Index=10");
        Assert.Equal("5000 $", g.Child("Engine", 1).text);
        Assert.Equal("Completed", g.Child("Speed", 1).text);
        Assert.Equal(3300 + 9 * 200, g.Pref("E1"));
        g.Do("call GarageSceneManager.EngineUpgrade", "call GarageSceneManager.SpeedUpgrade");
        Assert.Equal("Completed", g.Child("Engine", 1).text);
        Assert.Equal("10 / 10", g.Child("Engine", 0).text);
        Assert.Equal(0, g.Pref("TotalCoins"));
        Assert.Equal(10, g.Pref("S1Index"));
    }

    [Fact]
    public void TooFewCoinsSwapsToTheMoreCoinsPanel()
    {
        using var g = Garage("TotalCoins=499");
        // 499 is one short of the 500 engine price, so the call swaps the upgrade panel for the
        // coins panel and leaves the index at 0.
        g.Do("call GarageSceneManager.setTrue UpgradePanel", "call GarageSceneManager.EngineUpgrade");
        Assert.False(g.Active("UpgradePanel"));
        Assert.True(g.Active("MoreCoinsPanel"));
        Assert.Equal(0, g.Pref("E0Index"));
    }

    [Fact]
    public void SoundSwitchFlipsThePrefAndSpriteAndClicksOnlyWhenOn()
    {
        // With no Sound pref the sound starts on, so the first switch turns it off. The click
        // stays silent while the sound is off and plays when it is switched back on.
        using var g = Garage("");
        var click = g.Get<AudioSource>("GarageSceneManager");
        g.Do("call GarageSceneManager.SwitchSound");
        Assert.Equal(0, g.Pref("Sound"));
        Assert.Equal("SoundOff", g.Get<Image>("SoundButton").sprite.name);
        g.Do("call GarageSceneManager.Click_Button_Sound");
        Assert.False(click.isPlaying);
        g.Do("call GarageSceneManager.SwitchSound");
        Assert.Equal(1, g.Pref("Sound"));
        Assert.Equal("SoundOn", g.Get<Image>("SoundButton").sprite.name);
        Assert.True(click.isPlaying);
    }

    [Fact]
    public void BackKeyClosesTheTopOverlayThenTheLoaderLastThenGoesHome()
    {
        using var g = Garage("");
        // Escape closes the Loader first, then the upgrade panel together with its outer panel,
        // then the controls panel, and only then leaves for Home 0.1 s later.
        g.Do("call GarageSceneManager.setTrue UpgradePanel", "call GarageSceneManager.setTrue ControlsPanel", "call GarageSceneManager.setTrue OuterPanel", "call GarageSceneManager.setTrue Loader", "key Escape");
        Assert.False(g.Active("Loader"));
        Assert.True(g.Active("UpgradePanel"));
        g.Do("key Escape");
        Assert.False(g.Active("UpgradePanel"));
        Assert.True(g.Active("ControlsPanel"));
        Assert.False(g.Active("OuterPanel"));
        g.Do("call GarageSceneManager.selectControl Arrow", "key Escape");
        Assert.Equal(1, g.Pref("Control"));
        Assert.False(g.Active("ControlsPanel"));
        Assert.True(g.Active("Next"));
        g.Do("key Escape", "wait 0.1");
        Assert.Equal("Home", Engine.ActiveScene);
    }
}

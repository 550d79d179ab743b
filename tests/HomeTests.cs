/*
 * Plays the Home scene through host commands and checks scene objects, saved prefs and the printed
 * output. The tests cover level choice with lock and upgrade checks, the house-ad rotation fed by
 * the local server, the loading delay before a level, the hand-off to the garage through
 * FromUpgrade, and the Escape order down to the exit panel. They also cover the rating emojis, the
 * connectivity probe, sharing and the screenshot key. A Game started with no prefs still reaches
 * Home after AtHome.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    [Fact]
    public void ChoosingALevelWarnsWhenLockedOrShortOfUpgradesElseOpensTheIntro()
    {
        using var g = new Game();
        // Level 16 is locked behind 40 stars, and level 7 is open but needs truck 0 upgraded.
        // Neither choice changes the saved Level, which stays 1 until a playable choice such as 3
        // saves it and opens the intro panel with the house ad.
        g.AtHome().Do("call HomeSceneManager.setCurrentLevel 16");
        Assert.True(g.Active("level_Lock_Warning"));
        Assert.True(g.Active("OuterPanel_1"));
        Assert.Equal("Need More than 40 Star to unlock this level", g.Child("level_Lock_Warning", 1).text);
        g.Do("call HomeSceneManager.setCurrentLevel 7");
        Assert.True(g.Active("Upgrade_Warning"));
        Assert.Equal("To Play this Level first Upgrade Your Truck with 5 level", g.Child("Upgrade_Warning", 1).text);
        Assert.Equal(1, g.Pref("Level"));
        g.Do("call HomeSceneManager.setCurrentLevel 3");
        Assert.Equal(3, g.Pref("Level"));
        Assert.True(g.Active("Intro_Panel"));
        Assert.True(g.Active("OfflineAds"));
        Assert.False(g.Active("Level_Panel"));
        Assert.False(g.Active("OuterPanel_1"));
    }

    [Theory]
    [InlineData(0, 7, "3800 350 7000")]
    [InlineData(0, 12, "4800 550 8000")]
    [InlineData(1, 8, "4300 370 8000")]
    [InlineData(1, 15, "5300 570 9000")]
    [InlineData(2, 6, "5000 400 9000")]
    [InlineData(2, 11, "6000 600 10000")]
    public void EachTruckNeedsItsOwnStatsForLevelsSixToFifteen(int truck, int level, string stats)
    {
        // The stats hold engine, speed and brake in that order. The first run sets the brake one
        // below them and must warn, while the second sets it exactly and must save the level. Each
        // row therefore pins the least stats one truck needs for one level.
        string[] s = stats.Split(' ');
        string prefs = "FirstTime=0 SelectedTruckIndex=" + truck + " level" + level + "=1 ";
        using (var g = new Game(prefs + "E" + truck + "=" + s[0] + " S" + truck + "=" + s[1] + " B" + truck + "=" + (int.Parse(s[2]) - 1)))
        {
            g.AtHome().Do("call HomeSceneManager.setCurrentLevel " + level);
            Assert.True(g.Active("Upgrade_Warning"));
        }
        using (var g = new Game(prefs + "E" + truck + "=" + s[0] + " S" + truck + "=" + s[1] + " B" + truck + "=" + s[2]))
        {
            g.AtHome().Do("call HomeSceneManager.setCurrentLevel " + level);
            Assert.False(g.Active("Upgrade_Warning"));
            Assert.Equal(level, g.Pref("Level"));
        }
    }

    [Fact]
    public void HouseAdShowsTheCachedImagesAndDownloadOpensTheLinkOfTheAdShown()
    {
        // With the server on, the 5.2 s wait also covers the downloads, so both sprites are the
        // server's 32×32 placeholders. The first ad shown leaves App_ID at 1, and Download opens
        // that ad's link. Opening the intro again moves on to the next ad and its link.
        using var g = new Game(server: true);
        g.Do("wait 5.2", "call HomeSceneManager.setCurrentLevel 3");
        Assert.Equal(32, g.Get<Image>("Image_ladnscap").sprite.texture.width);
        Assert.Equal(32, g.Get<Image>("Image_Icon").sprite.texture.height);
        Assert.Equal(1, g.Pref("App_ID"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.cargoship", g.Do("call HomeSceneManager.Download"));
        g.Do("call HomeSceneManager.Open_IntroPanel");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.snowplow", g.Do("call HomeSceneManager.Download"));
        g.Do("call HomeSceneManager.Close_Offline_Ads");
        Assert.False(g.Active("OfflineAds"));
    }

    [Fact]
    public void HouseAdRotationWrapsAndSkipsAMissingPair()
    {
        using var g = new Game(server: true);
        // Each opening of the intro advances App_ID, and here it wraps from 1 back to 0.
        g.Do("wait 5.2", "call HomeSceneManager.Open_IntroPanel");
        Assert.Equal(1, g.Pref("App_ID"));
        g.Do("call HomeSceneManager.Open_IntroPanel");
        Assert.Equal(0, g.Pref("App_ID"));
        // After Icon0 is deleted and the sprite cleared, the next opening still leaves App_ID at 0
        // but sets an icon sprite again. Calling ShowOfflineAds1 directly also keeps App_ID at 0.
        File.Delete(Path.Combine(g.Dir, "Icon0"));
        g.Get<Image>("Image_Icon").sprite = null;
        g.Do("call HomeSceneManager.Open_IntroPanel");
        Assert.Equal(0, g.Pref("App_ID"));
        Assert.NotNull(g.Get<Image>("Image_Icon").sprite);
        g.Do("call HomeSceneManager.ShowOfflineAds1 Image_Icon Image_ladnscap");
        Assert.Equal(0, g.Pref("App_ID"));
    }

    [Fact]
    public void HouseAdStartsOverFromAStoredIndexPastTheListAndShowsNothingWithNoCompletePair()
    {
        // A stored App_ID of 5 lies past the listing, so the first opening starts over and leaves
        // it at 1.
        using var g = new Game("App_ID=5", server: true);
        g.Do("wait 5.2", "call HomeSceneManager.Open_IntroPanel");
        Assert.Equal(1, g.Pref("App_ID"));
        // With every cached icon gone, no ad has both pictures: App_ID stays at 1 and nothing
        // prints an error or exception.
        foreach (string icon in Directory.GetFiles(g.Dir, "Icon*"))
            File.Delete(icon);
        string said = g.Do("call HomeSceneManager.Open_IntroPanel", "call HomeSceneManager.ShowOfflineAds1 Image_Icon Image_ladnscap");
        Assert.Equal(1, g.Pref("App_ID"));
        Assert.DoesNotMatch("Error|Exception", said);
    }

    [Fact]
    public void PlayShowsTheLoadingCanvasAndLoadsTheLevelsSceneAfterSixSeconds()
    {
        // Play prints that an ad was shown and swaps to the loading canvas. The scene change waits
        // six seconds, so Home is still active at 5.9 s, and by 6.1 s Level 4 has loaded its
        // scene, Level3.
        using var g = new Game("FirstTime=0 Level=4");
        Assert.Contains("shown", g.AtHome().Do("call HomeSceneManager.SwitchScene"));
        Assert.True(g.Active("LoadingCanvas"));
        Assert.False(g.Active("MainCanvas"));
        Assert.False(g.Active("MainCamera"));
        g.Do("wait 5.9");
        Assert.Equal("Home", Engine.ActiveScene);
        g.Do("wait 0.2");
        Assert.Equal("Level3", Engine.ActiveScene);
    }

    [Fact]
    public void GarageFromTheUpgradeWarningOpensItsUpgradePanelOnce()
    {
        using var g = new Game();
        // The level 7 warning makes switchGarage store FromUpgrade=1. The garage reads it on load,
        // opens its upgrade panel without Prev and clears the pref to 0, so a second visit through
        // Home opens no panel.
        g.AtHome().Do("call HomeSceneManager.setCurrentLevel 7", "call HomeSceneManager.switchGarage");
        Assert.Equal(1, g.Pref("FromUpgrade"));
        g.Do("wait 0.1");
        Assert.Equal("Garage", Engine.ActiveScene);
        Assert.True(g.Active("UpgradePanel"));
        Assert.True(g.Active("OuterPanel"));
        Assert.False(g.Active("Prev"));
        Assert.Equal(0, g.Pref("FromUpgrade"));
        g.Do("call SelectTruct.BackToHome", "wait 0.1", "call HomeSceneManager.switchGarage", "wait 0.1");
        Assert.False(g.Active("UpgradePanel"));
    }

    [Fact]
    public void ControlChoiceIsSavedAndHighlighted()
    {
        using var g = new Game("FirstTime=0 Control=1");
        // With Control=1 at the start, child 1 is dimmed to alpha 125 and child 2 has x scale -1.
        // After Steering is chosen (0), child 1 is scaled to 1, child 2 to -0.9 and child 2 is
        // dimmed instead. Choosing Arrow again restores its alpha to 255.
        g.AtHome().Do("call HomeSceneManager.setTrue ControlsPanel");
        Transform panel = g["ControlsPanel"].transform;
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(-1f, panel.GetChild(2).localScale.x);
        Assert.Equal(125, ((Color32)panel.GetChild(1).GetComponent<Image>().color).a);
        g.Do("call HomeSceneManager.selectControl Steering");
        Assert.Equal(0, g.Pref("Control"));
        Assert.Equal(1f, panel.GetChild(1).localScale.x);
        Assert.Equal(-0.9f, panel.GetChild(2).localScale.x);
        Assert.Equal(125, ((Color32)panel.GetChild(2).GetComponent<Image>().color).a);
        g.Do("call HomeSceneManager.selectControl Arrow");
        Assert.Equal(1, g.Pref("Control"));
        Assert.Equal(255, ((Color32)panel.GetChild(2).GetComponent<Image>().color).a);
    }

    [Fact]
    public void BackKeyClosesOneOverlayAtATimeThenTogglesTheExitPanel()
    {
        using var g = new Game();
        // Escape closes one overlay per press: first the level 11 lock warning, then the level
        // panel, then the controls panel. The press after that opens the exit panel with its
        // Rateus animation.
        g.AtHome().Do("call HomeSceneManager.setCurrentLevel 11", "call HomeSceneManager.setTrue ControlsPanel", "key Escape");
        Assert.False(g.Active("level_Lock_Warning"));
        Assert.True(g.Active("Level_Panel"));
        g.Do("key Escape");
        Assert.False(g.Active("Level_Panel"));
        Assert.True(g.Active("ControlsPanel"));
        g.Do("key Escape", "key Escape");
        Assert.True(g.Active("Exit_Panel"));
        Assert.Equal("Rateus", g.Get<Animator>("Exit_Panel").playing);
        // Pressing Escape while the exit panel is open plays Rateus_rev and hides both panels
        // between 0.4 s and 0.6 s later. Escape then reopens the panel, and ExitGame_Y quits.
        g.Do("key Escape", "wait 0.4");
        Assert.Equal("Rateus_rev", g.Get<Animator>("Exit_Panel").playing);
        Assert.True(g.Active("Exit_Panel"));
        g.Do("wait 0.2");
        Assert.False(g.Active("Exit_Panel"));
        Assert.False(g.Active("OuterPanel_2"));
        Assert.Contains("Application.Quit", g.Do("key Escape", "call HomeSceneManager.ExitGame_Y"));
    }

    [Fact]
    public void RatingMovesTheEmojiLightsItsLabelAndOpensTheStoreForFiveAndSix()
    {
        using var g = new Game();
        // Two Escapes from Home open the exit panel, which holds the rating emojis.
        g.AtHome().Do("key Escape", "key Escape");
        // A rating of 3 shows the thank-you and the Okay face, and lights Emoji2's label at size
        // 14 and y -40, without a store link.
        string said = g.Do("call HomeSceneManager.Rate_emoj 3", "wait 0.5");
        Assert.DoesNotContain("OpenURL", said);
        Assert.True(g.Active("Thnku"));
        Assert.Equal("Okay", g.Get<Image>("Main_emoji").sprite.texture.name);
        Text label = g.Child("Emoji2", 0);
        Assert.Equal(14, label.fontSize);
        Assert.Equal(-40f, label.GetComponent<RectTransform>().anchoredPosition.y);
        // A rating of 6 waits first: at 0.1 s the label is back to size 13 and no link has opened.
        // By 0.6 s the main emoji sits at x 120 and the store page has opened.
        said = g.Do("call HomeSceneManager.Rate_emoj 6", "wait 0.1");
        Assert.DoesNotContain("OpenURL", said);
        Assert.Equal(13, label.fontSize);
        said = g.Do("wait 0.5");
        Assert.Equal(120f, g.Get<RectTransform>("Main_emoji").anchoredPosition.x);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.truckdriver", said);
    }

    [Fact]
    public void MoreGamesOpensTheDeveloperPageOnlyWhenTheProbeIsAnswered()
    {
        // The probe goes to google.com. The server answers it, so the developer page opens; with
        // WWW pointed at a closed port, nothing opens.
        using (var g = new Game(server: true))
            Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=", g.AtHome().Do("call HomeSceneManager.MoreApps", "wait 0.1"));
        using (var g = new Game())
            Assert.DoesNotContain("OpenURL", g.AtHome().Do("call HomeSceneManager.MoreApps", "wait 0.1"));
    }

    [Fact]
    public void ShareStartsASendIntentWithTheNameAndStoreLink()
    {
        using var g = new Game();
        // Sharing prints the Android intent calls it makes: a plain-text send intent with the game
        // name as subject and the store link.
        string said = g.AtHome().Do("call HomeSceneManager.shareApp", "wait 0.2");
        Assert.Contains("startActivity: setAction(android.content.Intent.ACTION_SEND) setType(text/plain) putExtra(android.content.Intent.EXTRA_SUBJECT, Truck Driver)", said);
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.truckdriver)", said);
    }

    [Fact]
    public void KeyAWritesABlankScreenshot()
    {
        using var g = new Game();
        // Key A writes ss1.png into the data folder, and the file decodes as an image 1280 pixels
        // wide.
        g.AtHome().Do("key A");
        var shot = new Texture2D(1, 1);
        Assert.True(shot.LoadImage(File.ReadAllBytes(Path.Combine(g.Dir, "ss1.png"))));
        Assert.Equal(1280, shot.width);
    }
}

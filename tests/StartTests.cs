/*
 * These xunit tests drive the start-up flow through a `Game` harness. `Do` runs scripted commands
 * such as "wait", "call", "set" and "pointer", and the tests then check PlayerPrefs, files under
 * `g.Dir`, the active scene, object state and the logged output. The tests cover the splash
 * timing, storing the listing and country, the interstitial ad, the first Home start and unlocking
 * levels by stars.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashCyclesTheLoadingTextAndLoadsHomeAfterFiveSeconds()
    {
        using var g = new Game();
        // The waits add up: 0.32 s gives "Loading..", and 1.22 s in total is back at "Loading.".
        Assert.Equal("Loading.", g.Child("Loading_T").text);
        g.Do("wait 0.32");
        Assert.Equal("Loading..", g.Child("Loading_T").text);
        g.Do("wait 0.9");
        Assert.Equal("Loading.", g.Child("Loading_T").text);
        Assert.Equal(1, g.Pref("From_Splash"));
        // After 0.32 + 0.9 + 3.7 = 4.92 s the Splash scene is still active, and 0.2 s later, at
        // 5.12 s, Home is active, so the switch falls between the two checks.
        g.Do("wait 3.7");
        Assert.Equal("Splash", Engine.ActiveScene);
        g.Do("wait 0.2");
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.NotNull(g["JsonParsing"]);
        Assert.NotNull(g["InterstitialAdTest"]);
    }

    [Fact]
    public void ListingAndCountryAreStoredWithTheImagesSkippingAnEntryMissingOne()
    {
        // With `server: true` the harness answers the listing requests, and one second is enough
        // for the listing, the country and all the image downloads to finish.
        using var g = new Game(server: true);
        g.Do("wait 1");
        Assert.Equal("1", PlayerPrefs.GetString("Status"));
        Assert.Equal("Loopland", PlayerPrefs.GetString("Country_Name"));
        Assert.Equal("com.example.cargoship", PlayerPrefs.GetString("PackageName0"));
        Assert.Equal("Snow Plow Rescue", PlayerPrefs.GetString("AppName_Icon_Ads1"));
        Assert.Contains("snowplow", PlayerPrefs.GetString("Applink1"));
        // The third entry is missing a field, so nothing is stored under index 2, and each total
        // count stays at 2.
        Assert.Equal("", PlayerPrefs.GetString("PackageName2"));
        foreach (string kind in new[] { "icon", "portrait", "landscape" })
            Assert.Equal(2, g.Pref("totalcount_" + kind));
        foreach (string file in new[] { "Icon", "texture_portrait", "texture_landscape" })
            for (int i = 0; i < 2; i++)
                Assert.True(new Texture2D(1, 1).LoadImage(File.ReadAllBytes(Path.Combine(g.Dir, file + i))));
        // The first byte is the standard signature byte of PNG (0x89) and of JPEG (0xFF), so the
        // raw downloaded bytes are written without re-encoding.
        Assert.Equal(0x89, File.ReadAllBytes(Path.Combine(g.Dir, "Icon0"))[0]);
        Assert.Equal(0xFF, File.ReadAllBytes(Path.Combine(g.Dir, "texture_landscape1"))[0]);
        Assert.False(File.Exists(Path.Combine(g.Dir, "Icon2")));
    }

    [Fact]
    public void WithTheServerDownNothingIsStoredAndNothingThrown()
    {
        using var g = new Game();
        g.AtHome();
        Assert.Equal("", PlayerPrefs.GetString("Status"));
        Assert.Equal("", PlayerPrefs.GetString("Country_Name"));
        Assert.Equal(0, g.Pref("totalcount_icon"));
        // Only one file is left in the storage folder, so a failed request writes no images.
        Assert.Single(Directory.GetFiles(g.Dir));
        Assert.DoesNotContain("Exception", g.Output);
    }

    [Fact]
    public void InterstitialLoadsAtStartShowsOnceAfterTheSplashAndLoadsTheNext()
    {
        using var g = new Game();
        Assert.True(g.Get<InterstitialAdTest>("InterstitialAdTest").isLoaded);
        g.AtHome();
        // Exactly one match is required, so a second show of the ad after the splash would fail
        // the test.
        Assert.Single(Regex.Matches(g.Output, "interstitial YOUR_PLACEMENT_ID shown"));
        Assert.Contains("closed", g.Output);
        // A new ad is loaded again after the close, ready for the next call to `NextScene`.
        Assert.True(g.Get<InterstitialAdTest>("InterstitialAdTest").isLoaded);
        g.Do("call InterstitialAdTest.NextScene", "wait 0.1");
        Assert.Equal("AdViewScene", Engine.ActiveScene);
    }

    [Fact]
    public void InterstitialIsNotShownWhenAdsAreOffButRequestedAgain()
    {
        // With ads turned off, the interstitial is not shown, but the log still shows that a new
        // ad is requested.
        using var g = new Game("FirstTime=0 ShowAds=0");
        string said = g.Do("wait 5.2");
        Assert.DoesNotContain("shown", said);
        Assert.Contains("FaceBook Ads is not Loaded , Request this....", said);
        Assert.Contains("Loading interstitial ad...", said);
    }

    [Fact]
    public void FirstHomeStartSeedsTheLevelsAndShowsTheSelectedTruckAndRows()
    {
        using var g = new Game("SelectedTruckIndex=1");
        g.AtHome();
        Assert.Equal(0, g.Pref("FirstTime"));
        // On the first Home start, level 10 is unlocked and level 11 stays locked.
        Assert.Equal(1, g.Pref("level10"));
        Assert.Equal(0, g.Pref("level11"));
        Assert.True(g.Active("Truck1"));
        Assert.False(g.Active("Truck0"));
        Transform row3 = g["Level3"].transform, row11 = g["Level11"].transform;
        // Row children are indexed by state: in these checks child 2 is active on locked rows and
        // child 6 on open ones, as the level10/level11 prefs show.
        Assert.True(row3.GetChild(2).gameObject.activeSelf);
        Assert.False(row3.GetChild(6).gameObject.activeSelf);
        Assert.True(row11.GetChild(6).gameObject.activeSelf);
        Assert.False(row11.GetChild(2).gameObject.activeSelf);
        Assert.Equal("0", g.Child("Coins").text);
        Assert.False(g.Get<Button>("MoreGame").enabled);
    }

    [Theory]
    [InlineData(25, 0, 0, 0)]
    [InlineData(26, 1, 0, 0)]
    [InlineData(41, 1, 1, 0)]
    [InlineData(51, 1, 1, 1)]
    public void StarsOverTheThresholdsOpenTheLockedLevels(int stars, int l15, int l19, int l20)
    {
        // `star1=3` gives level 1 three stars, which is shown by child 5 of its row.
        using var g = new Game("FirstTime=0 TotalStar=" + stars + " level1=1 star1=3 Status=\"1\"");
        g.AtHome();
        Assert.Equal(new[] { l15, l19, l20 }, new[] { g.Pref("level15"), g.Pref("level19"), g.Pref("level20") });
        Assert.Equal(l15 == 1, g["Level11"].transform.GetChild(2).gameObject.activeSelf);
        Assert.True(g["Level1"].transform.GetChild(5).gameObject.activeSelf);
        Assert.Equal("" + stars, g.Child("Stars").text);
        Assert.True(g.Get<Button>("MoreGame").enabled);
    }

    [Fact]
    public void SdkVersionIsTheBuildString()
    {
        Assert.Equal("4.28.0", AudienceNetwork.SdkVersion.Build);
    }
}

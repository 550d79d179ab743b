/*
 * Plays into a level scene from Home and checks the spawned truck, the objective board, the clock,
 * pause and resume, the next-level checks, retry, the garage hand-off and the congratulations
 * panel. It also checks the follow and orbit cameras, timed destruction and the waypoint gizmos.
 * Every test enters through the loading delay, so the scene loaded depends on the saved Level.
 * Truck() finds the car controller wherever it sits under the spawned clone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Each test skips the first run and plays from Home into the level's scene. For example, Level
    /// 7 gives Level4, Level 2 gives Level2 and Level 3 gives Level1.
    /// </summary>
    static Game Level(string prefs) { return new Game("FirstTime=0 " + prefs).InLevel(); }

    /// <summary>
    /// The controller's transform is not the clone's root. The root carries one scale and the
    /// controller object its own; for example, the controller's x scale is 0.69 on truck 1.
    /// </summary>
    static Transform Truck() { return Object.FindObjectOfType<RCCCarControllerV2>().transform; }

    [Fact]
    public void LevelStartShowsTheObjectivesAndSpawnsTheSelectedTruck()
    {
        // On level 7 with truck 2, the board shows the title and two objective values, and the
        // clock starts at zero. The clone stands at SpawnPoint1, scaled 0.8, 0.8, 0.75. Children 5
        // and 6 are this truck's lights, as the theory below shows, and they stay off in day mode.
        using var g = Level("Level=7 SelectedTruckIndex=2");
        Assert.Equal("Level4", Engine.ActiveScene);
        Assert.Equal("Level 7 Objectives", g.Child("Board", 0).text);
        Assert.Equal("18050", g.Child("Board", 2, 0).text);
        Assert.Equal("07 : 30", g.Child("Board", 3, 0).text);
        Assert.Equal("00 : 00", g.Child("Clock").text);
        Transform root = g["Truck2(Clone)"].transform;
        Assert.Equal(g["SpawnPoint1"].transform.position, root.position);
        Assert.Equal(new Vector3(0.8f, 0.8f, 0.75f), root.localScale);
        Assert.Equal(new Vector3(1f, 0.87f, 1f), root.GetChild(1).GetChild(1).localScale);
        Assert.False(Truck().GetChild(5).gameObject.activeSelf);
        Assert.False(Truck().GetChild(6).gameObject.activeSelf);
        Assert.True(Truck().GetChild(4).gameObject.activeSelf);
        Assert.Same(Truck().GetComponent<RCCCarControllerV2>(), RCCCarControllerV2.Instance);
        Assert.Equal(12f, g.Get<RCCCarCamera>("MainCamera").distance);
    }

    [Fact]
    public void WithNoSavedLevelTheLevelStartsAsOneAndRetryAndNextFollowIt()
    {
        // Without a Level pref the game plays level 1 with truck 0. Retry builds a fresh
        // LevelManager, and NextLevel saves 2 and loads its scene.
        using var g = Level("level2=1");
        Assert.NotNull(g["Truck0(Clone)"]);
        GameObject before = g["LevelManager"];
        g.Do("call RCCCarCamera.Retry", "wait 0.4");
        Assert.NotSame(before, g["LevelManager"]);
        g.Do("call RCCCarCamera.NextLevel", "wait 0.4");
        Assert.Equal(2, g.Pref("Level"));
        Assert.Equal("Level2", Engine.ActiveScene);
    }

    [Theory]
    [InlineData(1, 0, 0, false)]
    [InlineData(2, 1, 0, false)]
    [InlineData(3, 1, 2, true)]
    [InlineData(3, 2, 3, true)]
    [InlineData(5, 0, 2, true)]
    public void SpawnPointAndLightsFollowTheModeAndTruck(int level, int truck, int point, bool shown)
    {
        // Levels 1 and 2 are day at point 0. Level 3 is night at point 2 on truck 1 but at point 3
        // on truck 2, and level 5 is night at point 2. The pair of light children starts at 5 on
        // truck 2 and at 6 on the others, and night also swaps the skybox and the content groups.
        using var g = Level("Level=" + level + " SelectedTruckIndex=" + truck);
        Assert.Equal(g["SpawnPoint" + point].transform.position, Truck().position);
        int first = truck == 2 ? 5 : 6;
        Assert.Equal(shown, Truck().GetChild(first).gameObject.activeSelf);
        Assert.Equal(shown, Truck().GetChild(first + 1).gameObject.activeSelf);
        Assert.Equal(truck == 1 ? 0.69f : 1f, Truck().localScale.x);
        Assert.Equal(shown ? "NightSky" : "DaySky", RenderSettings.skybox.name);
        Assert.Equal(shown, g.Active("NightContent"));
        Assert.Equal(!shown, g.Active("DayContent"));
    }

    [Fact]
    public void ClockTicksOncePerSecondOnOneChainAndCarriesTheMinute()
    {
        using var g = Level("Level=1");
        // Calling StartTime twice still gives one tick per second, so the second call adds no
        // second chain. With SEC at 59, the next tick shows 01 : 00.
        g.Do("call InitiateTruckObject.StartTime", "call InitiateTruckObject.StartTime", "wait 1.01");
        Assert.Equal("00 : 01", g.Child("Clock").text);
        g.Do("wait 1");
        Assert.Equal("00 : 02", g.Child("Clock").text);
        g.Do("set InitiateTruckObject.SEC 59", "wait 1");
        Assert.Equal("01 : 00", g.Child("Clock").text);
    }

    [Fact]
    public void BackKeyPausesAfterTheClickAndResumeUndoesIt()
    {
        using var g = Level("Level=1");
        // Escape is ignored while the objective panel is up. Once that panel is closed, pausing
        // shows the pause panel and freezes the truck and its child 5 at once. Time stops only
        // about 0.3 s later, with every car sound stopped, and Resume undoes each step.
        g.Do("key Escape");
        Assert.False(g.Active("PausePanel"));
        g.Do("call RCCCarCamera.setActiveFalse Objective_Panel", "key Escape");
        Assert.True(g.Active("PausePanel"));
        Assert.Equal(RigidbodyConstraints.FreezeAll, Truck().GetComponent<Rigidbody>().constraints);
        Assert.Equal(RigidbodyConstraints.FreezeAll, Truck().GetChild(5).GetComponent<Rigidbody>().constraints);
        Assert.Equal(1f, Time.timeScale);
        g.Do("wait 0.32");
        Assert.Equal(0f, Time.timeScale);
        Assert.All(RCCCarControllerV2.Instance.allAudioSources1, a => Assert.False(a.isPlaying));
        g.Do("call RCCCarCamera.Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(RigidbodyConstraints.None, Truck().GetChild(5).GetComponent<Rigidbody>().constraints);
        Assert.All(RCCCarControllerV2.Instance.allAudioSources1, a => Assert.True(a.isPlaying));
    }

    [Fact]
    public void PauseFreezesTruckTwosTrailer()
    {
        using var g = Level("Level=1 SelectedTruckIndex=2");
        // The test pauses, resumes and waits a second before pausing again. On truck 2 the trailer
        // is the clone's child 1, and it is frozen too.
        g.Do("call RCCCarCamera.pauseGame", "call RCCCarCamera.Resume", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        g.Do("call RCCCarCamera.pauseGame");
        Assert.Equal(RigidbodyConstraints.FreezeAll, g["Truck2(Clone)"].transform.GetChild(1).GetComponent<Rigidbody>().constraints);
    }

    [Fact]
    public void NextLevelWarnsWhenLockedOrShortOfUpgradesElseLoadsTheNext()
    {
        // On level 5 with truck 2 and level6 unlocked, the next level is open but the truck lacks
        // upgrades, so the upgrade warning shows. With level6 locked, the lock warning shows
        // instead. From Level 2, NextLevel saves 3 and loads its scene, Level1.
        using var g = Level("Level=5 SelectedTruckIndex=2 level6=1 level3=1");
        g.Do("call RCCCarCamera.NextLevel");
        Assert.True(g.Active("Upgrade_Warning"));
        Assert.Equal("To Play this Level first Upgrade Your Truck with 5 level", g.Child("Upgrade_Warning", 1).text);
        g.Do("key Escape");
        Assert.False(g.Active("Upgrade_Warning"));
        Assert.False(g.Active("Outer_Panel"));
        PlayerPrefs.SetInt("level6", 0);
        g.Do("call RCCCarCamera.NextLevel");
        Assert.True(g.Active("Warnning_Panel"));
        g.Do("key Escape");
        Assert.False(g.Active("Warnning_Panel"));
        PlayerPrefs.SetInt("Level", 2);
        g.Do("call RCCCarCamera.NextLevel", "wait 0.4");
        Assert.Equal(3, g.Pref("Level"));
        Assert.Equal("Level1", Engine.ActiveScene);
    }

    [Fact]
    public void RetryReloadsTheLevelAfterTheInterstitialAndHomeShowsTheLoader()
    {
        // Retry prints that the interstitial was shown and reloads the same scene, which replaces
        // LevelManager. BackToHome shows the loading panel before Home loads.
        using var g = Level("Level=2");
        GameObject before = g["LevelManager"];
        string said = g.Do("call RCCCarCamera.Retry", "wait 0.4");
        Assert.Contains("shown", said);
        Assert.Equal("Level2", Engine.ActiveScene);
        Assert.NotSame(before, g["LevelManager"]);
        g.Do("call RCCCarCamera.BackToHome");
        Assert.True(g.Active("Loading_Panel"));
        g.Do("wait 0.1");
        Assert.Equal("Home", Engine.ActiveScene);
    }

    [Fact]
    public void GarageFromALevelRemembersTheUpgradeWarning()
    {
        using var g = Level("Level=6 level7=1");
        // NextLevel from level 6 raises the upgrade warning. Going to the garage from there opens
        // its upgrade panel and clears FromUpgrade, as from Home.
        g.Do("call RCCCarCamera.NextLevel", "call RCCCarCamera.switchGarage", "wait 0.1");
        Assert.Equal("Garage", Engine.ActiveScene);
        Assert.True(g.Active("UpgradePanel"));
        Assert.Equal(0, g.Pref("FromUpgrade"));
    }

    [Fact]
    public void CongratulationsOpenOnlyOnLevelTwentyWithLifeLeft()
    {
        // The panel opens through the interstitial after game over on level 20 while life is left.
        // Life 0 or Level 19 keeps Congras_Open from opening it.
        using var g = Level("Level=20");
        Assert.False(g.Active("Congras"));
        g.Do("set InterstitialAdTest.FromGame_Over true", "call InterstitialAdTest.ShowInterstitial", "wait 0.1");
        Assert.True(g.Active("Congras"));
        Assert.True(g.Active("Padado2"));
        g.Do("call RCCCarCamera.Congras_Close");
        Assert.False(g.Active("Congras"));
        RCCCarControllerV2.Instance.lifePersentage = 0;
        g.Do("call RCCCarCamera.Congras_Open");
        Assert.False(g.Active("Congras"));
        RCCCarControllerV2.Instance.lifePersentage = 40;
        PlayerPrefs.SetInt("Level", 19);
        g.Do("call RCCCarCamera.Congras_Open");
        Assert.False(g.Active("Congras"));
    }

    [Fact]
    public void FollowCameraStaysBehindWithFovFromSpeedAndRollFromSideways()
    {
        using var g = Level("Level=1");
        Transform cam = g["MainCamera"].transform;
        // At 25 forward, the field of view settles at 60 with the camera at z -8 and x 0. Moving
        // sideways at 20 rolls the camera to 350, which is 10 degrees the other way.
        g.Do("set Truck0(Clone) Rigidbody.velocity 0 0 25", "wait 3");
        Assert.Equal(60f, g.Get<Camera>("MainCamera").fieldOfView, 3);
        Assert.Equal(-8f, cam.position.z, 1);
        Assert.Equal(0f, cam.position.x, 1);
        g.Do("set Truck0(Clone) Rigidbody.velocity 20 0 0", "wait 3");
        Assert.Equal(350f, cam.eulerAngles.z, 0);
    }

    [Fact]
    public void FollowCameraSwingsRoundWhenReversing()
    {
        using var g = Level("Level=1");
        Transform cam = g["MainCamera"].transform;
        // Reversing at 3 keeps the camera at negative z. At 4 it swings round within 6 s to beyond
        // z 7.5 and about 180 degrees of yaw, so the switch lies between those two speeds.
        g.Do("set Truck0(Clone) Rigidbody.velocity 0 0 -3", "wait 3");
        Assert.True(cam.position.z < 0);
        g.Do("set Truck0(Clone) Rigidbody.velocity 0 0 -4", "wait 6");
        Assert.True(cam.position.z > 7.5f);
        Assert.InRange(cam.eulerAngles.y, 175f, 185f);
    }

    [Fact]
    public void OrbitCameraTurnsRoundTheTruckWithThePitchHeldAndStopsWhilePressing()
    {
        using var g = Level("Level=1");
        // Enabling the orbit camera puts it 10 from the truck at pitch 80. One unit of Mouse X
        // turns the yaw by 5 degrees, and Mouse Y at 100 brings the pitch to 10. Holding a pointer
        // on the gas pedal stops the turning, and after release the next frame adds another 5.
        g.Do("set MainCamera RCCCameraOrbit.enabled true", "wait 0.02");
        Transform cam = g["MainCamera"].transform;
        Assert.Equal(80f, cam.eulerAngles.x, 1);
        Assert.Equal(10f, (cam.position - Truck().position).magnitude, 2);
        float yaw = cam.eulerAngles.y;
        g.Do("axis \"Mouse X\" 1", "axis Mouse Y 100", "wait 0.02");
        Assert.Equal(10f, cam.eulerAngles.x, 1);
        Assert.Equal(yaw + 5f, cam.eulerAngles.y, 1);
        g.Do("pointer GasPedal down", "wait 0.1");
        Assert.Equal(yaw + 5f, cam.eulerAngles.y, 1);
        g.Do("pointer GasPedal up", "wait 0.02");
        Assert.Equal(yaw + 10f, cam.eulerAngles.y, 1);
    }

    [Fact]
    public void TimedDestructorDetachesItsChildrenAndGoesAfterItsTimeout()
    {
        using var g = Level("Level=1");
        // Smoke disappears between 2.8 s and 3 s, after which Find throws for it. Puff has no
        // parent by then, so it was detached and survives.
        g.Do("wait 2.8");
        Assert.NotNull(g["Smoke"]);
        g.Do("wait 0.2");
        Assert.Throws<System.ArgumentException>(() => g["Smoke"]);
        Assert.Null(g["Puff"].transform.parent);
    }

    [Fact]
    public void GizmosDrawSpheresAtTheWaypointsAndGreenLinesBetween()
    {
        using var g = Level("Level=1");
        // Four waypoints give four spheres. The green lines join them in turn, and the last one
        // closes the loop back to the first waypoint at the origin.
        string[] drawn = g.Do("gizmos").Split('\n');
        Assert.Equal(4, drawn.Count(l => l.StartsWith("sphere")));
        Assert.Contains("line (0.00, 0.00, 0.00) -> (10.00, 0.00, 50.00) RGBA(0.000, 1.000, 0.000, 1.000)", drawn);
        Assert.Contains("line (10.00, 0.00, 150.00) -> (0.00, 0.00, 0.00) RGBA(0.000, 1.000, 0.000, 1.000)", drawn);
    }
}

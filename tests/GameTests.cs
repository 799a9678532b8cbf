/*
 * Tests the bus game end to end through the example host. The constructor points the console at a
 * buffer, stores paint 0 and starts the host at the main menu, and each test then plays typed
 * commands through Host.Do. Assertions read what a player would see (active objects, their text
 * and paint) plus PlayerPrefs, Time.timeScale, AudioListener.pause and how often a line such as an
 * ad or a scene load was printed. Prefs, the engine and static script fields outlast a test, so
 * each test sets the prefs and statics it relies on before playing. Most level tests reach Level01
 * the way a player does: through the menu, the level panel and bus selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example host does and plays it with typed commands.
public class GameTests
{
    /// <summary>
    /// Collects everything printed during one test; Printed counts lines in it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // xUnit makes a new instance for each test, so each test counts only its own output.
        Console.SetOut(output);
        // The stored prefs outlast a test; each test starts on the first paint, which is never locked.
        PlayerPrefs.SetInt("BusTexture", 0);
        // Start reloads the main menu and clears a quit left by an earlier test.
        Host.Start();
    }

    /// <summary>
    /// Find sees only active objects, so an object under a hidden panel counts as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    static void Play(params string[] commands)
    {
        foreach (var command in commands)
            Host.Do(command);
    }

    /// <summary>
    /// Eight seconds clears the loading screen. Level01 has no lock and paint 0 needs no score, so
    /// Select reaches the level, whose first frame has run when this returns.
    /// </summary>
    static void ToLevel01() => Play("wait 8", "tap PlayButton", "tap Level01Button", "tap SelectButton");

    /// <summary>
    /// Throws when the object is not shown, since Find then gives null.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    static string Paint(string name) => GameObject.Find(name).GetComponent<Renderer>().material.mainTexture.name;

    /// <summary>
    /// TrimEnd drops a carriage return, so printed lines match exactly whatever the line ending.
    /// </summary>
    int Printed(string line) => output.ToString().Split('\n').Count(printed => printed.TrimEnd() == line);

    [Fact]
    public void MainMenuShowsOnceTheLoadingScreenIsDoneAndShowsTheAdMobAdOnce()
    {
        Assert.True(Shown("LoadingScreen"));
        Assert.True(Shown("SoundOnButton"));
        Assert.False(Shown("SoundOffButton") || Shown("LevelSelectionPanel"));
        // Start's frame and 225 more make 226 frames, about 7.53 s since the menu loaded; the next
        // 15 bring it to about 8.03 s, so the screen must go between the two.
        Play("wait 7.5");
        Assert.True(Shown("LoadingScreen"));
        Play("wait 0.5");
        Assert.False(Shown("LoadingScreen"));
        Assert.Equal(1, Printed("Ad shown: AdMob"));
    }

    [Fact]
    public void TheChosenPaintIsWornByTheBusInTheLevel()
    {
        PlayerPrefs.SetInt("TotalScore", 3000);
        Play("wait 8", "tap PlayButton", "tap Level01Button", "tap NextButton", "tap SelectButton");
        Assert.Equal("Level01", Application.loadedLevelName);
        Assert.Equal("RedPaint", Paint("Bus"));
    }

    [Fact]
    public void TheSoundButtonsMuteAndUnmute()
    {
        Play("wait 8", "tap SoundOnButton");
        Assert.True(AudioListener.pause);
        Assert.True(Shown("SoundOffButton") && !Shown("SoundOnButton"));
        Play("tap SoundOffButton");
        Assert.False(AudioListener.pause);
        Assert.True(Shown("SoundOnButton") && !Shown("SoundOffButton"));
    }

    [Fact]
    public void PlayOpensTheLevelsAndShowsTheStartAppAdOnlyWhileNoAdWasShown()
    {
        Play("wait 8", "tap PlayButton");
        Assert.True(Shown("LevelSelectionPanel"));
        // The first tap prints no StartApp ad; each of the next two, with adBool set to true
        // first, prints one.
        Assert.Equal(0, Printed("Ad shown: StartApp"));
        var menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        for (var tap = 0; tap < 2; tap++)
        {
            menu.adBool = true;
            Play("tap PlayButton");
        }
        Assert.Equal(2, Printed("Ad shown: StartApp"));
    }

    [Fact]
    public void TheStoreButtonsOpenTheStorePage()
    {
        Play("wait 8", "tap RateUsButton", "tap MoreGamesButton");
        ToLevel01();
        Play("tap PauseButton", "tap MoreGamesButton");
        // Two pages open from the menu and one from the level's pause panel, whose MoreGamesButton
        // is the only active one.
        Assert.Equal(3, Printed("Opened https://play.google.com/store/apps/details?id=com.example.busgame"));
    }

    [Fact]
    public void LevelNUnlocksLevelNPlusOneAndNoOther()
    {
        Play("wait 8", "tap PlayButton");
        for (var n = 1; n <= 9; n++)
        {
            for (var key = 1; key <= 9; key++)
                PlayerPrefs.SetInt("Level0" + key, key == n ? 1 : 0);
            // One frame lets the open panel react to the changed prefs.
            Play("wait 0");
            for (var image = 2; image <= 10; image++)
                Assert.Equal(image != n + 1, Shown("LevelLockImage" + image));
        }
    }

    [Fact]
    public void ALevelButtonStoresItsSceneAndOpensBusSelection()
    {
        // Completing Level09 is what lets Level10Button past Tap's lock check.
        PlayerPrefs.SetInt("Level09", 1);
        Play("wait 8", "tap PlayButton", "tap Level10Button");
        Assert.Equal("Level10", PlayerPrefs.GetString("LevelName"));
        Assert.Equal("BusSelection", Application.loadedLevelName);
    }

    [Fact]
    public void ThePaintArrowsWrapAroundBothWaysAndStoreThePaint()
    {
        // From paint 0, Previous wraps to 2 (BluePaint); Next then wraps back to 0.
        Play("wait 8", "tap PlayButton", "tap Level01Button", "tap PreviousButton");
        Assert.Equal(2, PlayerPrefs.GetInt("BusTexture"));
        Assert.Equal("BluePaint", Paint("BusBody"));
        Play("tap NextButton");
        Assert.Equal(0, PlayerPrefs.GetInt("BusTexture"));
        Assert.Equal("YellowPaint", Paint("BusBody"));
    }

    /// <summary>
    /// The rows sit just below and at each paint's score: paint 1 needs 3000, paint 2 needs 6000,
    /// and paint 0 is free.
    /// </summary>
    [Theory]
    [InlineData(0, 0, true)]
    [InlineData(1, 2999, false)]
    [InlineData(1, 3000, true)]
    [InlineData(2, 5999, false)]
    [InlineData(2, 6000, true)]
    public void TheSelectButtonFollowsThePaintsScoreLock(int paint, int totalScore, bool selectable)
    {
        PlayerPrefs.SetInt("TotalScore", totalScore);
        Play("wait 8", "tap PlayButton", "tap Level01Button");
        for (var step = 0; step < paint; step++)
            Play("tap NextButton");
        Assert.Equal(selectable, Shown("SelectButton"));
    }

    [Fact]
    public void AStoredLockedPaintKeepsTheSelectButtonHidden()
    {
        PlayerPrefs.SetInt("TotalScore", 0);
        PlayerPrefs.SetInt("BusTexture", 2);
        Play("wait 8", "tap PlayButton", "tap Level01Button");
        Assert.Equal("BluePaint", Paint("BusBody"));
        Assert.False(Shown("SelectButton"));
    }

    [Fact]
    public void ALevelStartsWithTimeRunningThePanelsHiddenAndTheAdsAskedFor()
    {
        ToLevel01();
        // Restarting after a pause must bring timeScale back from 0 to 1 and hide every panel.
        Play("tap PauseButton", "tap RestartButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(new[] { "LevelPausedPanel", "LevelCompletePanel", "LevelOverPanel", "ExitConformationPanel" }, Shown);
        Assert.True(Advertisement.IsReady() && HZInterstitialAd.IsAvailable());
    }

    [Fact]
    public void PauseFreezesTimeWithAHeyzapAdAndResumeLetsItRun()
    {
        ToLevel01();
        Play("tap PauseButton");
        Assert.True(Shown("LevelPausedPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Printed("Ad shown: Heyzap"));
        Play("tap ResumeButton");
        Assert.False(Shown("LevelPausedPanel"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void APauseCycleShowsOneAdAtMostAndAdsSpendsIt()
    {
        ToLevel01();
        Play("tap PauseButton", "tap PauseButton");
        Assert.Equal(1, Printed("Ad shown: Heyzap"));
        Play("tap ResumeButton", "tap AdsButton", "tap PauseButton");
        Assert.Equal(1, Printed("Ad shown: Heyzap"));
        Play("tap ResumeButton", "tap PauseButton");
        Assert.Equal(2, Printed("Ad shown: Heyzap"));
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        ToLevel01();
        // Sound is paused first so the test can check that No turns it back on.
        AudioListener.pause = true;
        Play("key Escape");
        Assert.True(Shown("ExitConformationPanel"));
        Assert.Equal(0f, Time.timeScale);
        Play("tap NoButton");
        Assert.False(Shown("ExitConformationPanel") || AudioListener.pause);
        Assert.Equal(1f, Time.timeScale);
        // Escape from the pause panel followed by No returns to the pause panel with time still
        // frozen.
        Play("tap PauseButton", "key Escape", "tap NoButton");
        Assert.True(Shown("LevelPausedPanel"));
        Assert.Equal(0f, Time.timeScale);
        Play("key Escape", "tap YesButton");
        Assert.True(Engine.quit);
        Assert.Equal(1, Printed("Quit"));
    }

    [Fact]
    public void TheLevelButtonsStepThroughTheBuildOrder()
    {
        ToLevel01();
        // NextLevel loads the next build index: Level01 is 2, so 3 is Level02. Back then goes from
        // 3 to 2.
        Play("enter DropPoint", "tap NextLevelButton");
        Assert.Equal("Level02", Application.loadedLevelName);
        Play("tap PauseButton", "tap RestartButton");
        // Restart reloads the same scene, so Level02 is loaded twice.
        Assert.Equal(2, Printed("Scene loaded: Level02"));
        Play("tap PauseButton", "tap BackButton");
        Assert.Equal("Level01", Application.loadedLevelName);
        Play("tap PauseButton", "tap MainMenuButton");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheCountdownStopsAtZeroAndEndsTheLevelOnce()
    {
        ToLevel01();
        // The level's first frame and 30 more make 31 frames, about 1.03 s of the 90, and the test
        // expects 88.
        Play("wait 1");
        Assert.Equal("88", Text("Timer"));
        // The next 2700 frames run far past zero; the display must stay at 0, and the ad and the
        // panel must come only once.
        Play("wait 90");
        Assert.Equal("0", Text("Timer"));
        Assert.True(Shown("LevelOverPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Printed("Ad shown: Heyzap"));
    }

    [Fact]
    public void APassengerStopBoardsTheChildrenThenReleasesTheBus()
    {
        ScoreSystem.score = 0;
        ToLevel01();
        Assert.Same(GameObject.Find("BusDoor").transform, GameObject.Find("ChildModel").GetComponent<AnimationController>().busDoor);
        var bus = GameObject.Find("Bus").GetComponent<Rigidbody>();
        // The frame after enter plus 15 frames, about 0.53 s.
        Play("enter PassengerStop", "wait 0.5");
        Assert.True(Shown("SecondaryCamera") && !Shown("MainCamera"));
        Assert.Equal(100, ScoreSystem.score);
        // The three flags, 2 | 4 | 8, make 14.
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ, bus.constraints);
        Assert.Equal("Walk", GameObject.Find("ChildModel").GetComponent<Animation>().playing);
        Assert.True(GameObject.Find("ChildModel3").GetComponent<Animator>().bools["Walk"]);
        // About 2.07 s after entering, everything at the stop is gone and the bus is free.
        Play("wait 1.5");
        Assert.False(Shown("PassengerStop") || Shown("ChildModel") || Shown("ChildModel3") || Shown("SecondaryCamera"));
        Assert.True(Shown("MainCamera"));
        Assert.Equal(RigidbodyConstraints.None, bus.constraints);
    }

    [Fact]
    public void LeavingAStopBeforeBoardingEndsClearsBusReached()
    {
        ToLevel01();
        Play("enter PassengerStop", "leave PassengerStop");
        Assert.False(GameObject.Find("PassengerStop").GetComponent<PassengerSystem>().busReached);
    }

    [Fact]
    public void TheDropPointFinishesTheLevelAndUnlocksTheNext()
    {
        // Prefs outlast tests, so Level01 is cleared first to show that the drop point sets it.
        PlayerPrefs.SetInt("Level01", 0);
        PlayerPrefs.SetInt("TotalScore", 500);
        ScoreSystem.score = 100;
        ToLevel01();
        Play("enter DropPoint");
        Assert.Equal(1, PlayerPrefs.GetInt("Level01"));
        // The 500 stored plus the run's 100.
        Assert.Equal(600, PlayerPrefs.GetInt("TotalScore"));
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Printed("Ad shown: Unity Ads"));
        Play("tap MainMenuButton", "wait 8", "tap PlayButton");
        Assert.False(Shown("LevelLockImage2"));
    }

    [Fact]
    public void TheScoreShowsTheTotalOnBusSelectionAndTheRunScoreInALevel()
    {
        PlayerPrefs.SetInt("TotalScore", 4200);
        ScoreSystem.score = 300;
        Play("wait 8", "tap PlayButton", "tap Level01Button");
        Assert.Equal("4200", Text("TotalScore"));
        Play("tap SelectButton");
        Assert.Equal("300", Text("Score"));
    }

    [Fact]
    public void AnIndicatorBlinksUntilSwitchedOff()
    {
        ToLevel01();
        var left = GameObject.Find("LeftIndicator").GetComponent<Light>();
        var seen = new List<float>();
        Play("tap LeftIndicatorButton");
        for (var frame = 0; frame < 60; frame++)
        {
            Play("wait 0");
            seen.Add(left.intensity);
        }
        // Counts changes between neighbouring readings by comparing seen[i + 1] with seen[i], so
        // [1, 1, 0, 0, 1] has 2. Sixty frames, two seconds, must hold 3 or 4 changes.
        Assert.InRange(seen.Skip(1).Where((intensity, i) => intensity != seen[i]).Count(), 3, 4);
        Assert.Equal(0f, GameObject.Find("RightIndicator").GetComponent<Light>().intensity);
        // Waiting until the light is on makes switching it off visible as a drop to 0.
        while (left.intensity == 0)
            Play("wait 0");
        Play("tap LeftIndicatorButton");
        Assert.Equal(0f, left.intensity);
        Play("wait 1");
        Assert.Equal(0f, left.intensity);
    }

    [Fact]
    public void TheGameOverColliderLogsTheBusAlone()
    {
        ToLevel01();
        Play("enter GameOverCollider");
        // A collider on BusDoor, which is not tagged Player, must not log a second LevelOver.
        GameObject.Find("GameOverCollider").SendMessage("OnTriggerEnter", GameObject.Find("BusDoor").AddComponent<Collider>());
        Assert.Equal(1, Printed("Log: LevelOver"));
    }

    [Fact]
    public void SelfDestructorsGoOnceFlaggedAndANewSceneClearsTheFlag()
    {
        ToLevel01();
        // destruct is static, so it stays set until something clears it; the test expects a
        // restart to clear it.
        SelfDestructor.destruct = true;
        Play("wait 0");
        Assert.False(Shown("SelfDestructor"));
        Play("tap PauseButton", "tap RestartButton");
        Assert.False(SelfDestructor.destruct);
        Assert.True(Shown("SelfDestructor"));
    }
}

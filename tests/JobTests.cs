using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example host does and plays it with typed commands.
public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        Host.Start();
    }

    static bool Shown(string name) => GameObject.Find(name) != null;

    static void Play(params string[] commands)
    {
        foreach (var command in commands)
            Host.Do(command);
    }

    int Printed(string line) => output.ToString().Split('\n').Count(printed => printed.TrimEnd() == line);

    [Fact]
    public void MainMenuShowsOnceTheLoadingScreenIsDoneAndShowsTheAdMobAdOnce()
    {
        Assert.True(Shown("LoadingScreen"));
        Assert.True(Shown("SoundOnButton"));
        Assert.False(Shown("SoundOffButton") || Shown("LevelSelectionPanel"));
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
        PlayerPrefs.SetInt("BusTexture", 0);
        Play("wait 8", "tap PlayButton", "tap Level01Button", "tap NextButton", "tap SelectButton");
        Assert.Equal("Level01", Application.loadedLevelName);
        Assert.Equal("RedPaint", GameObject.Find("Bus").GetComponent<Renderer>().material.mainTexture.name);
    }
}

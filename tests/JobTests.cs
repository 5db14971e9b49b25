// One short test a job of shared/JOBS.md, through the scene that example/ builds.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class JobTests
{
    [Fact]
    public void Job01_Launch_ShowsBestDistanceAndCoins_SavesFirstOpen_SendsRetention()
    {
        var host = Launch();
        Assert.Equal("0", Text("BestScore"));
        Assert.Equal("0", Text("TotalCoins"));
        Assert.True(PlayerPrefs.HasKey("UserFirstTimeOpenDate"));
        Assert.Contains("users_0day", Analytics);
        Assert.Contains("users_0day", Facebook.Unity.FB.LoggedEvents);
    }
}

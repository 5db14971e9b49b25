// Helpers that drive the scene example/ builds, as a player would, and read what the game shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    // A new launch: fresh statics, as a new process would have them, and the given saved prefs.
    public static GameHost Launch(string prefsFile = null, bool giftTaken = false, bool tutorialDone = false, int seed = 7)
    {
        DebuggingState.RocketsEnabled = true;
        DebuggingState.VibrationDurationMsec = 1000;
        GameGlobalParams.DefaultRocketSpeed = 4f;
        GameGlobalParams.DefaultRocketTurnSpeed = 95f;
        UnityEngine.Random.InitState(seed);
        var host = new GameHost(prefsFile);
        if (giftTaken) { MyPlayerPrefs.SetLastTimeDailyRewarded(DateTime.Now); MyPlayerPrefs.SetLastDailyRewardDayNumber(0); }
        if (tutorialDone) MyPlayerPrefs.SetTutorialCompleted();
        host.Wait(0.1f);
        return host;
    }

    public static GameHost Dive(bool rockets = true, int cylinders = 0, int seed = 7, string prefsFile = null)
    {
        var host = Launch(prefsFile, giftTaken: true, tutorialDone: true, seed: seed);
        if (!rockets) Click(host, "RocketsOff");
        MyPlayerPrefs.SetCylindersCount(cylinders);
        Click(host, "Play");
        host.Wait(0.5f);
        return host;
    }

    public static void Click(GameHost host, string name) => Assert.Equal("", host.Click(name));

    public static GameObject Find(string name) => PlayerLoop.SceneObjects(true).First(g => g.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static string Text(string name) => Get<Text>(name).text;
    public static bool Shown(string name) => Find(name).activeInHierarchy;
    public static List<GameObject> Active(string name) => PlayerLoop.SceneObjects(false).Where(g => g.name == name).ToList();
    public static GameObject Ship => Find("Ship");

    // Moves the ship onto a spot, as steering would, and lets the frame's trigger check run.
    public static void MoveShipTo(GameHost host, Vector3 position)
    {
        Ship.transform.position = position;
        host.Wait(GameHost.FrameSeconds);
    }

    public static void WaitUntil(GameHost host, Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += GameHost.FrameSeconds) host.Wait(GameHost.FrameSeconds);
        Assert.True(condition(), "not reached within " + seconds + " s");
    }

    public static GameObject Shark(GameHost host)
    {
        WaitUntil(host, () => RocketSpawner.Instance.rocketList.Count > 0, 8);
        return RocketSpawner.Instance.rocketList[0];
    }

    // A shark hits the ship, and the results screen comes up.
    public static void HitByShark(GameHost host)
    {
        MoveShipTo(host, Shark(host).transform.position);
        host.Wait(0.5f);
    }

    // The store's paid answer, which only the tests give.
    public class PaidStore : UnityEngine.Purchasing.IStore
    {
        public bool Purchase(string productId) => true;
    }

    // The signed-in user's id, once the Firebase continuations have run.
    public static string SignedInUser()
    {
        var field = typeof(FirebaseDatabaseController).GetField("userId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        for (int i = 0; i < 200; i++, System.Threading.Thread.Sleep(10))
        {
            var id = (string)field.GetValue(FirebaseDatabaseController.Instance);
            if (id != "") return id;
        }
        throw new Xunit.Sdk.XunitException("no Firebase user within 2 s");
    }

    // The database counter of an event, once the continuations have written the expected count
    // or two seconds have passed.
    public static int Counter(string user, string evt, int expected)
    {
        int count = 0;
        for (int i = 0; i < 200 && count != expected; i++, System.Threading.Thread.Sleep(10))
            count = Convert.ToInt32(Firebase.Database.FirebaseDatabase.DefaultInstance
                .GetReference("users/" + user + "/eventCounts/" + evt).GetValueAsync().Result.GetValue(true) ?? 0);
        return count;
    }

    public static List<string> Analytics => Firebase.Analytics.FirebaseAnalytics.Logged;
}

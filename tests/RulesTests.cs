// The rules, branches and error paths that the jobs rest on, related cases grouped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;
using Notifications = Assets.SimpleAndroidNotifications.NotificationManager;

/// <summary>
/// Each test checks one rule on its own. Some drive the scene through the Play helpers, and others
/// build a spawner or UI piece directly and feed it chosen times or values.
/// </summary>
public class RulesTests
{
    [Fact]
    public void ScoreEncoding_RoundTrips_AndAWrongCheckCharacterDecodesToZero()
    {
        Launch(giftTaken: true);
        var encoder = Get<ScoreEncoding>("PointsController");
        foreach (var score in new[] { 0, 7, 42, 1764, 98765 })
        {
            var encoded = encoder.encodeScore(score);
            // The encoding is two characters per digit plus two check characters, so 42 gives 6
            // characters and 98765 gives 12.
            Assert.Equal(2 * score.ToString().Length + 2, encoded.Length);
            Assert.Equal(score, encoder.decodeScore(encoded));
        }
        var good = encoder.encodeScore(42);
        // For 42, indices 4 and 5 are the two check characters. Each is swapped for 'a' or 'b',
        // whichever differs from it, and either change makes decoding return 0.
        var wrongFirst = good.Substring(0, 4) + (good[4] == 'a' ? 'b' : 'a') + good[5];
        var wrongSecond = good.Substring(0, 5) + (good[5] == 'a' ? 'b' : 'a');
        Assert.Equal(0, encoder.decodeScore(wrongFirst));
        Assert.Equal(0, encoder.decodeScore(wrongSecond));
    }

    [Fact]
    public void Triangulator_ConvexAndConcaveGiveNMinus2Triangles_FewerThanThreePointsGiveNone()
    {
        var square = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        // A convex square of 4 points gives 2 triangles, or 6 indices. The clockwise L of 6 points
        // gives 4 triangles that use all 6 vertices, and 2 points give none.
        Assert.Equal(2 * 3, new Triangulator(square).Triangulate().Length);
        var clockwiseL = new[] { new Vector2(0, 0), new Vector2(0, 2), new Vector2(1, 2), new Vector2(1, 1), new Vector2(2, 1), new Vector2(2, 0) };
        var indices = new Triangulator(clockwiseL).Triangulate();
        Assert.Equal(4 * 3, indices.Length);
        Assert.Equal(Enumerable.Range(0, 6), indices.Distinct().OrderBy(i => i));
        Assert.Empty(new Triangulator(new[] { new Vector2(0, 0), new Vector2(1, 1) }).Triangulate());
    }

    [Fact]
    public void MyUtils_PointOnAnEdgeIsOutside_DaysDifferAcrossMidnight()
    {
        // The rect covers x from 10 to 110 and y from 20 to 70. A point on the left edge (x = 10)
        // or the top edge (y = 70) counts as outside.
        var rect = new Rect(10, 20, 100, 50);
        Assert.True(MyUtils.PointIsInRect2D(new Vector2(50, 40), rect));
        Assert.False(MyUtils.PointIsInRect2D(new Vector2(10, 40), rect));
        Assert.False(MyUtils.PointIsInRect2D(new Vector2(50, 70), rect));
        // Two minutes apart across a midnight still counts as different days. Almost 24 hours
        // apart within one calendar day does not.
        Assert.True(MyUtils.DaysAreDifferent(new DateTime(2026, 12, 31, 23, 59, 0), new DateTime(2027, 1, 1, 0, 1, 0)));
        Assert.False(MyUtils.DaysAreDifferent(new DateTime(2026, 12, 18, 0, 1, 0), new DateTime(2026, 12, 18, 23, 59, 0)));
    }

    [Fact]
    public void CoinsSpawner_ScheduleGrowsPastItsLastEntry()
    {
        var host = Launch(giftTaken: true);
        var spawner = new CoinsSpawner();
        int Coins() => Active("Coin(Clone)").Count;
        // A hundred calls at time 179 spawn only 50 coins, one for each scheduled entry up to
        // then. Seven later times give six more coins, so spawning goes on past the last listed
        // entry.
        for (int i = 0; i < 100; i++) spawner.TryToSpawn(179);
        int scheduled = Coins();
        Assert.Equal(50, scheduled);
        foreach (var t in new[] { 180f, 181, 182, 183, 184, 189, 190 }) spawner.TryToSpawn(t);
        Assert.Equal(scheduled + 6, Coins());
    }

    [Fact]
    public void BubblesSpawner_IntervalSwitchesAt23AndAHalfSeconds_SpeedIsCapped()
    {
        var host = Launch(giftTaken: true);
        var spawner = new BubblesSpawner();
        var times = new List<float>();
        // Sampling every half second up to 45 s, bubbles come every 4 s through 24 s and then only
        // at 36 and 44.
        for (float t = 0; t <= 45; t += 0.5f)
        {
            int before = Active("Bubble(Clone)").Count;
            spawner.TryToSpawn(t);
            if (Active("Bubble(Clone)").Count > before) times.Add(t);
        }
        Assert.Equal(new[] { 4f, 8, 12, 16, 20, 24, 36, 44 }, times);

        // Twenty-two more spawns bring the list to 30 bubbles. Each rise is measured over 1 s
        // after the bubbles settle for 1.1 s.
        for (int i = 0; i < 22; i++) spawner.TryToSpawn(1000);
        host.Wait(1.1f);
        var bubbles = Active("Bubble(Clone)");
        var y = bubbles.Select(b => b.transform.position.y).ToList();
        host.Wait(1);
        var speeds = bubbles.Select((b, i) => b.transform.position.y - y[i]).ToList();
        // Bubble i rises at 0.65 times hero speed plus 0.05 i, so bubble 10 adds 0.5. The speed is
        // capped at 0.95 times hero speed, which bubbles 25 and 29 already share.
        Assert.Equal(GameGlobalParams.DefaultHeroSpeed * 0.65f, speeds[0], 2);
        Assert.Equal(GameGlobalParams.DefaultHeroSpeed * 0.65f + 0.05f * 10, speeds[10], 2);
        Assert.Equal(GameGlobalParams.DefaultHeroSpeed * 0.95f, speeds[29], 2);
        Assert.Equal(speeds[29], speeds[25], 3);
    }

    /// <summary>
    /// The host is built without Launch. The last gift's day number and time are written before the
    /// first frame runs, so the launch's daily gift check sees them.
    /// </summary>
    static GameHost LaunchWithLastGift(int dayNumber, DateTime when)
    {
        var host = new GameHost(null);
        MyPlayerPrefs.SetLastDailyRewardDayNumber(dayNumber);
        MyPlayerPrefs.SetLastTimeDailyRewarded(when);
        host.Wait(0.5f);
        return host;
    }

    [Fact]
    public void DailyReward_GiftSetsByDayNumber()
    {
        foreach (var (day, gift, count) in new[] { (1, "CylindersGift", 3), (2, "ExtraLifesGift", 3), (5, "CylindersGift", 5), (6, "ExtraLifesGift", 5) })
        {
            // The last gift was three days ago, so the panel opens at once. Days 1, 2, 5 and 6
            // give 3 cylinders, 3 extra lives, 5 cylinders and 5 extra lives respectively.
            var host = LaunchWithLastGift(day - 1, DateTime.Now.AddDays(-3));
            Assert.True(Shown("DailyGift"));
            Assert.Equal(new[] { gift }, new[] { "CylindersGift", "ExtraLifesGift", "DefaultShipGift", "CoinsGift" }.Where(Shown));
            Assert.Equal(count.ToString(), Text(gift + "Count"));
            Click(host, "Claim");
            host.Wait(0.1f);
            Assert.False(Shown("DailyGift"));
            Assert.Equal(day, MyPlayerPrefs.GetLastDailyRewardDayNumber());
        }
        // Each GameHost(null) starts with fresh prefs, so only the last round counts here: the
        // starting 3 plus day 6's 5 makes 8.
        Assert.Equal(8, MyPlayerPrefs.GetExtraLifesCount());
    }

    [Fact]
    public void DailyReward_TodayNothing_YesterdayWaitsFor20_OlderAtOnce()
    {
        LaunchWithLastGift(3, DateTime.Now);
        Assert.False(Shown("DailyGift"));
        LaunchWithLastGift(3, DateTime.Now.AddDays(-1));
        // A gift claimed yesterday is offered only from 20:00 on, so the expectation follows the
        // current hour.
        Assert.Equal(DateTime.Now.Hour >= 20, Shown("DailyGift"));
        LaunchWithLastGift(3, DateTime.Now.AddDays(-2));
        Assert.True(Shown("DailyGift"));
    }

    [Fact]
    public void DailyReward_RemindersGoToTheNextRewardHour_TomorrowOnTheFirstDay()
    {
        var host = LaunchWithLastGift(0, DateTime.Now);
        host.Pause();
        var now = DateTime.Now;
        var delays = Notifications.Scheduled.Select(n => n.Delay.TotalSeconds).ToList();
        var tomorrow20 = now.Date.AddDays(1).AddHours(20);
        // On the first day the first reminder falls at 20:00 tomorrow, with 2 s of slack for time
        // spent. The other four follow at whole-day steps of 86400 s.
        Assert.InRange(delays[0], (tomorrow20 - now).TotalSeconds - 2, (tomorrow20 - now).TotalSeconds);
        Assert.Equal(Enumerable.Range(0, 5).Select(i => delays[0] + 86400 * i), delays);
        host.Resume();

        // A first-open date three days back moves the first reminder to the next 20:00, which is
        // today if it is still before 20:00.
        PlayerPrefs.SetString("UserFirstTimeOpenDate", now.AddDays(-3).ToBinary().ToString());
        host.Pause();
        var next20 = now.Hour < 20 ? now.Date.AddHours(20) : tomorrow20;
        Assert.InRange(Notifications.Scheduled[0].Delay.TotalSeconds, (next20 - now).TotalSeconds - 2, (next20 - now).TotalSeconds);
    }

    [Fact]
    public void Analytics_LevelPostfixes_SentOnceOnly_SessionEnd()
    {
        var host = Launch(giftTaken: true, tutorialDone: true);
        // The stored session count of 5 makes Play log user_gameplays_5. The Retry that follows
        // must not log it again.
        PlayerPrefs.SetInt("GameSessions", 5);
        Click(host, "Play");
        host.Wait(0.5f);
        Assert.Contains("user_gameplays_5", Analytics);
        MoveShipTo(host, Active("GoldLine(Clone)")[0].transform.position + new Vector3(1, 0, 0));
        MoveShipTo(host, Shark(host).transform.position);
        // Passing the gold line and hitting a shark logs the distance bucket 100 but not 50, and a
        // bubble count of 0.
        Assert.Contains("session_bestdistance_100", Analytics);
        Assert.DoesNotContain("session_bestdistance_50", Analytics);
        Assert.Contains("session_bubbles_0", Analytics);
        host.Wait(0.5f);
        Click(host, "Retry");
        host.Wait(0.5f);
        Assert.Single(Analytics, e => e == "user_gameplays_5");
        Assert.DoesNotContain("user_gameplays_10", Analytics);
    }

    [Fact]
    public void Analytics_RetentionDays()
    {
        var host = new GameHost(null);
        var now = DateTime.Now;
        // Given a first open ten days ago, a last play yesterday and 5 playing days, the launch
        // counts 6 days and logs the 3-, 5- and 1-day events but not day zero.
        PlayerPrefs.SetString("UserFirstTimeOpenDate", now.AddDays(-10).ToBinary().ToString());
        MyPlayerPrefs.SetLastUserPlayingDate(now.AddDays(-1));
        MyPlayerPrefs.SetUserPlayingDaysCount(5);
        host.Wait(0.1f);
        Assert.Equal(6, MyPlayerPrefs.GetUserPlayingDaysCount());
        Assert.Contains("users_3day", Analytics);
        Assert.Contains("users_5day", Analytics);
        Assert.Contains("users_1day", Analytics);
        Assert.DoesNotContain("users_0day", Analytics);

        // With fresh prefs and no first-open date, the same step from 3 to 4 days logs users_3day
        // and then users_0day, in that order.
        host = new GameHost(null);
        MyPlayerPrefs.SetLastUserPlayingDate(now.AddDays(-1));
        MyPlayerPrefs.SetUserPlayingDaysCount(3);
        host.Wait(0.1f);
        Assert.Equal(4, MyPlayerPrefs.GetUserPlayingDaysCount());
        Assert.Equal(new[] { "users_3day", "users_0day" }, Analytics.Where(e => e.StartsWith("users_")));
    }

    [Fact]
    public void GameStates_CoinTotal_AddedOnDefeat_TakenBackOnRevive()
    {
        var host = Dive();
        MoveShipTo(host, Active("GoldLine(Clone)")[0].transform.position + new Vector3(1, 0, 0));
        WaitUntil(host, () => Text("SessionCoins") == "1", 3);
        MoveShipTo(host, Shark(host).transform.position);
        // The session's coin goes into the total when the dive is lost and is taken back on
        // revive. Losing again adds it once more, so the total stays 1.
        Assert.Equal(1, MyPlayerPrefs.GetTotalCoins());
        host.Wait(0.5f);
        Click(host, "ReviveExtraLife");
        host.Wait(0.5f);
        Assert.Equal(0, MyPlayerPrefs.GetTotalCoins());
        MoveShipTo(host, Shark(host).transform.position);
        Assert.Equal(1, MyPlayerPrefs.GetTotalCoins());
    }

    [Fact]
    public void OxygenLevelRenderer_CrossingTwentyPercentBothWays()
    {
        Launch(giftTaken: true);
        var renderer = Get<OxygenLevelRenderer>("Oxygen");
        var bar = Get<Image>("OxygenBar");
        // The fill is level / 20, so 3 gives 0.15 with the low warning and low sprite. Level 4 is
        // exactly 20% and does not bring the warning back, because only a level below 20% does.
        renderer.RenderLevel(3);
        Assert.True(Find("LowOxygen").activeSelf);
        Assert.Equal("oxygenBarLow", bar.sprite.name);
        Assert.Equal(0.15f, bar.fillAmount, 3);
        renderer.RenderLevel(10);
        Assert.False(Find("LowOxygen").activeSelf);
        Assert.Equal("oxygenBar", bar.sprite.name);
        renderer.RenderLevel(4);
        Assert.False(Find("LowOxygen").activeSelf);
    }

    [Fact]
    public void GameResultsUI_TimeAsMinutesAndSeconds()
    {
        Launch(giftTaken: true);
        var results = Get<GameResultsUI>("GameResults");
        // The seconds are truncated before formatting: 5.9 s shows 0:05, 65 s shows 1:05 and 600 s
        // shows 10:00.
        foreach (var (seconds, text) in new[] { (5.9f, "0:05"), (65f, "1:05"), (600f, "10:00") })
        {
            results.SetTime(seconds);
            Assert.Equal(text, results.timeText.text);
        }
    }

    [Fact]
    public void CanvasGroupSwitcher_FadeInWaitsItsDelay()
    {
        var host = Launch(giftTaken: true, tutorialDone: true);
        Click(host, "Play");
        host.Wait(3);
        var hint = Get<CanvasGroupSwitcher>("RightArrowHint");
        var group = Get<CanvasGroup>("RightArrowHint");
        float alpha = group.alpha;
        hint.SetActive(false);
        host.Wait(0.5f);
        // Fading out lowers alpha by 0.66 per second, so half a second takes off 0.33.
        Assert.Equal(alpha - 0.66f * 0.5f, group.alpha, 2);
        hint.SetActive(true);
        // Fading in waits through its delay with alpha at 0 for 1.2 s. Half a second later alpha
        // is between 0.1 and 0.4.
        host.Wait(1.2f);
        Assert.Equal(0, group.alpha);
        host.Wait(0.5f);
        Assert.InRange(group.alpha, 0.1f, 0.4f);
    }

    [Fact]
    public void BackgroundHandlers_StepOnTheirEdges_AndKeepFollowingTheShip()
    {
        // In the menu the ship swims up on its own.
        var host = Launch(giftTaken: true, tutorialDone: true);
        Click(host, "RocketsOff");
        var tile = Find("BackgroundTile").transform;
        var stripH = Find("BackgroundStripH").transform;
        var stripV = Find("BackgroundStripV").transform;
        // While the ship rises in the menu, the tile steps in whole units and ends at y 192, and
        // the vertical strip ends at y 384. Each piece keeps its own z depth.
        WaitUntil(host, () => Ship.transform.position.y > 250, 70);
        Assert.Equal(new Vector3(0, 192, 10), tile.position);
        Assert.Equal(new Vector3(0, 384, 14), stripV.position);
        Assert.InRange(Vector3.Distance(Active("Whale(Clone)").Single().transform.position, Ship.transform.position), 0, 86);

        Click(host, "Play");
        host.Touch(540, 400);
        host.Drag(180, 400);
        // Each 10 s step adds 20 oxygen, so the leftward dive lasts up to 80 s, long enough to
        // pass x = -250.
        for (int i = 0; i < 8 && Ship.transform.position.x > -250; i++)
        {
            host.Wait(10);
            GameStates.Instance.AddOxygen(20, false);
        }
        Assert.True(Ship.transform.position.x <= -250);
        Assert.Equal(new Vector3(-324, 0, 12), stripH.position);
        Assert.InRange(tile.position.x - Ship.transform.position.x, -28, 28);
        // The tile stays on a multiple of 54 and within 28 units of the ship. The horizontal strip
        // settles at -324.
        Assert.Equal(0, tile.position.x % 54, 3);
    }

    [Fact]
    public void UIDailyReward_GivesCoinsThenShipThenCylindersThenExtraLives()
    {
        var host = Launch();
        var ui = Get<UIDailyReward>("DailyGift");
        var claimed = new List<string>();
        bool received = false;
        ui.SetClaimButtonClickListener((type, count) => claimed.Add(type + " " + count));
        ui.SetGiftsReceivedCallback(() => received = true);
        // Gifts are handed out in the order coins, ship, cylinders, extra lives. The ship is
        // always reported as 1 even when the set says 2.
        ui.SetGifts(new DailyRewardGiftsSet { ExtraLifes = 4, Cylinders = 3, DefaultShip = 2, Coins = 5 });
        for (int i = 0; i < 4; i++) Click(host, "Claim");
        Assert.Equal(new[] { "Coins 5", "DefaultShip 1", "Cylinder 3", "ExtraLife 4" }, claimed);
        // The received callback fires after the fourth claim. A fifth Claim adds nothing.
        Assert.True(received);
        Click(host, "Claim");
        Assert.Equal(4, claimed.Count);
    }

    [Fact]
    public void PowerupEffects_ShieldTurnsASharkAway_LasersBlowItUp_BoostAndMagnetWearOff()
    {
        var host = Dive();
        var shark = Shark(host);
        // New sharks stop, but the existing one stays. Types 3, 1 and 2 turn on the shield, a 1.5
        // times speed and engine pitch, and the magnet.
        DebuggingState.RocketsEnabled = false;
        var applier = Get<EffectApplier>("EffectApplier");
        var moving = Ship.GetComponent<ShipMoving>();
        applier.ApplyByType(3);
        applier.ApplyByType(1);
        applier.ApplyByType(2);
        Assert.True(Shown("Shield"));
        Assert.Equal(GameGlobalParams.DefaultHeroSpeed * 1.5f, moving.speed, 3);
        Assert.Equal(1.5f, Get<AudioSource>("Ship").pitch);
        Assert.True(Shown("Magnet"));

        MoveShipTo(host, new Vector3(40, 40, 0));
        // A shark 1.4 units away heading at the ship is turned around by the shield within one
        // frame.
        shark.transform.position = Ship.transform.position + new Vector3(1.4f, 0, 0);
        shark.transform.up = Vector3.left;
        host.Wait(GameHost.FrameSeconds);
        Assert.True(Vector3.Dot(shark.transform.up, Vector3.left) < -0.9f);
        var shell = Active("Shell(Clone)").Single().transform;
        // The magnet pulls a shell placed 4 units away closer within one frame.
        shell.position = Ship.transform.position + new Vector3(4, 0, 0);
        host.Wait(GameHost.FrameSeconds);
        Assert.True(Vector3.Distance(shell.position, Ship.transform.position) < 4);

        shark.transform.position = Ship.transform.position + new Vector3(3, 0, 0);
        // The laser destroys the nearby shark, leaving one laser and one explosion, and its halo
        // is gone after 0.7 s.
        applier.ApplyByType(0);
        Assert.Empty(RocketSpawner.Instance.rocketList);
        Assert.Single(Active("Laser(Clone)"));
        Assert.Single(Active("Explosion(Clone)"));
        host.Wait(0.7f);
        Assert.Empty(Active("LaserHalo(Clone)"));

        // After 6 s the shield and boost have worn off while the session goes on. The earlier
        // magnet lasts until about 3.5 s more.
        host.Wait(6);
        Assert.True(GameStates.Instance.SessionIsActive);
        Assert.False(Shown("Shield"));
        Assert.Equal(GameGlobalParams.DefaultHeroSpeed, moving.speed);
        Assert.Equal(1f, Get<AudioSource>("Ship").pitch);
        Assert.True(Shown("Magnet"));
        host.Wait(3.5f);
        Assert.False(Shown("Magnet"));

        // Effects cut short by going home wear off as usual in the next dive.
        applier.ApplyByType(2);
        applier.ApplyByType(1);
        Click(host, "Pause");
        host.Wait(0.5f);
        Click(host, "Home");
        host.Wait(0.5f);
        // Going home resets the engine pitch at once. The magnet applied in the next dive still
        // wears off within 10.5 s.
        Assert.Equal(1f, Get<AudioSource>("Ship").pitch);
        Click(host, "Play");
        host.Wait(0.5f);
        applier.ApplyByType(2);
        host.Wait(10.5f);
        Assert.False(Shown("Magnet"));
    }

    [Fact]
    public void Results_PaidExtraLives_SwitchToTheReviveBlock()
    {
        var host = Launch(giftTaken: true, tutorialDone: true);
        // With no extra lives, results offer the purchase instead of the revive. An unpaid
        // purchase leaves it that way.
        MyPlayerPrefs.SetExtraLifesCount(0);
        Click(host, "Play");
        host.Wait(0.5f);
        HitByShark(host);
        Assert.True(Shown("BuyExtraLife"));
        Assert.False(Shown("ReviveExtraLife"));
        Click(host, "BuyExtraLife");
        Assert.True(Shown("BuyExtraLife"));
        try
        {
            IAPButton.Store = new PaidStore();
            Click(host, "BuyExtraLife");
        }
        finally
        {
            IAPButton.Store = new UnpaidStore();
        }
        // A paid purchase swaps in the revive block with a count of 10, which is exactly the ten
        // bought lives.
        Assert.True(Shown("ReviveExtraLife"));
        Assert.False(Shown("BuyExtraLife"));
        Assert.Equal("10", Text("ExtraLifesCount"));
    }
}

// One short test a job of shared/JOBS.md, through the scene that example/ builds.
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Each job runs the scene through the Play helpers. Launch and Dive reseed Unity's random
/// generator with 7 and reset the debugging statics, so spawn positions and timings repeat from run
/// to run. The assembly-wide CollectionBehavior in Play turns off parallel runs because the jobs
/// share static state such as PlayerPrefs, the logged analytics lists and the singleton spawners.
/// </summary>
public class JobTests
{
    [Fact]
    public void Job01_Launch_ShowsBestDistanceAndCoins_SavesFirstOpen_SendsRetention()
    {
        // The temporary file is the prefs file for both launches, so whatever host.Save writes in
        // the first launch is what the second Launch reads.
        var file = System.IO.Path.GetTempFileName();
        // The first open of a fresh prefs file stores the first-open date and logs users_0day to
        // both analytics sinks.
        var host = Dive(prefsFile: file);
        Assert.True(PlayerPrefs.HasKey("UserFirstTimeOpenDate"));
        Assert.Contains("users_0day", Analytics);
        Assert.Contains("users_0day", FB.LoggedEvents);
        // A point one unit to the right of the gold line is past it. The coin then flies to the
        // counter, so the test waits up to 3 s for SessionCoins to read 1 instead of checking at
        // once.
        MoveShipTo(host, Active("GoldLine(Clone)")[0].transform.position + Vector3.right);
        WaitUntil(host, () => Text("SessionCoins") == "1", 3);
        // Touching the first shark ends the dive. The results Score read next becomes the best
        // distance that the second launch has to show.
        var shark = Shark(host);
        MoveShipTo(host, shark.transform.position);
        var best = Text("Score");
        host.Save();

        // giftTaken keeps the daily gift panel shut. The absence of users_0day shows that a launch
        // whose first-open date is already stored does not log day zero again.
        Launch(file, giftTaken: true);
        Assert.Equal(best, Text("BestScore"));
        Assert.Equal("1", Text("TotalCoins"));
        Assert.DoesNotContain("users_0day", Analytics);
    }

    [Fact]
    public void Job02_DailyGift_FirstLaunch_ClaimsGrantGifts_RemindersWhileInBackground()
    {
        // No gift is marked as taken, so the panel opens on launch with time frozen. The first
        // gift on the first day is the default ship.
        var host = Launch();
        Assert.True(Shown("DailyGift"));
        Assert.True(Shown("DefaultShipGift"));
        Assert.Equal(0f, Time.timeScale);
        Click(host, "Claim");
        host.Wait(0.5f);
        Assert.True(Shown("ExtraLifesGift"));
        Assert.Equal("3", Text("ExtraLifesGiftCount"));
        // The second Claim takes the 3 extra lives and closes the panel. The count of 6 assumes
        // the starting stock of 3 that Job13 and Job17 also expect.
        Click(host, "Claim");
        host.Wait(0.1f);
        Assert.False(Shown("DailyGift"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(6, MyPlayerPrefs.GetExtraLifesCount());
        Assert.Equal(0, MyPlayerPrefs.GetLastDailyRewardDayNumber());

        // Going to the background schedules five reminders, and coming back clears them all. The
        // claimed gift stays claimed, so the panel does not reopen.
        host.Pause();
        Assert.Equal(5, Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Count);
        host.Resume();
        Assert.Empty(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);
        Assert.False(Shown("DailyGift"));
    }

    [Fact]
    public void Job03_StartDive_ShowsGameScreen_AndEverythingStartsToSpawn()
    {
        var host = Launch(giftTaken: true, tutorialDone: true);
        // These values are set after launch, before Play. The best line is expected at 400 /
        // MetersPerUnit on x, and the single cylinder makes the cylinder indicator show.
        MyPlayerPrefs.SetBestDist(400);
        MyPlayerPrefs.SetCylindersCount(1);
        Click(host, "Play");
        host.Wait(0.5f);
        Assert.True(Shown("GameUI"));
        Assert.False(Shown("MainMenu"));
        Assert.True(Shown("BestScoreLine"));
        Assert.Equal(400 / GameGlobalParams.MetersPerUnit, Find("BestScoreLine").transform.position.x, 3);
        Assert.Single(Active("GoldLine(Clone)"));
        Assert.Single(Active("Shell(Clone)"));

        // This makes about 4.1 s since Play, and the Timer truncates it to 0:04 (GameResultsUI
        // turns 5.9 s into 0:05 the same way). The oxygen bar is expected to have drained to
        // between 0.7 and 0.85 by then.
        host.Wait(3.6f);
        Assert.Equal("0:04", Text("Timer"));
        Assert.True(int.TryParse(Text("Distance"), out _));
        Assert.InRange(Get<Image>("OxygenBar").fillAmount, 0.7f, 0.85f);
        Assert.NotEmpty(Active("Shark(Clone)"));
        Assert.NotEmpty(Active("Bubble(Clone)"));
        Assert.True(Shown("CylinderIndicator"));

        // Sharks are cleared so that no hit ends the dive during the longer waits. At about 15.6 s
        // one powerup is a child of PowerupsController, and at about 21 s coins exist.
        RocketSpawner.Instance.Clear();
        host.Wait(11.5f);
        Assert.Single(Active("PowerupsController").Single().transform.Cast<Transform>());
        host.Wait(5.5f);
        Assert.NotEmpty(Active("Coin(Clone)"));
    }

    [Fact]
    public void Job03_StartDive_AfterAWaitInTheMenu_TheShipIsOnScreen()
    {
        var host = Launch(giftTaken: true, tutorialDone: true);
        // The ship drifts on its own in the menu, so a 10 s wait before Play would leave it off
        // camera if the camera did not follow. The loop goes home through Pause so that the second
        // dive also starts after a wait.
        for (int dive = 0; dive < 2; dive++)
        {
            host.Wait(10);
            Click(host, "Play");
            host.Wait(0.5f);
            var view = Camera.main.WorldToViewportPoint(Ship.transform.position);
            Assert.InRange(view.x, 0, 1);
            Assert.InRange(view.y, 0, 1);
            Click(host, "Pause");
            host.Wait(0.5f);
            Click(host, "Home");
        }
    }

    [Fact]
    public void Job04_Steer_TurnsTowardTheStick_SwimsAlongHeading_HintFades()
    {
        // Rockets are off, so no shark can end the dive during the 3 s wait before the hint is
        // checked.
        var host = Dive(rockets: false);
        host.Wait(3f);
        Assert.True(Get<CanvasGroup>("RightArrowHint").alpha > 0.9f);
        // The touch at (540, 400) and the drag to (900, 400) point the stick straight right.
        // Within 0.5 s the rotated child's up vector must be within 1 degree of +x.
        host.Touch(540, 400);
        host.Drag(900, 400);
        host.Wait(0.5f);
        Assert.True(Vector3.Angle(Find("rotated").transform.up, Vector3.right) < 1);
        float x = Ship.transform.position.x;
        host.Wait(1);
        // One second along the new heading has to add 3.7 to 3.9 units of x, which pins the
        // forward speed to about 3.8 units per second.
        Assert.InRange(Ship.transform.position.x - x, 3.7f, 3.9f);
        host.Wait(1.5f);
        // The hint hides once steering has gone on for a while. Release ends the touch that is
        // still held.
        Assert.False(Shown("RightArrowHint"));
        host.Release();
    }

    [Fact]
    public void Job05_Bubble_Adds20Oxygen_CappedAtFull_PlaysItsSound()
    {
        var host = Dive(rockets: false);
        WaitUntil(host, () => Active("Bubble(Clone)").Count > 0, 5);
        // After the first bubble appears, 1.2 s more of drain takes the bar below 0.8. From any
        // level below that, a gain of 20 must cap at full.
        host.Wait(1.2f);
        var bar = Get<Image>("OxygenBar");
        Assert.True(bar.fillAmount < 0.8f);
        var bubble = Active("Bubble(Clone)")[0];
        MoveShipTo(host, bubble.transform.position);
        // Unity's bool conversion on a destroyed object is false, so this checks that the pickup
        // removed the bubble.
        Assert.False(bubble);
        Assert.True(bar.fillAmount > 0.99f);
        Assert.Equal("bubble", Get<AudioSource>("SoundManager").played.Last().name);
    }

    [Fact]
    public void Job06_Coin_AddsOneSessionCoin()
    {
        // Oxygen runs out within about 21 s (see Job11). The one cylinder gives a refill, so the
        // dive is still going when the first coin shows up, which can take up to 22 s.
        var host = Dive(rockets: false, cylinders: 1);
        WaitUntil(host, () => Active("Coin(Clone)").Count > 0, 22);
        var coins = int.Parse(Text("SessionCoins"));
        var coin = Active("Coin(Clone)")[0];
        MoveShipTo(host, coin.transform.position);
        Assert.False(coin);
        Assert.Equal((coins + 1).ToString(), Text("SessionCoins"));
        Assert.Equal("coin", Get<AudioSource>("SoundManager").played.Last().name);
    }

    [Fact]
    public void Job07_GoldLine_FliesCoins_MovesFurther_PaysMoreNextTime()
    {
        var host = Dive(rockets: false);
        var line = Active("GoldLine(Clone)")[0].transform;
        float x = line.position.x;
        // Only x moves past the line, and y stays at the ship's own value. Crossing the line
        // shifts it 27.5 units further on and launches one flying coin.
        MoveShipTo(host, new Vector3(x + 0.1f, Ship.transform.position.y, 0));
        Assert.Equal(x + 27.5f, line.position.x, 3);
        Assert.Single(Active("FlyingCoin(Clone)"));
        WaitUntil(host, () => Text("SessionCoins") == "1", 3);
        // The second crossing of the moved line launches two flying coins, so the session total
        // goes 1 + 2 = 3. Once they arrive, no flying coin is left.
        MoveShipTo(host, new Vector3(line.position.x + 0.1f, Ship.transform.position.y, 0));
        Assert.Equal(2, Active("FlyingCoin(Clone)").Count);
        WaitUntil(host, () => Text("SessionCoins") == "3", 3);
        Assert.Empty(Active("FlyingCoin(Clone)"));
    }

    [Fact]
    public void Job08_Shells_ScoreEncoded_RespawnAndOffScreenArrows()
    {
        var host = Dive(rockets: false);
        var shell = Active("Shell(Clone)").Single();
        MoveShipTo(host, shell.transform.position);
        Assert.Equal("1", Text("ShellScore"));
        var points = Get<PointsController>("PointsController");
        // Points holds the encoded form, never the plain number. Only the encoder's decodeScore
        // gets 1 back from it.
        Assert.NotEqual("1", points.Points);
        Assert.Equal(1, points.encoder.decodeScore(points.Points));
        var next = Active("Shell(Clone)").Single();
        // A picked shell is replaced by a new object placed 6.9 to 20.1 units from the ship.
        Assert.NotSame(shell, next);
        Assert.InRange(Vector3.Distance(next.transform.position, Ship.transform.position), 6.9f, 20.1f);

        // Moving the ship 40 units above the next shell leaves the shell below the view. Its arrow
        // is expected on screen, along the bottom strip between y 0 and 120.
        MoveShipTo(host, next.transform.position + new Vector3(0, 40, 0));
        var arrow = Active("ShellArrow(Clone)").Single().transform.position;
        Assert.InRange(arrow.x, 0, 1080);
        Assert.InRange(arrow.y, 0, 120);
    }

    [Fact]
    public void Job09_Powerup_PickedUp_AppliesItsEffect()
    {
        var host = Dive(rockets: false);
        // The test waits up to 16 s until exactly one powerup exists. Its type is read before
        // pickup because the object is destroyed on contact.
        WaitUntil(host, () => Get<PowerupsSpawner>("PowerupsController").ObjPowerups.Count == 1, 16);
        var powerup = Get<PowerupsSpawner>("PowerupsController").ObjPowerups[0];
        int type = powerup.GetComponent<PowerupsBehavior>().type;
        MoveShipTo(host, powerup.transform.position);
        Assert.False(powerup);
        Assert.Empty(Get<PowerupsSpawner>("PowerupsController").ObjPowerups);
        switch (type)
        {
            case 0: Assert.Single(Active("LaserHalo(Clone)")); break;
            case 1: Assert.Equal(GameGlobalParams.DefaultHeroSpeed * 1.5f, Ship.GetComponent<ShipMoving>().speed, 3); break;
            case 2: Assert.True(Shown("Magnet")); break;
            // Types 0, 1 and 2 give the laser halo, a speed of 1.5 times the hero default and the
            // magnet. Any other type is expected to give the shield.
            default: Assert.True(Shown("Shield")); break;
        }
    }

    [Fact]
    public void Job10_Sharks_HomeIn_Arrows_KillEachOther_WrecksVanish_HitEndsDive()
    {
        var host = Dive();
        var spawner = RocketSpawner.Instance;
        WaitUntil(host, () => spawner.rocketList.Count >= 2, 8);
        var a = spawner.rocketList[0];
        var b = spawner.rocketList[1];
        // The distance is taken before the wait, so a smaller distance afterwards shows that the
        // shark is homing in on the ship.
        float distance = Vector3.Distance(a.transform.position, Ship.transform.position);
        host.Wait(0.5f);
        Assert.True(Vector3.Distance(a.transform.position, Ship.transform.position) < distance);
        var arrows = Active("SharkArrow(Clone)");
        // Each live shark has one arrow, and at least one arrow must sit inside the screen's width
        // above its bottom edge.
        Assert.Equal(spawner.rocketList.Count, arrows.Count);
        Assert.Contains(arrows, a => a.transform.position.x > 0 && a.transform.position.x < 1080 && a.transform.position.y > 0);

        // Two sharks put on the same spot destroy each other within one frame. Both leave the list
        // and become wrecks that vanish within 6 s.
        b.transform.position = a.transform.position;
        host.Wait(GameHost.FrameSeconds);
        Assert.DoesNotContain(a, spawner.rocketList);
        Assert.DoesNotContain(b, spawner.rocketList);
        Assert.Equal(2, Active("SharkWreck(Clone)").Count);
        WaitUntil(host, () => Active("SharkWreck(Clone)").Count == 0, 6);

        // The next shark that touches the ship ends the dive with a single explosion.
        var shark = Shark(host);
        MoveShipTo(host, shark.transform.position);
        host.Wait(0.5f);
        Assert.True(Shown("GameResults"));
        Assert.Single(Active("Explosion(Clone)"));
    }

    [Fact]
    public void Job11_OutOfOxygen_CylinderRefillsOnce_ThenTheDiveEnds()
    {
        var host = Dive(rockets: false, cylinders: 2);
        // The stick is pulled left and released, so the ship keeps swimming left with nothing to
        // pick up on the way.
        host.Touch(540, 400);
        host.Drag(180, 400);
        host.Release();
        // The first cylinder is used when oxygen runs out, and the session stays active. One frame
        // later the bar reads nearly full again.
        WaitUntil(host, () => MyPlayerPrefs.GetCylindersCount() == 1, 21);
        Assert.True(GameStates.Instance.SessionIsActive);
        host.Wait(GameHost.FrameSeconds);
        Assert.InRange(Get<Image>("OxygenBar").fillAmount, 0.9f, 1.01f);
        // The next time oxygen runs out, the dive ends even though one cylinder is left. The count
        // staying at 1 shows that only one cylinder refills a dive.
        WaitUntil(host, () => !GameStates.Instance.SessionIsActive, 45);
        host.Wait(0.5f);
        Assert.True(Shown("GameResults"));
        Assert.Equal(1, MyPlayerPrefs.GetCylindersCount());
    }

    [Fact]
    public void Job12_Results_DistanceTimeRecordAndCoins()
    {
        var host = Dive(rockets: false);
        MoveShipTo(host, Active("GoldLine(Clone)")[0].transform.position + Vector3.right);
        WaitUntil(host, () => Text("SessionCoins") == "1", 3);
        // The 1.2 s wait lets Distance grow past its start before it is read. The jump to the Wall
        // ends the dive, and results must show that same distance.
        host.Wait(1.2f);
        var distance = Text("Distance");
        MoveShipTo(host, Find("Wall").transform.position);
        host.Wait(0.6f);
        Assert.True(Shown("GameResults"));
        Assert.Equal(distance, Text("Score"));
        // About 0.5 + 1.2 s of diving plus frames shows as 0:02. A first result with no earlier
        // best shows the new-record title and hides the best-distance field.
        Assert.Equal("0:02", Text("Time"));
        Assert.True(Shown("NewRecordTitle"));
        Assert.False(Shown("BestDistance"));
        Assert.Equal(1, MyPlayerPrefs.GetTotalCoins());

        Click(host, "Retry");
        host.Wait(0.5f);
        // The retried dive ends at the wall at once. It beats no record, so the best distance from
        // the first dive is shown instead of the title.
        MoveShipTo(host, Find("Wall").transform.position);
        host.Wait(0.6f);
        Assert.False(Shown("NewRecordTitle"));
        Assert.Equal(distance, Text("BestDistance"));
    }

    [Fact]
    public void Job13_Revive_WithExtraLife_OrRewardedVideo_DiveGoesOn()
    {
        var host = Dive();
        HitByShark(host);
        // A fresh prefs store starts with 3 extra lives. Reviving with one leaves 2 and puts the
        // same session back into play.
        Assert.Equal("3", Text("ExtraLifesCount"));
        Click(host, "ReviveExtraLife");
        host.Wait(0.5f);
        Assert.True(Shown("GameUI"));
        Assert.Equal(2, MyPlayerPrefs.GetExtraLifesCount());
        Assert.True(GameStates.Instance.SessionIsActive);

        HitByShark(host);
        // After a revive in this dive, the second hit offers no video revive. The video revive is
        // only checked again after Retry starts a new dive.
        Assert.False(Shown("ReviveVideoBlock"));
        Click(host, "Retry");
        host.Wait(0.5f);
        HitByShark(host);
        Click(host, "ReviveVideo");
        // While the rewarded video plays, the camera's listener is off and time is frozen. After
        // 3.2 s both come back, and the extra lives stay at 2.
        Assert.False(Get<AudioListener>("Main Camera").enabled);
        Assert.Equal(0f, Time.timeScale);
        host.Wait(3.2f);
        Assert.True(Get<AudioListener>("Main Camera").enabled);
        Assert.True(Shown("GameUI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, MyPlayerPrefs.GetExtraLifesCount());
    }

    [Fact]
    public void Job14_HomeFromPauseAndResults_Retry()
    {
        var host = Dive();
        host.Wait(1);
        Click(host, "Pause");
        host.Wait(0.5f);
        Click(host, "Home");
        host.Wait(0.5f);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("PauseMenu"));
        // Going home clears every shark and unfreezes time, whether the dive ended from pause or
        // from results.
        Assert.Empty(RocketSpawner.Instance.rocketList);
        Assert.Equal(1f, Time.timeScale);

        Click(host, "Play");
        host.Wait(0.5f);
        HitByShark(host);
        Click(host, "ResultsHome");
        host.Wait(0.5f);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("GameResults"));

        Click(host, "Play");
        host.Wait(0.5f);
        HitByShark(host);
        Click(host, "Retry");
        host.Wait(1.2f);
        Assert.True(Shown("GameUI"));
        // The Timer restarts for the retried dive, so 1.2 s after Retry it reads 0:01.
        Assert.Equal("0:01", Text("Timer"));
        Assert.True(GameStates.Instance.SessionIsActive);
    }

    [Fact]
    public void Job15_PauseAndResume_ByButton_BackKey_AndBackground()
    {
        var host = Dive(rockets: false);
        Click(host, "Pause");
        host.Wait(0.5f);
        Assert.True(Shown("PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        var timer = Text("Timer");
        var y = Ship.transform.position.y;
        // The timer text and the ship's y must stay the same for 2 s while paused.
        host.Wait(2);
        Assert.Equal(timer, Text("Timer"));
        Assert.Equal(y, Ship.transform.position.y);
        Click(host, "Resume");
        host.Wait(0.5f);
        Assert.True(Shown("GameUI"));
        Assert.Equal(1f, Time.timeScale);

        // The back key opens pause from the game and closes it again.
        host.Back();
        host.Wait(0.5f);
        Assert.True(Shown("PauseMenu"));
        host.Back();
        host.Wait(0.5f);
        Assert.True(Shown("GameUI"));

        host.Pause();
        host.Wait(0.5f);
        Assert.True(Shown("PauseMenu"));
        // Returning from the background keeps the pause menu up and does not resume the dive.
        host.Resume();
        Assert.True(Shown("PauseMenu"));
    }

    [Fact]
    public void Job16_Shop_LogsOpenOnce_BuysCylinders_RefusesWithoutCoins_TenPressSpin()
    {
        var host = Launch(giftTaken: true, tutorialDone: true);
        // With 300 coins, one cylinder costs 50 (leaving 250) and a pack of ten costs 250 (leaving
        // 0, with 1 + 10 = 11 cylinders). A later buy with 0 coins changes nothing.
        MyPlayerPrefs.SetTotalCoins(300);
        Click(host, "Shop");
        host.Wait(0.5f);
        Assert.True(Shown("ShopUI"));
        Click(host, "BuyCylinder");
        Assert.Equal("250", Text("ShopCoins"));
        Assert.Equal("1", Text("ShopCylinders"));
        Click(host, "BuyCylinderPack");
        Assert.Equal("0", Text("ShopCoins"));
        Assert.Equal("11", Text("ShopCylinders"));
        Click(host, "BuyCylinder");
        Assert.Equal("0", Text("ShopCoins"));
        Assert.Equal("11", Text("ShopCylinders"));

        Assert.False(Get<Rotation>("Hull").enabled);
        // Each '1' in the string presses the pack button and each '0' presses the single-cylinder
        // button. No coins are left, so no purchase succeeds, yet this ten-press sequence is
        // expected to turn on the Hull's rotation.
        foreach (var press in "1110100011") Click(host, press == '1' ? "BuyCylinderPack" : "BuyCylinder");
        Assert.True(Get<Rotation>("Hull").enabled);

        Click(host, "CloseShop");
        host.Wait(0.5f);
        Assert.True(Shown("MainMenu"));
        Click(host, "Shop");
        host.Wait(0.5f);
        // The store is opened twice, but user_store_opened must be logged only once.
        Assert.Single(Analytics, e => e == "user_store_opened");
    }

    [Fact]
    public void Job17_InAppPurchases_UnpaidGrantsNothing_PaidGrantsAndLogs()
    {
        var host = Launch(giftTaken: true, tutorialDone: true);
        Click(host, "Shop");
        host.Wait(0.5f);
        // The default store refuses payment, so the extra lives stay at 3 and no purchase event is
        // logged.
        Click(host, "BuyExtraLives10");
        Assert.Equal(3, MyPlayerPrefs.GetExtraLifesCount());
        Assert.DoesNotContain("purchased_extralifes_10", Analytics);
        try
        {
            // IAPButton.Store is static. The finally block puts the refusing store back so that a
            // paid store cannot leak into later tests.
            IAPButton.Store = new PaidStore();
            Click(host, "BuyExtraLives10");
            Assert.Equal(13, MyPlayerPrefs.GetExtraLifesCount());
            Assert.Equal("13", Text("ShopExtraLifes"));
            Assert.Contains("purchased_extralifes_10", Analytics);
        }
        finally
        {
            IAPButton.Store = new UnpaidStore();
        }
    }

    [Fact]
    public void Job18_Tutorial_FirstDive_FourTips_SavedAsDone()
    {
        // The tutorial is not marked done, so the first dive runs it. Its first tip freezes time
        // about 3 s in.
        var host = Launch(giftTaken: true);
        Click(host, "Play");
        host.Wait(3.2f);
        Assert.True(Shown("OxygenTip"));
        Assert.Equal(0f, Time.timeScale);
        Click(host, "OxygenTipContinue");
        WaitUntil(host, () => Shown("SharksTip"), 20);
        Click(host, "SharksTipContinue");
        // Sharks are cleared after their tip so that the ship lives until the bubbles tip, which
        // can take up to 20 s.
        RocketSpawner.Instance.Clear();
        WaitUntil(host, () => Shown("BubblesTip"), 20);
        Click(host, "BubblesTipContinue");
        host.Wait(0.1f);
        Assert.True(Shown("OceanTip"));
        // Completion is saved only when the last tip's Continue is pressed. The tutorial object is
        // gone about 2 s later, with time running again.
        Assert.False(MyPlayerPrefs.IsTutorialCompleted());
        Click(host, "OceanTipContinue");
        Assert.True(MyPlayerPrefs.IsTutorialCompleted());
        host.Wait(2.1f);
        Assert.Empty(Active("Tutorial(Clone)"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job19_Sound_OffIsSavedAndRestoredAtNextLaunch()
    {
        var file = System.IO.Path.GetTempFileName();
        // The first launch marks the gift as taken and saves, so the second Launch(file) reads
        // that from the same file and no gift panel opens.
        var host = Launch(file, giftTaken: true);
        Click(host, "SoundOff");
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Shown("SoundOn"));
        host.Save();

        host = Launch(file);
        // The muted state has to come back from the saved prefs. Turning sound on again stores 1
        // under "sound".
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Shown("SoundOn"));
        Assert.False(Shown("SoundOff"));
        Click(host, "SoundOn");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
    }

    [Fact]
    public void Job20_Analytics_ToFirebaseFacebookAndDatabaseCounters()
    {
        var host = Launch(giftTaken: true, tutorialDone: true);
        // SignedInUser and Counter poll for up to 2 s each, because the database values are
        // written by continuations that run outside the frame loop.
        var user = SignedInUser();
        MyPlayerPrefs.SetTotalCoins(50);
        Click(host, "Shop");
        host.Wait(0.5f);
        // 50 coins buy exactly one cylinder, which logs both store events. Play raises the
        // database count of user_gameplays_total to 1.
        Click(host, "BuyCylinder");
        Click(host, "CloseShop");
        host.Wait(0.5f);
        Click(host, "Play");
        Assert.Equal(1, Counter(user, "user_gameplays_total", 1));
        host.Wait(0.5f);
        HitByShark(host);
        Click(host, "ReviveVideo");
        host.Wait(3.2f);

        Assert.Contains("users_0day", Analytics);
        foreach (var e in new[] { "user_store_opened", "user_store_cylinder", "user_adviews_total", "user_rewarded_video_total" })
        {
            Assert.Contains(e, Analytics);
            Assert.Contains(e, FB.LoggedEvents);
            Assert.Equal(1, Counter(user, e, 1));
        }
        Assert.Contains(Analytics, e => e.StartsWith("session_duration seconds="));
        Assert.Contains(FB.LoggedEvents, e => e.StartsWith("session_duration "));
        // After one Play and one video revive, two user_gameplays_total events are logged and the
        // database count is 2.
        Assert.Equal(2, Analytics.Count(e => e == "user_gameplays_total"));
        Assert.Equal(2, Counter(user, "user_gameplays_total", 2));
    }

    [Fact]
    public void Job21_FacebookLogin_WritesIdGraphAnswerAndPermissions()
    {
        var host = Launch(giftTaken: true);
        Click(host, "FacebookLogin");
        var text = Text("DEBUG_TEXT_00");
        // The debug text is built from the login's user id, the raw graph answer for that id and
        // the granted permissions, in that order. A second login click leaves the text exactly as
        // it was.
        Assert.StartsWith("Logged in. ID: " + AccessToken.CurrentAccessToken.UserId + "\n", text);
        Assert.Contains("usersResult.RawResult: {\"id\":\"" + AccessToken.CurrentAccessToken.UserId, text);
        Assert.EndsWith("permissions:\nuser_friends\n", text);
        Click(host, "FacebookLogin");
        Assert.Equal(text, Text("DEBUG_TEXT_00"));
    }

    [Fact]
    public void Job22_DebugPanel()
    {
        var host = Launch(giftTaken: true);
        Click(host, "DBG_AddCoin");
        Assert.Equal("1", Text("TotalCoins"));
        Click(host, "DBG_DisableAds");
        Assert.True(MyPlayerPrefs.IsAdsDisabled());
        // Slide returns an empty string on success. The slider's value goes into the static
        // GameGlobalParams and into its label, and Launch resets these statics for later tests.
        Assert.Equal("", host.Slide("DBG_RocketSpeed", 7));
        Assert.Equal(7, GameGlobalParams.DefaultRocketSpeed);
        Assert.Equal("7", Text("DBG_RocketSpeedValue"));
        host.Slide("DBG_TurnSpeed", 120);
        Assert.Equal(120, GameGlobalParams.DefaultRocketTurnSpeed);
        // The vibration slider rounds, so 250.6 gives 251 ms.
        host.Slide("DBG_Vibration", 250.6f);
        Assert.Equal(251, DebuggingState.VibrationDurationMsec);
        Click(host, "RocketsOff");
        Assert.False(DebuggingState.RocketsEnabled);
        Click(host, "RocketsOn");
        Assert.True(DebuggingState.RocketsEnabled);
        Click(host, "Type3");
        // Type3 shows only the third bathyscaphe of the four and stores t3 as the current type.
        Assert.Equal(new[] { false, false, true, false }, new[] { 1, 2, 3, 4 }.Select(i => Shown("Bathyscaphe" + i)));
        Assert.Equal(DebuggingState.BathType.t3, DebuggingState.CurrentBathType);
    }

    [Fact]
    public void Job23_World_TilesCoralsFishesWallAndSmallEffects()
    {
        var host = Dive(rockets: false);
        foreach (var piece in new[] { "BackgroundTile", "BackgroundStripH", "BackgroundStripV" })
            Assert.Equal(9, Find(piece).transform.Cast<Transform>().Single(t => t.name == "CoralsContainer(Clone)").childCount);
        Assert.InRange(Vector3.Distance(Active("Fishes(Clone)").Single().transform.position, Ship.transform.position), 0, 35);
        Assert.InRange(Vector3.Distance(Active("Whale(Clone)").Single().transform.position, Ship.transform.position), 0, 86);
        // The wall outline has 30 points, and its mesh holds 28 triangles, which is n - 2 for n =
        // 30 as the Triangulator rule gives.
        Assert.Equal(30, Get<PolygonCollider2D>("Wall").GetTotalPointCount());
        Assert.Equal(28 * 3, Get<MeshFilter>("Wall").mesh.triangles.Length);

        var tile = Find("BackgroundTile").transform;
        host.Touch(540, 400);
        host.Drag(900, 400);
        // Steering right until x passes 38 makes the tile step one width to x = 54. In RulesTests
        // the tile always sits on a multiple of 54.
        WaitUntil(host, () => Ship.transform.position.x > 38, 15);
        Assert.Equal(54, tile.position.x, 3);

        var starfish = Find("Starfish").transform.eulerAngles.z;
        var weed = Find("Seaweed").transform.eulerAngles.z;
        var jelly = Find("Jellyfish").transform.localScale.x;
        var crab = Find("Crab").transform.position.x;
        Assert.True(Shown("NewBestScore"));
        // Over half a second each small effect has to animate. The starfish and seaweed rotate,
        // the jellyfish scales and the crab moves, while the new-best banner ends at unit scale.
        host.Wait(0.5f);
        Assert.NotEqual(starfish, Find("Starfish").transform.eulerAngles.z);
        Assert.NotEqual(weed, Find("Seaweed").transform.eulerAngles.z);
        Assert.NotEqual(jelly, Find("Jellyfish").transform.localScale.x);
        Assert.NotEqual(crab, Find("Crab").transform.position.x);
        Assert.Equal(Vector3.one, Find("NewBestScore").transform.localScale);

        MoveShipTo(host, Find("Wall").transform.position);
        host.Wait(0.5f);
        Assert.True(Shown("GameResults"));
    }

    [Fact]
    public void Job24_StaticEvents_SubscribePublishUnsubscribe()
    {
        var calls = "";
        var e = new BaseEvent();
        // Subscribe returns a handle for that one handler. Publish calls the handlers in
        // subscription order, so the first publish adds "ab", and after the first handler
        // unsubscribes only "b" is added.
        var first = e.Subscribe(() => calls += "a");
        e.Subscribe(() => calls += "b");
        e.Publish();
        first.Unsubscribe();
        e.Publish();
        Assert.Equal("abb", calls);

        var withArg = new BaseEvent<int>();
        // The generic event passes its argument to the handler. 5 is appended, and 6 is not
        // because the handler has already unsubscribed.
        var sub = withArg.Subscribe(n => calls += n);
        withArg.Publish(5);
        sub.Unsubscribe();
        withArg.Publish(6);
        Assert.Equal("abb5", calls);
    }
}

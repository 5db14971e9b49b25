/*
 * Turns game and ad activity into analytics events and sends each one to Firebase Analytics, to
 * the Facebook SDK through FacebookController, and to FirebaseDatabaseController. Running totals
 * are sent every time. Milestone and retention events are sent once per device, because a
 * PlayerPrefs key named after the event records that it went out. Counts are read from
 * MyPlayerPrefs, so callers update them there before calling in, as AdsController and
 * OnSessionStarted do.
 */
using System;
using UnityEngine;
using Firebase.Analytics;

public class AnalyticsController : MonoBehaviour 
{
	private const bool IS_UNITY_EDITOR = false;
	public static AnalyticsController Instance { get; private set; }

	private void Awake()
	{
		if (Instance != null)
		{
			throw new System.Exception();
		}
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void OnAdView(AdType adType)
	{
		FirebaseAnalytics.LogEvent("user_adviews_total");		

		FacebookController.Instance.LogEvent("user_adviews_total");		

		FirebaseDatabaseController.Instance.SendEvent("user_adviews_total");

		string _event = String.Empty;
		if (adType == AdType.Interstitial)
		{	
			_event = "user_interstitial_";

		}
		else if (adType == AdType.Banner)
		{
			_event = "user_footerbanner_";
		}
		else if (adType == AdType.Rewarded)
		{
			_event = "user_rewarded_video_";
		}
		// Example: the 57th rewarded view sends user_rewarded_video_total and, the first time
		// only, user_rewarded_video_50.
		handleEventData(_event, MyPlayerPrefs.GetAdViews(adType), new int[]{500, 200, 100, 50, 20, 10, 5});
	}	

	public void OnSessionStarted()
	{
		// Increments the session count first, so the milestone check includes this session.
		MyPlayerPrefs.OnGameSessionStarted();
		handleEventData("user_gameplays_", MyPlayerPrefs.GetGameSessionsCount(), new int[]{500, 200, 100, 50, 20, 10, 5});
	}

	public void CheckRetention()
	{
		// Sends an event to all three services only the first time; after that, the flag key turns
		// later calls into no-ops.
		Action<string> trySendAnalyticsEvent = (string evt) => 
		{
			if (!MyPlayerPrefs.WasEventSended(evt))
			{
			    FirebaseAnalytics.LogEvent(evt);				
			    FacebookController.Instance.LogEvent(evt);				
			    FirebaseDatabaseController.Instance.SendEvent(evt);				
				MyPlayerPrefs.OnEventSended(evt);
			}
		};
		var usersPlayingDaysCount = MyPlayerPrefs.GetUserPlayingDaysCount();
		var nowDate = DateTime.Now;
		var lastDate = LastUserPlayingDateKeeper.Instance.GetDateCurrentSession();
		// The day count grows only when the date returned by LastUserPlayingDateKeeper falls on a
		// different day from now, so several sessions in one day add at most one day.
		if (MyUtils.DaysAreDifferent(nowDate, lastDate))
		{
			usersPlayingDaysCount++;
			// The comparisons are strict: users_3day needs a fourth playing day and users_5day
			// needs a sixth.
			if (usersPlayingDaysCount > 3)
			{
				trySendAnalyticsEvent("users_3day");				
			}
			if (usersPlayingDaysCount > 5)
			{
				trySendAnalyticsEvent("users_5day");				
			}
		}
		MyPlayerPrefs.SetUserPlayingDaysCount(usersPlayingDaysCount);
		LastUserPlayingDateKeeper.Instance.SetDateForNextSession(DateTime.Now);

		// Sends users_0day within the first 24 hours after first open and users_1day after that.
		// Each is sent once, so a user can end up with both.
		if ((DateTime.Now - MyPlayerPrefs.GetUserFirstTimeOpenDate()).TotalHours > 24)
		{
			trySendAnalyticsEvent("users_1day");		
		}
		else
		{
			trySendAnalyticsEvent("users_0day");				
		}
	}


	/// <summary>
	/// Sends prefix + "total" unless sendTotal is false, then sends the highest milestone passed,
	/// once per device.
	/// </summary>
	private void handleEventData(string eventPrefix, int subjCount, int[] levels, bool sendTotal = true)
	{
		if (sendTotal)
		{
			FirebaseAnalytics.LogEvent(eventPrefix + "total");								
			FacebookController.Instance.LogEvent(eventPrefix + "total");						
			FirebaseDatabaseController.Instance.SendEvent(eventPrefix + "total");						
		}

		int evtPost = getEventPostfix(subjCount, levels);
		if (evtPost > 0)
		{
			var evt = eventPrefix + evtPost;
			if (!MyPlayerPrefs.WasEventSended(evt))
			{
				FirebaseAnalytics.LogEvent(evt);												
				FacebookController.Instance.LogEvent(evt);						
				FirebaseDatabaseController.Instance.SendEvent(evt);						
				MyPlayerPrefs.OnEventSended(evt);
			}
		}
	}

	/// <summary>
	/// Expects levels in descending order and returns the first one the count strictly exceeds, or
	/// 0 if none. Example: 57 against {500, 200, 100, 50, 20, 10, 5} returns 50; 5 returns 0
	/// because 5 is not above 5.
	/// </summary>
	private int getEventPostfix(int sessionsCount, int[] levels)
	{
		for (int i = 0; i < levels.Length; i++)
		{
			if (sessionsCount > levels[i])
			{
				return levels[i];
			}
		}
		return 0;
	}

	public void OnSessionEnd(int sessionDuration, int bubblesCount, int distance, bool reviveCompleted)
	{
		var name = "session_duration";
		FirebaseAnalytics.LogEvent(name, "seconds", sessionDuration);
		FacebookController.Instance.LogEvent(name, sessionDuration);		

		// Bubble counts are reported only for sessions that did not end with a revive.
		if (!reviveCompleted)
		{
			name = "session_bubbles";
			FirebaseAnalytics.LogEvent(name, "count", bubblesCount);	
			FacebookController.Instance.LogEvent(name, bubblesCount);		
			if (bubblesCount <= 2)
			{
				// Adds a per-count event for very low results: session_bubbles_0,
				// session_bubbles_1 or session_bubbles_2.
				name = name + "_" + bubblesCount;
				FirebaseAnalytics.LogEvent(name);						
				FacebookController.Instance.LogEvent(name);						
			}
		}
		// No total is sent here. Example: a distance of 350 sends session_bestdistance_300 once.
		handleEventData("session_bestdistance_", distance, new int[]{2000, 1000, 500, 300, 100, 50}, false);
	}

	public void OnStoreOpen()
	{
		if (!MyPlayerPrefs.WasEventSended("user_store_opened"))
		{
			FirebaseAnalytics.LogEvent("user_store_opened");
			FacebookController.Instance.LogEvent("user_store_opened");			
			FirebaseDatabaseController.Instance.SendEvent("user_store_opened");		
			MyPlayerPrefs.OnEventSended("user_store_opened");
		}
	}	

	public void OnCylindersPurchased(int count)
	{
		if (!MyPlayerPrefs.WasEventSended("user_store_cylinder"))
		{
			FirebaseAnalytics.LogEvent("user_store_cylinder");
			FacebookController.Instance.LogEvent("user_store_cylinder");			
			FirebaseDatabaseController.Instance.SendEvent("user_store_cylinder");		
			MyPlayerPrefs.OnEventSended("user_store_cylinder");
		}
	}

	public void OnPurchase(PurchaseType t)
	{
		string evt = string.Empty;
		if (t == PurchaseType.ExtraLifes10)
		{
			evt = "purchased_extralifes_10";
		}
		if (t == PurchaseType.NoAds)
		{
			evt = "purchased_noads";
		}
		FirebaseAnalytics.LogEvent(evt);
		FacebookController.Instance.LogEvent(evt);		
		FirebaseDatabaseController.Instance.SendEvent(evt);
	}
}

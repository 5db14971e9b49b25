/*
 * Decides, on start and when the app resumes, whether a daily gift is due, and shows the gift
 * window with a set that grows with the day number. While the app is paused, it schedules gift
 * reminder notifications. While the window is open, time is frozen through Time.timeScale. Claim
 * clicks only queue grant actions; these run when the UI reports the gifts were received, after
 * which the reward time and day number are saved and the time scale is restored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DailyRewardController : MonoBehaviour {

	public static DailyRewardController Instance{ get; private set; }

	[SerializeField]
	private UIDailyReward ui;

	private const int RewardHourInDay = 20;

	bool isActive = false;


	void Awake(){
		if (Instance != null) {
			throw new System.Exception();
		}
		Instance = this;
	}
	// Use this for initialization
	void Start () {
		TryToReward();
	}

	public void TryToReward(){
		ui.gameObject.SetActive(false);
		// No stored reward time means the first gift, day 0.
		var lastRewardTimeNullable = MyPlayerPrefs.GetLastTimeDailyRewarded();
		if(lastRewardTimeNullable.HasValue)
		{
			var lastRewardTime = lastRewardTimeNullable.Value;
			// Nothing is shown if a gift was already given today. If the last gift was yesterday,
			// the next one waits until RewardHourInDay; after a longer gap it is shown at once. In
			// both cases the day number continues from the stored one plus one.
			if(MyUtils.DaysAreDifferent( DateTime.Now, lastRewardTime ))
			{
				if(!MyUtils.DaysAreDifferent( DateTime.Now, lastRewardTime.AddDays(1) ))
				{
					if( DateTime.Now.Hour >= RewardHourInDay )
					{
						showDailyRewardWindow( MyPlayerPrefs.GetLastDailyRewardDayNumber() + 1 );
					}
				}
				else{
					showDailyRewardWindow( MyPlayerPrefs.GetLastDailyRewardDayNumber() + 1 );
				}
			}
		}
		else{
			showDailyRewardWindow( 0 );
		}
	}

	void OnApplicationPause( bool flag ){
		NotificationManager.Instance.CancelAll();
		if(flag){
			// CancelAll has just removed earlier reminders, and five new ones are set, one per day
			// starting at the next reward time.
			for( int i = 0; i < 5; ++i ){
				NotificationManager.Instance.SetGiftNotificationTimer( 
					getSecondsToDailyReward() + SecondsInDayCount*i );
			}
		}
		else{
			// isActive prevents opening a second window while one is open. The Time.time check
			// skips resumes within the first half second after launch.
			if(!isActive && Time.time > 0.5f)
			{
				TryToReward();
			}
		}
	}

	private int getSecondsToDailyReward()
	{
		var nowdt = DateTime.Now;

		var rewardAvalableTime = new DateTime( nowdt.Year, nowdt.Month, nowdt.Day, RewardHourInDay, 0, 0);

		// On the day of first launch, the reminder goes to tomorrow's reward hour even if today's
		// has not passed. Example: first opened at 10:00, it returns 34 hours, 122400 seconds.
		if(!MyUtils.DaysAreDifferent( nowdt, MyPlayerPrefs.GetUserFirstTimeOpenDate() ) ){
			// user launched first time in day
			return (int)( rewardAvalableTime.AddDays(1) - nowdt).TotalSeconds;
		}
		else{
			if(nowdt < rewardAvalableTime){
				// Example: at 18:30 on a later day, it returns 5400.
				return (int)( rewardAvalableTime - nowdt).TotalSeconds;
			}
			else{
				return (int)( rewardAvalableTime.AddDays(1) - nowdt).TotalSeconds;
			}
		}
	}

	const int SecondsInDayCount = 3600 * 24;

	// Update is called once per frame
	void Update () {
	
	}

	private float defaultTimescale;

	private void showDailyRewardWindow( int dayNumber )
	{
		isActive = true;
		// The current scale is saved so that the received callback can restore it.
		defaultTimescale = Time.timeScale;
		Time.timeScale = 0f;

		DailyRewardGiftsSet set;

		// Day 0 gives 3 extra lives and a default ship, day 1 gives 3 cylinders and day 2 gives 3
		// extra lives. After that, odd days give 3 + day/2 cylinders and even days give 3 + day/2
		// - 1 extra lives. Example: day 5 gives 5 cylinders and day 6 gives 5 extra lives.
		if(dayNumber == 0)
		{
			set = new DailyRewardGiftsSet{
					ExtraLifes = 3,
					DefaultShip = 1
			};
		} else if( dayNumber == 1 ){
			set = new DailyRewardGiftsSet{
					Cylinders = 3,
			};
		} else if( dayNumber == 2 ){
			set = new DailyRewardGiftsSet{
					ExtraLifes = 3,
			};
		} else if ( dayNumber%2 == 1 ){
			set = new DailyRewardGiftsSet{
					Cylinders = 3 + dayNumber/2,
			};
		} else {
			set = new DailyRewardGiftsSet{
					ExtraLifes = 3  + ((dayNumber/2)-1),
			};
		}

		ui.SetGifts(set);

		ui.gameObject.SetActive(true);		
		
		var onGiftsReceivedInUIActions = new List<Action>();

		ui.SetClaimButtonClickListener( delegate ( DailyRewardType t_, int count_ ){
			// Copies of the arguments are captured so each queued action keeps its own type and
			// count.
			var t = t_;
			var count = count_;
			onGiftsReceivedInUIActions.Add( delegate (){
				if( t == DailyRewardType.Coins ){
					MyPlayerPrefs.AddCoinsTotal( count );
					GameStates.Instance.DrawTotalCoinsMainMenu();
				}
				if( t == DailyRewardType.Cylinder ){
					MyPlayerPrefs.SetCylindersCount( MyPlayerPrefs.GetCylindersCount() + count );
				}
				if( t == DailyRewardType.DefaultShip ){
				}
				if( t == DailyRewardType.ExtraLife ){
					MyPlayerPrefs.SetExtraLifesCount( MyPlayerPrefs.GetExtraLifesCount() + count );
				}
			});
		});

		ui.SetGiftsReceivedCallback( delegate (){
			// Queued grants are applied only here. The saved day number is the one the next
			// TryToReward adds one to.
			onGiftsReceivedInUIActions.ForEach( delegate (Action action) {
				action();
			});
			MyPlayerPrefs.SetLastTimeDailyRewarded( DateTime.Now );
			MyPlayerPrefs.SetLastDailyRewardDayNumber( dayNumber );
			ui.gameObject.SetActive(false);
			isActive = false;
			Time.timeScale = defaultTimescale;
		});
	}
}

public class DailyRewardGiftsSet{
	public int ExtraLifes;
	public int Cylinders;
	public int DefaultShip;
	public int Coins;
}

/*
 * Keeps persistent player data in Unity PlayerPrefs under fixed string keys: coins, best distance,
 * item counts, session and ad-view counts, tutorial and daily-reward state, and one-time analytics
 * flags. Several getters write a default on first read, so the key exists afterwards. Flags are
 * judged only by whether their key exists, not by the value stored. Dates are stored as strings of
 * DateTime.ToBinary and parsed back with DateTime.FromBinary.
 */
using UnityEngine;
using System;

public static class MyPlayerPrefs 
{
	private static readonly string KEY_TotalCoins = "TotalCoins";
	private static readonly string KEY_BestDist = "BestDist"; 
	private static readonly string KEY_CylindersCount = "CylindersCount";
	private static readonly string KEY_ExtraLifesCount = "ExtraLifesCount";
	private static readonly string KEY_AdsDisabled = "AdsDisabled";
	private static readonly string KEY_GameSessions = "GameSessions";
	private static readonly string KEY_LastSessionDate = "LastSessionDate";
	private static readonly string KEY_PlayingDaysCount = "PlayingDaysCount";

	private static readonly string KEY_UserFirstTimeOpenDate = "UserFirstTimeOpenDate";

	private static string KEY_AdViews(AdType t)
	{
		// Example: AdType.Rewarded maps to the key "RewardedAdViews".
		return t.ToString() + "AdViews";
	}

	private static readonly string KEY_TutorialCompleted = "TutorialCompleted";

	private static readonly string KEY_LastTimeDailyRewarded = "LastTimeDailyRewarded";
	public static readonly string KEY_LastDailyRewardDayNumber = "LastDailyRewardDayNumber";

	public static void SetTotalCoins(int value)
	{
		PlayerPrefs.SetInt(KEY_TotalCoins, value);
	}

	public static int GetTotalCoins()
	{
		if (!PlayerPrefs.HasKey(KEY_TotalCoins))
		{
			SetTotalCoins(0);
		}
		return PlayerPrefs.GetInt(KEY_TotalCoins);
	}

	public static void SetBestDist(float value)
	{
		PlayerPrefs.SetFloat(KEY_BestDist, value);
	}

	public static float GetBestDistance()
	{
		if (!PlayerPrefs.HasKey(KEY_BestDist))
		{
			SetBestDist(0);
		}
		return PlayerPrefs.GetFloat(KEY_BestDist);
	}

	public static void SetCylindersCount(int v)
	{
		PlayerPrefs.SetInt(KEY_CylindersCount, v);
	}

	public static int GetCylindersCount()
	{
		if (!PlayerPrefs.HasKey(KEY_CylindersCount))
		{
			SetCylindersCount(0);
		}
		return PlayerPrefs.GetInt(KEY_CylindersCount);
	}

	public static void SetExtraLifesCount(int v)
	{
		PlayerPrefs.SetInt(KEY_ExtraLifesCount, v);
	}

	public static int GetExtraLifesCount()
	{
		if (!PlayerPrefs.HasKey(KEY_ExtraLifesCount))
		{
			// New players start with 3 extra lives rather than 0.
			SetExtraLifesCount(3);
		}
		return PlayerPrefs.GetInt(KEY_ExtraLifesCount);
	}

	public static bool IsAdsDisabled()
	{
		// The presence of the key is the flag; SetAdsDisabled is its only writer, and nothing here
		// removes it.
		return PlayerPrefs.HasKey(KEY_AdsDisabled);		
	}

	public static void SetAdsDisabled()
	{
		PlayerPrefs.SetInt(KEY_AdsDisabled, 1);
	}

	public static void OnGameSessionStarted()
	{
		PlayerPrefs.SetInt(KEY_GameSessions, GetGameSessionsCount() + 1);
	}	

	public static int GetGameSessionsCount()
	{
		return PlayerPrefs.GetInt(KEY_GameSessions, 0);
	}	

	public static bool WasEventSended(string evnt)
	{
		// The event name is used directly as the PlayerPrefs key.
		return PlayerPrefs.HasKey(evnt);
	}

	public static void OnEventSended(string evnt)
	{
		PlayerPrefs.SetInt(evnt, 1);
	}	

	public static DateTime GetLastUserPlayingDate()
	{
		if (!PlayerPrefs.HasKey(KEY_LastSessionDate))
		{
			var d = DateTime.Now;
			SetLastUserPlayingDate(d);
			return d;
		}
		// Parses the stored ToBinary string back; FromBinary restores both the ticks and the
		// DateTime kind.
		return DateTime.FromBinary(Int64.Parse(
			PlayerPrefs.GetString(KEY_LastSessionDate, DateTime.Now.ToBinary().ToString())));
	} 

	public static void SetLastUserPlayingDate(DateTime date)
	{
		PlayerPrefs.SetString(KEY_LastSessionDate, date.ToBinary().ToString());				
	}

	public static void TrySetUserFirstTimeOpenDate()
	{
		if (!PlayerPrefs.HasKey(KEY_UserFirstTimeOpenDate))
		{
			// Written only once; later calls keep the first date.
			PlayerPrefs.SetString(KEY_UserFirstTimeOpenDate, DateTime.Now.ToBinary().ToString());				
		}			
	}

	public static DateTime GetUserFirstTimeOpenDate()
	{
		if (!PlayerPrefs.HasKey(KEY_UserFirstTimeOpenDate))
		{
			TrySetUserFirstTimeOpenDate();			
		}
		return DateTime.FromBinary(Int64.Parse(

			PlayerPrefs.GetString(KEY_UserFirstTimeOpenDate)
			));
	}

	public static int GetUserPlayingDaysCount()
	{
		// Defaults to 1, so the first playing day counts before anything has been stored.
		return PlayerPrefs.GetInt(KEY_PlayingDaysCount, 1);
	}

	public static void SetUserPlayingDaysCount(int value)
	{
		PlayerPrefs.SetInt(KEY_PlayingDaysCount, value);
	}


	public static int GetAdViews(AdType t)
	{
		return PlayerPrefs.GetInt(KEY_AdViews(t), 0);
	}

	public static void SetAdViews(AdType t, int count)
	{
		PlayerPrefs.SetInt(KEY_AdViews(t), count);
	}

	public static void AddCoinsTotal(int add)
	{
		SetTotalCoins(GetTotalCoins() + add);
	}

	public static void SetTutorialCompleted()
	{
		PlayerPrefs.SetInt(KEY_TutorialCompleted, 1);
	}

	public static bool IsTutorialCompleted()
	{
		return PlayerPrefs.HasKey(KEY_TutorialCompleted);
	}

	public static void SetLastTimeDailyRewarded(DateTime date)
	{
		PlayerPrefs.SetString(KEY_LastTimeDailyRewarded, date.ToBinary().ToString());				
	}

	public static DateTime? GetLastTimeDailyRewarded()
	{
		if (!PlayerPrefs.HasKey(KEY_LastTimeDailyRewarded))
		{
			// Null means the player was never rewarded; unlike most getters here, this one writes
			// no default.
			return null;
		}
		else
		{
			return DateTime.FromBinary(Int64.Parse(PlayerPrefs.GetString(KEY_LastTimeDailyRewarded)));
		}
	}

	public static void SetLastDailyRewardDayNumber(int n)
	{
		PlayerPrefs.SetInt(KEY_LastDailyRewardDayNumber, n);
	}	

	public static int GetLastDailyRewardDayNumber()
	{
		if (!PlayerPrefs.HasKey(KEY_LastDailyRewardDayNumber))
		{
			// -1 marks that no daily reward day has been recorded yet.
			SetLastDailyRewardDayNumber(-1);
		}
		return PlayerPrefs.GetInt(KEY_LastDailyRewardDayNumber);
	}
}

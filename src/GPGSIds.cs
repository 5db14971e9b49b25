/// <summary>
/// Holds constant identifiers for Google Play Games Services achievements and the single
/// leaderboard, so calling code uses field names instead of raw ID strings. Field names and string
/// values do not always match word for word, so look entries up by field name. Changing a value
/// changes which Play Games entry the game reports to.
/// </summary>
public static class GPGSIds {
	public const string achievement_reach_15_points = "ACHIEVEMENT_REACH_15_POINTS_ID";
	public const string leaderboard_world_best_scores = "LEADERBOARD_WORLD_BEST_SCORES_ID";
	public const string achievement_reach_50_points = "ACHIEVEMENT_REACH_50_POINTS_ID";
	public const string achievement_big_boom = "ACHIEVEMENT_BIG_BOOM_ID";
	public const string achievement_first_game = "ACHIEVEMENT_FIRST_GAME_ID";
	public const string achievement_reach_10_points = "ACHIEVEMENT_REACH_10_POINTS_ID";
	public const string achievement_mom_im_grandmaster = "ACHIEVEMENT_GRANDMASTER_ID";
	public const string achievement_powerup_mystery = "ACHIEVEMENT_POWERUP_MYSTERY_ID";
	public const string achievement_stack_stack_staaack = "ACHIEVEMENT_STACK_ID";
	public const string achievement_true_spaceway_pilot = "ACHIEVEMENT_TRUE_PILOT_ID";
	public const string achievement_reach_5_points = "ACHIEVEMENT_REACH_5_POINTS_ID";
	public const string achievement_master_of_evasion = "ACHIEVEMENT_MASTER_OF_EVASION_ID";
	public const string achievement_reach_25_points = "ACHIEVEMENT_REACH_25_POINTS_ID";
}

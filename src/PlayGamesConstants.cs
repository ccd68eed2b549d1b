/// <summary>
/// Achievement and leaderboard ids for Google Play Games, kept as compile-time constants. Because
/// they are const, their values are copied into each calling assembly when it is compiled, so
/// changing one requires rebuilding every caller.
/// </summary>
public static class PlayGamesConstants {
	public const string achievement_ind_heart = "YOUR_ACHIEVEMENT_IND_HEART_ID";
	public const string achievement_hooligan = "YOUR_ACHIEVEMENT_HOOLIGAN_ID";
	public const string achievement_ruthless = "YOUR_ACHIEVEMENT_RUTHLESS_ID";
	public const string achievement_50_cent = "YOUR_ACHIEVEMENT_50_CENT_ID";
	public const string achievement_transporter = "YOUR_ACHIEVEMENT_TRANSPORTER_ID";
	public const string leaderboard_total_mileage = "YOUR_LEADERBOARD_TOTAL_MILEAGE_ID";
	public const string achievement_bandit = "YOUR_ACHIEVEMENT_BANDIT_ID";
	public const string leaderboard_best_lap_in_the_race = "YOUR_LEADERBOARD_BEST_LAP_IN_THE_RACE_ID";
	public const string achievement_wasted = "YOUR_ACHIEVEMENT_WASTED_ID";
	public const string achievement_macho = "YOUR_ACHIEVEMENT_MACHO_ID";
	public const string achievement_jedi = "YOUR_ACHIEVEMENT_JEDI_ID";
}

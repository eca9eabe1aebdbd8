// Achievement ids: the names double as the GameCenter achievement ids and the PlayerPrefs keys.
// The values 0-27 follow the listeners of CM_AchievementsManager (loops run "< 28").
public enum Achievements
{
	ACHIEV_NONE						= -1,
	fc_achiev_the_first_one			= 0,
	fc_achiev_scaring_a_cat			= 1,
	fc_achiev_cat_instigator		= 2,
	fc_achiev_untouchable			= 3,
	fc_achiev_im_free				= 4,
	fc_achiev_faster_and_faster		= 5,
	fc_achiev_rats_leader			= 6,
	fc_achiev_puzzle_solver			= 7,
	fc_achiev_3_stars_hero			= 8,
	fc_achiev_high_performer		= 9,
	fc_achiev_the_perfectionist_1	= 10,
	fc_achiev_the_perfectionist_2	= 11,
	fc_achiev_the_traveller			= 12,
	fc_achiev_rats_killer			= 13,
	fc_achiev_rats_instigator		= 14,
	fc_achiev_the_collector_1		= 15,
	fc_achiev_the_collector_2		= 16,
	fc_achiev_time_walker_1			= 17,
	fc_achiev_time_walker_2			= 18,
	fc_achiev_first_among_everyone	= 19,
	fc_achiev_maze_solver			= 20,
	fc_achiev_smooth_the_way		= 21,
	fc_achiev_go_easy				= 22,
	fc_achiev_stay_down				= 23,
	fc_achiev_the_pacifist			= 24,
	fc_achiev_king_maze				= 25,
	fc_achiev_out_of_my_way			= 26,
	fc_achiev_miracle_of_the_day	= 27
}

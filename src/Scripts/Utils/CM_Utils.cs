/*
 * Static toolkit shared by the whole game. Read-only tables map the enum ids declared at the end
 * of the class to sound, music, animation, texture and object names. Static methods cover screen
 * metrics, localization, hierarchy searches, sprite-sheet animation curves, interpolation steps,
 * rotation and direction math, raycast checks and debug drawing. The screen metrics are the main
 * mutable state: InitializeScreenStuff must run before LandscapeHeightNormalized,
 * LandscapeVerticalOffsetNormalized, LandscapeHeight or ScaleFactor are read, because their
 * backing fields start at -1. Every screen value comes from ScreenWidth and ScreenHeight, which
 * prefer CM_SPenPlugin's numbers over Unity's Screen whenever that instance exists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Classe di utilities grafiche.
/// </summary>
public class CM_Utils
{
    // Constants
    /// <summary>
    /// Default smell quantity for a single level. It's the Max for a level.
    /// </summary>
    public static readonly float	m_fDefaultSmellQuantity = 200f;
    public static readonly float	m_fDefaultTimeToBeat	= 999f;

    /// <summary>
    /// Default star quantity for a single level.
    /// </summary>
    public static readonly float	m_fFirstStarQuantity  = 0.0f;
    /// <summary>
    /// Star thresholds rise 0, 140 and 180, all within the 200 set by m_fDefaultSmellQuantity.
    /// </summary>
    public static readonly float	m_fSecondStarQuantity = 140f;
    public static readonly float	m_fThirdStarQuantity  = 180f;


    /// <summary>
    /// Max time before a transition for animation is exaeded.
    /// </summary>
    public static readonly float	m_fAnimationBlendingTime		= 0.2f;
    /// <summary>
    /// A zero blend time, kept next to m_fAnimationBlendingTime for callers that need a transition
    /// with no blending at all.
    /// </summary>
    public static readonly float	m_fAnimationBlendingTime_Zero	= 0f;

    /// <summary>
    /// How mcuh animation speed must be reduced.
    /// </summary>
    public static readonly float	m_fAnimationSlowdownSpeedRatio = 0.1f;

    /// <summary>
    /// Smell point z position on the plane.
    /// </summary>
    public static readonly float	m_fSmellPointZPos = -2f;

    /// <summary>
    /// Length in secs for fight rat vs cat animation.
    /// </summary>
    public static float	m_fRatVSCatBrawlTime = 2f;

    /// <summary>
    /// Name of the standard main texture property. AddAnimationCurve scales this property by name,
    /// but its curve paths spell "_MainTex.offset" literally, so a rename must change both places.
    /// </summary>
    public static readonly string	m_strMainTextName = "_MainTex";

    /// <summary>
    /// Maps each sound effect id to its resource name. Enum suffixes and file suffixes do not line
    /// up the same way in every group: mouse squit, walk and run VAR0 map to files ending var1,
    /// while rat walk and run VAR0 keep var0. SFX_GUI_BUTTON_PRESSED and SFX_HUD_BUTTON_PRESSED
    /// share one file name. Reading an absent id with the indexer throws KeyNotFoundException;
    /// TryGetValue avoids that.
    /// </summary>
    public static readonly Dictionary<SFXId, string> m_sdictSoundNames = new Dictionary<SFXId, string>() {
		{ SFXId.SFX_MOUSE_SQUIT_VAR0					, "sfx_mouse_squit_var1" },
		{ SFXId.SFX_MOUSE_SQUIT_VAR1					, "sfx_mouse_squit_var2" },
		{ SFXId.SFX_MOUSE_SQUIT_VAR2					, "sfx_mouse_squit_var3" },
		{ SFXId.SFX_MOUSE_SQUIT_VAR3					, "sfx_mouse_squit_var4" },
		{ SFXId.SFX_MOUSE_SQUIT_VAR4					, "sfx_mouse_squit_var5" },
		{ SFXId.SFX_MOUSE_SNIFF_VAR1					, "sfx_mouse_sniff_var1" },
		{ SFXId.SFX_MOUSE_SNIFF_VAR2					, "sfx_mouse_sniff_var2" },
		{ SFXId.SFX_MOUSE_WALK_STEP_VAR0				, "sfx_mouse_walk_step_var1" },
		{ SFXId.SFX_MOUSE_WALK_STEP_VAR1				, "sfx_mouse_walk_step_var2" },
		{ SFXId.SFX_MOUSE_WALK_STEP_VAR2				, "sfx_mouse_walk_step_var3" },
		{ SFXId.SFX_MOUSE_WALK_STEP_VAR3				, "sfx_mouse_walk_step_var4" },
		{ SFXId.SFX_MOUSE_WALK_STEP_VAR4				, "sfx_mouse_walk_step_var5" },
		{ SFXId.SFX_MOUSE_RUN_STEP_VAR0					, "sfx_mouse_run_step_var1" },
		{ SFXId.SFX_MOUSE_RUN_STEP_VAR1					, "sfx_mouse_run_step_var2" },
		{ SFXId.SFX_MOUSE_RUN_STEP_VAR2					, "sfx_mouse_run_step_var3" },
		{ SFXId.SFX_MOUSE_RUN_STEP_VAR3					, "sfx_mouse_run_step_var4" },
		{ SFXId.SFX_MOUSE_RUN_STEP_VAR4					, "sfx_mouse_run_step_var5" },
		{ SFXId.SFX_MOUSE_SQUIT_RUN_SCARED				, "sfx_mouse_squit_run_scared" },
		{ SFXId.SFX_MOUSE_SQUIT_RUN						, "sfx_mouse_squit_run" },
		{ SFXId.SFX_MOUSE_SQUIT_SEARCH					, "sfx_mouse_squit_search" },
		{ SFXId.SFX_MOUSE_BONK_SEARCH					, "sfx_mouse_bonk_search" },
		{ SFXId.SFX_MOUSE_CLAP_SEARCH					, "sfx_mouse_clap_search" },
		{ SFXId.SFX_MOUSE_SQUIT_BEGIN					, "sfx_mouse_squit_begin" },
		{ SFXId.SFX_MOUSE_SQUIT2_BEGIN					, "sfx_mouse_squit2_begin" },
		{ SFXId.SFX_MOUSE_SQUIT_WIN_VAR1				, "sfx_mouse_squit_win_var1" },
		{ SFXId.SFX_MOUSE_SQUIT_WIN_VAR2				, "sfx_mouse_squit_win_var2" },
		{ SFXId.SFX_MOUSE_WOOSH_WIN						, "sfx_mouse_woosh_win" },
		{ SFXId.SFX_MOUSE_SGUINCH_WIN					, "sfx_mouse_sguinch_win" },
		{ SFXId.SFX_MOUSE_SQUIT_STRONG_GAMEOVER			, "sfx_mouse_squit_strong_gameover" },
		{ SFXId.SFX_MOUSE_SQUIT_WEAK_GAMEOVER			, "sfx_mouse_squit_weak_gameover" },
		{ SFXId.SFX_MOUSE_BUMP_STRONG_GAMEOVER			, "sfx_mouse_bump_strong_gameover" },
		{ SFXId.SFX_MOUSE_BUMP_WEAK_GAMEOVER			, "sfx_mouse_bump_weak_gameover" },
		{ SFXId.SFX_MOUSE_WOOSH_GAMEOVER				, "sfx_mouse_woosh_gameover" },
		{ SFXId.SFX_MOUSE_KNIFEFORK_GAMEOVER			, "sfx_mouse_knifefork_gameover" },
		{ SFXId.SFX_MOUSE_PLUG_BEGIN					, "sfx_mouse_plug_begin" },
		{ SFXId.SFX_MOUSE_UNCAP_WEAK_BEGIN				, "sfx_mouse_uncap_weak_begin" },
		{ SFXId.SFX_MOUSE_TINTIN_BEGIN					, "sfx_mouse_tintin_begin" },
		{ SFXId.SFX_MOUSE_UNCAP_STRONG_BEGIN			, "sfx_mouse_uncap_strong_begin" },
		{ SFXId.SFX_MOUSE_SQUIT_WELCOME_BEGIN			, "sfx_mouse_squit_welcome_begin" },
		{ SFXId.SFX_MOUSE_BOING_BEGIN					, "sfx_mouse_boing_begin" },
		{ SFXId.SFX_MOUSE_BOING2_BEGIN					, "sfx_mouse_boing2_begin" },
		{ SFXId.SFX_MOUSE_WOOSH_BEGIN					, "sfx_mouse_woosh_begin" },
		{ SFXId.SFX_MOUSE_SHEATHE_BEGIN					, "sfx_mouse_sheathe_begin" },
		{ SFXId.SFX_MOUSE_CHEESE_REACHED				, "sfx_mouse_cheese_reached" },
		{ SFXId.SFX_MOUSE_TINTIN_FORK_BEGIN				, "sfx_mouse_tintin_fork_begin" },
		{ SFXId.SFX_MOUSE_TINTIN_KNIFE_BEGIN			, "sfx_mouse_tintin_knife_begin" },
		{ SFXId.SFX_CAT_IDLE							, "sfx_cat_idle" },
		{ SFXId.SFX_CAT_IDLE_AWAKE						, "sfx_cat_idle_awake" },
		{ SFXId.SFX_CAT_IDLE_ALERT						, "sfx_cat_idle_alert" },
		{ SFXId.SFX_CAT_ATTACK							, "sfx_cat_attack" },
		{ SFXId.SFX_CAT_JUMP							, "sfx_cat_jump" },
		{ SFXId.SFX_CAT_STOMP							, "sfx_cat_stomp" },
		{ SFXId.SFX_CAT_SCARED							, "sfx_cat_scared" },
		{ SFXId.SFX_CAT_FUUU							, "sfx_cat_fuuu" },
		{ SFXId.SFX_DOG_BREATHE_IN						, "sfx_dog_breathe_in" },
		{ SFXId.SFX_DOG_BREATHE_OUT						, "sfx_dog_breathe_out" },
		{ SFXId.SFX_DOG_ALERT							, "sfx_dog_alert" },
		{ SFXId.SFX_DOG_BARK_VAR0						, "sfx_dog_bark_var1" },
		{ SFXId.SFX_DOG_BARK_VAR1						, "sfx_dog_bark_var2" },
		{ SFXId.SFX_DOG_BARK_VAR2						, "sfx_dog_bark_var3" },
		{ SFXId.SFX_RAT_GROWL_VAR1						, "sfx_rat_growl_var1" },
		{ SFXId.SFX_RAT_GROWL_VAR2						, "sfx_rat_growl_var2" },
		{ SFXId.SFX_RAT_GROWL_VAR3						, "sfx_rat_growl_var3" },
		{ SFXId.SFX_RAT_SNIFF_VAR1						, "sfx_rat_sniff_var1" },
		{ SFXId.SFX_RAT_SNIFF_VAR2						, "sfx_rat_sniff_var2" },
		{ SFXId.SFX_RAT_WALK_STEP_VAR0					, "sfx_rat_walk_step_var0" },
		{ SFXId.SFX_RAT_WALK_STEP_VAR1					, "sfx_rat_walk_step_var1" },
		{ SFXId.SFX_RAT_WALK_STEP_VAR2					, "sfx_rat_walk_step_var2" },
		{ SFXId.SFX_RAT_WALK_STEP_VAR3					, "sfx_rat_walk_step_var3" },
		{ SFXId.SFX_RAT_WALK_STEP_VAR4					, "sfx_rat_walk_step_var4" },
		{ SFXId.SFX_RAT_RUN_STEP_VAR0					, "sfx_rat_run_step_var0" },
		{ SFXId.SFX_RAT_RUN_STEP_VAR1					, "sfx_rat_run_step_var1" },
		{ SFXId.SFX_RAT_RUN_STEP_VAR2					, "sfx_rat_run_step_var2" },
		{ SFXId.SFX_RAT_RUN_STEP_VAR3					, "sfx_rat_run_step_var3" },
		{ SFXId.SFX_RAT_RUN_STEP_VAR4					, "sfx_rat_run_step_var4" },
		{ SFXId.SFX_RAT_GROWL_RUN_SCARED				, "sfx_rat_growl_run_scared" },
		{ SFXId.SFX_RAT_GROWL_RUN						, "sfx_rat_growl_run" },
		{ SFXId.SFX_RAT_GROWL_SEARCH					, "sfx_rat_growl_search" },
		{ SFXId.SFX_RAT_CLAP_SEARCH						, "sfx_rat_clap_search" },
		{ SFXId.SFX_RAT_GROWL_WIN_VAR1					, "sfx_rat_growl_win_var1" },
		{ SFXId.SFX_RAT_GROWL_WIN_VAR2					, "sfx_rat_growl_win_var2" },
		{ SFXId.SFX_DOOR_OPEN							, "sfx_door_open" },
		{ SFXId.SFX_DOOR_CLOSE							, "sfx_door_close" },
		{ SFXId.SFX_FAN_GO_ON							, "sfx_fan_go_on" },
		{ SFXId.SFX_FAN_GO_OFF							, "sfx_fan_go_off" },
		{ SFXId.SFX_FAN_ON								, "sfx_fan_on" },
		{ SFXId.SFX_LEVEL_BEGIN							, "sfx_level_begin" },
		{ SFXId.SFX_LEVEL_END_GAME_OVER					, "sfx_level_end_game_over" },
		{ SFXId.SFX_LEVEL_END_WIN						, "sfx_level_end_win" },
		{ SFXId.SFX_BRAWL_GENERIC						, "sfx_brawl_generic" },
		{ SFXId.SFX_BUTTON_PRESSED						, "sfx_button_pressed" },
		{ SFXId.SFX_HIDDENOBJECT_FOUND					, "sfx_hiddenObject_found" },
		{ SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR0		, "sfx_drawing_strongsmell_touch_var1" },
		{ SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR1		, "sfx_drawing_strongsmell_touch_var2" },
		{ SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR2		, "sfx_drawing_strongsmell_touch_var3" },
		{ SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR3		, "sfx_drawing_strongsmell_touch_var4" },
		{ SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR4		, "sfx_drawing_strongsmell_touch_var5" },
		{ SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR0		, "sfx_drawing_weaksmell_touch_var1" },
		{ SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR1		, "sfx_drawing_weaksmell_touch_var2" },
		{ SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR2		, "sfx_drawing_weaksmell_touch_var3" },
		{ SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR3		, "sfx_drawing_weaksmell_touch_var4" },
		{ SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR4		, "sfx_drawing_weaksmell_touch_var5" },
		{ SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR0		, "sfx_drawing_fast_touch_var1" },
		{ SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR1		, "sfx_drawing_fast_touch_var2" },
		{ SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR2		, "sfx_drawing_fast_touch_var3" },
		{ SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR3		, "sfx_drawing_fast_touch_var4" },
		{ SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR4		, "sfx_drawing_fast_touch_var5" },
		{ SFXId.SFX_DRAWING_WRONG_TOUCH					, "sfx_drawing_wrong_touch" },
		{ SFXId.SFX_HUD_BUTTON_PRESSED					, "sfx_hud_button_pressed" },
		{ SFXId.SFX_HUD_SCREENSHOT						, "sfx_hud_screenshot" },
		{ SFXId.SFX_HUD_FASTFORWARD_LOOP				, "sfx_hud_fastforward_loop" },
		{ SFXId.SFX_HUD_TUTORIAL_RESULT_RIGHT			, "sfx_hud_ok_touch_greenv" },
		{ SFXId.SFX_HUD_TUTORIAL_RESULT_WRONG			, "sfx_hud_ko_touch_redx" },
		{ SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF			, "sfx_hud_smellbar_star_go_off" },
		{ SFXId.SFX_HUD_SMELLBAR_STAR_GO_ON				, "sfx_hud_smellbar_star_go_on" },
        // menu
		{ SFXId.SFX_GUI_BUTTON_PRESSED					, "sfx_hud_button_pressed" },
		{ SFXId.SFX_GUI_NEXTPAGE						, "sfx_gui_nextpage" },
		{ SFXId.SFX_GUI_PREVPAGE						, "sfx_gui_prevpage" },
		{ SFXId.SFX_EXCLUSIVE_SCORE						, "sfx_exclusive_score" },
		{ SFXId.SFX_STAR_1_AWARD						, "sfx_star_1_award" },
		{ SFXId.SFX_STAR_2_AWARD						, "sfx_star_2_award" },
		{ SFXId.SFX_STAR_3_AWARD						, "sfx_star_3_award" },
		{ SFXId.SFX_VACUUM_VAR0							, "sfx_vacuum_empty_touch_var1" },
		{ SFXId.SFX_VACUUM_VAR1							, "sfx_vacuum_empty_touch_var2" },
		{ SFXId.SFX_VACUUM_VAR2							, "sfx_vacuum_empty_touch_var3" },
		{ SFXId.SFX_VACUUM_VAR3							, "sfx_vacuum_empty_touch_var4" },
		{ SFXId.SFX_VACUUM_VAR4							, "sfx_vacuum_empty_touch_var5" },
		{ SFXId.SFX_TIME_BETTER							, "sfx_time_better" },
		{ SFXId.SFX_HUD_EMPTY							, "sfx_hud_smellbar_finish" },
		{ SFXId.SFX_BUTTON_DRAWING						, "sfx_button_drawing" },
		{ SFXId.SFX_ACHIEVEMENT_UNLOCKED				, "sfx_achiev_unlocked" }
    };

    /// <summary>
    /// Maps music ids to resource names, and every id from MUSICID_MENU to MUSICID_JINGLE_LOSE has
    /// an entry. The world tracks carry a "Music/" folder prefix while the menu, results and jingle
    /// entries do not, so the paths in this table are not uniform.
    /// </summary>
    public static readonly Dictionary<MusicId, string> m_sdictMusicNames = new Dictionary<MusicId,string>() {
        { MusicId.MUSICID_MENU,                 	"music_menu"}, 
        { MusicId.MUSICID_WORLD0_EDIT,			    "Music/music_world0_editphase" },
        { MusicId.MUSICID_WORLD0_RUN,			  	"Music/music_world0_runphase" },
        { MusicId.MUSICID_WORLD0_MAZE_EDIT,    		"Music/music_world0_maze_editphase" },
        { MusicId.MUSICID_WORLD0_MAZE_RUN,    		"Music/music_world0_maze_runphase" },
        { MusicId.MUSICID_RESULTS,              	"music_results" },
        { MusicId.MUSICID_JINGLE_START,         	"jingle_start" },
        { MusicId.MUSICID_JINGLE_WIN,           	"jingle_posi" },
        { MusicId.MUSICID_JINGLE_LOSE,          	"jingle_nega" }
    };

    /// <summary>
    /// Container for mapping between MotionSetId and animation name.
    /// </summary>
    public static readonly Dictionary<MotionSetId, string> m_sdictMotionSetNames = new Dictionary<MotionSetId, string>() {
        { MotionSetId.MSID_MOUSE_WALK_NORMAL					,	"anim_mouse_walk_normal_unlocked" },	
        { MotionSetId.MSID_MOUSE_BEGIN							,   "anim_mouse_begin_unlocked" },
        { MotionSetId.MSID_MOUSE_BEGIN_MAZE						,   "anim_mouse_begin_maze_unlocked" },
        { MotionSetId.MSID_MOUSE_RUN_NORMAL						,   "anim_mouse_run_normal_unlocked" },
        { MotionSetId.MSID_MOUSE_WALK_SCARED					,   "anim_mouse_walk_scared_unlocked" },
        { MotionSetId.MSID_MOUSE_RUN_SCARED						,   "anim_mouse_run_scared_unlocked" },
        { MotionSetId.MSID_MOUSE_IDLE							,   "anim_mouse_idle_unlocked" },
        { MotionSetId.MSID_MOUSE_SEARCH							,   "anim_mouse_search_unlocked" },
        { MotionSetId.MSID_MOUSE_CATCHED						,   "anim_mouse_catched_unlocked" },
        { MotionSetId.MSID_MOUSE_WIN							,   "anim_mouse_win_unlocked" },
        { MotionSetId.MSID_CAT_IDLE								,   "anim_cat_idle_unlocked" },
        { MotionSetId.MSID_CAT_IDLE_AWAKE						,   "anim_cat_idle_awake_unlocked" },
        { MotionSetId.MSID_CAT_IDLE_ALERT						,   "anim_cat_alert_unlocked" },
        { MotionSetId.MSID_CAT_ATTACK							,   "anim_cat_attack_unlocked" },
		{ MotionSetId.MSID_CAT_JUMP								,	"anim_cat_jump_unlocked" },
		{ MotionSetId.MSID_CAT_STOMP							,	"anim_cat_stomp_unlocked" },
		{ MotionSetId.MSID_CAT_SCARED							,	"anim_cat_scared_unlocked" },
		{ MotionSetId.MSID_CAT_FUUU								,	"anim_cat_fuuu_unlocked" },
        { MotionSetId.MSID_DOG_IDLE								,   "anim_dog_idle_unlocked" },
        { MotionSetId.MSID_DOG_ALERT							,   "anim_dog_alert_unlocked" },
        { MotionSetId.MSID_DOG_BARK								,   "anim_dog_bark_unlocked" },
        { MotionSetId.MSID_RAT_IDLE								,   "anim_rat_idle_unlocked" },
        { MotionSetId.MSID_RAT_IDLE_WALK						,   "anim_rat_idle_walk_unlocked" },
        { MotionSetId.MSID_RAT_WALK_NORMAL						,   "anim_rat_walk_normal_unlocked" },
        { MotionSetId.MSID_RAT_RUN_NORMAL						,   "anim_rat_run_normal_unlocked" },
        { MotionSetId.MSID_RAT_WALK_SCARED						,   "anim_rat_walk_scared_unlocked" },
        { MotionSetId.MSID_RAT_RUN_SCARED						,   "anim_rat_run_scared_unlocked" },
        { MotionSetId.MSID_RAT_SEARCH							,   "anim_rat_search_unlocked" },
        { MotionSetId.MSID_RAT_WIN								,   "anim_rat_win_unlocked" },
        { MotionSetId.MSID_DOOR_CLOSE							,   "anim_door_close_unlocked" },
		{ MotionSetId.MSID_DOOR_OPEN							,   "anim_door_open_unlocked" },
		{ MotionSetId.MSID_DOOR_CLOSED							,   "anim_door_closed_unlocked" },
		{ MotionSetId.MSID_DOOR_OPENED							,   "anim_door_opened_unlocked" },
		{ MotionSetId.MSID_FAN_GO_ON							,   "anim_fan_go_on_unlocked" },
		{ MotionSetId.MSID_FAN_GO_OFF							,   "anim_fan_go_off_unlocked" },
		{ MotionSetId.MSID_FAN_ON								,   "anim_fan_on_unlocked" },
		{ MotionSetId.MSID_FAN_OFF								,   "anim_fan_off_unlocked" },
		{ MotionSetId.MSID_FEEDBACK_ENTER						,	"anim_feedback_enter" },
		{ MotionSetId.MSID_FEEDBACK_EXIT						,	"anim_feedback_exit" },
		{ MotionSetId.MSID_FEEDBACK_MIDDLE						,	"anim_feedback_idle" }
    };

    /// <summary>
    /// Container for mapping between TextureId and texture name.
    /// </summary>
	public static readonly Dictionary<TextureId, string> m_sdictTextureNames = new Dictionary<TextureId, string>() {
		{ TextureId.TEXTUREID_BUTTON_UNPRESSED						, "_unpressed"},
		{ TextureId.TEXTUREID_BUTTON_PRESSED						, "_pressed"},
		{ TextureId.TEXTUREID_BUTTON_DISABLED						, "_disabled"},
		{ TextureId.TEXTUREID_SUFFIX_TOUCH							, "_touch"},
		{ TextureId.TEXTUREID_UI_CIRCLE								, "tex_ui_circle" },
        { TextureId.TEXTUREID_UI_CAT								, "tex_ui_cat" },
        { TextureId.TEXTUREID_UI_STRIP								, "tex_ui_strip" },
        { TextureId.TEXTUREID_UI_TOTALSTARCOUNT						, "tex_levels_starButton" },
		{ TextureId.TEXTUREID_LOADING_TITLE							, "tex_loading_title" },
        { TextureId.TEXTUREID_LOADING_PROGRESS_BAR_EMPTY			, "tex_loading_progress_empty" }, 
        { TextureId.TEXTUREID_LOADING_PROGRESS_BAR_FULL				, "tex_loading_progress_full" }, 
		{ TextureId.TEXTUREID_SPLASH_BLACKBACKGROUND				, "tex_splashscreen" }, 
		{ TextureId.TEXTUREID_SPLASH_GAMEPAD						, "xbox-controller-diagram" }, 
		{ TextureId.TEXTUREID_WARNING_BETA							, "closed-beta-warning" }, 
		{ TextureId.TEXTUREID_MAIN_PLAY								, "tex_main_playButton" },
		{ TextureId.TEXTUREID_MAIN_ENABLEAUDIO						, "tex_main_audioButton_on" },
		{ TextureId.TEXTUREID_MAIN_DISABLEAUDIO						, "tex_main_audioButton_off" },
		{ TextureId.TEXTUREID_MAIN_CREDITS							, "tex_main_creditsButton" },
		{ TextureId.TEXTUREID_MAIN_GAMECENTER						, "tex_gamecenter" },
		{ TextureId.TEXTUREID_MAIN_ENABLE_FACEBOOK					, "tex_fb_on" },
		{ TextureId.TEXTUREID_MAIN_DISABLE_FACEBOOK					, "tex_fb_off" },
		{ TextureId.TEXTUREID_MAIN_WEBSITE							, "tex_website" },
		{ TextureId.TEXTUREID_MAIN_RATE_POPUP						, "tex_rating_panel" },
		{ TextureId.TEXTUREID_MAIN_RATE_TEXT						, "tex_rate" },
		{ TextureId.TEXTUREID_MAIN_RATE_BUTTON						, "tex_rating_button" },
		{ TextureId.TEXTUREID_QUIT_EXIT								, "tex_quit_exit" },
		{ TextureId.TEXTUREID_QUIT_YES								, "tex_quit_yes" },
		{ TextureId.TEXTUREID_QUIT_NO								, "tex_quit_no" },
		{ TextureId.TEXTUREID_QUIT									, "tex_quit" },
		{ TextureId.TEXTUREID_CREDITS_NAMELIST						, "TextureCredits" },
		{ TextureId.TEXTUREID_WORLDS_COUNTERSBACKGROUND				, "tex_worlds_countersBackground" },
		{ TextureId.TEXTUREID_WORLDS_STARCOUNTERICON				, "tex_worlds_starCounterIcon" },
		{ TextureId.TEXTUREID_WORLDS_TIMECOUNTERICON				, "tex_worlds_timeCounterIcon" },
		{ TextureId.TEXTUREID_WORLDS_WORLD_1						, "tex_worlds_worldButton_1" },
		{ TextureId.TEXTUREID_WORLDS_WORLD_2						, "tex_worlds_worldButton_2" },
		{ TextureId.TEXTUREID_IAP_FULLVERSION_BALLOON				, "tex_iap_fullversion_balloon" },
		{ TextureId.TEXTUREID_IAP_TEXT								, "tex_iap" },
		{ TextureId.TEXTUREID_LEVELS_MENU							, "tex_levels_backButton" },
		{ TextureId.TEXTUREID_LEVELS_PREVPAGE						, "tex_levels_prevButton" },
		{ TextureId.TEXTUREID_LEVELS_NEXTPAGE						, "tex_levels_nextButton" },
		{ TextureId.TEXTUREID_LEVELS_SINGLELEVEL_BASIC				, "tex_levels_button_basic" },
		{ TextureId.TEXTUREID_LEVELS_SINGLELEVEL_MAZE				, "tex_levels_button_maze" },
		{ TextureId.TEXTUREID_LEVELS_SINGLELEVEL_SPECIAL			, "tex_levels_button_special" },
		{ TextureId.TEXTUREID_LEVELS_SINGLELEVEL_STARICON_ON		, "tex_levels_starButton_on" },
		{ TextureId.TEXTUREID_LEVELS_SINGLELEVEL_STARICON_OFF		, "tex_levels_starButton_off" },
		{ TextureId.TEXTUREID_LEVELS_SINGLELEVEL_TIMEICON			, "tex_levels_timeButton" },
		{ TextureId.TEXTUREID_LEVELS_SINGLELEVEL_NEWICON			, "tex_levels_newButton" },
		{ TextureId.TEXTUREID_HUD_BACKGROUND						, "hud_background" },
		{ TextureId.TEXTUREID_HUD_BANNER							, "hud_banner" },
		{ TextureId.TEXTUREID_HUD_CURRENT_LEVEL						, "hud_current_level" },
		{ TextureId.TEXTUREID_HUD_PLAY								, "hud_play" },
		{ TextureId.TEXTUREID_HUD_STOP								, "hud_stop" },
		{ TextureId.TEXTUREID_HUD_MENU								, "hud_pause" },
		{ TextureId.TEXTUREID_HUD_SNAPSHOT							, "hud_snapshot" },
		{ TextureId.TEXTUREID_HUD_FLASH								, "hud_flash" },
		{ TextureId.TEXTUREID_HUD_TIMER_BACKGROUND					, "hud_timer_background" },
		{ TextureId.TEXTUREID_HUD_OPTIONS_BACKGROUND				, "hud_options_background" },
		{ TextureId.TEXTUREID_HUD_CAMERA							, "hud_camera" },
		{ TextureId.TEXTUREID_HUD_FASTFORWARD						, "hud_ff" },
		{ TextureId.TEXTUREID_HUD_IDLECOMPONENTS_BACKGROUND			, "hud_idleComponents_background" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND				, "hud_smellbar_background_spen" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND_TOUCH			, "hud_smellbar_background_touch" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE					, "hud_smellbar_release_spen" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE_TOUCH			, "hud_smellbar_release_touch" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK			, "hud_smellbar_foreground_weak_spen" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK_TOUCH	, "hud_smellbar_foreground_weak_touch" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG		, "hud_smellbar_foreground_strong_spen" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG_TOUCH	, "hud_smellbar_foreground_strong_touch" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_STAR_ENABLED				, "hud_smellbar_star_enabled" },
		{ TextureId.TEXTUREID_HUD_SMELLBAR_STAR_DISABLED			, "hud_smellbar_star_disabled" },
		{ TextureId.TEXTUREID_HUD_PLAY_HIGHLIGHTED					, "hud_play_hilighted" },
        { TextureId.TEXTUREID_HUD_SMELLSHIFT                        , "hud_smellShift" },
		{ TextureId.TEXTUREID_PAUSE_DIMSCREEN						, "tex_pause_dim" },
		{ TextureId.TEXTUREID_PAUSE_BUTTON_RESUME					, "tex_pause_resumeButton" },
		{ TextureId.TEXTUREID_PAUSE_BUTTON_MAINMENU					, "tex_pause_menuButton" },
		{ TextureId.TEXTUREID_PAUSE_BUTTON_HELP						, "tex_pause_helpButton" },
		{ TextureId.TEXTUREID_PAUSE_BUTTON_SKIPLEVEL				, "tex_pause_nextButton" },
		{ TextureId.TEXTUREID_PAUSE_HELP_BALLOON_BACKGROUND			, "tex_pause_tutorial_balloon_background" },
		{ TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE				, "tex_pause_tutorial_balloon_image" },
		{ TextureId.TEXTUREID_PAUSE_HELP_PREV						, "tex_tutorial_prevButton" },
		{ TextureId.TEXTUREID_PAUSE_HELP_NEXT						, "tex_tutorial_nextButton" },
		{ TextureId.TEXTUREID_PAUSE_HELP_GAMEPAD					, "xbox-controller-diagram_mini" },
		{ TextureId.TEXTUREID_GAMESCORE_SHARE						, "tex_share" },
		{ TextureId.TEXTUREID_HINT_RIGHTACTION						, "anim_actionRight" },
		{ TextureId.TEXTUREID_HINT_WRONGACTION						, "anim_actionWrong" },
		{ TextureId.TEXTUREID_HINT_PRESSBUTTON						, "anim_simplePress" },
		{ TextureId.TEXTUREID_HINT_SLIDERESET						, "anim_sliderTutorial" },
		{ TextureId.TEXTUREID_HINT_ERASELINE						, "anim_erase" },
		{ TextureId.TEXTUREID_HINT_POINTUP							, "anim_pointUp" },
		{ TextureId.TEXTUREID_HINT_ZOOMIN							, "anim_pinch" },
		{ TextureId.TEXTUREID_FEEDBACK_TEX_SCARED					, "tex_specialEvent1" },
		{ TextureId.TEXTUREID_FEEDBACK_TEX_CONFUSED					, "tex_specialEvent2" },
		{ TextureId.TEXTUREID_FEEDBACK_TEX_DRAW						, "hud_pointer_pen" },
		{ TextureId.TEXTUREID_FEEDBACK_TEX_TRACE					, "hud_pointer_finger" },
		{ TextureId.TEXTUREID_FEEDBACK_TEX_SURPRISED				, "tex_specialEvent3" },
		{ TextureId.TEXTUREID_RESULTS_TIME_BACKGROUND				, "tex_results_time_background" },
		{ TextureId.TEXTUREID_RESULTS_TIME_ON						, "tex_results_time_on" },
		{ TextureId.TEXTUREID_RESULTS_TIME_OFF						, "tex_results_time_off" },
		{ TextureId.TEXTUREID_RESULTS_SCORE_BACKGROUND				, "tex_results_score_background" },
		{ TextureId.TEXTUREID_RESULTS_RESET							, "tex_results_restartButton" },
		{ TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN				, "megatextures/hud_rgb_spen" },
		{ TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN				, "megatextures/hud_rgba_spen" },
		{ TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA					, "megatextures/hud_rgba" },
        { TextureId.TEXTUREID_MEGATEXTURE_UI_1                      , "megatextures/ui_1" },
		{ TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB					, "megatextures/hq_rgb" },
		{ TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_1					, "megatextures/hq_rgba_1" },
		{ TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA_2					, "megatextures/hq_rgba_2" },
		{ TextureId.TEXTUREID_MEGATEXTURE_RATE_1					, "megatextures/rate_lan_1" },
		{ TextureId.TEXTUREID_MEGATEXTURE_RATE_2					, "megatextures/rate_lan_2" },
		{ TextureId.TEXTUREID_MEGATEXTURE_IAP						, "megatextures/iap_lan" },
		{ TextureId.TEXTUREID_LIGHTMAPS_MOUSELOSE					, "lightmaps/scene_levelscore_mouselose/LightmapFar-0" },
		{ TextureId.TEXTUREID_LIGHTMAPS_MOUSEWIN					, "lightmaps/scene_levelscore_mousewin/LightmapFar-0" },
		{ TextureId.TEXTUREID_LIGHTMAPS_RATWIN						, "lightmaps/scene_levelscore_ratwin/LightmapFar-0" }
	};

    /// <summary>
    /// Container for "hardcoded" strings.
    /// </summary>
	public static readonly Dictionary<StringLabel, string> m_sdictLabels = new Dictionary<StringLabel, string>() {
		{ StringLabel.LABEL_OBJECT_LEVEL_AI_NODE				, "AI" },
		{ StringLabel.LABEL_OBJECT_LEVEL_CAMERA_NODE			, "Camera" },
		{ StringLabel.LABEL_OBJECT_LEVEL_NODE					, "Level" },
		{ StringLabel.LABEL_OBJECT_LEVEL_COSMETICS_NODE			, "Cosmetics" },
		{ StringLabel.LABEL_OBJECT_LEVEL_LABYRINTH_NODE			, "Labyrinth" },
		{ StringLabel.LABEL_OBJECT_LEVEL_OBJECTS				, "LevelObjects" },
		{ StringLabel.LABEL_OBJECT_LEVEL_LIGHTS					, "Lights" },
		{ StringLabel.LABEL_OBJECT_LEVEL_CUSTOM_LIGHTS			, "CustomLights" },
		{ StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER			, "FeedBacks" },
		{ StringLabel.LABEL_OBJECT_SMELLPARTICLES_NODE			, "SmellParticle" },
		{ StringLabel.LABEL_OBJECT_SCENEMANAGER					, "SceneManager" },
		{ StringLabel.LABEL_OBJECT_WARNINGBETA					, "warning" },
		{ StringLabel.LABEL_OBJECT_MAINMENUGUI					, "MainMenuGUI" },
		{ StringLabel.LABEL_OBJECT_LEVEL_TALLSCREENCAMERA		, "Tall" },
		{ StringLabel.LABEL_OBJECT_LEVEL_WIDESCREENCAMERA		, "Wide" },
		{ StringLabel.LABEL_OBJECT_LEVEL_INTROCAMERA			, "IntroCamera" },
		{ StringLabel.LABEL_OBJECT_LEVEL_EDITCAMERA				, "EditCamera" },
		{ StringLabel.LABEL_OBJECT_LEVEL_PANCAMERA				, "PanCamera" },
		{ StringLabel.LABEL_OBJECT_LEVEL_TVCAMERA				, "TVCamera" },
		{ StringLabel.LABEL_OBJECT_LEVEL_CUTCAMERA				, "CutCamera" },
		{ StringLabel.LABEL_OBJECT_SMELLPOINTS_NAME				, "smell_point_" },
		{ StringLabel.LABEL_OBJECT_SMELLPARTICLE_NAME			, "smell_particle_" },
		{ StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_WEAK	, "sprite_weak" },
		{ StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_STRONG	, "sprite_strong" },
		{ StringLabel.LABEL_OBJECT_FEEDBACK_ANIM				, "feedback_anim" },
		{ StringLabel.LABEL_OBJECT_FEEDBACK_OBJ					, "feedback_obj" },
		{ StringLabel.LABEL_OBJECT_MOUSE						, "Mouse" },
		{ StringLabel.LABEL_OBJECT_RAT							, "Rat" },
		{ StringLabel.LABEL_OBJECT_RODENT_OBJ					, "rodent" },
		{ StringLabel.LABEL_OBJECT_RODENT_OBJ_BRAWL				, "brawl_emitter_1" },
		{ StringLabel.LABEL_OBJECT_MOUSE_PELVIS_JOINT			, "exp_joint3" },
		{ StringLabel.LABEL_OBJECT_MOUSE_NECK_JOINT				, "exp_joint16" },
		{ StringLabel.LABEL_OBJECT_RAT_PELVIS_JOINT				, "exp_joint1" },
		{ StringLabel.LABEL_OBJECT_RAT_NECK_JOINT				, "exp_joint11" },
		{ StringLabel.LABEL_OBJECT_CAT							, "Cat" },
		{ StringLabel.LABEL_OBJECT_CAT_OBJ						, "cat" },
		{ StringLabel.LABEL_OBJECT_CAT_JUMP_EMITTER				, "cat_jump_emitter" },
		{ StringLabel.LABEL_OBJECT_CAT_STOMP_EMITTER			, "cat_stomp_emitter" },
		{ StringLabel.LABEL_OBJECT_CAT_NECK_JOINT				, "exp_joint8" },
		{ StringLabel.LABEL_OBJECT_DOG							, "Dog" },
		{ StringLabel.LABEL_OBJECT_DOG_OBJ						, "dog" },
		{ StringLabel.LABEL_OBJECT_DOG_OBJ_DEBUG				, "debug" },
		{ StringLabel.LABEL_OBJECT_GOAL							, "Cheese" },
		{ StringLabel.LABEL_OBJECT_GRASS						, "Grass" },
		{ StringLabel.LABEL_OBJECT_FAN							, "Fan" },
		{ StringLabel.LABEL_OBJECT_FAN_OBJ						, "FanObject" },
		{ StringLabel.LABEL_OBJECT_FAN_ANTENNA					, "antenna" },
		{ StringLabel.LABEL_OBJECT_FAN_LED1_ON_OBJ				, "fan_led1_on" },
		{ StringLabel.LABEL_OBJECT_FAN_LED1_OFF_OBJ				, "fan_led1_off" },
		{ StringLabel.LABEL_OBJECT_FAN_LED2_ON_OBJ				, "fan_led2_on" },
		{ StringLabel.LABEL_OBJECT_FAN_LED2_OFF_OBJ				, "fan_led2_off" },
		{ StringLabel.LABEL_OBJECT_FAN_LED3_ON_OBJ				, "fan_led3_on" },
		{ StringLabel.LABEL_OBJECT_FAN_LED3_OFF_OBJ				, "fan_led3_off" },
		{ StringLabel.LABEL_OBJECT_FAN_BASE						, "base" },
		{ StringLabel.LABEL_OBJECT_FAN_DUST_PARTICLES_OBJ		, "particles_dust" },
		{ StringLabel.LABEL_OBJECT_FAN_WIND_PARTICLES_OBJ		, "particles_wind" },
		{ StringLabel.LABEL_OBJECT_BUTTON						, "Button" },
		{ StringLabel.LABEL_OBJECT_BUTTON_PRESSED_OBJ			, "button_pressed" },
		{ StringLabel.LABEL_OBJECT_BUTTON_UNPRESSED_OBJ			, "button_unpressed" },
		{ StringLabel.LABEL_OBJECT_DOOR							, "Door" },
		{ StringLabel.LABEL_OBJECT_DOOR_OBJ						, "DoorObject" },
		{ StringLabel.LABEL_OBJECT_DOOR_LED1_ON_OBJ				, "door_led1_on" },
		{ StringLabel.LABEL_OBJECT_DOOR_LED1_OFF_OBJ			, "door_led1_off" },
		{ StringLabel.LABEL_OBJECT_DOOR_LED2_ON_OBJ				, "door_led2_on" },
		{ StringLabel.LABEL_OBJECT_DOOR_LED2_OFF_OBJ			, "door_led2_off" },
		{ StringLabel.LABEL_OBJECT_DOOR_LED3_ON_OBJ				, "door_led3_on" },
		{ StringLabel.LABEL_OBJECT_DOOR_LED3_OFF_OBJ			, "door_led3_off" },
		{ StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ				, "neon" },
		{ StringLabel.LABEL_OBJECT_START_HOUSE					, "Start" },
		{ StringLabel.LABEL_OBJECT_BLOCK						, "Block" },
		{ StringLabel.LABEL_OBJECT_OBSTACLE_1X1					, "Obstacle_1x1" },
		{ StringLabel.LABEL_OBJECT_OBSTACLE_2X1					, "Obstacle_2x1" },
		{ StringLabel.LABEL_OBJECT_OBSTACLE_2X2					, "Obstacle_2x2" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_STAR				, "Star" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_STAR_OFF_OBJ		, "star_off_obj" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_STAR_ON_OBJ			, "star_on_obj" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_RIGHT, "ImprovedResult_r" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_LEFT	, "ImprovedResult_s" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_BKG					, "Background" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_STRIP				, "Strip" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_OVERLAY				, "FinalCutOverlay" },
		{ StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA			, "Main Camera" },
		{ StringLabel.LABEL_OBJECT_LINE							, "Line" },
		{ StringLabel.LABEL_OBJECT_CORNER						, "Corner" },
		{ StringLabel.LABEL_OBJECT_TCROSS						, "T-Cross" },
		{ StringLabel.LABEL_OBJECT_XCROSS						, "X-Cross" },
		{ StringLabel.LABEL_OBJECT_ROOM_6x8						, "Room_6x8" },
		{ StringLabel.LABEL_OBJECT_ROOM_8x11					, "Room_8x11" },
		{ StringLabel.LABEL_OBJECT_ROOM_10x14					, "Room_10x14" },
		{ StringLabel.LABEL_OBJECT_ROOM_WALLS					, "room_walls" },
		{ StringLabel.LABEL_OBJECT_FINAL_CUT					, "FinalCut" },
		{ StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSEWIN			, "scene_mouse_win" },
		{ StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSELOSE			, "scene_mouse_lose" },
		{ StringLabel.LABEL_OBJECT_FINAL_CUT_RATWIN				, "scene_rat_win" },
		{ StringLabel.LABEL_OBJECT_TUTORIAL_NODE				, "Tutorial" },
		{ StringLabel.LABEL_OBJECT_MAINMENU_ROOTNORMAL			, "main_normal" },
		{ StringLabel.LABEL_OBJECT_MAINMENU_ROOTTALL			, "main_tall" },
		{ StringLabel.LABEL_OBJECT_MAINMENU_STRIP				, "menu_fascia" },
		{ StringLabel.LABEL_OBJECT_MAINMENU_CAT					, "menu_gatto" },
		{ StringLabel.LABEL_OBJECT_MAINMENU_CIRCLE				, "menu_particella" },
		{ StringLabel.LABEL_OBJECT_MAINMENU_TITLE				, "menu_titolo" },
		{ StringLabel.LABEL_OBJECT_MAINMENU_MOUSE				, "menu_topo" },
		{ StringLabel.LABEL_OBJECT_INTRO						, "obj_intro" },
		{ StringLabel.LABEL_OBJECT_FEATURECUT_DOOR				, "obj_featureCut_door" },
		{ StringLabel.LABEL_OBJECT_FEATURECUT_RAT				, "obj_featureCut_rat" },
		{ StringLabel.LABEL_OBJECT_FEATURECUT_RATS				, "obj_featureCut_rats" },
		{ StringLabel.LABEL_OBJECT_FEATURECUT_CAT				, "obj_featureCut_cat" },
		{ StringLabel.LABEL_OBJECT_FEATURECUT_DOG				, "obj_featureCut_dog" },
		{ StringLabel.LABEL_OBJECT_FEATURECUT_FAN				, "obj_featureCut_fan" },
        // animations stuff
		{ StringLabel.LABEL_ANIM_IMPROVEDRESULT_RIGHT_ENTEREXIT		, "levelscore_improvedResult_r_enterExit" },
		{ StringLabel.LABEL_ANIM_IMPROVEDRESULT_LEFT_ENTEREXIT		, "levelscore_improvedResult_enterExit" },
		{ StringLabel.LABEL_ANIM_STAR_ENTER							, "levelscore_star_enter" },
		{ StringLabel.LABEL_ANIM_STAR_NONE							, "levelscore_star_none" },
		//Scenes Names
		{ StringLabel.LABEL_SCENE_ZERO							, "scene_zero" },
		{ StringLabel.LABEL_SCENE_MAINMENU						, "scene_mainmenu" },
		{ StringLabel.LABEL_SCENE_SPLASHSCREEN					, "scene_splashscreens" },
		{ StringLabel.LABEL_SCENE_INTRO							, "scene_intro" },
		{ StringLabel.LABEL_SCENE_FEATURECUT_CAT				, "scene_featurecut_cat" },
		{ StringLabel.LABEL_SCENE_FEATURECUT_DOG				, "scene_featurecut_dog" },
		{ StringLabel.LABEL_SCENE_FEATURECUT_DOOR				, "scene_featurecut_door" },
		{ StringLabel.LABEL_SCENE_FEATURECUT_FAN				, "scene_featurecut_fan" },
		{ StringLabel.LABEL_SCENE_FEATURECUT_RAT				, "scene_featurecut_rat" },
		{ StringLabel.LABEL_SCENE_FEATURECUT_RATS				, "scene_featurecut_rats" },
		//Tags
		{ StringLabel.LABEL_TAG_OBSTACLE						, "Obstacle" },
		{ StringLabel.LABEL_TAG_DOOR							, "door" },
		{ StringLabel.LABEL_TAG_WALL_ENABLE						, "enabledwall" },
		{ StringLabel.LABEL_TAG_WALL_DISABLE					, "disabledwall" },
		{ StringLabel.LABEL_TAG_WALL_INVISIBLE					, "invisiblewall" },
		{ StringLabel.LABEL_TAG_CAT								, "cat" },
		//File Labels
		{ StringLabel.LABEL_FILE_AUDIO_STATUS					, "sound_status" },
		{ StringLabel.LABEL_FILE_CHOSENCAMERA					, "chosenCamera" },
		{ StringLabel.LABEL_FILE_SCREENSHOTUSED					, "screenshotUsed" },
		{ StringLabel.LABEL_FILE_ZOOMUSED						, "zoomUsed" },
		{ StringLabel.LABEL_FILE_PLAYED							, "_played" },
		{ StringLabel.LABEL_FILE_CONSUMEDSMELL					, "_consumedsmell" },
		{ StringLabel.LABEL_FILE_PERSONALTIME					, "_personaltime" },
		{ StringLabel.LABEL_FILE_PLAYCOUNT						, "_playcount" },
		{ StringLabel.LABEL_FILE_ABANDONCOUNT					, "_abandoncount" },
		{ StringLabel.LABEL_FILE_LASTVERSIONUSED				, "lastVersionUsed" },
		{ StringLabel.LABEL_FILE_FACEBOOK						, "facebookActive" },
		{ StringLabel.LABEL_FILE_FIRST_LAUNCH					, "lastVersionFirstLaunch" },
		{ StringLabel.LABEL_FILE_RATEPROMPT						, "ratePromptCount" },
		//Splash
		{ StringLabel.LABEL_SPLASH_SPLASHNAME					, "splash" },

		{ StringLabel.LABEL_LEADER_TOTAL_SCORE					, "fromcheese_total_score"},

		{ StringLabel.LABEL_WEBSITE								, "http://website.example/"}
	};

	/// <summary>
	/// English table. GetLocalizedText also falls back to it for every system language without its
	/// own case. Each language table holds only TEXT_IAP_BLOCKED_CONTENT, and the embedded \n
	/// breaks split the message across several lines.
	/// </summary>
	private static readonly Dictionary<LocalizedText, string> m_sdictLocalizedText_Eng = new Dictionary<LocalizedText, string>() {
		{ LocalizedText.TEXT_IAP_BLOCKED_CONTENT				, "All game levels are\navailable for playing\nin the full game.\nBuy full game." }
	};

	/// <summary>
	/// Italian table, chosen when the system language is Italian. Any key it lacks returns the
	/// not-found text, even if the English table has that key, so all five tables need the same
	/// keys.
	/// </summary>
	private static readonly Dictionary<LocalizedText, string> m_sdictLocalizedText_Ita = new Dictionary<LocalizedText, string>() {
		{ LocalizedText.TEXT_IAP_BLOCKED_CONTENT				, "Nella versione completa\ndel gioco tutti i livelli\nsono disponibili.\nAcquista gioco completo." }
	};

	/// <summary>
	/// French table, chosen when the system language is French. It follows the same key rule as the
	/// Italian table.
	/// </summary>
	private static readonly Dictionary<LocalizedText, string> m_sdictLocalizedText_Fre = new Dictionary<LocalizedText, string>() {
		{ LocalizedText.TEXT_IAP_BLOCKED_CONTENT				, "Tous les niveaux sont\nmaintenant disponibles et\njouables dans le\njeu complet.\nAcheter le jeu complet." }
	};

	/// <summary>
	/// German table, chosen when the system language is German. It follows the same key rule as the
	/// Italian table.
	/// </summary>
	private static readonly Dictionary<LocalizedText, string> m_sdictLocalizedText_Ger = new Dictionary<LocalizedText, string>() {
		{ LocalizedText.TEXT_IAP_BLOCKED_CONTENT				, "In der Vollversion\nstehen dir sämtliche\nLevel zur Verfügung.\nSpiele-Vollversion kaufen." }
	};

	/// <summary>
	/// Spanish table, chosen when the system language is Spanish. It follows the same key rule as
	/// the Italian table.
	/// </summary>
	private static readonly Dictionary<LocalizedText, string> m_sdictLocalizedText_Spa = new Dictionary<LocalizedText, string>() {
		{ LocalizedText.TEXT_IAP_BLOCKED_CONTENT				, "En la versión completa\ndel juego podrás acceder\na todos los niveles.\nComprar juego completo." }
	};

    /// <summary>
    /// Initialized when RotMat_HalfPi_Clockwise is used for the first time.
    /// </summary>
	private static bool m_bRotMat_HalfPi_Clockwise_Initialized = false;

    /// <summary>
    /// 90° degree clockwise rotation matrix around the z-axis in the right-handed coordinate system.
    /// </summary>
    private static Matrix4x4 m_mRotMat_HalfPi_Clockwise = Matrix4x4.zero;

    /// <summary>
    /// Initialized when RotMat_HalfPi_CounterClockwise is used for the first time.
    /// </summary>
	private static bool m_bRotMat_HalfPi_CounterClockwise_Initialized = false;

    /// <summary>
    /// 90° degree counter-clockwise rotation matrix around the z-axis in the right-handed coordinate system.
    /// </summary>
    private static Matrix4x4 m_mRotMat_HalfPi_CounterClockwise = Matrix4x4.zero;

	/// <summary>
	/// Describes one sprite-sheet animation: the time step between frames, the size of one cell in
	/// UV units, and the cell indices to show in order. AddAnimationCurve turns it into stepped
	/// offset curves on an animation clip.
	/// </summary>
	private class TextureAnimationData
	{
		/// <summary>
		/// Time step between keys. AddAnimationCurve advances each key by this value, so 0.1 puts
		/// keys at 0, 0.1, 0.2 and so on.
		/// </summary>
		public float m_fFrameRate;
		/// <summary>
		/// Width and height of one cell as fractions of the texture. It is also applied as the
		/// texture scale so that only one cell shows. A width of 0.25 means four columns per row.
		/// </summary>
		public Vector2 m_vFrameSize;
		/// <summary>
		/// Cell indices in playback order, counted row by row from the top-left cell. An index may
		/// repeat to hold a cell on screen for longer.
		/// </summary>
		public int[] m_vFrames;

		/// <summary>
		/// Stores the three values as given. The frames array is assigned by reference, so later
		/// changes the caller makes to it show up here.
		/// </summary>
		public TextureAnimationData(float fFrameRate, Vector2 vFrameSize, int[] vFrames)
		{
			m_fFrameRate = fFrameRate;
			m_vFrameSize = vFrameSize;
			m_vFrames = vFrames;
		}
	}

	/// <summary>
	/// Keyed by animation clip name. CreateTextureAnimationCurves looks each key up on the target's
	/// Animation component and adds curves only to clips that exist. While the table is empty, that
	/// method still finds the material and returns true without adding any curve.
	/// </summary>
	private static readonly Dictionary<string, TextureAnimationData> m_dictTexAnimaData = new Dictionary<string, TextureAnimationData>();

    /// <summary>
    /// Relative with to the whole screen but referred to the landscape mode.
    /// E.g in a 1024x768(4:3) resolution screen the game area is the entire screen so the relative width is 1.
    /// In a iPhone5 screen the game are is the half of the screen cause the resolution is 1136x640(16:9).
    /// </summary>
    private static float m_fLandscapeHeightNormalized = -1.0f;

    /// <summary>
    /// Vertical offset in landscape mode. Normally is half of the empty space
    /// near the landscape height part of the screen, cause it must be centered.
    /// </summary>
    private static float m_fLandscapeVerticalOffsetNormalized = -1.0f;

    /// <summary>
    /// Ratio between aspect ratio width and aspect ratio height of the screen multiplied by the landscape height normalized.
    /// </summary>
    private static float m_fScaleFactor = -1.0f;

    /// <summary>
    /// Screen size of the texture atlases graphics (megatextures included) for UI portrait .
    /// </summary>
    private static readonly Vector2 m_fScreenSizeRef_Portrait = new Vector2(800f, 1280f);

    /// <summary>
    /// Screen size of the texture atlases graphics (megatextures included) for UI landscape.
    /// </summary>
    private static readonly Vector2 m_fScreenSizeRef_Landscape = new Vector2(2276f, 1280f);

    /// <summary>
    /// Height and Width (landscape) of Ad layout.
    /// </summary>
    private static readonly Vector2 m_fScreenSizeRef_Ads = new Vector2(0f, 50f);

    /// <summary>
    /// Get the orientation of the device.
    /// </summary>
    public static DeviceOrientation DeviceOrientationType
    {
        // Landscape only when width is strictly greater than height, so a square screen counts as
        // portrait.
        get {
            if(CM_Utils.ScreenWidth > CM_Utils.ScreenHeight)
            {
                return DeviceOrientation.ORIENTATION_LANDSCAPE;
            }
            else
            {
                return DeviceOrientation.ORIENTATION_PORTRAIT;
            }
        }
    }

    /// <summary>
    /// Get the screen size for a reference.
    /// </summary>	
    public static Vector2 RefScreenSize
    {
        get {
            // Picks the reference canvas the UI atlases were laid out for: 2276x1280 in landscape
            // and 800x1280 in portrait.
            if(DeviceOrientationType == DeviceOrientation.ORIENTATION_LANDSCAPE)
            {
                return m_fScreenSizeRef_Landscape;
            }
            else
            {
                return m_fScreenSizeRef_Portrait;
            }
        }
    }

    /// <summary>
    /// Get the aspect ratio for a reference.
    /// </summary>	
    public static float RefAspectRatio
    {
        get {
            // Both branches divide the long side by the short side, so the result is above 1.
            // Landscape gives 2276/1280 = 1.778125 and portrait gives 1280/800 = 1.6. This matches
            // how ActualAspectRatio measures the device, so the two can be compared directly.
            if(DeviceOrientationType == DeviceOrientation.ORIENTATION_LANDSCAPE)
            {
                return RefScreenSize.x / RefScreenSize.y;
            }
            else
            {
                return RefScreenSize.y / RefScreenSize.x;
            }
        }
    }

    /// <summary>
    /// Get reference game area aspect ratio
    /// </summary>
    public static float RefGameAreaAspectRatio
    {
        get {
            // Fixed at 1.4. GetAspectRatioSize uses it as the lower edge of SIZE_MEDIUM, which
            // sits below the reference ratio in both orientations.
            return 1.4f;
        }
    }

    /// <summary>
    /// Get the width of the current device screen.
    /// </summary>	
    public static float ScreenWidth
    {
        get {
            // When the CM_SPenPlugin instance exists, its reported width wins over Screen.width.
            // Every screen-derived value in this class goes through this property and
            // ScreenHeight, so the plugin's numbers then drive orientation, aspect ratio and
            // scale.
            if(CM_SPenPlugin.Instance() != null)
            {
                return CM_SPenPlugin.Instance().ScreenWidth;
            }
            return Screen.width;
        }
    }

    /// <summary>
    /// Get the height of the current device screen.
    /// </summary>	
    public static float ScreenHeight
    {
        get {
            // Follows the same source rule as ScreenWidth. Both properties check the same
            // instance, so width and height always come from one source and the aspect ratio stays
            // consistent.
            if(CM_SPenPlugin.Instance() != null)
            {
                return CM_SPenPlugin.Instance().ScreenHeight;
            }
            return Screen.height;
        }
    }

    /// <summary>
    /// Get the screen size of the current device.
    /// </summary>	
    public static Vector2 ScreenSize
    {
        get {
            // Combines the two properties above, so it follows the same plugin-first rule.
            return new Vector2(ScreenWidth, ScreenHeight);
        }
    }

    /// <summary>
    /// Get the aspect ratio of the current device screen.
    /// </summary>	
    public static float ActualAspectRatio
    {
        get {
            // Long side over short side, the same convention as RefAspectRatio. A 1136x640
            // landscape screen gives 1.775 and a 720x1280 portrait screen gives 1.778.
            if(DeviceOrientationType == DeviceOrientation.ORIENTATION_LANDSCAPE)
            {
                return ScreenWidth / ScreenHeight;
            }
            else
            {
                return ScreenHeight / ScreenWidth;
            }
        }
    }

    /// <summary>
    /// Get the landscape height normalized.
    /// </summary>	
    public static float LandscapeHeightNormalized
    {
        get {
            // Stays -1 until InitializeScreenStuff runs. After that it is 1, unless ads or a
            // landscape aspect mismatch lower it.
            return m_fLandscapeHeightNormalized;
        }
    }

    /// <summary>
    /// Get the landscape vertical offset normalized.
    /// </summary>	
    public static float LandscapeVerticalOffsetNormalized
    {
        get {
            // Also -1 before InitializeScreenStuff. Afterwards it is 0 in portrait without ads,
            // half the unused height in landscape, or the whole unused height when ads are on.
            return m_fLandscapeVerticalOffsetNormalized;
        }
    }

    /// <summary>
    /// Get the landscape height.
    /// </summary>	
    public static float LandscapeHeight
    {
        get {
            // Converts the normalized height into pixels of the current screen and adds a fixed 2.
            // With a 640-pixel height and a normalized height of 0.99824, it gives about 640.87.
            // Read before InitializeScreenStuff, it multiplies by -1 and gives -638.
            return CM_Utils.ScreenHeight * CM_Utils.LandscapeHeightNormalized + 2f;
        }
    }

    /// <summary>
    /// Get the scale factor.
    /// </summary>	
    public static float ScaleFactor
    {
        get {
            // Still -1 before InitializeScreenStuff. Afterwards it is the factor that maps
            // reference-canvas sizes onto the device, already reduced by
            // LandscapeHeightNormalized.
            return m_fScaleFactor;
        }
    }

    /// <summary>
    /// Return the text with the given id in the system language (english when the language is not supported).
    /// </summary>
    public static string GetLocalizedText(LocalizedText eTextId)
    {
        // Returned when the chosen table lacks the id, so a missing translation yields this marker
        // text instead of an exception.
        string strText = "############################ TEXT NOT FOUND";
        Dictionary<LocalizedText, string> dictTexts = null;

        // Only Italian, French, German and Spanish have their own tables. Every other language
        // reads the English table, including the extra languages GetLanguageSuffix knows.
        switch(Application.systemLanguage)
        {
        case SystemLanguage.Italian:
            dictTexts = m_sdictLocalizedText_Ita;
            break;
        case SystemLanguage.French:
            dictTexts = m_sdictLocalizedText_Fre;
            break;
        case SystemLanguage.German:
            dictTexts = m_sdictLocalizedText_Ger;
            break;
        case SystemLanguage.Spanish:
            dictTexts = m_sdictLocalizedText_Spa;
            break;
        default:
            dictTexts = m_sdictLocalizedText_Eng;
            break;
        }

        string strFoundText;
        // TryGetValue keeps an absent key from throwing. TEXT_NONE and TEXT_COUNT have no entries
        // in any table, so they always return the not-found text.
        if(dictTexts.TryGetValue(eTextId, out strFoundText))
        {
            strText = strFoundText;
        }

        return strText;
    }

	/// <summary>
	/// Return current size aspect ratio .
	/// </summary>
	/// <returns>Actual size of aspect ratio</returns>	
	public static AspectRatioSize GetAspectRatioSize()
	{
		// Starts as SIZE_MEDIUM, which is also the result when no branch matches. That happens
		// with a NaN ratio from a 0x0 screen, which compares false everywhere.
		AspectRatioSize eCurrent = AspectRatioSize.SIZE_MEDIUM;

		// Landscape compares against 1.778125 and 1.4. A 1136x640 screen gives 1.775, below the
		// reference, so SIZE_MEDIUM; 1024x768 gives 1.333, so SIZE_SMALL; 2400x1080 gives 2.22, so
		// SIZE_LARGE. Portrait compares against 1.6 instead.
		if(ActualAspectRatio >= RefAspectRatio)
		{
			eCurrent = AspectRatioSize.SIZE_LARGE;
		}
		else if(ActualAspectRatio < RefAspectRatio && ActualAspectRatio >= RefGameAreaAspectRatio)
		{
			eCurrent = AspectRatioSize.SIZE_MEDIUM;
		}
		else if(ActualAspectRatio < RefGameAreaAspectRatio)
		{
			eCurrent = AspectRatioSize.SIZE_SMALL;
		}

		return eCurrent;
	}

    /// <summary>
    /// Initialize screen parameters to be compared with the current ones. At the scene start.
    /// </summary>	
    public static void InitializeScreenStuff()
    {
        // Starts from full height. Only the ad branch or a landscape mismatch lowers it, so
        // portrait without ads keeps 1.
        m_fLandscapeHeightNormalized = 1f;
        // Ads take priority over orientation: when the ads flag on CM_GameConfig is set, the
        // landscape ratio branch below is skipped entirely.
        if(CM_GameConfig.Instance().UseAdMobPlugin == true)
        {
            // Starts from the full height in pixels and removes the 50-unit ad band from
            // m_fScreenSizeRef_Ads, converted to pixels below.
            float fActualHeightNormalized = ScreenSize.y;
            if(Screen.dpi > 0f)
            {
                // Scales the band by dpi over 160. At 320 dpi it removes 100 pixels, so a
                // 720-pixel height leaves 620 and a normalized height of 620/720 = 0.861.
                fActualHeightNormalized -= m_fScreenSizeRef_Ads.y * (Screen.dpi / 160f);
            }
            else
            {
                // Screen.dpi is 0 when the platform cannot report it, so the band is doubled as a
                // fallback, which also removes 100 pixels.
                fActualHeightNormalized -= m_fScreenSizeRef_Ads.y * 2f;
            }
            m_fLandscapeHeightNormalized = fActualHeightNormalized / ScreenSize.y;
        }
        else if(DeviceOrientationType == DeviceOrientation.ORIENTATION_LANDSCAPE)
        {
            // Ratio of the device aspect to the reference aspect. A 1024x768 screen gives
            // 1.333/1.778 = 0.75, so the reference layout fits in three quarters of the height.
            m_fLandscapeHeightNormalized = ActualAspectRatio / RefAspectRatio;
            // A device wider than the reference gives a ratio above 1. Inverting it keeps the
            // value at or below 1, so 2.22/1.778 = 1.25 becomes 0.8.
            if(m_fLandscapeHeightNormalized > 1f)
            {
                m_fLandscapeHeightNormalized = 1f / m_fLandscapeHeightNormalized;
            }
        }

        m_fLandscapeVerticalOffsetNormalized = 0f;
        if(CM_GameConfig.Instance().UseAdMobPlugin == true)
        {
            // With ads, the whole unused fraction becomes the offset, so the game area is pushed
            // fully to one side instead of centred. A height of 0.861 gives 0.139.
            m_fLandscapeVerticalOffsetNormalized = 1f - LandscapeHeightNormalized;
        }
        else if(DeviceOrientationType == DeviceOrientation.ORIENTATION_LANDSCAPE)
        {
            // Without ads, the unused fraction is split evenly to centre the area: 0.75 gives an
            // offset of 0.125 on each side.
            m_fLandscapeVerticalOffsetNormalized = (1f - LandscapeHeightNormalized) * 0.5f;
        }

        // The scale uses LandscapeHeightNormalized, so it must be computed after the height above
        // is settled.
        if(DeviceOrientationType == DeviceOrientation.ORIENTATION_LANDSCAPE)
        {
            // Landscape scales by height against the 1280 reference, so a 640-pixel height gives
            // 0.5.
            m_fScaleFactor = ScreenHeight / RefScreenSize.y;
        }
        else
        {
            // Portrait fits whichever side is tighter. A device proportionally taller than 1.6
            // scales by width: 720x1280 gives 720/800 = 0.9. A squatter device scales by height:
            // 768x1024 gives 1024/1280 = 0.8.
            if(ActualAspectRatio > RefAspectRatio)
            {
                m_fScaleFactor = ScreenWidth / RefScreenSize.x;
            }
            else
            {
                m_fScaleFactor = ScreenHeight / RefScreenSize.y;
            }
        }
        // Final shrink by the usable height. The 1136x640 landscape case ends at 0.5 * 0.99824 =
        // 0.499.
        m_fScaleFactor *= LandscapeHeightNormalized;
    }

    /// <summary>
    /// Returns if a cell is into a rectangle area centered in vCenterCell and with a given iCellRange.
    /// </summary>
    /// <param name="vCenterCell">Center cell.</param>
    /// <param name="vTargetCell">Target cell.</param>
    /// <param name="iCellRange">Cell range for the area.</param>
    public static bool IsIntoCellRange(Vector3 vCenterCell, Vector3 vTargetCell, int iCellRange)
	{
		bool bHit = false;
		// Inclusive square of side 2*iCellRange+1, tested on x and y only; z is ignored. With
		// centre (5,5) and range 1, (4,6) and (6,6) pass but (7,5) fails. Range 0 accepts only the
		// same x and y, and a negative range accepts nothing.
		if( vTargetCell.x >= vCenterCell.x - iCellRange &&
			vTargetCell.x <= vCenterCell.x + iCellRange &&
			vTargetCell.y >= vCenterCell.y - iCellRange &&
			vTargetCell.y <= vCenterCell.y + iCellRange)
		{
			bHit = true;
		}

		return bHit;
	}

	/// <summary>
	/// Returns child GameObject of a root GameObject by name, using recursive way.
	/// </summary>
	public static GameObject FindInChildren(GameObject rRootGameObject, string strChildName)
	{
		// Depth-first search in child order: each child is tested, then its whole subtree, before
		// the next sibling, and the loop stops at the first match. The root itself is never
		// compared, so a root carrying the sought name returns a matching descendant or null.
		GameObject rGameObjectFound = null;

		var count = rRootGameObject.transform.childCount;
		var t = rRootGameObject.transform;
		for(int i = 0; i < count && rGameObjectFound == null; ++i)
		{	
			var child = t.GetChild(i);
			if(child.name == strChildName)
			{
				rGameObjectFound = child.gameObject;
			}
			else
			{
				rGameObjectFound = FindInChildren(child.gameObject, strChildName);
			}
		}
		
		return rGameObjectFound;
    }
	
	/// <summary>
	/// Returns renderer of a root gameobject.
	/// </summary>
	public static Renderer FindRendererInChildren(GameObject rRootGameObject)
	{
		// Unlike FindInChildren, the root is checked first. The search then walks children depth
		// first and returns the first renderer it meets, using the legacy renderer shortcut
		// property.
		Renderer rRenderer = null;

		if(rRootGameObject.renderer != null)
		{
			rRenderer = rRootGameObject.renderer;
		}
		else
		{
			var count = rRootGameObject.transform.childCount;
			var t = rRootGameObject.transform;
			for(int i = 0; i < count && rRenderer == null; ++i)
			{
				var child = t.GetChild(i);
				// The child is tested here before recursing. The recursive call would check the
				// child's own renderer first anyway, so this only saves a call.
				if(child.renderer != null)
				{
					rRenderer = child.renderer;
				}
				else
				{
					rRenderer = FindRendererInChildren(child.gameObject);
				}
			}
		}
		
		return rRenderer;
	}

	/// <summary>
	/// Returns material of a root gameobject.
	/// </summary>
	public static Material FindMaterialInChildren(GameObject rRootGameObject, string strMaterialName, out Renderer rRenderer)
	{
		Material rFoundMaterial = null;

		// Only the first renderer found by FindRendererInChildren is searched. A matching material
		// on a later renderer in the hierarchy is not found.
		rRenderer = FindRendererInChildren(rRootGameObject);

		if(rRenderer != null)
		{
			// Reading renderer.materials gives per-renderer instances, which Unity names with an "
			// (Instance)" suffix, hence the suffixed comparison. So "Fur" matches an entry named
			// "Fur (Instance)".
			foreach(var item in rRenderer.materials)
			{
				if(item.name == strMaterialName + " (Instance)")
				{
					rFoundMaterial = item;
					break;
				}
			}
			
		}

		if(rFoundMaterial == null)
		{
			// On failure the out renderer is cleared as well, so callers get either both results
			// or neither.
			rRenderer = null;
		}
		
		return rFoundMaterial;
	}

    /// <summary>
    /// Return the length of the smell path before the given smell point.
    /// </summary>
    public static float GetDistanceFromOrigin(CM_SmellPoint rStartSmellPoint)
    {
        float fDistance = 0f;

        // Walks backwards through Prev links and adds each segment once. For A at (0,0,0), then B
        // at (3,4,0), then C at (3,4,2), starting at C sums 2 + 5 = 7. A null start, or a point
        // with no Prev, returns 0. A cycle in the Prev links would never end.
        for(CM_SmellPoint rSmellPoint = rStartSmellPoint; rSmellPoint != null; rSmellPoint = rSmellPoint.Prev)
        {
            if(rSmellPoint.Prev != null)
            {
                CM_SmellPoint rPrevSmellPoint = rSmellPoint.Prev;
                fDistance += Vector3.Distance(rPrevSmellPoint.Point, rSmellPoint.Point);
            }
        }

        return fDistance;
    }

    /// <summary>
    /// Swap the x and y components of the given vector.
    /// </summary>
    public static void SwapXY(ref Vector3 vVectorToSwap)
    {
        // Works in place through ref and leaves z untouched, so (1,2,3) becomes (2,1,3).
        float fTemp = vVectorToSwap.x;
        vVectorToSwap.x = vVectorToSwap.y;
        vVectorToSwap.y = fTemp;
    }

	/// <summary>
	/// Create AnimationCurve for each animationClip of the given object with the given name.
	/// </summary>
	public static bool CreateTextureAnimationCurves(GameObject rGameObject, string strMaterialName)
	{	
		// search material into animation or mesh
		Renderer rFoundRenderer = null;

        // The out renderer found here is the one whose GameObject name becomes the curve path in
        // AddAnimationCurve.
        Material rMaterial = FindMaterialInChildren(rGameObject, strMaterialName, out rFoundRenderer);
        
		if(rMaterial == null)
		{
			// Logs only in development builds, then reports failure without touching any clip.
			if(Debug.isDebugBuild)
            {
                Debug.Log("Il materiale " + strMaterialName + " non è stato trovato nell'oggetto " + rGameObject.name);
            }
			return false;
		}

		// rGameObject.animation must exist here. Each registered clip name is looked up, and
		// missing clips are skipped silently. The method returns true even if no curve is added.
		foreach(KeyValuePair<string, TextureAnimationData> pair in m_dictTexAnimaData)
		{
			AnimationClip rClip = rGameObject.animation.GetClip(pair.Key);
            if(rClip != null)
            {
                AddAnimationCurve(rFoundRenderer, rMaterial, rClip, pair.Value);
            }
		}

		return true;
	}

	/// <summary>
	/// Add an AnimationCurve to the given animation clip from the given material.
	/// </summary>
	private static void AddAnimationCurve(Renderer rRenderer, Material rMaterial, AnimationClip rAnimClip, TextureAnimationData rTexAnimData)
	{
        // Scaling the main texture to one cell makes the mesh show a single frame; the curves
        // below then only move the offset.
        rMaterial.SetTextureScale(m_strMainTextName, rTexAnimData.m_vFrameSize);
		
		float fTime = 0f;
		
		// Columns per row come from the cell width, truncated. Width 0.25 gives 4, while 0.3 gives
		// 3 and leaves a strip of the texture unused.
		int iMaxColumn = (int) (1 / rTexAnimData.m_vFrameSize.x);
		// One extra key per axis holds the last frame for a full step after that frame's own key.
		Keyframe[] arrayKeysX = new Keyframe[rTexAnimData.m_vFrames.Length + 1];
		Keyframe[] arrayKeysY = new Keyframe[rTexAnimData.m_vFrames.Length + 1];
		
		for(int i = 0; i < rTexAnimData.m_vFrames.Length; ++i)
		{
			// Index to cell: the column is the index modulo the column count, and the row is the
			// index divided by it. Rows count down from the top because texture v grows upwards.
			// With cell (0.25, 0.5), index 5 is column 1, row 1, offset (0.25, 0); index 0 gives
			// (0, 0.5).
			float fPosX = (rTexAnimData.m_vFrames[i] % iMaxColumn) * rTexAnimData.m_vFrameSize.x;
			float fPosY = 1.0f - rTexAnimData.m_vFrameSize.y - (rTexAnimData.m_vFrames[i] / iMaxColumn) * rTexAnimData.m_vFrameSize.y;
			
			arrayKeysX[i] = new Keyframe(fTime, fPosX);
			// An infinite in-tangent makes the curve jump to each key instead of blending. The
			// offset therefore snaps from cell to cell rather than sliding across the sheet; the y
			// key below does the same.
			arrayKeysX[i].inTangent = Mathf.Infinity;
			
			arrayKeysY[i] = new Keyframe(fTime, fPosY);
			arrayKeysY[i].inTangent = Mathf.Infinity;
			
			// Key times advance by the frame step, so n frames put their keys at 0 through (n-1) *
			// step.
			fTime += rTexAnimData.m_fFrameRate;
		}
		
		// The closing key repeats the last value at time n * step, so the last frame lasts as long
		// as the others. It indexes Length - 1, so an empty frame array throws here.
		arrayKeysX[rTexAnimData.m_vFrames.Length] = new Keyframe(fTime, arrayKeysX[rTexAnimData.m_vFrames.Length-1].value);
		arrayKeysX[rTexAnimData.m_vFrames.Length].inTangent = Mathf.Infinity;
		
		arrayKeysY[rTexAnimData.m_vFrames.Length] = new Keyframe(fTime, arrayKeysY[rTexAnimData.m_vFrames.Length-1].value);
		arrayKeysY[rTexAnimData.m_vFrames.Length].inTangent = Mathf.Infinity;
		
	
		AnimationCurve axCurveX = new AnimationCurve(arrayKeysX);
		AnimationCurve axCurveY = new AnimationCurve(arrayKeysY);
		
        // Binds both curves to the object named like the renderer's GameObject, relative to the
        // animated object, and drives the material offset. The curves take effect only if these
        // string paths match the hierarchy and the property name.
        rAnimClip.SetCurve(rRenderer.gameObject.name, typeof(Material), "_MainTex.offset.x", axCurveX);
        rAnimClip.SetCurve(rRenderer.gameObject.name, typeof(Material), "_MainTex.offset.y", axCurveY);
    }

    /// <summary>
    /// Return cpmputed coords given a Frame Size
    /// </summary>
    /// <param name='iFrameIndex'>
    ///  frame index 
    /// </param>
    public static Vector2 GetTextureOffset(Vector2 vFrameSize, int iFrameIndex)
    {
        Vector2 vOffset = Vector2.zero;

        // Same cell-to-offset mapping as AddAnimationCurve, for a single frame. Frame size (0.5,
        // 0.5) gives 2 columns, so index 3 is column 1, row 1, offset (0.5, 0). A cell width above
        // 1 truncates the column count to 0, and the integer modulo then throws.
        int iMaxColumn = (int) (1 / vFrameSize.x);

        vOffset.x = (iFrameIndex % iMaxColumn) * vFrameSize.x;
        vOffset.y = 1.0f - vFrameSize.y - (iFrameIndex / iMaxColumn) * vFrameSize.y;

        return vOffset;
    }

    /// <summary>
    /// Create an out-coming Vector3 interpolation using the given speed.
    /// Be aware that speed cannot exceed the double the distance between point to comport a smooth acceleration.
    /// </summary>
    public static void StartVector3Interpolation(Vector3 vFromPoint, Vector3 vToPoint, float fSpeed, float fStartTime, CM_Vector3Interpolator rInterpolator)
    {
        // Duration is distance over speed. From (0,0,0) to (6,8,0) at speed 4 the distance is 10,
        // so the interpolation ends 2.5 time units after fStartTime. fSpeed must not be zero;
        // equal points give an end time equal to the start.
        float fDistance = Vector3.Distance(vToPoint, vFromPoint);

        rInterpolator.SetInterpolationValues(vFromPoint, vToPoint, fStartTime, fStartTime + fDistance / fSpeed, CM_IntMethod.Options.OPT_NONE);
    }

    /// <summary>
    /// Create a out-coming Quaternion interpolation using the given speed as speed or as duration.
    /// </summary>
    public static void StartDirectionInterpolation(Transform rObjectTransform, Vector3 vLocalForward, Vector3 vLocalUp, Vector3 vPointToLook, Vector3 vWorldUp, float fSpeed, bool bSpeedAsTime, float fStartTime, CM_QuaternionInterpolator rInterpolator)
    {
        // The look-at rotation is multiplied on the left of the current rotation. It is therefore
        // applied on top of the object's present orientation, in world terms, rather than
        // replacing it.
        Quaternion qFinalRotation = LookAtRotationQuaternion(vLocalForward, vLocalUp, vPointToLook, vWorldUp) * rObjectTransform.rotation;
        float fSpeedToUse = fSpeed;
        if(bSpeedAsTime == true)
        {
            // When fSpeed is a duration, it is converted to degrees per unit time: a 90-degree
            // turn with fSpeed 0.5 becomes 180. Otherwise fSpeed is passed through unchanged as
            // the fourth argument.
            float fAngle = Quaternion.Angle(rObjectTransform.rotation, qFinalRotation);
            fSpeedToUse = fAngle / fSpeed;
        }
        rInterpolator.SetInterpolationValues(rObjectTransform.rotation, qFinalRotation, fStartTime, fSpeedToUse);
    }

    /// <summary>
    /// Use the equation: 
    ///		vStart + +(vEnd - vStart).normalized * f
    /// where f = [ |vEnd - vStart| / t ] * Time.fixedDeltaTime
    /// Using a speed ratio the magnitude of f could be increased or decreased. Used for brawl only.
    /// If fSpeedRatio is equal to 1f the result is the same of without it.
    /// </summary>
	public static Vector3 SpringInterpolationVector(Vector3 vStart, Vector3 vEnd, float fTime, float fSpeedRatio)
	{
		// Convenience overload that steps by Time.fixedDeltaTime, for calls made once per physics
		// step.
		return SpringInterpolationVector(vStart, vEnd, fTime, Time.fixedDeltaTime, fSpeedRatio);
	}

    /// <summary>
    /// Use the equation: vStart + +(vEnd - vStart).normalized * f
    /// where f = [ |vEnd - vStart| / t ] * Time.DeltaTime.
    /// Using a speed ratio the magnitude of f could be increased or decreased. Used for brawl only.
    /// If fSpeedRatio is equal to 1f the result is the same of without it.
    /// </summary>
	public static Vector3 SpringInterpolationVector(Vector3 vStart, Vector3 vEnd, float fTime, float fDeltaTime, float fSpeedRatio)
	{
        // Defaults to vEnd, so when the points already coincide the exact target comes back.
        Vector3 vInterpolationResult = vEnd;
		Vector3 vDistance = vEnd - vStart;
		// Mathf.Approximately treats a tiny gap as zero. This snaps to vEnd and avoids normalizing
		// a near-zero vector.
		if(!Mathf.Approximately(vDistance.magnitude, 0.0f))
		{	
			// Step length is the remaining distance over fTime, times the delta and the ratio.
			// Start (0,0,0), end (10,0,0), fTime 2, delta 0.02 and ratio 1 give k = 5, a step of
			// 0.1 and (0.1,0,0). Each call uses the current remaining distance, so repeated calls
			// slow down as the gap shrinks.
			float k = vDistance.magnitude / fTime;
			float fNewDistance = k * fDeltaTime * fSpeedRatio;
			// --> It's possible to use a speed ratio
			if(fNewDistance > vDistance.magnitude)
			{
				// Clamping to the full distance stops a large ratio or delta from overshooting
				// vEnd. In the example above, ratio 200 would ask for 20 and instead lands exactly
				// on (10,0,0).
				fNewDistance = vDistance.magnitude;
			}

			
			vDistance.Normalize();
			
			vInterpolationResult = vStart + vDistance * fNewDistance;
			
		}

        return vInterpolationResult;

	}

	/// <summary>
	/// Use the equation: fReturnValue = vStart + +(vEnd - vStart).normalized * f
	/// where f = [ |vEnd - vStart| / t ] * Time.DeltaTime
	/// </summary>
	public static float SpringInterpolationFloat(float fStart, float fEnd, float fTime)
	{
		// Float version that steps by Time.fixedDeltaTime like the vector overload, but without a
		// speed ratio.
		return SpringInterpolationFloat(fStart, fEnd, fTime, Time.fixedDeltaTime);
	}

    /// <summary>
    /// Use the equation: fReturnValue = vStart + +(vEnd - vStart).normalized * f
    /// where f = [ |vEnd - vStart| / t ] * Time.DeltaTime.
    /// </summary>
	public static float SpringInterpolationFloat(float fStart, float fEnd, float fTime, float fDeltaTime)
	{
		float fInterpolationResult = fEnd;
		float fDistance = fEnd - fStart;
		// A gap of 0.01 or less snaps straight to fEnd, so a value near its target settles instead
		// of creeping towards it forever.
		if(Mathf.Abs(fDistance) > 0.01f)
		{	
			// The sign stays with fDistance, so no normalization is needed. Start 1, end 0, fTime
			// 0.5 and delta 0.02 give k = -2, a step of -0.04 and a result of 0.96.
			float k = fDistance / fTime;
			float fNewDistance = k * fDeltaTime;
			// Comparing absolute values clamps overshoot in either direction.
			if(Mathf.Abs(fNewDistance) > Mathf.Abs(fDistance))
			{
				fNewDistance = fDistance;
			}
			
			fInterpolationResult = fStart + fNewDistance;
			
		}
		return fInterpolationResult;
	}
    /// <summary>
    /// Return 90° clockwise rotation on the z-axis in the (right) handed system. From (Matrix3x3) CM_Vector2.RotMat_HalfPi_Clockwise.
    /// </summary>
    public static Matrix4x4 RotMat_HalfPi_Clockwise
    {
        get
        {
            // Filled on first read only. Matrix4x4 is a struct, so callers receive a copy and
            // cannot alter the cached matrix.
            if(m_bRotMat_HalfPi_Clockwise_Initialized == false)
            {
                // The indexer is [row, column]. With m01 = 1 and m10 = -1, a point (x, y) maps to
                // (y, -x), turning (1,0) into (0,-1).
                m_mRotMat_HalfPi_Clockwise[0, 1] = 1f;
                m_mRotMat_HalfPi_Clockwise[1, 0] = -1f;
                m_mRotMat_HalfPi_Clockwise[2, 2] = 1f;

                m_bRotMat_HalfPi_Clockwise_Initialized = true;
            }
            return m_mRotMat_HalfPi_Clockwise;
        }
    }

    /// <summary>
    /// Return 90° counter-clockwise rotation on the z-axis in the (right) handed system. From (Matrix3x3) CM_Vector2.RotMat_HalfPi_CounterClockwise.
    /// </summary>
    public static Matrix4x4 RotMat_HalfPi_CounterClockwise
    {
        get
        {
            if(m_bRotMat_HalfPi_CounterClockwise_Initialized == false)
            {
                // Mirror of the clockwise entries: (x, y) maps to (-y, x), turning (1,0) into
                // (0,1).
                m_mRotMat_HalfPi_CounterClockwise[0, 1] = -1f;
                m_mRotMat_HalfPi_CounterClockwise[1, 0] = 1f;
                m_mRotMat_HalfPi_CounterClockwise[2, 2] = 1f;

                m_bRotMat_HalfPi_CounterClockwise_Initialized = true;
            }
            return m_mRotMat_HalfPi_CounterClockwise;
        }
    }
	/// <summary>
	/// Check the direction of rotation from the origin, viewed from an outside direction.
	/// </summary>
	public static DirectionLabels GetAngleDir(Vector3 vFromDir, Vector3 vToDir, Vector3 vUpDir)
	{
		DirectionLabels eAngleDir = DirectionLabels.DIR_NONE;

		// The sign of the cross product gives the sense of the turn: its normal points along
		// vUpDir for one sense and against it for the other. From (1,0,0) to (0,1,0) with up
		// (0,0,1), the dot is 1 and the result is DIR_WEST.
		Vector3 vNormaleVect = Vector3.Cross(vFromDir, vToDir);
		vNormaleVect.Normalize();
		float fCrossResult = Vector3.Dot(vNormaleVect, vUpDir);

		// Parallel or opposite directions give a zero cross product, a zero normal and a dot of 0,
		// which falls into the DIR_EAST branch. DIR_NONE comes back only when the dot is NaN.
		if(fCrossResult > 0.0f)
		{
			eAngleDir = DirectionLabels.DIR_WEST;
		}
		else if(fCrossResult <= 0.0)
		{
			eAngleDir = DirectionLabels.DIR_EAST;
		}

		return eAngleDir;			
	}

	/// <summary>
	/// 	Rounds an angle to a specific interval step.
	/// 	Ex: fAngle == 10 and fInterval == 30;	return 0.
	/// 	Ex: fAngle == 359 and fInterval == 45;	return 360.
	/// 
	/// 	All angle values are 360-degree normalized before comparison.
	/// </summary> 
	public static float RoundAngle(float fAngle, float fInterval)
	{
        // Only warns. A negative interval is still used after the wrap below.
        if(Debug.isDebugBuild && fInterval < 0f)
		{
			Debug.LogError("Attenzione intervallo minore di zero!");
		}

		// Wraps the angle into [0, 360): -30 becomes 330 and 725 becomes 5.
		fAngle -= Mathf.FloorToInt(fAngle / 360.0f) * 360.0f;
		// The interval wraps the same way, so 450 acts as 90 and exactly 360 becomes 0. Pass an
		// interval strictly between 0 and 360.
		fInterval -= Mathf.FloorToInt(fInterval / 360.0f) * 360.0f;

		// Rounds to the nearest multiple of the interval. 100 with interval 30 gives 3.33, so 90.
		// 350 with interval 60 gives 5.83, so 6 and 360, which means the top of the range returns
		// 360 rather than 0.
		int i = Mathf.RoundToInt(fAngle / fInterval);

		return i * fInterval;
	}

	/// <summary>
	/// Three cases:
	/// 	1) angle is between fHalfRange and 180.0f. Bring back to fHalfRnage.
	/// 	2) angle is between 180.0f and 360.0f - fHalfRange. Bring back to 360.0f - fHalfRange.
	/// 	3) angle is between fHalfRange and 360.0f - fHalfRange Do nothing.
	/// </summary>
	public static float ClampAngleIntoRange(float fAngle, float fHalfRange)
	{
		float fClampResult = fAngle;
		// Maps a 0..360 input into (-180, 180] so the range test is symmetric around 0: 350
		// becomes -10 and 200 becomes -160.
		float fAngleNormalized = (fAngle > 180.0f) ? fAngle - 360.0f : fAngle;

		// With half range 30, 100 clamps to 30 and 200 (as -160) clamps to 330. 350 (as -10) is
		// returned unchanged in its original 0..360 form.
		if(fAngleNormalized > fHalfRange)
		{
			fClampResult = fHalfRange; 
		}
		else if(fAngleNormalized < -fHalfRange)
		{
			fClampResult = 360.0f - fHalfRange; 
		}

		return fClampResult;
	}
	
	/// <summary>
	/// 	Return the clamped rotation of qRotation in the x,y,z range
	/// 	given by vRotationConstraints.
	/// </summary>
	public static Quaternion ClampRotation(Quaternion qRotation, Vector3 vRotationConstraints)
	{
		// Works per Euler component, so each constraint is a half range in degrees around 0 on
		// that axis. eulerAngles returns values in 0..360, which is what ClampAngleIntoRange
		// expects.
		Vector3 vEulerRotation = qRotation.eulerAngles;
		vEulerRotation.x = ClampAngleIntoRange(vEulerRotation.x, vRotationConstraints.x);
		vEulerRotation.y = ClampAngleIntoRange(vEulerRotation.y, vRotationConstraints.y);
		vEulerRotation.z = ClampAngleIntoRange(vEulerRotation.z, vRotationConstraints.z);

		return Quaternion.Euler(vEulerRotation);
	}

    /// <summary>
    /// Return distance form a point to the given ray
    /// </summary>
    public static float DistancePointFromRay(Ray vRay, Vector3 vPoint)
    {
        // Projects the point onto the ray's direction, which Ray keeps normalized, and measures
        // the distance to that foot point. The projection is not limited to the forward side, so
        // the ray acts as an infinite line. Origin (0,0,0), direction (1,0,0) and point (-3,4,0)
        // give foot (-3,0,0) and distance 4.
        Vector3 v = vPoint - vRay.origin;
        Vector3 w = Vector3.Dot(v, vRay.direction) * vRay.direction + vRay.origin;

        return Vector3.Distance(w, vPoint);
    }

	/// <summary>
	/// 	Check the distance between two point.
	/// </summary>
	public static bool PointsAreClose(Vector3 vFirstPoint, Vector3 vSecondPoint, float fDistanceThreshold)
	{
		bool bHit = false;
		
		// The test is strictly less than. Points exactly fDistanceThreshold apart are not close,
		// and a zero threshold never matches.
		if(Vector3.Distance(vFirstPoint, vSecondPoint) < fDistanceThreshold)
		{
			bHit = true;
		}
		
		return bHit;
	}
	
	/// <summary>
	/// Return a rotation Matrix4x4. On the value: m00 = right.x, m10 = right.y, m20 = right.z
	///												m01 = up.x, m11 = up.y, m21 = up.z 
	///												m02 = forward.x, m12 = forward.y, m22 = forward.z 
	/// </summary>
	public static Matrix4x4 LookAtRotationMatrix(Vector3 vLocalForward, Vector3 vLocalUp, Vector3 vTargetToLook, Vector3 vWorldUp)
	{
        // Right is Cross(up, forward), which gives +x for up +y and forward +z in Unity's
        // convention. The local axes are assumed perpendicular; only right is normalized.
        Vector3 vLocalRight = Vector3.Cross(vLocalUp, vLocalForward);
        vLocalRight = vLocalRight.normalized;
        
        // For a matrix post-multiply we define first: 
        // C(T(t0) R(r0, r1, r2) )= Mres1 
        // This rappresent the transformation from local frame to real world global frame. See global axis mutli-transformation.

        // This matrix rappresent the rotation from target frame to global frame.
        Matrix4x4 mRotationTargetFrameToGlobalFrame;
        mRotationTargetFrameToGlobalFrame = new Matrix4x4();
        // Local axes go into the rows here, which transposes the local basis. For orthonormal axes
        // this maps the local right, up and forward onto world x, y and z.
        mRotationTargetFrameToGlobalFrame.m00 = vLocalRight.x;        
        mRotationTargetFrameToGlobalFrame.m01 = vLocalRight.y; 
        mRotationTargetFrameToGlobalFrame.m02 = vLocalRight.z;
        
        mRotationTargetFrameToGlobalFrame.m10 = vLocalUp.x;
        mRotationTargetFrameToGlobalFrame.m11 = vLocalUp.y;
        mRotationTargetFrameToGlobalFrame.m12 = vLocalUp.z;

        mRotationTargetFrameToGlobalFrame.m20 = vLocalForward.x;
        mRotationTargetFrameToGlobalFrame.m21 = vLocalForward.y;
        mRotationTargetFrameToGlobalFrame.m22 = vLocalForward.z;
		
        // Now we need to adjust the reference frame because the alligned with the target.
        Vector3 vTargetForward = vTargetToLook.normalized;
        // Builds the target basis from the look direction and world up. These cross products are
        // not normalized, so the basis is orthonormal only when vWorldUp is a unit vector
        // perpendicular to vTargetToLook. A look direction parallel to vWorldUp gives zero
        // vectors.
        Vector3 vTargetRight = Vector3.Cross(vWorldUp, vTargetForward);
        Vector3 vTargetUp = Vector3.Cross(vTargetForward, vTargetRight);
        
        Matrix4x4 mRotationGlobalFrameToTargetFrame = new Matrix4x4();
        
        // Target axes go into the columns, mapping world x, y and z onto the target right, up and
        // forward.
        mRotationGlobalFrameToTargetFrame.m00 = vTargetRight.x; 
        mRotationGlobalFrameToTargetFrame.m10 = vTargetRight.y; 
        mRotationGlobalFrameToTargetFrame.m20 = vTargetRight.z;
        
        mRotationGlobalFrameToTargetFrame.m01 = vTargetUp.x; 
        mRotationGlobalFrameToTargetFrame.m11 = vTargetUp.y; 
        mRotationGlobalFrameToTargetFrame.m21 = vTargetUp.z;
        
        mRotationGlobalFrameToTargetFrame.m02 = vTargetForward.x; 
        mRotationGlobalFrameToTargetFrame.m12 = vTargetForward.y; 
        mRotationGlobalFrameToTargetFrame.m22 = vTargetForward.z;

        // For a column vector, the right-hand factor acts first: local forward becomes world z,
        // then world z becomes the target forward. The product therefore turns the local forward
        // onto the look direction.
        return mRotationGlobalFrameToTargetFrame * mRotationTargetFrameToGlobalFrame;
	}

    /// <summary>
    /// Returns a quaternion rappresentation of the rotation computed by LookAtRotationMatrix function.
    /// </summary>
    public static Quaternion LookAtRotationQuaternion(Vector3 vLocalForward, Vector3 vLocalUp, Vector3 vTargetToLook, Vector3 vWorldUp)
    {
        // Feeds the look-at matrix straight into CreateQuaternionFromMatrix.
        // StartDirectionInterpolation then multiplies the result onto the object's current
        // rotation.
        Matrix4x4 mRotationMatrix = LookAtRotationMatrix(vLocalForward, vLocalUp, vTargetToLook, vWorldUp);
        return CreateQuaternionFromMatrix(ref mRotationMatrix);
    }

	/// <summary>
	/// Create a Quaternion rappresentation of the rotation defined by the Matrix4x4.
    /// </summary>
	public static Quaternion CreateQuaternionFromMatrix(ref Matrix4x4 mRotation)
	{
        // To avoid matrix element by element {x=a.n+b.m+c.p;y=d.n+e.m+f.p;..} we use the Bonnet's algorithm.

        float qw = 0f;      // w
        float qx = 0f;      // x
        float qy = 0f;      // y
        float qz = 0f;      // z

        /* Problem: number stability. Choose the correct euclidean basis anchor. */
        float fTrace = mRotation.m00 + mRotation.m11 + mRotation.m22; // Compute trace - assuming q.w is correct
        // Branches on the largest of w, x, y and z, so the square root and the division by four
        // times that component work on a large number. Identity has trace 3 and gives w = 1. A
        // half turn about x has trace -1 and m00 = 1, so the second branch gives x = 1 and zeros
        // elsewhere.
        if(fTrace > 0f)
        {
            qw = Mathf.Sqrt(fTrace + 1f) * 0.5f;        // q.w is correct
            float fQuartoW = 1.0f / (4.0f * qw);        // Computed only once since it's the same
            qx = (mRotation.m21 - mRotation.m12) * fQuartoW;       // q.x
            qy = (mRotation.m02 - mRotation.m20) * fQuartoW;       // q.y
            qz = (mRotation.m10 - mRotation.m01) * fQuartoW;       // q.z
        }
        else if((mRotation.m00 > mRotation.m11) && (mRotation.m00 > mRotation.m22))
        {
            qx = Mathf.Sqrt(1.0f + mRotation.m00 - mRotation.m11 - mRotation.m22) * 0.5f;     // q.x is correct
            float fQuartoX = 1.0f / (4.0f * qx);   // Computed only once since it's the same
            qy = (mRotation.m01 + mRotation.m10) * fQuartoX;       // q.y
            qz = (mRotation.m02 + mRotation.m20) * fQuartoX;       // q.z
            qw = (mRotation.m21 - mRotation.m12) * fQuartoX;       // q.w
        }
        else if(mRotation.m11 > mRotation.m22)
        {
            qy = Mathf.Sqrt(1.0f + mRotation.m11 - mRotation.m00 - mRotation.m22) * 0.5f;   // q.y is correct
            float fQuartoY = 1.0f / (4.0f * qy);   // Computed only once since it's the same
            qx = (mRotation.m01 + mRotation.m10) * fQuartoY;       // q.x
            qz = (mRotation.m12 + mRotation.m21) * fQuartoY;       // q.z
            qw = (mRotation.m02 - mRotation.m20) * fQuartoY;       // q.w
        }
        else
        {
            qz = Mathf.Sqrt(1.0f + mRotation.m22 - mRotation.m00 - mRotation.m11) * 0.5f;   // q.z is correct
            float fQuartoZ = 1.0f / (4.0f * qz);    // Computed only once since it's the same
            qx = (mRotation.m02 + mRotation.m20) * fQuartoZ;       // q.x
            qy = (mRotation.m12 + mRotation.m21) * fQuartoZ;       // q.y
            qw = (mRotation.m10 - mRotation.m01) * fQuartoZ;       // q.w
        }

        // Only the upper-left 3x3 block is read. No normalization is done, so the quaternion is
        // unit length only if that block is a proper rotation.
        return new Quaternion(qx, qy, qz, qw);
    }

    /// <summary>
    /// Create a Quaternion rappresentation of the rotation defined by a multi-frame right-hand defined by: Right, Up, Forward vectors.
    /// </summary>
	public static Quaternion CreateQuaternionFromAxis(Vector3 vRight, Vector3 vUp, Vector3 vForward)
	{
		Matrix4x4 mRotation;
		mRotation = new Matrix4x4();
		// Axes go into columns, the same layout as the target half of LookAtRotationMatrix. Right
		// (1,0,0), up (0,1,0) and forward (0,0,1) give the identity quaternion.
		mRotation.m00 = vRight.x;          mRotation.m10 = vRight.y;        mRotation.m20 = vRight.z;
		mRotation.m01 = vUp.x;             mRotation.m11 = vUp.y;           mRotation.m21 = vUp.z;
		mRotation.m02 = vForward.x;        mRotation.m12 = vForward.y;      mRotation.m22 = vForward.z;
		
		return CreateQuaternionFromMatrix(ref mRotation);
	}

	/// <summary>
	/// Return the direction from a global rotation on the xy-plane.
	/// </summary>
	public static DirectionLabels GetDirectionLabelFromRotation(float fRotation)
	{
		DirectionLabels eDirectionLabel = DirectionLabels.DIR_NONE;
		
		// Degrees are measured counter-clockwise from +x (east) and wrapped into [0, 360) first.
		fRotation -= Mathf.FloorToInt(fRotation / 360.0f) * 360.0f;
		
		// Each label covers a 45-degree sector centred on its direction. 100 degrees gives 2.22,
		// so 2 and north. 350 gives 7.78, so 8, which case 8 folds back into east.
		int iDirectionRound = Mathf.RoundToInt(fRotation / 45.0f);	
		switch(iDirectionRound)
		{
		case 0:
		case 8:
			eDirectionLabel = DirectionLabels.DIR_EAST;
			break;
		case 1:
			eDirectionLabel = DirectionLabels.DIR_NORTH_EAST; 
			break;
		case 2:
			eDirectionLabel = DirectionLabels.DIR_NORTH;
			break;
		case 3:
			eDirectionLabel = DirectionLabels.DIR_NORTH_WEST;
			break;
		case 4:
			eDirectionLabel = DirectionLabels.DIR_WEST;
			break;
		case 5:
			eDirectionLabel = DirectionLabels.DIR_SOUTH_WEST;
			break;
		case 6:
			eDirectionLabel = DirectionLabels.DIR_SOUTH;
			break;
		case 7:
			eDirectionLabel = DirectionLabels.DIR_SOUTH_EAST;
			break;
		// Reached when the wrapped angle does not round into 0..8, for example with a NaN input.
		// It logs and leaves DIR_NONE.
		default:
			Debug.LogError("CM_Utils.GetDirectionLabelFromRotation(): errore inaspettato!" );
			break;
		}
		
		return eDirectionLabel;
	}
	
	/// <summary>
	/// Return the direction from an understandable vector.
	/// </summary>	
	public static DirectionLabels GetDirectionLabelFromVector(Vector3 vVectorDirection)
	{
		DirectionLabels eDirectionLabel = DirectionLabels.DIR_NONE;
		
		// Only x and y matter. A direction along z alone, or the zero vector, returns DIR_NONE.
		if(vVectorDirection.x != 0f || vVectorDirection.y != 0f) // check for non-zero x and y values
		{
			// Atan2 gives degrees in (-180, 180], and negatives shift by 360. So (0,-1,0) becomes
			// 270 and south, and (1,1,0) becomes 45 and north-east.
			float fRotation = Mathf.Atan2(vVectorDirection.y, vVectorDirection.x) * Mathf.Rad2Deg;	// using global-rotation scheme		
			fRotation = fRotation < 0f ? 360.0f + fRotation : fRotation;
			
			eDirectionLabel = GetDirectionLabelFromRotation(fRotation);		
		}
		
		return eDirectionLabel;
	}
	
	/// <summary>
	/// Return the normalized vector direction from a global rotation (Vector3(x, y, 0.0f))
	/// </summary>
	/// <param name="eDirectionLabel">
	/// </param>
	/// <returns>
	/// </returns>
	public static Vector3 Get8DirVectorFromDirectionLabel(DirectionLabels eDirectionLabel)
	{
		Vector3 vDirVector = Vector3.zero;
		
		switch(eDirectionLabel)
		{
		case DirectionLabels.DIR_EAST:
			vDirVector = new Vector3(1.0f, 0.0f, 0.0f);
			break;
		case DirectionLabels.DIR_NORTH_EAST:
			vDirVector = new Vector3(1.0f, 1.0f, 0.0f);
			break;
		case DirectionLabels.DIR_NORTH:
			vDirVector = new Vector3(0.0f, 1.0f, 0.0f);
			break;
		case DirectionLabels.DIR_NORTH_WEST:
			vDirVector = new Vector3(-1.0f, 1.0f, 0.0f);
			break;
		case DirectionLabels.DIR_WEST:
			vDirVector = new Vector3(-1.0f, 0.0f, 0.0f);
			break;
		case DirectionLabels.DIR_SOUTH_WEST:
			vDirVector = new Vector3(-1.0f, -1.0f, 0.0f);
			break;
		case DirectionLabels.DIR_SOUTH:
			vDirVector = new Vector3(0.0f, -1.0f, 0.0f) ;
			break;
		case DirectionLabels.DIR_SOUTH_EAST:
			vDirVector = new Vector3(1.0f, -1.0f, 0.0f);
			break;
		// DIR_NONE and any unlisted value log an error and continue with the zero vector.
		default:
			Debug.LogError("CM_Utils.Get8DirVectorFromDirectionLabel(): errore inaspettato!" );
			break;
		}
		
		// Normalizing turns the diagonals into unit vectors, for example about (0.707, 0.707, 0)
		// for north-east. For DIR_NONE the zero vector stays zero, since Normalize leaves a
		// near-zero vector at zero.
		vDirVector.Normalize();
		
		return vDirVector;
	}
	
	/// <summary>
	/// Return the normalized vector direction from an angular-rotation. Direction are limited in 8 direction.
	/// </summary>
	public static Vector3 Get8DirVectorFromRotation(float fRotation)
	{
		// Snaps any angle in degrees to one of eight unit vectors: 100 degrees yields north,
		// (0,1,0).
		DirectionLabels eDirectionLabel = GetDirectionLabelFromRotation(fRotation);
		return Get8DirVectorFromDirectionLabel(eDirectionLabel);
	}
	
	/// <summary>
	/// Return the normalized vector direction from an angular rotation.
	/// </summary>
	public static Vector3 GetDirectionVectorFromRotation(float fRotation)
	{		
		// Unlike the label helpers, fRotation here is in radians, since Mathf.Cos and Mathf.Sin
		// take radians. pi/2 gives (0,1,0), while 90 gives about (-0.45, 0.89, 0).
		return new Vector3(Mathf.Cos(fRotation), Mathf.Sin(fRotation), 0.0f).normalized;
	}

	/// <summary>
	/// Return the direction type (inpterpolation) from the direction label.
	/// </summary>
	public static DirectionTypes GetDirectionType(DirectionLabels eDirectionLabel)
	{
        // DIR_NONE and any unlisted label stay DIRTYPE_NONE.
        DirectionTypes eDirectionType = DirectionTypes.DIRTYPE_NONE;
		
		switch(eDirectionLabel)
		{
		case DirectionLabels.DIR_NORTH:
		case DirectionLabels.DIR_SOUTH:
			eDirectionType = DirectionTypes.DIRTYPE_VERTICAL;
			break;
		case DirectionLabels.DIR_EAST:
		case DirectionLabels.DIR_WEST: 
			eDirectionType = DirectionTypes.DIRTYPE_HORIZONTAL;
			break;
		case DirectionLabels.DIR_NORTH_EAST:
		case DirectionLabels.DIR_SOUTH_EAST:
		case DirectionLabels.DIR_SOUTH_WEST:
		case DirectionLabels.DIR_NORTH_WEST:
			eDirectionType = DirectionTypes.DIRTYPE_DIAGONAL;
			break;
		default:
			break;
		}
		
		return eDirectionType;
	}

    /// <summary>
    /// Returns the location of a ray-point intersection with a game plane.
    /// </summary>
    /// <param name="pPlane">Plane we desire to know the intersection.</param>
    /// <param name="vRayOrigin">Ray origin.</param>
    /// <param name="vRayDirection">Ray direction.</param>
    /// <returns></returns>
    public static Vector3 RayPlaneIntersection(Plane pPlane, Vector3 vRayOrigin, Vector3 vRayDirection)
	{
		// Normalizing first makes the distance from Plane.Raycast a world-space length along this
		// same vector.
		vRayDirection.Normalize();
        Ray vRay = new Ray(vRayOrigin, vRayDirection);

        float fResult = 0f;
        // The bool result is ignored. For a ray parallel to the plane the distance is 0, so the
        // origin comes back. For a ray pointing away, the distance is negative and the point lies
        // behind the origin on the line.
        pPlane.Raycast(vRay, out fResult);

        return vRayOrigin + vRayDirection * fResult;
    }

	/// <summary>
	/// Update the boundigns given the min and max points of an AABB referred to the given point.
	/// </summary>
	public static void UpdateAABB(Vector3 vPoint, ref Vector3 vCurrentMinPoint, ref Vector3 vCurrentMaxPoint)
	{
		// Each axis is widened independently, so min and max need not be points that were ever
		// passed in: (1,5,0) and (4,2,0) give min (1,2,0) and max (4,5,0).
		if(vPoint.x < vCurrentMinPoint.x)
		{
			vCurrentMinPoint.x = vPoint.x;
		}
		if(vPoint.y < vCurrentMinPoint.y)
		{
			vCurrentMinPoint.y = vPoint.y;
		}
		if(vPoint.z < vCurrentMinPoint.z)
		{
			vCurrentMinPoint.z = vPoint.z;
		}
		
		if(vPoint.x > vCurrentMaxPoint.x)
		{
			vCurrentMaxPoint.x = vPoint.x;
		}	
		if(vPoint.y > vCurrentMaxPoint.y)
		{
			vCurrentMaxPoint.y = vPoint.y;
		}
		if(vPoint.z > vCurrentMaxPoint.z)
		{
			vCurrentMaxPoint.z = vPoint.z;
		}
	}

	/// <summary>
	/// Compute the min and max points of the AABB holding all the given points.
	/// </summary>
	public static void ComputeAABB(ref List<Vector3> vPoints, ref Vector3 vMinPoint, ref Vector3 vMaxPoint)
	{
		// Seeding with the first point discards whatever the caller left in min and max. An empty
		// list skips both the seeding and the loop and leaves them as they were.
		if(vPoints.Count > 0)
		{
			vMinPoint = vPoints[0];
			vMaxPoint = vPoints[0];
		}
		foreach(Vector3 vPoint in vPoints)
		{
			UpdateAABB(vPoint, ref vMinPoint, ref vMaxPoint);
		}
	}
	
	/// <summary>
	/// Intersect two 2D-lines starting from two start points and a direction for each.
	/// </summary>
	public static bool LinesIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, out Vector2 pIntersection)
	{
		// Treats p1-p2 and p3-p4 as two segments given by their end points. The infinite lines are
		// intersected with the determinant formula, and the point is kept only if it lies within
		// both segments' coordinate ranges, end points included.
		pIntersection = Vector2.zero;
		
		float x1 = p1.x;
		float x2 = p2.x;
		float x3 = p3.x;
		float x4 = p4.x;
		float y1 = p1.y;
		float y2 = p2.y;
		float y3 = p3.y;
		float y4 = p4.y;
		
		float div = (x1 - x2)*(y3 - y4)-(y1 - y2)*(x3 - x4);
		
		// A near-zero determinant means parallel or collinear lines. These report no intersection,
		// even when collinear segments overlap.
		if(Mathf.Approximately(div, 0.0f))
		{
			return false;
		}	
		 
		
		float d1 = x1*y2 - y1*x2;
		float d2 = x3*y4 - y3*x4;
		
		// For p1 (0,0), p2 (2,2), p3 (0,2) and p4 (2,0): div = -8, d1 = 0 and d2 = -4, so px = (0
		// - 8)/-8 = 1 and py = 1, giving (1,1).
		float px = ( d1 * (x3-x4) - (x1-x2) * d2 ) / div;
		float py = ( d1 * (y3-y4) - (y1-y2) * d2 ) / div; 
		
		// Checks x against both segments, and the y check below does the same. A crossing outside
		// either segment returns false with pIntersection left at zero.
		if(px < Mathf.Min(x1,x2) || px > Mathf.Max(x1,x2) || px < Mathf.Min(x3,x4) || px > Mathf.Max(x3,x4))
		{
			return false;
		}
		if(py < Mathf.Min(y1,y2) || py > Mathf.Max(y1,y2) || py < Mathf.Min(y3,y4) || py > Mathf.Max(y3,y4))
		{
			return false;
		}
		
		pIntersection.x = px;
		pIntersection.y = py;
		
		return true;		
	}
	
	/// <summary>
	/// Return the integer layer mask from the desired layer.
	/// Ho to multi-layer? http://answers.unity3d.com/questions/8715/how-do-i-use-layermasks.html
	/// </summary>
	/// <param name="eLayerName">
	/// A <see cref="HitLayer"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public static int GetLayerMaskFromLayerName(HitLayer eLayerName)
	{
		int iLayerMask = 0;
		switch(eLayerName)
		{
		case HitLayer.LAYER_OBSTACLE:
			// Obstacles are layer 8 and agents are layer 9, one bit each. A mask for several
			// layers can be built by OR-ing these results.
			iLayerMask = 1 << 8;                             // --> 0000000100000000
			break;
		case HitLayer.LAYER_AGENT:
			iLayerMask = 1 << 9;                             // --> 0000001000000000
			break;
		case HitLayer.LAYER_ALL:
			iLayerMask = int.MaxValue;                       // --> all layers but the last one
			break;
		// LAYER_NONE and unlisted values leave the mask at 0, and any raycast using that mask hits
		// nothing.
		default:
			break;
		}

		return iLayerMask;
	}

	/// <summary>
	/// Check if the first obstacle in the way of a ray is a given tagged collider.
	/// </summary>
	/// <param name="vRay">
	/// A <see cref="Ray"/>
	/// </param>
	/// <param name="strTag">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public static bool CheckFirstHitFromRay(Ray vRay, string strTag)
	{
        RaycastHit rHitInfo;
		// Casts against every layer except 31 and discards the hit info.
		return CheckFirstHitFromRay(vRay, strTag, GetLayerMaskFromLayerName(HitLayer.LAYER_ALL), out rHitInfo);
	}

	/// <summary>
	/// Check if the first obstacle in the way of a ray is a given tagged collider but using a mask for collision layer detection.
	/// </summary>
	public static bool CheckFirstHitFromRay(Ray vRay, string strTag, int iLayerMask)
	{
		RaycastHit rHitInfo;
		return CheckFirstHitFromRay(vRay, strTag, iLayerMask, out rHitInfo);
	}


	/// <summary>
	/// Check if the first obstacle in the way of a ray is a given tagged collider.
	/// </summary>
    private static bool CheckFirstHitFromRay(Ray vRay, string strTag, int iLayerMask, out RaycastHit rHitInfo)
	{
		bool bTrueHit = false;
        // The cast length is unlimited, and only the nearest collider on the ray counts. A tagged
        // collider behind any other collider gives false, and a ray that hits nothing also gives
        // false.
        if(Physics.Raycast(vRay, out rHitInfo, Mathf.Infinity, iLayerMask))
		{
			// We hit something!! 

			if(rHitInfo.collider.tag == strTag)
			{
				bTrueHit = true;
			}
		}

		return bTrueHit;
	}

	/// <summary>
	/// Check if the first obstacle in the way of a ray from two points is a given tagged collider.
	/// </summary>
	public static bool CheckFirstHitFromPoints(Vector3 vFrom, Vector3 vTo, string strTag)
	{
        RaycastHit rHitInfo;
		// Same check as the masked overload, with every layer except 31 and the hit info
		// discarded.
		return CheckFirstHitFromPoints(vFrom, vTo, strTag, GetLayerMaskFromLayerName(HitLayer.LAYER_ALL), out rHitInfo);
	}

	/// <summary>
	/// Check if the first obstacle in the way of a ray from two points is a given tagged collider but using a mask for collision layer detection.
	/// </summary>
	public static bool CheckFirstHitFromPoints(Vector3 vFrom, Vector3 vTo, string strTag, int iLayerMask)
	{
		RaycastHit rHitInfo;
		return CheckFirstHitFromPoints(vFrom, vTo, strTag, iLayerMask, out rHitInfo);
	}

	/// <summary>
	/// Check if the first obstacle in the way of a ray from two points is a given tagged collider.
	/// </summary>
    public static bool CheckFirstHitFromPoints(Vector3 vFrom, Vector3 vTo, string strTag, int iLayerMask, out RaycastHit rHitInfo)
	{
		bool bTrueHit = false;

		// The direction is normalized and the cast length is the distance between the points.
		// Colliders beyond vTo are ignored, while anything between the points blocks the check.
		Vector3 vDirection = vTo - vFrom;
		vDirection.Normalize();
		
        if(Physics.Raycast(vFrom, vDirection, out rHitInfo, Vector3.Distance(vTo, vFrom), iLayerMask))
		{
			// We hit something!!

			if(rHitInfo.collider.tag == strTag)
			{
				bTrueHit = true;
			}
		}

		return bTrueHit;
	}

    /// <summary>
    /// Append in a list all the collider found starting from a ray defined by origin and direction.
    /// </summary>
    public static List<RaycastHit> CheckAllHitsFromRay(Vector2 vOrigin, Vector3 vDirection, float fDistance, string strTag, int iLayerMask)
    {
        List<RaycastHit> vHits = new List<RaycastHit>();

        // The origin is a Vector2, so it becomes a Vector3 with z = 0 for both the cast and the
        // distance sort. RaycastAll returns hits in no guaranteed order, hence the sort below.
        RaycastHit[] aux = Physics.RaycastAll(vOrigin, vDirection, fDistance, iLayerMask);

        // bubble sort 
        bool c = true;
        // Bubble sort by distance from the origin, nearest first. Full passes repeat until one
        // pass swaps nothing.
        while( c == true)
        {
            c = false;
            for(int i = 1; i < aux.Length; ++i)
            {
                // If distance between previous hit and representative point is less of the previous distance, swap them!
                if(Vector3.Distance(vOrigin, aux[i].point) < Vector3.Distance(vOrigin, aux[i - 1].point))
                {
                    RaycastHit g = aux[i - 1];
                    aux[i - 1] = aux[i];
                    aux[i] = g;

                    c = true;
                }
            }
        }

        // remove entities if a wall is close
        for(int i = 0; i < aux.Length; ++i)
        {
            // Keeps the leading run of hits tagged strTag and stops at the first other tag. Tagged
            // at 2, other at 3 and tagged at 5 returns only the hit at 2. An empty result means
            // either nothing was hit or the nearest hit had another tag.
            if(aux[i].collider.tag == strTag)
            {
                vHits.Add(aux[i]);
            }
            else
            {
                // stop to add entities into list
                break;
            }
        }

        return vHits;
    }

    /// <summary>
    /// Return the suffix of the system language used for localized resources (english when not supported).
    /// </summary>
    public static string GetLanguageSuffix()
    {
        // English is the default. This switch knows more languages than GetLocalizedText, so a
        // Japanese system gets "_jp" resources but English text from that method.
        string strSuffix = "_en";

        switch(Application.systemLanguage)
        {
        case SystemLanguage.Italian:
            strSuffix = "_it";
            break;
        case SystemLanguage.French:
            strSuffix = "_fr";
            break;
        case SystemLanguage.German:
            strSuffix = "_ge";
            break;
        case SystemLanguage.Spanish:
            strSuffix = "_sp";
            break;
        case SystemLanguage.Japanese:
            strSuffix = "_jp";
            break;
        case SystemLanguage.Korean:
            strSuffix = "_ko";
            break;
        case SystemLanguage.Portuguese:
            strSuffix = "_po";
            break;
        case SystemLanguage.Russian:
            strSuffix = "_ru";
            break;
        case SystemLanguage.Turkish:
            strSuffix = "_tu";
            break;
        case SystemLanguage.Arabic:
            strSuffix = "_ar";
            break;
        case SystemLanguage.Chinese:
            strSuffix = "_ch";
            break;
        default:
            break;
        }

        return strSuffix;
    }

    /// <summary>
    /// Draws a plus sign of total length fLength, centred on vPoint in the xy plane, for one frame.
    /// Debug.DrawLine lines show in the Scene view.
    /// </summary>
    public static void DrawCross(Vector3 vPoint, float fLength, Color color)
    {
        float fHalfLength = fLength * 0.5f;

        Debug.DrawLine(vPoint - Vector3.right * fHalfLength, vPoint + Vector3.right * fHalfLength, color);
        Debug.DrawLine(vPoint - Vector3.up * fHalfLength, vPoint + Vector3.up * fHalfLength, color);
    }

    /// <summary>
    /// Connects the four corners in order bottom, right, top, left, so any quad works, not only
    /// axis-aligned ones. Duration 0 shows it for one frame, with depth testing on.
    /// </summary>
    public static void DrawRect(Vector3 vLeftBottom, Vector3 vRightBottom, Vector3 vLeftTop, Vector3 vRightTop, Color color)
    {
        Debug.DrawLine(vLeftBottom, vRightBottom, color, 0f);
        Debug.DrawLine(vRightBottom, vRightTop, color, 0f);
        Debug.DrawLine(vRightTop, vLeftTop, color, 0f);
        Debug.DrawLine(vLeftTop, vLeftBottom, color, 0f);
    }

    /// <summary>
    /// Axis-aligned version. It builds the other two corners from the x of one point and the y of
    /// the other, and flattens everything to z = 0. Depth testing is off, so the lines show through
    /// geometry.
    /// </summary>
    public static void DrawRect(Vector3 vLeftBottom, Vector3 vRightTop, Color color)
    {
        Debug.DrawLine(new Vector3(vLeftBottom.x, vLeftBottom.y, 0f), new Vector3(vRightTop.x, vLeftBottom.y, 0f), color, 0f, false);
        Debug.DrawLine(new Vector3(vRightTop.x, vLeftBottom.y, 0f), new Vector3(vRightTop.x, vRightTop.y, 0f), color, 0f, false);
        Debug.DrawLine(new Vector3(vLeftBottom.x, vRightTop.y, 0f), new Vector3(vRightTop.x, vRightTop.y, 0f), color, 0f, false);
        Debug.DrawLine(new Vector3(vLeftBottom.x, vLeftBottom.y, 0f), new Vector3(vLeftBottom.x, vRightTop.y, 0f), color, 0f, false);
    }

    /// <summary>
    /// The Rect's min and max corners feed the two-point overload, so the drawing sits at z = 0.
    /// </summary>
    public static void DrawRect(Rect rect, Color color)
    {
        DrawRect(new Vector3(rect.xMin, rect.yMin, 0f), new Vector3(rect.xMax, rect.yMax, 0f), color);
    }

    /// <summary>
    /// Draws an L of length fCornerLength at each corner, pointing inward along the edges. Both
    /// step vectors come from the bottom and left edges and are reused at every corner, so the
    /// marks follow the edges only for parallelogram corner sets.
    /// </summary>
    public static void DrawCorners(Vector3 vLeftBottom, Vector3 vRightBottom, Vector3 vLeftTop, Vector3 vRightTop, float fCornerLength, Color color)
    {
        Vector3 rectDir_x = (vRightBottom - vLeftBottom).normalized * fCornerLength;
        Vector3 rectDir_y = (vLeftTop - vLeftBottom).normalized * fCornerLength;

        Debug.DrawLine(vLeftBottom, vLeftBottom + rectDir_x, color, 0f, false);
        Debug.DrawLine(vLeftBottom, vLeftBottom + rectDir_y, color, 0f, false);

        Debug.DrawLine(vRightBottom - rectDir_x, vRightBottom, color, 0f, false);
        Debug.DrawLine(vRightBottom, vRightBottom + rectDir_y, color, 0f, false);

        Debug.DrawLine(vLeftTop, vLeftTop + rectDir_x, color, 0f, false);
        Debug.DrawLine(vLeftTop - rectDir_y, vLeftTop, color, 0f, false);

        Debug.DrawLine(vRightTop - rectDir_x, vRightTop, color, 0f, false);
        Debug.DrawLine(vRightTop - rectDir_y, vRightTop, color, 0f, false);
    }

    /// <summary>
    /// Axis-aligned corners around vCenter. Width 4 and height 2 put them at x ±2 and y ±1 from the
    /// centre, keeping vCenter's z.
    /// </summary>
    public static void DrawCorners(Vector3 vCenter, float fWidth, float fHeight, float fCornerLength, Color color)
    {
        float fHalfWidth = fWidth * 0.5f;
        float fHalfHeight = fHeight * 0.5f;
        Vector3 vLeftBottom = vCenter + new Vector3(-fHalfWidth, -fHalfHeight, 0f);
        Vector3 vRightBottom = vCenter + new Vector3(fHalfWidth, -fHalfHeight, 0f);
        Vector3 vLeftTop = vCenter + new Vector3(-fHalfWidth, fHalfHeight, 0f);
        Vector3 vRightTop = vCenter + new Vector3(fHalfWidth, fHalfHeight, 0f);

        DrawCorners(vLeftBottom, vRightBottom, vLeftTop, vRightTop, fCornerLength, color);
    }

    public enum AdvertismentType
    {
        ADVERTISEMENT_NONE = -1,
        ADVERTISEMENT_ON = 0,
    }

    /// <summary>
    /// Results of GetAspectRatioSize, ordered so that a larger value means a wider screen relative
    /// to the reference.
    /// </summary>
    public enum AspectRatioSize
    {
        SIZE_SMALL = 0,
        SIZE_MEDIUM = 1,
        SIZE_LARGE = 2,
    }

    public enum AxisLabel
    {
        AXIS_NONE = -1,
        AXIS_UP = 0,
        AXIS_DOWN = 1,
        AXIS_RIGHT = 2,
        AXIS_LEFT = 3,
        AXIS_FORWARD = 4,
        AXIS_BACK = 5,
    }

    /// <summary>
    /// Returned by DeviceOrientationType; a square screen reports ORIENTATION_PORTRAIT.
    /// </summary>
    public enum DeviceOrientation
    {
        ORIENTATION_LANDSCAPE = 0,
        ORIENTATION_PORTRAIT = 1,
    }

    /// <summary>
    /// These numeric values do not follow the 45-degree sector order used by
    /// GetDirectionLabelFromRotation. Casting a sector index straight to this type gives the wrong
    /// label: sector 0 is east, while DIR_EAST is 1.
    /// </summary>
    public enum DirectionLabels
    {
        DIR_NONE = -1,
        DIR_NORTH = 0,
        DIR_EAST = 1,
        DIR_SOUTH = 2,
        DIR_WEST = 3,
        DIR_NORTH_EAST = 4,
        DIR_SOUTH_EAST = 5,
        DIR_SOUTH_WEST = 6,
        DIR_NORTH_WEST = 7,
    }

    /// <summary>
    /// Grouping produced by GetDirectionType from DirectionLabels.
    /// </summary>
    public enum DirectionTypes
    {
        DIRTYPE_NONE = -1,
        DIRTYPE_HORIZONTAL = 0,
        DIRTYPE_VERTICAL = 1,
        DIRTYPE_DIAGONAL = 2,
    }

    /// <summary>
    /// Values step by 10, leaving room for other depths in between.
    /// </summary>
    public enum GUIDepth
    {
        GUI_LOADING = 10,
        GUI_SCORE = 20,
        GUI_PAUSE = 30,
        GUI_HUD = 40,
        GUI_MAINMENUPAGE = 50,
    }

    /// <summary>
    /// Inputs to GetLayerMaskFromLayerName. The enum values are not layer numbers themselves:
    /// LAYER_OBSTACLE is 0 but maps to layer 8.
    /// </summary>
    public enum HitLayer
    {
        LAYER_NONE = -1,
        LAYER_OBSTACLE = 0,
        LAYER_AGENT = 1,
        LAYER_ALL = 2,
    }

    /// <summary>
    /// TEXT_COUNT is a count sentinel and, like TEXT_NONE, has no entry in the language tables.
    /// </summary>
    public enum LocalizedText
    {
        TEXT_NONE = -1,
        TEXT_IAP_BLOCKED_CONTENT = 0,
        TEXT_COUNT = 1,
    }

    /// <summary>
    /// Every id from MSID_MOUSE_BEGIN to MSID_FEEDBACK_MIDDLE has a name in m_sdictMotionSetNames,
    /// and MSID_COUNT equals the number of those ids.
    /// </summary>
    public enum MotionSetId
    {
        MSID_NONE = -1,
        MSID_MOUSE_BEGIN = 0,
        MSID_MOUSE_BEGIN_MAZE = 1,
        MSID_MOUSE_WALK_NORMAL = 2,
        MSID_MOUSE_RUN_NORMAL = 3,
        MSID_MOUSE_WALK_SCARED = 4,
        MSID_MOUSE_RUN_SCARED = 5,
        MSID_MOUSE_IDLE = 6,
        MSID_MOUSE_SEARCH = 7,
        MSID_MOUSE_CATCHED = 8,
        MSID_MOUSE_WIN = 9,
        MSID_CAT_IDLE = 10,
        MSID_CAT_IDLE_AWAKE = 11,
        MSID_CAT_IDLE_ALERT = 12,
        MSID_CAT_ATTACK = 13,
        MSID_CAT_JUMP = 14,
        MSID_CAT_STOMP = 15,
        MSID_CAT_SCARED = 16,
        MSID_CAT_FUUU = 17,
        MSID_DOG_IDLE = 18,
        MSID_DOG_ALERT = 19,
        MSID_DOG_BARK = 20,
        MSID_RAT_IDLE = 21,
        MSID_RAT_IDLE_WALK = 22,
        MSID_RAT_WALK_NORMAL = 23,
        MSID_RAT_RUN_NORMAL = 24,
        MSID_RAT_WALK_SCARED = 25,
        MSID_RAT_RUN_SCARED = 26,
        MSID_RAT_SEARCH = 27,
        MSID_RAT_WIN = 28,
        MSID_DOOR_CLOSE = 29,
        MSID_DOOR_OPEN = 30,
        MSID_DOOR_CLOSED = 31,
        MSID_DOOR_OPENED = 32,
        MSID_FAN_GO_ON = 33,
        MSID_FAN_GO_OFF = 34,
        MSID_FAN_ON = 35,
        MSID_FAN_OFF = 36,
        MSID_FEEDBACK_ENTER = 37,
        MSID_FEEDBACK_EXIT = 38,
        MSID_FEEDBACK_MIDDLE = 39,
        MSID_COUNT = 40,
    }

    /// <summary>
    /// MUSICID_COUNT equals the number of real ids, and all of them appear in m_sdictMusicNames.
    /// </summary>
    public enum MusicId
    {
        MUSICID_NONE = -1,
        MUSICID_MENU = 0,
        MUSICID_WORLD0_EDIT = 1,
        MUSICID_WORLD0_RUN = 2,
        MUSICID_WORLD0_MAZE_EDIT = 3,
        MUSICID_WORLD0_MAZE_RUN = 4,
        MUSICID_RESULTS = 5,
        MUSICID_JINGLE_START = 6,
        MUSICID_JINGLE_WIN = 7,
        MUSICID_JINGLE_LOSE = 8,
        MUSICID_COUNT = 9,
    }

    public enum PlatformFamily
    {
        FAMILY_NONE = -1,
        FAMILY_SPEN = 0,
        FAMILY_TOUCH = 1,
        FAMILY_MOUSE_KEYBOARD = 2,
        FAMILY_GAMEPAD = 3,
    }

    public enum PlatformFamilySize
    {
        VERSION_NONE = -1,
        VERSION_NATIVE = 0,
        VERSION_SPEN = 1,
        VERSION_TOUCH = 2,
    }

    /// <summary>
    /// Entry order in m_sdictSoundNames differs from these values, but lookups go by key, so that
    /// order does not matter. SOUNDID_COUNT is one past the last id.
    /// </summary>
    public enum SFXId
    {
        SFX_NONE = -1,
        SFX_LEVEL_BEGIN = 0,
        SFX_LEVEL_END_GAME_OVER = 1,
        SFX_LEVEL_END_WIN = 2,
        SFX_BRAWL_GENERIC = 3,
        SFX_MOUSE_SQUIT_VAR0 = 4,
        SFX_MOUSE_SQUIT_VAR1 = 5,
        SFX_MOUSE_SQUIT_VAR2 = 6,
        SFX_MOUSE_SQUIT_VAR3 = 7,
        SFX_MOUSE_SQUIT_VAR4 = 8,
        SFX_MOUSE_SNIFF_VAR1 = 9,
        SFX_MOUSE_SNIFF_VAR2 = 10,
        SFX_MOUSE_WALK_STEP_VAR0 = 11,
        SFX_MOUSE_WALK_STEP_VAR1 = 12,
        SFX_MOUSE_WALK_STEP_VAR2 = 13,
        SFX_MOUSE_WALK_STEP_VAR3 = 14,
        SFX_MOUSE_WALK_STEP_VAR4 = 15,
        SFX_MOUSE_RUN_STEP_VAR0 = 16,
        SFX_MOUSE_RUN_STEP_VAR1 = 17,
        SFX_MOUSE_RUN_STEP_VAR2 = 18,
        SFX_MOUSE_RUN_STEP_VAR3 = 19,
        SFX_MOUSE_RUN_STEP_VAR4 = 20,
        SFX_MOUSE_SQUIT_RUN_SCARED = 21,
        SFX_MOUSE_SQUIT_RUN = 22,
        SFX_MOUSE_SQUIT_SEARCH = 23,
        SFX_MOUSE_BONK_SEARCH = 24,
        SFX_MOUSE_CLAP_SEARCH = 25,
        SFX_MOUSE_SQUIT_WIN_VAR1 = 26,
        SFX_MOUSE_SQUIT_WIN_VAR2 = 27,
        SFX_MOUSE_WOOSH_WIN = 28,
        SFX_MOUSE_SGUINCH_WIN = 29,
        SFX_MOUSE_SQUIT_BEGIN = 30,
        SFX_MOUSE_SQUIT2_BEGIN = 31,
        SFX_MOUSE_SQUIT_STRONG_GAMEOVER = 32,
        SFX_MOUSE_SQUIT_WEAK_GAMEOVER = 33,
        SFX_MOUSE_BUMP_STRONG_GAMEOVER = 34,
        SFX_MOUSE_BUMP_WEAK_GAMEOVER = 35,
        SFX_MOUSE_WOOSH_GAMEOVER = 36,
        SFX_MOUSE_KNIFEFORK_GAMEOVER = 37,
        SFX_MOUSE_PLUG_BEGIN = 38,
        SFX_MOUSE_UNCAP_WEAK_BEGIN = 39,
        SFX_MOUSE_TINTIN_BEGIN = 40,
        SFX_MOUSE_UNCAP_STRONG_BEGIN = 41,
        SFX_MOUSE_SQUIT_WELCOME_BEGIN = 42,
        SFX_MOUSE_BOING_BEGIN = 43,
        SFX_MOUSE_BOING2_BEGIN = 44,
        SFX_MOUSE_WOOSH_BEGIN = 45,
        SFX_MOUSE_SHEATHE_BEGIN = 46,
        SFX_MOUSE_CHEESE_REACHED = 47,
        SFX_MOUSE_TINTIN_FORK_BEGIN = 48,
        SFX_MOUSE_TINTIN_KNIFE_BEGIN = 49,
        SFX_CAT_IDLE = 50,
        SFX_CAT_IDLE_AWAKE = 51,
        SFX_CAT_IDLE_ALERT = 52,
        SFX_CAT_ATTACK = 53,
        SFX_CAT_JUMP = 54,
        SFX_CAT_STOMP = 55,
        SFX_CAT_SCARED = 56,
        SFX_CAT_FUUU = 57,
        SFX_DOG_BREATHE_IN = 58,
        SFX_DOG_BREATHE_OUT = 59,
        SFX_DOG_ALERT = 60,
        SFX_DOG_BARK_VAR0 = 61,
        SFX_DOG_BARK_VAR1 = 62,
        SFX_DOG_BARK_VAR2 = 63,
        SFX_RAT_GROWL_VAR1 = 64,
        SFX_RAT_GROWL_VAR2 = 65,
        SFX_RAT_GROWL_VAR3 = 66,
        SFX_RAT_SNIFF_VAR1 = 67,
        SFX_RAT_SNIFF_VAR2 = 68,
        SFX_RAT_WALK_STEP_VAR0 = 69,
        SFX_RAT_WALK_STEP_VAR1 = 70,
        SFX_RAT_WALK_STEP_VAR2 = 71,
        SFX_RAT_WALK_STEP_VAR3 = 72,
        SFX_RAT_WALK_STEP_VAR4 = 73,
        SFX_RAT_RUN_STEP_VAR0 = 74,
        SFX_RAT_RUN_STEP_VAR1 = 75,
        SFX_RAT_RUN_STEP_VAR2 = 76,
        SFX_RAT_RUN_STEP_VAR3 = 77,
        SFX_RAT_RUN_STEP_VAR4 = 78,
        SFX_RAT_GROWL_RUN_SCARED = 79,
        SFX_RAT_GROWL_RUN = 80,
        SFX_RAT_GROWL_SEARCH = 81,
        SFX_RAT_CLAP_SEARCH = 82,
        SFX_RAT_GROWL_WIN_VAR1 = 83,
        SFX_RAT_GROWL_WIN_VAR2 = 84,
        SFX_DOOR_OPEN = 85,
        SFX_DOOR_CLOSE = 86,
        SFX_FAN_GO_ON = 87,
        SFX_FAN_GO_OFF = 88,
        SFX_FAN_ON = 89,
        SFX_BUTTON_PRESSED = 90,
        SFX_DRAWING_SMELLSTRONG_TOUCH_VAR0 = 91,
        SFX_DRAWING_SMELLSTRONG_TOUCH_VAR1 = 92,
        SFX_DRAWING_SMELLSTRONG_TOUCH_VAR2 = 93,
        SFX_DRAWING_SMELLSTRONG_TOUCH_VAR3 = 94,
        SFX_DRAWING_SMELLSTRONG_TOUCH_VAR4 = 95,
        SFX_DRAWING_SMELLWEAK_TOUCH_VAR0 = 96,
        SFX_DRAWING_SMELLWEAK_TOUCH_VAR1 = 97,
        SFX_DRAWING_SMELLWEAK_TOUCH_VAR2 = 98,
        SFX_DRAWING_SMELLWEAK_TOUCH_VAR3 = 99,
        SFX_DRAWING_SMELLWEAK_TOUCH_VAR4 = 100,
        SFX_DRAWING_SMELLFAST_TOUCH_VAR0 = 101,
        SFX_DRAWING_SMELLFAST_TOUCH_VAR1 = 102,
        SFX_DRAWING_SMELLFAST_TOUCH_VAR2 = 103,
        SFX_DRAWING_SMELLFAST_TOUCH_VAR3 = 104,
        SFX_DRAWING_SMELLFAST_TOUCH_VAR4 = 105,
        SFX_DRAWING_WRONG_TOUCH = 106,
        SFX_HUD_BUTTON_PRESSED = 107,
        SFX_HUD_SCREENSHOT = 108,
        SFX_HUD_FASTFORWARD_LOOP = 109,
        SFX_HIDDENOBJECT_FOUND = 110,
        SFX_HUD_TUTORIAL_RESULT_RIGHT = 111,
        SFX_HUD_TUTORIAL_RESULT_WRONG = 112,
        SFX_HUD_SMELLBAR_STAR_GO_OFF = 113,
        SFX_HUD_SMELLBAR_STAR_GO_ON = 114,
        SFX_GUI_BUTTON_PRESSED = 115,
        SFX_GUI_NEXTPAGE = 116,
        SFX_GUI_PREVPAGE = 117,
        SFX_EXCLUSIVE_SCORE = 118,
        SFX_STAR_1_AWARD = 119,
        SFX_STAR_2_AWARD = 120,
        SFX_STAR_3_AWARD = 121,
        SFX_VACUUM_VAR0 = 122,
        SFX_VACUUM_VAR1 = 123,
        SFX_VACUUM_VAR2 = 124,
        SFX_VACUUM_VAR3 = 125,
        SFX_VACUUM_VAR4 = 126,
        SFX_TIME_BETTER = 127,
        SFX_HUD_EMPTY = 128,
        SFX_BUTTON_DRAWING = 129,
        SFX_ACHIEVEMENT_UNLOCKED = 130,
        SOUNDID_COUNT = 131,
    }

    public enum SocialGamingType
    {
        SOCIAL_NONE = -1,
        SOCIAL_NATIVE = 0,
    }

    /// <summary>
    /// One enum covers several groups: object names, animation names, scene names, tags,
    /// stored-setting keys, a splash name and more. LABEL_COUNT is one past the last id.
    /// </summary>
    public enum StringLabel
    {
        LABEL_NONE = -1,
        LABEL_OBJECT_LEVEL_AI_NODE = 0,
        LABEL_OBJECT_LEVEL_CAMERA_NODE = 1,
        LABEL_OBJECT_LEVEL_NODE = 2,
        LABEL_OBJECT_LEVEL_COSMETICS_NODE = 3,
        LABEL_OBJECT_LEVEL_LABYRINTH_NODE = 4,
        LABEL_OBJECT_LEVEL_OBJECTS = 5,
        LABEL_OBJECT_LEVEL_LIGHTS = 6,
        LABEL_OBJECT_LEVEL_CUSTOM_LIGHTS = 7,
        LABEL_OBJECT_FEEDBACK_CONTAINER = 8,
        LABEL_OBJECT_SMELLPARTICLES_NODE = 9,
        LABEL_OBJECT_SCENEMANAGER = 10,
        LABEL_OBJECT_WARNINGBETA = 11,
        LABEL_OBJECT_MAINMENUGUI = 12,
        LABEL_OBJECT_LEVEL_TALLSCREENCAMERA = 13,
        LABEL_OBJECT_LEVEL_WIDESCREENCAMERA = 14,
        LABEL_OBJECT_LEVEL_INTROCAMERA = 15,
        LABEL_OBJECT_LEVEL_EDITCAMERA = 16,
        LABEL_OBJECT_LEVEL_PANCAMERA = 17,
        LABEL_OBJECT_LEVEL_TVCAMERA = 18,
        LABEL_OBJECT_LEVEL_CUTCAMERA = 19,
        LABEL_OBJECT_SMELLPOINTS_NAME = 20,
        LABEL_OBJECT_SMELLPARTICLE_NAME = 21,
        LABEL_OBJECT_SMELLPARTICLE_SPRITE_WEAK = 22,
        LABEL_OBJECT_SMELLPARTICLE_SPRITE_STRONG = 23,
        LABEL_OBJECT_FEEDBACK_ANIM = 24,
        LABEL_OBJECT_FEEDBACK_OBJ = 25,
        LABEL_OBJECT_MOUSE = 26,
        LABEL_OBJECT_RAT = 27,
        LABEL_OBJECT_RODENT_OBJ = 28,
        LABEL_OBJECT_RODENT_OBJ_BRAWL = 29,
        LABEL_OBJECT_MOUSE_PELVIS_JOINT = 30,
        LABEL_OBJECT_MOUSE_NECK_JOINT = 31,
        LABEL_OBJECT_RAT_PELVIS_JOINT = 32,
        LABEL_OBJECT_RAT_NECK_JOINT = 33,
        LABEL_OBJECT_CAT = 34,
        LABEL_OBJECT_CAT_OBJ = 35,
        LABEL_OBJECT_CAT_JUMP_EMITTER = 36,
        LABEL_OBJECT_CAT_STOMP_EMITTER = 37,
        LABEL_OBJECT_CAT_NECK_JOINT = 38,
        LABEL_OBJECT_DOG = 39,
        LABEL_OBJECT_DOG_OBJ = 40,
        LABEL_OBJECT_DOG_OBJ_DEBUG = 41,
        LABEL_OBJECT_GOAL = 42,
        LABEL_OBJECT_GRASS = 43,
        LABEL_OBJECT_FAN = 44,
        LABEL_OBJECT_FAN_OBJ = 45,
        LABEL_OBJECT_FAN_ANTENNA = 46,
        LABEL_OBJECT_FAN_LED1_ON_OBJ = 47,
        LABEL_OBJECT_FAN_LED1_OFF_OBJ = 48,
        LABEL_OBJECT_FAN_LED2_ON_OBJ = 49,
        LABEL_OBJECT_FAN_LED2_OFF_OBJ = 50,
        LABEL_OBJECT_FAN_LED3_ON_OBJ = 51,
        LABEL_OBJECT_FAN_LED3_OFF_OBJ = 52,
        LABEL_OBJECT_FAN_BASE = 53,
        LABEL_OBJECT_FAN_DUST_PARTICLES_OBJ = 54,
        LABEL_OBJECT_FAN_WIND_PARTICLES_OBJ = 55,
        LABEL_OBJECT_BUTTON = 56,
        LABEL_OBJECT_BUTTON_PRESSED_OBJ = 57,
        LABEL_OBJECT_BUTTON_UNPRESSED_OBJ = 58,
        LABEL_OBJECT_DOOR = 59,
        LABEL_OBJECT_DOOR_OBJ = 60,
        LABEL_OBJECT_DOOR_LED1_ON_OBJ = 61,
        LABEL_OBJECT_DOOR_LED1_OFF_OBJ = 62,
        LABEL_OBJECT_DOOR_LED2_ON_OBJ = 63,
        LABEL_OBJECT_DOOR_LED2_OFF_OBJ = 64,
        LABEL_OBJECT_DOOR_LED3_ON_OBJ = 65,
        LABEL_OBJECT_DOOR_LED3_OFF_OBJ = 66,
        LABEL_OBJECT_DOOR_NEON_OBJ = 67,
        LABEL_OBJECT_START_HOUSE = 68,
        LABEL_OBJECT_BLOCK = 69,
        LABEL_OBJECT_OBSTACLE_1X1 = 70,
        LABEL_OBJECT_OBSTACLE_2X1 = 71,
        LABEL_OBJECT_OBSTACLE_2X2 = 72,
        LABEL_OBJECT_FINALCUT_STAR = 73,
        LABEL_OBJECT_FINALCUT_STAR_OFF_OBJ = 74,
        LABEL_OBJECT_FINALCUT_STAR_ON_OBJ = 75,
        LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_RIGHT = 76,
        LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_LEFT = 77,
        LABEL_OBJECT_FINALCUT_BKG = 78,
        LABEL_OBJECT_FINALCUT_STRIP = 79,
        LABEL_OBJECT_FINALCUT_OVERLAY = 80,
        LABEL_OBJECT_FINALCUT_MAINCAMERA = 81,
        LABEL_OBJECT_LINE = 82,
        LABEL_OBJECT_CORNER = 83,
        LABEL_OBJECT_TCROSS = 84,
        LABEL_OBJECT_XCROSS = 85,
        LABEL_OBJECT_ROOM_6x8 = 86,
        LABEL_OBJECT_ROOM_8x11 = 87,
        LABEL_OBJECT_ROOM_10x14 = 88,
        LABEL_OBJECT_ROOM_WALLS = 89,
        LABEL_OBJECT_INTRO = 90,
        LABEL_OBJECT_FEATURECUT_DOOR = 91,
        LABEL_OBJECT_FEATURECUT_RAT = 92,
        LABEL_OBJECT_FEATURECUT_RATS = 93,
        LABEL_OBJECT_FEATURECUT_CAT = 94,
        LABEL_OBJECT_FEATURECUT_DOG = 95,
        LABEL_OBJECT_FEATURECUT_FAN = 96,
        LABEL_OBJECT_FINAL_CUT = 97,
        LABEL_OBJECT_FINAL_CUT_MOUSEWIN = 98,
        LABEL_OBJECT_FINAL_CUT_MOUSELOSE = 99,
        LABEL_OBJECT_FINAL_CUT_RATWIN = 100,
        LABEL_OBJECT_TUTORIAL_NODE = 101,
        LABEL_OBJECT_MAINMENU_ROOTNORMAL = 102,
        LABEL_OBJECT_MAINMENU_ROOTTALL = 103,
        LABEL_OBJECT_MAINMENU_STRIP = 104,
        LABEL_OBJECT_MAINMENU_CAT = 105,
        LABEL_OBJECT_MAINMENU_MOUSE = 106,
        LABEL_OBJECT_MAINMENU_CIRCLE = 107,
        LABEL_OBJECT_MAINMENU_TITLE = 108,
        LABEL_ANIM_IMPROVEDRESULT_RIGHT_ENTEREXIT = 109,
        LABEL_ANIM_IMPROVEDRESULT_LEFT_ENTEREXIT = 110,
        LABEL_ANIM_STAR_ENTER = 111,
        LABEL_ANIM_STAR_NONE = 112,
        LABEL_SCENE_ZERO = 113,
        LABEL_SCENE_MAINMENU = 114,
        LABEL_SCENE_SPLASHSCREEN = 115,
        LABEL_SCENE_LEVEL = 116,
        LABEL_SCENE_INTRO = 117,
        LABEL_SCENE_FEATURECUT_CAT = 118,
        LABEL_SCENE_FEATURECUT_DOG = 119,
        LABEL_SCENE_FEATURECUT_DOOR = 120,
        LABEL_SCENE_FEATURECUT_FAN = 121,
        LABEL_SCENE_FEATURECUT_RAT = 122,
        LABEL_SCENE_FEATURECUT_RATS = 123,
        LABEL_TAG_OBSTACLE = 124,
        LABEL_TAG_DOOR = 125,
        LABEL_TAG_WALL_ENABLE = 126,
        LABEL_TAG_WALL_DISABLE = 127,
        LABEL_TAG_WALL_INVISIBLE = 128,
        LABEL_TAG_CAT = 129,
        LABEL_FILE_AUDIO_STATUS = 130,
        LABEL_FILE_CHOSENCAMERA = 131,
        LABEL_FILE_SCREENSHOTUSED = 132,
        LABEL_FILE_ZOOMUSED = 133,
        LABEL_FILE_PLAYED = 134,
        LABEL_FILE_CONSUMEDSMELL = 135,
        LABEL_FILE_PERSONALTIME = 136,
        LABEL_FILE_PLAYCOUNT = 137,
        LABEL_FILE_ABANDONCOUNT = 138,
        LABEL_FILE_LASTVERSIONUSED = 139,
        LABEL_FILE_FACEBOOK = 140,
        LABEL_FILE_FIRST_LAUNCH = 141,
        LABEL_FILE_RATEPROMPT = 142,
        LABEL_SPLASH_SPLASHNAME = 143,
        LABEL_LEADER_TOTAL_SCORE = 144,
        LABEL_WEBSITE = 145,
        LABEL_COUNT = 146,
    }

    /// <summary>
    /// TEXTUREID_COUNT is one past the last id. The texture table lists its entries in its own
    /// order, and lookups go by key.
    /// </summary>
    public enum TextureId
    {
        TEXTUREID_NONE = -1,
        TEXTUREID_BUTTON_UNPRESSED = 0,
        TEXTUREID_BUTTON_PRESSED = 1,
        TEXTUREID_BUTTON_DISABLED = 2,
        TEXTUREID_SUFFIX_TOUCH = 3,
        TEXTUREID_MAIN_PLAY = 4,
        TEXTUREID_MAIN_ENABLEAUDIO = 5,
        TEXTUREID_MAIN_DISABLEAUDIO = 6,
        TEXTUREID_MAIN_CREDITS = 7,
        TEXTUREID_MAIN_GAMECENTER = 8,
        TEXTUREID_MAIN_ENABLE_FACEBOOK = 9,
        TEXTUREID_MAIN_DISABLE_FACEBOOK = 10,
        TEXTUREID_MAIN_WEBSITE = 11,
        TEXTUREID_MAIN_RATE_POPUP = 12,
        TEXTUREID_MAIN_RATE_TEXT = 13,
        TEXTUREID_MAIN_RATE_BUTTON = 14,
        TEXTUREID_LEVELS_MENU = 15,
        TEXTUREID_LEVELS_PREVPAGE = 16,
        TEXTUREID_LEVELS_NEXTPAGE = 17,
        TEXTUREID_LEVELS_SINGLELEVEL_BASIC = 18,
        TEXTUREID_LEVELS_SINGLELEVEL_MAZE = 19,
        TEXTUREID_LEVELS_SINGLELEVEL_SPECIAL = 20,
        TEXTUREID_LEVELS_SINGLELEVEL_STARICON_ON = 21,
        TEXTUREID_LEVELS_SINGLELEVEL_STARICON_OFF = 22,
        TEXTUREID_LEVELS_SINGLELEVEL_TIMEICON = 23,
        TEXTUREID_LEVELS_SINGLELEVEL_NEWICON = 24,
        TEXTUREID_RESULTS_RESET = 25,
        TEXTUREID_RESULTS_TIME_BACKGROUND = 26,
        TEXTUREID_RESULTS_TIME_ON = 27,
        TEXTUREID_RESULTS_TIME_OFF = 28,
        TEXTUREID_RESULTS_SCORE_BACKGROUND = 29,
        TEXTUREID_WORLDS_WORLD_1 = 30,
        TEXTUREID_WORLDS_WORLD_2 = 31,
        TEXTUREID_IAP_FULLVERSION_BALLOON = 32,
        TEXTUREID_IAP_TEXT = 33,
        TEXTUREID_UI_CAT = 34,
        TEXTUREID_UI_TOTALSTARCOUNT = 35,
        TEXTUREID_UI_CIRCLE = 36,
        TEXTUREID_UI_STRIP = 37,
        TEXTUREID_QUIT_EXIT = 38,
        TEXTUREID_QUIT_YES = 39,
        TEXTUREID_QUIT_NO = 40,
        TEXTUREID_QUIT = 41,
        TEXTUREID_CREDITS_NAMELIST = 42,
        TEXTUREID_WORLDS_COUNTERSBACKGROUND = 43,
        TEXTUREID_WORLDS_TIMECOUNTERBACKGROUND = 44,
        TEXTUREID_WORLDS_STARCOUNTERICON = 45,
        TEXTUREID_WORLDS_TIMECOUNTERICON = 46,
        TEXTUREID_HUD_BACKGROUND = 47,
        TEXTUREID_HUD_BANNER = 48,
        TEXTUREID_HUD_CURRENT_LEVEL = 49,
        TEXTUREID_HUD_PLAY = 50,
        TEXTUREID_HUD_STOP = 51,
        TEXTUREID_HUD_MENU = 52,
        TEXTUREID_HUD_SNAPSHOT = 53,
        TEXTUREID_HUD_FLASH = 54,
        TEXTUREID_HUD_DRAW = 55,
        TEXTUREID_HUD_ERASE = 56,
        TEXTUREID_HUD_TIMER_BACKGROUND = 57,
        TEXTUREID_HUD_OPTIONS_BACKGROUND = 58,
        TEXTUREID_HUD_CAMERA = 59,
        TEXTUREID_HUD_FASTFORWARD = 60,
        TEXTUREID_HUD_IDLECOMPONENTS_BACKGROUND = 61,
        TEXTUREID_HUD_SMELLBAR_BACKGROUND = 62,
        TEXTUREID_HUD_SMELLBAR_BACKGROUND_TOUCH = 63,
        TEXTUREID_HUD_SMELLBAR_RELEASE = 64,
        TEXTUREID_HUD_SMELLBAR_RELEASE_TOUCH = 65,
        TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK = 66,
        TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK_TOUCH = 67,
        TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG = 68,
        TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG_TOUCH = 69,
        TEXTUREID_HUD_SMELLBAR_STAR_ENABLED = 70,
        TEXTUREID_HUD_SMELLBAR_STAR_DISABLED = 71,
        TEXTUREID_HUD_SMELL_BACKGROUND = 72,
        TEXTUREID_HUD_SMELL_GRADEHIGH = 73,
        TEXTUREID_HUD_SMELL_GRADENORMAL = 74,
        TEXTUREID_HUD_SMELL_GRADEHIGH_LOCKED = 75,
        TEXTUREID_HUD_SMELL_GRADENORMAL_LOCKED = 76,
        TEXTUREID_HUD_RESET_BACKGROUND = 77,
        TEXTUREID_HUD_RESET_BUTTON = 78,
        TEXTUREID_HUD_RESET_ARROW_ENABLED = 79,
        TEXTUREID_HUD_RESET_ARROW_DISABLED = 80,
        TEXTUREID_HUD_PLAY_HIGHLIGHTED = 81,
        TEXTUREID_HUD_RESET_HIGHLIGHTED = 82,
        TEXTUREID_HUD_SMELLSHIFT = 83,
        TEXTUREID_PAUSE_DIMSCREEN = 84,
        TEXTUREID_PAUSE_BUTTON_RESUME = 85,
        TEXTUREID_PAUSE_CIRCLE = 86,
        TEXTUREID_PAUSE_BUTTON_MAINMENU = 87,
        TEXTUREID_PAUSE_BUTTON_HELP = 88,
        TEXTUREID_PAUSE_BUTTON_SKIPLEVEL = 89,
        TEXTUREID_PAUSE_HELP_BALLOON_BACKGROUND = 90,
        TEXTUREID_PAUSE_HELP_BALLOON_IMAGE = 91,
        TEXTUREID_PAUSE_HELP_EMPTY = 92,
        TEXTUREID_PAUSE_HELP_PREV = 93,
        TEXTUREID_PAUSE_HELP_NEXT = 94,
        TEXTUREID_PAUSE_HELP_GAMEPAD = 95,
        TEXTUREID_GAMESCORE_SHARE = 96,
        TEXTUREID_HINT_RIGHTACTION = 97,
        TEXTUREID_HINT_WRONGACTION = 98,
        TEXTUREID_HINT_PRESSBUTTON = 99,
        TEXTUREID_HINT_SLIDERESET = 100,
        TEXTUREID_HINT_ERASELINE = 101,
        TEXTUREID_HINT_POINTUP = 102,
        TEXTUREID_HINT_ZOOMIN = 103,
        TEXTUREID_SPLASH_BLACKBACKGROUND = 104,
        TEXTUREID_SPLASH_GAMEPAD = 105,
        TEXTUREID_WARNING_BETA = 106,
        TEXTUREID_FEEDBACK_TEX_SCARED = 107,
        TEXTUREID_FEEDBACK_TEX_CONFUSED = 108,
        TEXTUREID_FEEDBACK_TEX_DRAW = 109,
        TEXTUREID_FEEDBACK_TEX_TRACE = 110,
        TEXTUREID_FEEDBACK_TEX_SURPRISED = 111,
        TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN = 112,
        TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN = 113,
        TEXTUREID_MEGATEXTURE_HUD_RGBA = 114,
        TEXTUREID_MEGATEXTURE_UI_1 = 115,
        TEXTUREID_MEGATEXTURE_HQ_RGB = 116,
        TEXTUREID_MEGATEXTURE_HQ_RGBA_1 = 117,
        TEXTUREID_MEGATEXTURE_HQ_RGBA_2 = 118,
        TEXTUREID_MEGATEXTURE_RATE_1 = 119,
        TEXTUREID_MEGATEXTURE_RATE_2 = 120,
        TEXTUREID_MEGATEXTURE_IAP = 121,
        TEXTUREID_LIGHTMAPS_MOUSELOSE = 122,
        TEXTUREID_LIGHTMAPS_MOUSEWIN = 123,
        TEXTUREID_LIGHTMAPS_RATWIN = 124,
        TEXTUREID_LOADING_TITLE = 125,
        TEXTUREID_LOADING_PROGRESS_BAR_EMPTY = 126,
        TEXTUREID_LOADING_PROGRESS_BAR_FULL = 127,
        TEXTUREID_COUNT = 128,
    }
}

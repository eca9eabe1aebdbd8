/// <summary>
/// Ids of the messages exchanged between Message Handlers, grouped by sender.
/// Numeric values are fixed where the code uses them as numbers: the main page buttons carry 37-40,
/// the credits and world selection back buttons carry 41 (MSGID_MAINMENU_MAIN).
/// The score and pause buttons that leave a level share the value of the scene change the SceneManager reads.
/// </summary>
public enum MessageID
{
    MSGID_NONE                              = 0,

    // CM_Level: game phases
    MSGID_GAME_START_INTRO_PHASE            = 1,
    MSGID_GAME_START_EDIT_PHASE             = 2,
    MSGID_GAME_START_RUN_PHASE              = 3,
    MSGID_GAME_FINAL_PHASE                  = 4,

    // CM_LevelHUD / CM_PauseMenu: level buttons
    MSGID_HUD_INGAMEMENU                    = 5,
    MSGID_HUD_CLOSEINGAMEMENU               = 6,
    MSGID_HUD_PLAY                          = 7,
    MSGID_HUD_STOP                          = 8,
    MSGID_HUD_CAMERA                        = 9,
    MSGID_HUD_FASTFORWARD                   = 10,
    MSGID_HUD_SMELLSHIFT                    = 11,
    MSGID_HUD_SNAPSHOT                      = 12,

    // CM_PauseMenu: help pages
    MSGID_PAUSE_SHOWHELP                    = 13,
    MSGID_PAUSE_HIDEHELP                    = 14,
    MSGID_PAUSE_SHOW_HELP_PREV              = 15,
    MSGID_PAUSE_SHOW_HELP_NEXT              = 16,

    // Level objects (cat, dog, rodents, level, doors/fans/grass, camera)
    MSGID_CAT_IS_ATTACKING                  = 17,
    MSGID_CAT_BRAWL                         = 18,
    MSGID_DOG_IS_BARKING                    = 19,
    MSGID_SLOWDOWN                          = 20,
    MSGID_MOUSE_AGAINST_OBSTACLE            = 21,
    MSGID_RODENT_END_INTRO_STATE            = 22,
    MSGID_RODENT_FINAL_STATE                = 23,
    MSGID_RODENT_BRAWL_MASTER               = 24,
    MSGID_RODENT_BRAWL_SLAVE                = 25,
    MSGID_SPECIAL_EVENT_SIMPLE              = 26,
    MSGID_SPECIAL_EVENT_TIMELAPSE           = 27,
    MSGID_TILEMODIFIER_CHANGESTATE          = 28,
    MSGID_TO_NEXT_CAMERA                    = 29,

    // CM_Button: button pressed by a rodent or drawn over by the trail
    MSGID_INTERACTION_RED_BUTTON            = 30,
    MSGID_INTERACTION_GREEN_BUTTON          = 31,
    MSGID_INTERACTION_BLUE_BUTTON           = 32,
    MSGID_INTERACTION_RED_BUTTON_DRAWN      = 33,
    MSGID_INTERACTION_GREEN_BUTTON_DRAWN    = 34,
    MSGID_INTERACTION_BLUE_BUTTON_DRAWN     = 35,

    // Main menu pages (CM_MainPage buttons: 37 play, 38 audio, 39 credits, 40 quit; 41 back to main)
    MSGID_MAINMENU_PLAY                     = 37,
    MSGID_HUD_SWITCHAUDIO                   = 38,
    MSGID_MAINMENU_CREDITS                  = 39,
    MSGID_MAINMENU_QUIT                     = 40,
    MSGID_MAINMENU_MAIN                     = 41,
    MSGID_MAINMENU_WORLDSELECTION           = 42,
    MSGID_MAINMENU_WORLD_SELECTED           = 43,

    // CM_SceneManager: scene changes
    MSGID_SCENE_COMPLETE                    = 44,
    MSGID_SCENE_COMPLETE_PRELEVEL           = 45,
    MSGID_SCENE_LEVEL_SELECTED              = 46,
    MSGID_SCENE_BACK                        = 47,
    MSGID_SCENE_NEXTLEVEL                   = 48,
    MSGID_SCENE_REPEATLEVEL                 = 49,
    MSGID_SCENE_SHAREVIDEO                  = 50,
    MSGID_SCENE_SELECTLEVEL                 = MSGID_SCENE_BACK,
    MSGID_SCENE_GOTOAFTERLEVEL              = MSGID_SCENE_NEXTLEVEL,
    MSGID_PAUSE_MAINMENU                    = MSGID_SCENE_BACK,
    MSGID_PAUSE_SKIPLEVEL                   = MSGID_SCENE_NEXTLEVEL,
    MSGID_PAUSE_REPLAYLEVEL                 = MSGID_SCENE_REPEATLEVEL,

    // CM_AchievementsManager: achievement events
    MSGID_UPDATE_ACHIEVEMENT_STATUS         = 51,
    MSGID_ACHIEV_WIN_AGAINST_RATS           = 52,
    MSGID_ACHIEV_BARKING_DOG                = 53,
    MSGID_ACHIEV_CAT_RAT_BRAWL              = 54,
    MSGID_ACHIEV_WIN_AGAINST_2CATS          = 55,
    MSGID_ACHIEV_DOOR_OPENED                = 56,
    MSGID_ACHIEV_TRACE_TUTORIAL_COMPLETED   = 57,
    MSGID_ACHIEV_RAT_AND_BUTTON             = 58,
    MSGID_ACHIEV_PUZZLE_SOLVER              = 59,
    MSGID_ACHIEV_3_STAR_HERO                = 60,
    MSGID_ACHIEV_HIGH_PERFORMER             = 61,
    MSGID_ACHIEV_PERFECTIONIST_1            = 62,
    MSGID_ACHIEV_PERFECTIONIST_2            = 63,
    MSGID_ACHIEV_TRAVELLER                  = 64,
    MSGID_ACHIEV_RATS_KILLER                = 65,
    MSGID_ACHIEV_RAT_RAT_BRAWL              = 66,
    MSGID_ACHIEV_COLLECTOR_1                = 67,
    MSGID_ACHIEV_COLLECTOR_2                = 68,
    MSGID_ACHIEV_TIME_WALKER_1              = 69,
    MSGID_ACHIEV_TIME_WALKER_2              = 70,
    MSGID_ACHIEV_FIRST_AMONG                = 71,
    MSGID_ACHIEV_MOUSE_WIN                  = 72,
    MSGID_ACHIEV_FAN_CHANGED                = 73,
    MSGID_ACHIEV_MOUSE_IS_RUNNING           = 74,
    MSGID_ACHIEV_MAZE_KING                  = 75,
    MSGID_ACHIEV_OUT_OF_MY_WAY              = 76,
    MSGID_ACHIEV_MIRACLE                    = 77,

    // CM_FlurryPlugin: analytics
    MSGID_FLURRY_START_LEVEL_SESSION        = 78,
    MSGID_FLURRY_END_LEVEL_SESSION          = 79,
    MSGID_FLURRY_ABANDON_LEVEL_SESSION      = 80,
    MSGID_FLURRY_STATS_LEVEL_SESSION        = 81,
    MSGID_FLURRY_KAMCORD_SHARING            = 82,
    MSGID_FLURRY_RATING_PROMPT              = 83,
    MSGID_FLURRY_FACEBOOK_BUTTON_LOGIN      = 84,
    MSGID_FLURRY_FACEBOOK_BUTTON_LOGOUT     = 85,
    MSGID_FLURRY_FACEBOOK_LOGIN_SUCCEDED    = 86,
    MSGID_FLURRY_FACEBOOK_LOGIN_FAILED      = 87,
    MSGID_FLURRY_FACEBOOK_SHARING           = 88,
}// !MessageID

/*
 * Holds the hand-placed layout of menu, HUD and popup elements as reference-space numbers, with
 * one set of tables per device orientation, and converts them to screen pixels on request. Each
 * lookup reads CM_Utils.DeviceOrientationType to pick the landscape or portrait table, then scales
 * the stored value with the CM_Utils screen size, reference size and ScaleFactor. Component
 * positions pass through an alignment category that decides which axes stretch with the screen and
 * which scale uniformly. Trigger sizes scale uniformly, and label rects follow their own per-label
 * rules. The UseAdMobPlugin flag from CM_GameConfig adds a vertical shift on most paths. All state
 * is static tables built at type initialisation, and nothing is cached between calls, so each
 * result follows the current orientation and screen size.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static class meant to centralize all GUI Dimensions
/// </summary>
public class CM_GUILayouts
{
    /// <summary>
    /// Keys into the two position tables. Every lookup in this class goes through the enum key, so
    /// the numbers the members carry do not affect any result here. Some members hold sizes or
    /// offsets rather than places, but all of them pass through the same scaling in
    /// GetScaledComponentPosition.
    /// </summary>
    public enum GUIComponentNames
    {
        /// <summary>
        /// No table has an entry for NAME_NONE, so GetScaledComponentPosition returns Vector2.zero
        /// for it, with no scaling and no vertical shift.
        /// </summary>
        NAME_NONE = -1,

        //GLOBAL
        NAME_SCREENCENTER,

        //MainMenu
        NAME_MAINMENU_WEBSITE,
        NAME_MAINMENU_GAMECENTER,
        NAME_MAINMENU_FACEBOOK,

        /// <summary>
        /// PLAY, AUDIO and CREDITS take the centre-centre default in both orientations. Only their
        /// stored x values differ: ±290 in portrait and ±350 in landscape.
        /// </summary>
        NAME_MAINMENU_PLAY,
        NAME_MAINMENU_AUDIO,
        NAME_MAINMENU_CREDITS,
        NAME_MAINMENU_CAT,
        NAME_MAINMENU_STRIP,
        NAME_MAINMENU_CIRCLE,
        NAME_MAINMENU_QUIT,

        /// <summary>
        /// These six rating and IAP-text names appear only in the portrait table. In landscape,
        /// TryGetValue fails for them and the position comes back as Vector2.zero.
        /// </summary>
        NAME_MAINMENU_RATEPOPUP,
        NAME_MAINMENU_RATETEXT,
        NAME_MAINMENU_IAPTEXT,
        NAME_MAINMENU_RATENOW,
        NAME_MAINMENU_RATELATER,
        NAME_MAINMENU_NORATE,

        //MainMenu StarsSelection
        NAME_MAINMENU_BACK,
        NAME_MAINMENU_TOTALSTARCOUNT,

        //Credits
        NAME_CREDITS_CREDITS,

        //QuitPage
        NAME_QUIT_EXIT,
        NAME_QUIT_YES,
        NAME_QUIT_NO,

        //BetaWarning
        NAME_WARNING_BETA_OFFSET,

        //WorldSelection
        NAME_WORLDSELECTION_STRIP,
        NAME_WORLDSELECTION_WORLDBUTTON,
        NAME_WORLDSELECTION_WORLDSTARBACKGROUND,
        NAME_WORLDSELECTION_WORLDTIMEBACKGROUND,
        NAME_WORLDSELECTION_STARICON,
        NAME_WORLDSELECTION_TIMEICON,
        /// <summary>
        /// The world page arrows are side-aligned in both orientations, so their ±345 x stretches
        /// with the screen width while their y scales by ScaleFactor.
        /// </summary>
        NAME_WORLDSELECTION_PREVPAGE,
        NAME_WORLDSELECTION_NEXTPAGE,

        //LevelSelection
        NAME_LEVELSELECTION_BUTTONSAREA,
        /// <summary>
        /// AREAWIDTH keeps a width in its x component (600 in portrait, 1500 in landscape) and 0 in
        /// y. It takes the default centre-centre path, so x is multiplied by ScaleFactor. When
        /// UseAdMobPlugin is on, y goes from 0 to minus half the vertical offset.
        /// </summary>
        NAME_LEVELSELECTION_AREAWIDTH,
        NAME_LEVELSELECTION_PREVPAGE,
        NAME_LEVELSELECTION_NEXTPAGE,
        NAME_LEVELSELECTION_BUTTON_TIMEICON,
        NAME_LEVELSELECTION_BUTTON_NEWICON,
        NAME_LEVELSELECTION_BUTTON_STAR1ICON,
        NAME_LEVELSELECTION_BUTTON_STAR2ICON,
        NAME_LEVELSELECTION_BUTTON_STAR3ICON,
        /// <summary>
        /// Like the icon offsets above them, the four font offsets are in the centre-centre offset
        /// category in both orientations. They are scaled by ScaleFactor alone and are never
        /// shifted for UseAdMobPlugin.
        /// </summary>
        NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED,
        NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED,
        NAME_LEVELSELECTION_FONTOFFSET_LOCKED,
        NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED,
        NAME_LEVELSELECTION_TOTALPOINTS,

        //IAP
        NAME_LEVELSELECTION_IAP_CANCEL,
        NAME_LEVELSELECTION_IAP_PURCHASE,

        //HUD
        NAME_HUD_PAUSE,
        /// <summary>
        /// In landscape, NAME_HUD_SNAPSHOT is stored as (0, 0) but is still in the top group. It
        /// therefore resolves to x 0, and with UseAdMobPlugin off, a y of 0 counts as non-negative
        /// and becomes -fOffset.
        /// </summary>
        NAME_HUD_SNAPSHOT,
        NAME_HUD_CURRENTLEVEL_BACKGROUND, 
        NAME_HUD_BOTTOMAREA,
        NAME_HUD_IDLECOMPONENTS_BACKGROUND,
        /// <summary>
        /// Both smell bar offsets are in the offset category: uniform ScaleFactor scaling and no
        /// UseAdMobPlugin shift. The smell bar backgrounds differ, aligning to a screen side in
        /// landscape or to the bottom in portrait.
        /// </summary>
        NAME_HUD_SMELLBAR_FOREGROUND_OFFSET,
        NAME_HUD_SMELLBARSTARYOFFSET,
        NAME_HUD_SMELLBAR_BACKGROUND_SPEN,
        NAME_HUD_SMELLBAR_BACKGROUND_TOUCH,
        NAME_HUD_PLAY,
        NAME_HUD_SMELLSHIFT,
        NAME_HUD_STOP,
        NAME_HUD_TIMER_BACKGROUND,
        NAME_HUD_OPTIONSBACKGROUND,
        NAME_HUD_CAMERA,
        NAME_HUD_FASTFORWARD,

        //Hints
        NAME_HINT_CUTLINE,
        NAME_HINT_ACTIONRESULT,
        /// <summary>
        /// The hint animation offsets are bottom-centre offset entries in portrait, with x scaled
        /// by ScaleFactor, y by the height ratio and no shift. In landscape they fall to the plain
        /// centre-centre default, where the UseAdMobPlugin shift does apply.
        /// </summary>
        NAME_HINT_ANIM_PRESS_OFFSET,
        NAME_HINT_ANIM_POINTUP_OFFSET,

        //Pause
        NAME_PAUSE_BUTTON_RESUME,
        NAME_PAUSE_CAT,
        NAME_PAUSE_STRIP,
        NAME_PAUSE_CIRCLE,
        NAME_PAUSE_HELP_PREVBUTTON,
        NAME_PAUSE_HELP_NEXTBUTTON,
        NAME_PAUSE_HELP_BALLOON_BACKGROUND,
        NAME_PAUSE_HELP_BALLOON_IMAGE,
        NAME_PAUSE_BUTTON_MAINMENU,
        NAME_PAUSE_BUTTON_AUDIO,
        NAME_PAUSE_BUTTON_HELP,
        NAME_PAUSE_BUTTON_SKIPLEVEL,
        NAME_PAUSE_BUTTON_REPEATLEVEL,

        //Score
        NAME_SCORE_SCORE_BACKGROUND,
        NAME_SCORE_TIMER_BACKGROUND,
        NAME_SCORE_TIMER_ICON,
        NAME_SCORE_RESET,
        NAME_SCORE_MAINMENU,
        NAME_SCORE_NEXT,
        NAME_SCORE_SHAREVIDEO,

        //Loading
        NAME_LOADING_PROGRESS_BACKGROUND,
        /// <summary>
        /// The loading bar foreground's y is 12 reference units less than its background's in both
        /// tables (468 against 480, and 488 against 500), while x matches.
        /// </summary>
        NAME_LOADING_PROGRESS_FOREGROUND
    }

    /// <summary>
    /// Keys into the two label rect tables. Each stored Rect holds an x,y offset of the label's
    /// centre from the screen centre, plus a width and height. GetGUILabelRect turns that into a
    /// pixel Rect whose corner is computed so the label is centred on the scaled offset.
    /// </summary>
    public enum GUILabelNames
    {
        /// <summary>
        /// LABEL_NONE has no table entry, so GetGUILabelRect returns a zero Rect for it.
        /// </summary>
        LABEL_NONE = -1,

        LABEL_QUITPAGE_MESSAGE,
        /// <summary>
        /// Each _SHADOW label repeats its main label with a small position change, usually a few
        /// units in y. For the quit message the y values are -102 and -100, so after scaling the
        /// two rects differ by 2 reference units times the scale used.
        /// </summary>
        LABEL_QUITPAGE_MESSAGE_SHADOW,

        /// <summary>
        /// LABEL_HUD_CURRENTLEVEL_TEXT and the two total-star-count labels take the stretched path
        /// in GetGUILabelRect. There, x and y scale by the screen's width and height ratios instead
        /// of ScaleFactor.
        /// </summary>
        LABEL_HUD_CURRENTLEVEL_TEXT,
        /// <summary>
        /// The three HUD timer labels have their own orientation-dependent axis scaling in
        /// GetGUILabelRect. When UseAdMobPlugin is on, they are moved by the full vertical offset.
        /// </summary>
        LABEL_HUD_TIMER_CURRENTTIME,
        LABEL_HUD_TIMER_CURRENTTIME_SHADOW,
        LABEL_HUD_TIMER_BESTTIME,

        LABEL_SCORE_CURRENTSCORE,
        LABEL_SCORE_CURRENTSCORE_SHADOW,
        LABEL_SCORE_TIMER_CURRENTTIME,
        LABEL_SCORE_TIMER_CURRENTTIME_SHADOW,
        LABEL_SCORE_TIMER_BESTTIME,

        LABEL_WORLDSPAGE_TOTALSTARCOUNT,
        LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW,
        LABEL_WORLDSPAGE_UNLOCKEDBUTTON,
        LABEL_WORLDSPAGE_UNLOCKEDBUTTON_SHADOW,
        LABEL_WORLDSPAGE_LOCKEDBUTTON,
        LABEL_WORLDSPAGE_LOCKEDBUTTON_SHADOW,
        LABEL_WORLDSPAGE_WORLDSTARCOUNT,
        LABEL_WORLDSPAGE_WORLDSTARCOUNT_SHADOW,
        LABEL_WORLDSPAGE_WORLDTIMERCOUNT,
        LABEL_WORLDSPAGE_WORLDTIMERCOUNT_SHADOW,

        LABEL_LEVELSPAGE_TOTALSCORE,
        LABEL_LEVELSPAGE_TOTALSCORE_SHADOW,

        //IAP
        LABEL_IAP_FULLVERSION
    }

    /// <summary>
    /// Keys into the two trigger size tables. An entry stores only a width and height; the
    /// trigger's place comes from the caller through GetGUITriggerRect's vPosition argument.
    /// </summary>
    public enum GUITriggerNames
    {
        /// <summary>
        /// TRIGGER_NONE has no size entry, so GetGUITriggerRect returns Rect(0, 0, 0, 0) for it and
        /// ignores the position passed in.
        /// </summary>
        TRIGGER_NONE = -1,

        TRIGGER_MAINMENU_PLAY,
        TRIGGER_MAINMENU_AUDIO,
        TRIGGER_MAINMENU_CREDITS,
        TRIGGER_MAINMENU_GAMECENTER,

        TRIGGER_CREDITS_BACK,

        /// <summary>
        /// One size entry serves both the yes and the no hit areas, so they are always the same
        /// size: 151 by 151 in both orientations before scaling.
        /// </summary>
        TRIGGER_QUIT_YESNO,
        /// <summary>
        /// In portrait, TRIGGER_QUIT's size is 0 by 0, so its rect has zero area but is still
        /// centred at the given position. In landscape it is 75 by 75.
        /// </summary>
        TRIGGER_QUIT,

        TRIGGER_LEVELSELECTION_BACK,
        TRIGGER_LEVELSELECTION_PREVPAGE,
        TRIGGER_LEVELSELECTION_NEXTPAGE,
        /// <summary>
        /// The level button trigger is 140 square in portrait and 260 square in landscape before
        /// ScaleFactor is applied.
        /// </summary>
        TRIGGER_LEVELSELECTION_LEVELBUTTON,

        TRIGGER_HUD_INGAMEMENU,
        TRIGGER_HUD_SNAPSHOT,
        TRIGGER_HUD_PLAY,
        TRIGGER_HUD_SMELLSHIFT,
        TRIGGER_HUD_STOP,
        TRIGGER_HUD_CAMERA,
        TRIGGER_HUD_FASTFORWARD,

        TRIGGER_PAUSE_HELP_PREV,
        TRIGGER_PAUSE_HELP_NEXT,
        TRIGGER_PAUSE_MAINMENU,
        TRIGGER_PAUSE_HELP,
        TRIGGER_PAUSE_SKIPLEVEL,

        //Score
        TRIGGER_SCORE_SHARE,

        TRIGGER_WORLDBUTTON
    }

    /// <summary>
    /// Portrait reference size of the bottom HUD strip, returned unscaled through BottomHUDRefSize.
    /// </summary>
    static readonly Vector2 m_vBottomHUDRefSize_Portrait = new Vector2(800.0f, 168.0f);
    /// <summary>
    /// Landscape counterpart. In the tables below, the landscape HUD entries share x = -1028 and
    /// spread along y, while the portrait ones share a y near 556 and spread along x.
    /// </summary>
    static readonly Vector2 m_vBottomHUDRefSize_Landscape = new Vector2(220.0f, 800.0f);

    //Final Vectors which represents the upper left corner for a given rendertexture on a reference screen size
    static readonly Dictionary<GUIComponentNames, Vector2> m_vGUIPositions_Portrait = new Dictionary<GUIComponentNames, Vector2>() { 
        //GLOBAL
        { GUIComponentNames.NAME_SCREENCENTER, new Vector2(0.0f, 0.0f) },

        //MainMenu
        { GUIComponentNames.NAME_MAINMENU_WEBSITE, new Vector2(-330f, -575f) },
        { GUIComponentNames.NAME_MAINMENU_GAMECENTER, new Vector2(-330f, -475f) }, 
        { GUIComponentNames.NAME_MAINMENU_FACEBOOK, new Vector2(330, -575f) },    

        { GUIComponentNames.NAME_MAINMENU_PLAY, new Vector2(0.0f, 400f) }, 
        { GUIComponentNames.NAME_MAINMENU_AUDIO, new Vector2(-290f, 400f) },    
        { GUIComponentNames.NAME_MAINMENU_CREDITS, new Vector2(290f, 400f) }, 

        { GUIComponentNames.NAME_MAINMENU_CAT, new Vector2(-50f, -338f) }, 
        { GUIComponentNames.NAME_MAINMENU_STRIP, new Vector2(0f, -79.0f) }, 
        { GUIComponentNames.NAME_MAINMENU_CIRCLE, new Vector2(0.0f, -70f) },  
        { GUIComponentNames.NAME_MAINMENU_QUIT, new Vector2(0.0f, 0.0f) }, 

        { GUIComponentNames.NAME_MAINMENU_BACK, new Vector2(-330f, -575f) }, 
        { GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT, new Vector2(245, -572f) }, 

        //MainMenu Rating
        { GUIComponentNames.NAME_MAINMENU_RATEPOPUP, new Vector2(0.0f, 0.0f) },
        { GUIComponentNames.NAME_MAINMENU_RATETEXT, new Vector2(0.0f, -25f) },
        { GUIComponentNames.NAME_MAINMENU_IAPTEXT, new Vector2(0.0f, -20f) },
        { GUIComponentNames.NAME_MAINMENU_RATENOW, new Vector2(0.0f, -10f) },
        { GUIComponentNames.NAME_MAINMENU_RATELATER, new Vector2(0.0f, 160f) },
        { GUIComponentNames.NAME_MAINMENU_NORATE, new Vector2(0.0f, 330f) },

        //Credits
        { GUIComponentNames.NAME_CREDITS_CREDITS, new Vector2(0.0f, 0.0f) },

        //Quit
        { GUIComponentNames.NAME_QUIT_EXIT, new Vector2(0f, -79.0f) }, 
        { GUIComponentNames.NAME_QUIT_YES, new Vector2(-89f, 207f) }, 
        { GUIComponentNames.NAME_QUIT_NO, new Vector2(89f, 207f) }, 

        //BetaWarning
        { GUIComponentNames.NAME_WARNING_BETA_OFFSET, new Vector2(0.0f, 200.0f) }, 

        //WorldSelection
        { GUIComponentNames.NAME_WORLDSELECTION_STRIP, new Vector2(0f, -45f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_WORLDBUTTON, new Vector2(0f, -90f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_WORLDSTARBACKGROUND, new Vector2(0.0f, 283f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_STARICON, new Vector2(-115f, 283f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_WORLDTIMEBACKGROUND, new Vector2(0.0f, 414f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_TIMEICON, new Vector2(-115f, 414f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_PREVPAGE, new Vector2(-345f, -110f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_NEXTPAGE, new Vector2(345f, -110f) }, 

        //LevelSelection
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTONSAREA, new Vector2(0f, -400f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_AREAWIDTH, new Vector2(600f, 0f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_PREVPAGE, new Vector2(-345f, -55f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_NEXTPAGE, new Vector2(345f, -55f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_TOTALPOINTS, new Vector2(0f, 460f) }, 

        //IAP
        { GUIComponentNames.NAME_LEVELSELECTION_IAP_CANCEL, new Vector2(-89f, 307f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_IAP_PURCHASE, new Vector2(89f, 307f) }, 

        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_TIMEICON, new Vector2(-57f, -64f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_NEWICON, new Vector2(39f, -84f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR1ICON, new Vector2(8f, 31f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR2ICON, new Vector2(30f, 31f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR3ICON, new Vector2(52f, 31f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED, new Vector2(-5f, -27f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED, new Vector2(-5f, -19f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_LOCKED, new Vector2(-90f, 2f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED, new Vector2(-87f, 6f) }, 

        //HUD
        { GUIComponentNames.NAME_HUD_PAUSE, new Vector2(-359f, -603f) }, 
        { GUIComponentNames.NAME_HUD_SNAPSHOT, new Vector2(-289f, -603f) }, 
        { GUIComponentNames.NAME_HUD_CURRENTLEVEL_BACKGROUND, new Vector2(233f, -603f) }, 

        { GUIComponentNames.NAME_HUD_BOTTOMAREA, new Vector2(0f, 556f) }, 
        { GUIComponentNames.NAME_HUD_IDLECOMPONENTS_BACKGROUND, new Vector2(0f, 556f) }, 
        { GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN, new Vector2(57f, 556f) }, 
        { GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH, new Vector2(0f, 556f) }, 
        { GUIComponentNames.NAME_HUD_SMELLBAR_FOREGROUND_OFFSET, new Vector2(0f, 0f) }, 
        { GUIComponentNames.NAME_HUD_SMELLBARSTARYOFFSET, new Vector2(0f, -25f) }, 
        { GUIComponentNames.NAME_HUD_PLAY, new Vector2(-299f, 556f) }, 
        { GUIComponentNames.NAME_HUD_SMELLSHIFT, new Vector2(299f, 556f) }, 
        { GUIComponentNames.NAME_HUD_STOP, new Vector2(-262f, 557f) }, 
        { GUIComponentNames.NAME_HUD_OPTIONSBACKGROUND, new Vector2(0f, 557f) }, 
        { GUIComponentNames.NAME_HUD_CAMERA, new Vector2(-61f, 557f) }, 
        { GUIComponentNames.NAME_HUD_FASTFORWARD, new Vector2(59f, 557f) }, 

        { GUIComponentNames.NAME_HUD_TIMER_BACKGROUND, new Vector2(256f, 552f) }, 

        //Hint Cutline
        { GUIComponentNames.NAME_HINT_CUTLINE, new Vector2(-300.0f, 0f) }, 

        //Hint without cutline
        { GUIComponentNames.NAME_HINT_ACTIONRESULT, new Vector2(0.0f, 0.0f) },

        //Hint moves
        { GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET, new Vector2(30f, -60f) }, 
        { GUIComponentNames.NAME_HINT_ANIM_POINTUP_OFFSET, new Vector2(-50f, 100f) }, 

        //Pause
        { GUIComponentNames.NAME_PAUSE_BUTTON_RESUME, new Vector2(-359f, -603f) }, 
        { GUIComponentNames.NAME_PAUSE_CAT, new Vector2(-55f, -211f) }, 
        { GUIComponentNames.NAME_PAUSE_STRIP, new Vector2(0.0f, 47f) }, 
        { GUIComponentNames.NAME_PAUSE_CIRCLE, new Vector2(0.0f, 55) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_MAINMENU, new Vector2(-170f, 358f) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_REPEATLEVEL, new Vector2(0.0f, 358f) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_SKIPLEVEL, new Vector2(170f, 358f) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_AUDIO, new Vector2(-82f, 520f) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_HELP, new Vector2(82f, 520) }, 
        { GUIComponentNames.NAME_PAUSE_HELP_BALLOON_BACKGROUND, new Vector2(0f, -10f) }, 
        { GUIComponentNames.NAME_PAUSE_HELP_BALLOON_IMAGE, new Vector2(0.0f, -10f) }, 
        { GUIComponentNames.NAME_PAUSE_HELP_PREVBUTTON, new Vector2(-341f, -10f) }, 
        { GUIComponentNames.NAME_PAUSE_HELP_NEXTBUTTON, new Vector2(338f, -10f) }, 

        //Score
        { GUIComponentNames.NAME_SCORE_SCORE_BACKGROUND, new Vector2(0.0f, 220.0f) }, 
        { GUIComponentNames.NAME_SCORE_TIMER_BACKGROUND, new Vector2(0.0f, 74.0f) }, 
        { GUIComponentNames.NAME_SCORE_TIMER_ICON, new Vector2(-100f, 69f) }, 
        { GUIComponentNames.NAME_SCORE_RESET, new Vector2(0.0f, 380.0f) }, 
        { GUIComponentNames.NAME_SCORE_MAINMENU, new Vector2(-160.0f, 380.0f) }, 
        { GUIComponentNames.NAME_SCORE_NEXT, new Vector2(160.0f, 380.0f) }, 
        { GUIComponentNames.NAME_SCORE_SHAREVIDEO, new Vector2(0.0f, 550.0f) }, 

        //Menu Loading
        { GUIComponentNames.NAME_LOADING_PROGRESS_BACKGROUND, new Vector2(250f, 480f) }, 
        { GUIComponentNames.NAME_LOADING_PROGRESS_FOREGROUND, new Vector2(250f, 468f) } 
    };

    /// <summary>
    /// Portrait hit-area sizes in reference units. GetGUITriggerRect multiplies both components by
    /// ScaleFactor alone, so each trigger keeps its width-to-height ratio on any screen.
    /// </summary>
    static readonly Dictionary<GUITriggerNames, Vector2> m_vGUITriggersSize_Portrait = new Dictionary<GUITriggerNames, Vector2>() { 
        { GUITriggerNames.TRIGGER_MAINMENU_PLAY, new Vector2(356.0f, 195.0f) }, 
        { GUITriggerNames.TRIGGER_MAINMENU_AUDIO, new Vector2(151.0f, 151.0f) }, 
        { GUITriggerNames.TRIGGER_MAINMENU_CREDITS, new Vector2(151.0f, 151.0f) }, 
        { GUITriggerNames.TRIGGER_MAINMENU_GAMECENTER, new Vector2(90.0f, 90.0f) }, 
        { GUITriggerNames.TRIGGER_CREDITS_BACK, new Vector2(326f, 118f) }, 
        { GUITriggerNames.TRIGGER_QUIT_YESNO, new Vector2(151.0f, 151.0f) }, 
        { GUITriggerNames.TRIGGER_QUIT, new Vector2(0.0f, 0.0f) }, 
        { GUITriggerNames.TRIGGER_LEVELSELECTION_BACK, new Vector2(100f, 100f) }, 
        { GUITriggerNames.TRIGGER_LEVELSELECTION_PREVPAGE, new Vector2(70f, 180f) }, 
        { GUITriggerNames.TRIGGER_LEVELSELECTION_NEXTPAGE, new Vector2(70f, 180f) }, 
        { GUITriggerNames.TRIGGER_LEVELSELECTION_LEVELBUTTON, new Vector2(140f, 140f) }, 
        { GUITriggerNames.TRIGGER_HUD_INGAMEMENU, new Vector2(60f, 60f) }, 
        { GUITriggerNames.TRIGGER_HUD_SNAPSHOT, new Vector2(60f, 60f) }, 
        { GUITriggerNames.TRIGGER_HUD_PLAY, new Vector2(117f, 95f) }, 
        { GUITriggerNames.TRIGGER_HUD_SMELLSHIFT, new Vector2(117f, 95f) }, 
        { GUITriggerNames.TRIGGER_HUD_STOP, new Vector2(200f, 95f) }, 
        { GUITriggerNames.TRIGGER_HUD_CAMERA, new Vector2(117f, 95f) }, 
        { GUITriggerNames.TRIGGER_HUD_FASTFORWARD, new Vector2(116f, 95f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_MAINMENU, new Vector2(166f, 166f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_HELP, new Vector2(166f, 166f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_SKIPLEVEL, new Vector2(166f, 166f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_HELP_PREV, new Vector2(82f, 188f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_HELP_NEXT, new Vector2(82f, 188f) }, 
        { GUITriggerNames.TRIGGER_SCORE_SHARE, new Vector2(464f, 157f) },
        { GUITriggerNames.TRIGGER_WORLDBUTTON, new Vector2(530f, 505f) }
    };

    /// <summary>
    /// Portrait label rects in reference units. Several rects share the height 573, which changes
    /// the extent of the returned rect but not its centre, because the centre depends only on x, y
    /// and the scale.
    /// </summary>
    static readonly Dictionary<GUILabelNames, Rect> m_vGUILabelsRect_Portrait = new Dictionary<GUILabelNames, Rect>()
    {
        { GUILabelNames.LABEL_QUITPAGE_MESSAGE, new Rect(0f, -102f, 600f, 100f) }, 
        { GUILabelNames.LABEL_QUITPAGE_MESSAGE_SHADOW, new Rect(0.0f, -100.0f, 600.0f, 100.0f) }, 

        { GUILabelNames.LABEL_HUD_CURRENTLEVEL_TEXT, new Rect(233f, -603f, 317f, 61f) }, 
        { GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME, new Rect(278f, 537, 128f, 50f) }, 
        { GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME_SHADOW, new Rect(278f, 543f, 128f, 50f) }, 
        { GUILabelNames.LABEL_HUD_TIMER_BESTTIME, new Rect(278.0f, 576f, 170.0f, 30.0f) }, 

        { GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT, new Rect(217f, -572f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW, new Rect(217.0f, -565f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_LOCKEDBUTTON, new Rect(-80.0f, -95.0f, 200f, 200f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_LOCKEDBUTTON_SHADOW, new Rect(-85.0f, -90, 200f, 200f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_UNLOCKEDBUTTON, new Rect(-10f, -140f, 600f, 500f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_UNLOCKEDBUTTON_SHADOW, new Rect(-5f, -130f, 600f, 500f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT, new Rect(48f, 281f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT_SHADOW, new Rect(48.0f, 289f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT, new Rect(48f, 413f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT_SHADOW, new Rect(48f, 420f, 204f, 573f) }, 

        { GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE, new Rect(0f, 460f, 350f, 100f) }, 
        { GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE_SHADOW, new Rect(0f, 467f, 350f, 100f) }, 

        { GUILabelNames.LABEL_IAP_FULLVERSION, new Rect(0f, 0f, 100f, 100f) }, 

        { GUILabelNames.LABEL_SCORE_CURRENTSCORE, new Rect(-15f, 220f, 256f, 573f) }, 
        { GUILabelNames.LABEL_SCORE_CURRENTSCORE_SHADOW, new Rect(-15f, 227f, 256f, 573f) }, 
        { GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME, new Rect(40f, 53f, 256f, 100f) }, 
        { GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME_SHADOW, new Rect(40f, 60f, 256f, 100f) }, 
        { GUILabelNames.LABEL_SCORE_TIMER_BESTTIME, new Rect(40f, 100f, 170f, 60f) }
    };

    /// <summary>
    /// Landscape positions, in the same centre-relative reference units as the portrait table, with
    /// corner elements pushed out to ±1067 in x. Which axes stretch to the screen is not stored
    /// here; GetScaledComponentPosition decides it per name.
    /// </summary>
    static readonly Dictionary<GUIComponentNames, Vector2> m_vGUIPositions_Landscape = new Dictionary<GUIComponentNames, Vector2>() { 
        //GLOBAL
        { GUIComponentNames.NAME_SCREENCENTER, new Vector2(0.0f, 0.0f) },

        //MainMenu
        { GUIComponentNames.NAME_MAINMENU_WEBSITE, new Vector2(-1067f, -575f) }, 
        { GUIComponentNames.NAME_MAINMENU_GAMECENTER, new Vector2(-1067f, -475f) },
        { GUIComponentNames.NAME_MAINMENU_FACEBOOK, new Vector2(1067f, -575f) },     
 
        { GUIComponentNames.NAME_MAINMENU_PLAY, new Vector2(0.0f, 400f) }, 
        { GUIComponentNames.NAME_MAINMENU_AUDIO, new Vector2(-350f, 400f) },    
        { GUIComponentNames.NAME_MAINMENU_CREDITS, new Vector2(350f, 400f) }, 

        { GUIComponentNames.NAME_MAINMENU_CAT, new Vector2(-50f, -338f) }, 
        { GUIComponentNames.NAME_MAINMENU_STRIP, new Vector2(0f, -79.0f) }, 
        { GUIComponentNames.NAME_MAINMENU_CIRCLE, new Vector2(0.0f, -70f) },   
        { GUIComponentNames.NAME_MAINMENU_QUIT, new Vector2(1067f, -573) },   

        { GUIComponentNames.NAME_MAINMENU_BACK, new Vector2(-1067f, -573f) }, 
        { GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT, new Vector2(908, -546f) }, 

        //Credits
        { GUIComponentNames.NAME_CREDITS_CREDITS, new Vector2(0.0f, 0.0f) },

        //Quit
        { GUIComponentNames.NAME_QUIT_EXIT, new Vector2(0f, -79.0f) }, 
        { GUIComponentNames.NAME_QUIT_YES, new Vector2(-89f, 207f) }, 
        { GUIComponentNames.NAME_QUIT_NO, new Vector2(89f, 207f) },

        //BetaWarning
        { GUIComponentNames.NAME_WARNING_BETA_OFFSET, new Vector2(00.0f, 500.0f) }, 

        //WorldSelection
        { GUIComponentNames.NAME_WORLDSELECTION_STRIP, new Vector2(0f, -45f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_WORLDBUTTON, new Vector2(0f, -90f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_WORLDSTARBACKGROUND, new Vector2(0.0f, 283f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_STARICON, new Vector2(-115f, 283f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_WORLDTIMEBACKGROUND, new Vector2(0.0f, 414f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_TIMEICON, new Vector2(-115f, 414f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_PREVPAGE, new Vector2(-345f, -110f) }, 
        { GUIComponentNames.NAME_WORLDSELECTION_NEXTPAGE, new Vector2(345f, -110f) }, 

        //LevelSelection
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTONSAREA, new Vector2(0f, -400f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_AREAWIDTH, new Vector2(1500f, 0f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_PREVPAGE, new Vector2(-800f, 0f) },
        { GUIComponentNames.NAME_LEVELSELECTION_NEXTPAGE, new Vector2(800f, 0f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_TOTALPOINTS, new Vector2(0f, 550f) }, 

        //IAP
        { GUIComponentNames.NAME_LEVELSELECTION_IAP_CANCEL, new Vector2(0, 0f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_IAP_PURCHASE, new Vector2(0, 0f) }, 

        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_TIMEICON, new Vector2(-105, -150f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_NEWICON, new Vector2(95f, -150f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR1ICON, new Vector2(8f, 51f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR2ICON, new Vector2(50f, 51f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR3ICON, new Vector2(92f, 51f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED, new Vector2(-5f, -48f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED, new Vector2(-5f, -45f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_LOCKED, new Vector2(-165f, 0f) }, 
        { GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED, new Vector2(-160f, 5f) }, 

        //HUD
        { GUIComponentNames.NAME_HUD_PAUSE, new Vector2(-866f, -590) }, 
        { GUIComponentNames.NAME_HUD_SNAPSHOT, new Vector2(0f, 0f) }, 
        { GUIComponentNames.NAME_HUD_CURRENTLEVEL_BACKGROUND, new Vector2(962f, -590f) }, 
        { GUIComponentNames.NAME_HUD_BOTTOMAREA, new Vector2(-1028f, 0f) }, 
        { GUIComponentNames.NAME_HUD_IDLECOMPONENTS_BACKGROUND, new Vector2(-1028f, 0f) }, 
        { GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN, new Vector2(-1028f, 0f) }, 
        { GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH, new Vector2(-1028f, 0f) }, 
        { GUIComponentNames.NAME_HUD_SMELLBAR_FOREGROUND_OFFSET, new Vector2(0f, 0f) }, 
        { GUIComponentNames.NAME_HUD_SMELLBARSTARYOFFSET, new Vector2(-20f, 0f) }, 
        { GUIComponentNames.NAME_HUD_PLAY, new Vector2(-1028f, 374f) }, 
        { GUIComponentNames.NAME_HUD_SMELLSHIFT, new Vector2(-1028f, -374f) }, 
        { GUIComponentNames.NAME_HUD_STOP, new Vector2(-1028f, 328f) }, 
        { GUIComponentNames.NAME_HUD_OPTIONSBACKGROUND, new Vector2(-1028f, 0f) }, 
        { GUIComponentNames.NAME_HUD_CAMERA, new Vector2(-1028f, 76f) }, 
        { GUIComponentNames.NAME_HUD_FASTFORWARD, new Vector2(-1028f, -74f) }, 
        { GUIComponentNames.NAME_HUD_TIMER_BACKGROUND, new Vector2(-1028f, -320f) },

        //Hint Cutline
        { GUIComponentNames.NAME_HINT_CUTLINE, new Vector2(-300.0f, 0f) }, 

        //Hint without cutline
        { GUIComponentNames.NAME_HINT_ACTIONRESULT, new Vector2(0.0f, 0.0f) },

        //Hint moves
        { GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET, new Vector2(30f, -60f) }, 
        { GUIComponentNames.NAME_HINT_ANIM_POINTUP_OFFSET, new Vector2(-50f, 100f) }, 

        //Pause
        { GUIComponentNames.NAME_PAUSE_BUTTON_RESUME, new Vector2(-1067f, -590) }, 
        { GUIComponentNames.NAME_PAUSE_CAT, new Vector2(-55f, -211) }, 
        { GUIComponentNames.NAME_PAUSE_STRIP, new Vector2(0.0f, 47) }, 
        { GUIComponentNames.NAME_PAUSE_CIRCLE, new Vector2(0.0f, 55) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_MAINMENU, new Vector2(-170f, 358) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_REPEATLEVEL, new Vector2(0.0f, 358) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_SKIPLEVEL, new Vector2(170f, 358) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_AUDIO, new Vector2(-82f, 520) }, 
        { GUIComponentNames.NAME_PAUSE_BUTTON_HELP, new Vector2(82f, 520) }, 
        { GUIComponentNames.NAME_PAUSE_HELP_BALLOON_BACKGROUND, new Vector2(0f, -10) }, 
        { GUIComponentNames.NAME_PAUSE_HELP_BALLOON_IMAGE, new Vector2(0.0f, -10) }, 
        { GUIComponentNames.NAME_PAUSE_HELP_PREVBUTTON, new Vector2(-341f, -10) }, 
        { GUIComponentNames.NAME_PAUSE_HELP_NEXTBUTTON, new Vector2(338f, -10) }, 

        //Score
        { GUIComponentNames.NAME_SCORE_SCORE_BACKGROUND, new Vector2(0.0f, 240.0f) }, 
        { GUIComponentNames.NAME_SCORE_TIMER_BACKGROUND, new Vector2(0.0f, 94.0f) }, 
        { GUIComponentNames.NAME_SCORE_TIMER_ICON, new Vector2(-100f, 89f) }, 
        { GUIComponentNames.NAME_SCORE_RESET, new Vector2(0.0f, 420.0f) }, 
        { GUIComponentNames.NAME_SCORE_MAINMENU, new Vector2(-160.0f, 420.0f) }, 
        { GUIComponentNames.NAME_SCORE_NEXT, new Vector2(160.0f, 420.0f) }, 
        { GUIComponentNames.NAME_SCORE_SHAREVIDEO, new Vector2(0.0f, 570.0f) }, 

        //Menu Loading
        { GUIComponentNames.NAME_LOADING_PROGRESS_BACKGROUND, new Vector2(962f, 500f) }, 
        { GUIComponentNames.NAME_LOADING_PROGRESS_FOREGROUND, new Vector2(962f, 488f) } 
    };

    /// <summary>
    /// Landscape trigger sizes, with the same keys as the portrait table but larger HUD and
    /// level-button hit areas. For example, HUD play is 140 by 130 here against 117 by 95 in
    /// portrait.
    /// </summary>
    static readonly Dictionary<GUITriggerNames, Vector2> m_vGUITriggersSize_Landscape = new Dictionary<GUITriggerNames, Vector2>() { 
        { GUITriggerNames.TRIGGER_MAINMENU_PLAY, new Vector2(356.0f, 195.0f) }, 
        { GUITriggerNames.TRIGGER_MAINMENU_AUDIO, new Vector2(151.0f, 151.0f) }, 
        { GUITriggerNames.TRIGGER_MAINMENU_CREDITS, new Vector2(151.0f, 151.0f) }, 
        { GUITriggerNames.TRIGGER_MAINMENU_GAMECENTER, new Vector2(151.0f, 151.0f) }, 
        { GUITriggerNames.TRIGGER_CREDITS_BACK, new Vector2(326f, 118f) }, 
        { GUITriggerNames.TRIGGER_QUIT_YESNO, new Vector2(151.0f, 151.0f) }, 
        { GUITriggerNames.TRIGGER_QUIT, new Vector2(75.0f, 75.0f) }, 
        { GUITriggerNames.TRIGGER_LEVELSELECTION_BACK, new Vector2(100f, 100f) }, 
        { GUITriggerNames.TRIGGER_LEVELSELECTION_PREVPAGE, new Vector2(70f, 180f) }, 
        { GUITriggerNames.TRIGGER_LEVELSELECTION_NEXTPAGE, new Vector2(70f, 180f) }, 
        { GUITriggerNames.TRIGGER_LEVELSELECTION_LEVELBUTTON, new Vector2(260f, 260f) }, 
        { GUITriggerNames.TRIGGER_HUD_INGAMEMENU, new Vector2(60f, 60f) }, 
        { GUITriggerNames.TRIGGER_HUD_SNAPSHOT, new Vector2(60f, 60f) }, 
        { GUITriggerNames.TRIGGER_HUD_PLAY, new Vector2(140f, 130f) }, 
        { GUITriggerNames.TRIGGER_HUD_SMELLSHIFT, new Vector2(140f, 130f) }, 
        { GUITriggerNames.TRIGGER_HUD_STOP, new Vector2(140f, 200f) }, 
        { GUITriggerNames.TRIGGER_HUD_CAMERA, new Vector2(140f, 130f) }, 
        { GUITriggerNames.TRIGGER_HUD_FASTFORWARD, new Vector2(140f, 130f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_MAINMENU, new Vector2(166f, 166f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_HELP, new Vector2(166f, 166f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_SKIPLEVEL, new Vector2(166f, 166f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_HELP_PREV, new Vector2(82f, 188f) }, 
        { GUITriggerNames.TRIGGER_PAUSE_HELP_NEXT, new Vector2(82f, 188f) }, 
        { GUITriggerNames.TRIGGER_SCORE_SHARE, new Vector2(464f, 157f) },
        { GUITriggerNames.TRIGGER_WORLDBUTTON, new Vector2(530f, 505f) }
    };

    /// <summary>
    /// Landscape label rects, read with the same centring rule as the portrait table. The HUD timer
    /// labels here sit near x = -1025, beside the landscape HUD column at -1028.
    /// </summary>
    static readonly Dictionary<GUILabelNames, Rect> m_vGUILabelsRect_Landscape = new Dictionary<GUILabelNames, Rect>()
    {
        { GUILabelNames.LABEL_QUITPAGE_MESSAGE, new Rect(0f, -102f, 600f, 100f) }, 
        { GUILabelNames.LABEL_QUITPAGE_MESSAGE_SHADOW, new Rect(0.0f, -100.0f, 600.0f, 100.0f) }, 

        { GUILabelNames.LABEL_HUD_CURRENTLEVEL_TEXT, new Rect(962f, -590f, 317f, 61f) }, 
        { GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME, new Rect(-1025.0f, -300.0f, 128f, 50f) }, 
        { GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME_SHADOW, new Rect(-1025f, -293f, 128f, 50f) }, 
        { GUILabelNames.LABEL_HUD_TIMER_BESTTIME, new Rect(-1025f, -250f, 170f, 30f) }, 

        { GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT, new Rect(872f, -550f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW, new Rect(872.0f, -543f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_LOCKEDBUTTON, new Rect(-85.0f, -90, 200f, 200f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_LOCKEDBUTTON_SHADOW, new Rect(-80f, -87.0f, 200.0f, 200.0f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_UNLOCKEDBUTTON, new Rect(-10f, -140f, 600f, 500f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_UNLOCKEDBUTTON_SHADOW, new Rect(-5f, -130f, 600f, 500f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT, new Rect(48f, 281f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT_SHADOW, new Rect(48.0f, 289f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT, new Rect(48f, 413f, 204f, 573f) }, 
        { GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT_SHADOW, new Rect(48f, 420f, 204f, 573f) }, 

        { GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE, new Rect(0f, 550f, 350f, 100f) }, 
        { GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE_SHADOW, new Rect(0f, 557f, 350f, 100f) }, 

        { GUILabelNames.LABEL_IAP_FULLVERSION, new Rect(0f, 0f, 500f, 1280f) }, 

        { GUILabelNames.LABEL_SCORE_CURRENTSCORE, new Rect(-15f, 240f, 256f, 573f) }, 
        { GUILabelNames.LABEL_SCORE_CURRENTSCORE_SHADOW, new Rect(-15f, 247f, 256f, 573f) }, 
        { GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME, new Rect(40f, 73f, 256f, 100f) }, 
        { GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME_SHADOW, new Rect(40f, 80f, 256f, 100f) }, 
        { GUILabelNames.LABEL_SCORE_TIMER_BESTTIME, new Rect(40f, 117f, 170f, 60f) }
    };

    /// <summary>
    /// Decides how a reference position becomes pixels. TOP_SIDE stretches both axes by the
    /// screen-to-reference ratio, CENTER_SIDE stretches x, and BOTTOM_CENTER stretches y. The other
    /// axes, and both axes of CENTER_CENTER, use ScaleFactor. Each _OFFSET variant scales like its
    /// base but skips the UseAdMobPlugin shift.
    /// </summary>
    private enum AlignmentType
    {
        /// <summary>
        /// Both axes scale by screen ratios. y is pulled toward zero by the full offset only when
        /// UseAdMobPlugin is off.
        /// </summary>
        ALIGN_TOP_SIDE,
        /// <summary>
        /// x scales by the width ratio and y by ScaleFactor; half the offset is subtracted from y
        /// when UseAdMobPlugin is on.
        /// </summary>
        ALIGN_CENTER_SIDE,
        /// <summary>
        /// Same scaling as ALIGN_CENTER_SIDE, without the shift.
        /// </summary>
        ALIGN_CENTER_SIDE_OFFSET,
        /// <summary>
        /// x scales by ScaleFactor and y by the height ratio; the full offset is subtracted from y
        /// when UseAdMobPlugin is on.
        /// </summary>
        ALIGN_BOTTOM_CENTER,
        /// <summary>
        /// Same scaling as ALIGN_BOTTOM_CENTER, without the shift.
        /// </summary>
        ALIGN_BOTTOM_CENTER_OFFSET,
        /// <summary>
        /// Uniform ScaleFactor on both axes; half the offset is subtracted from y when
        /// UseAdMobPlugin is on. This is the default for any name not listed in a switch case.
        /// </summary>
        ALIGN_CENTER_CENTER,
        /// <summary>
        /// Uniform scaling with no shift.
        /// </summary>
        ALIGN_CENTER_CENTER_OFFSET
    }

    /// <summary>
    /// Bottom part of the HUD ugly fugly getter
    /// </summary>
    public static Vector2 BottomHUDRefSize
    {
        // Chooses by orientation on every read, so the value follows an orientation change with no
        // reset step.
        get
        {
            // Any orientation other than ORIENTATION_LANDSCAPE gets the portrait size.
            return CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE ? 
                       m_vBottomHUDRefSize_Landscape : m_vBottomHUDRefSize_Portrait;
        }
    }

    /// <summary>
    /// Get the adapted position of the component
    /// </summary>
    public static Vector2 GetScaledComponentPosition(GUIComponentNames eGUIComponentName)
    {
        // Stays Vector2.zero when the name has no entry, because TryGetValue writes the default
        // value to its out argument when the lookup fails.
        Vector2 vPosition = Vector2.zero;
        Dictionary<GUIComponentNames, Vector2> aDictionnary = null;
        // Only ORIENTATION_LANDSCAPE selects the landscape table; every other orientation value
        // reads portrait.
        if (CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
        {
            aDictionnary = m_vGUIPositions_Landscape;
        }
        else
        {
            aDictionnary = m_vGUIPositions_Portrait;
        }

        // The whole scaling block is skipped for a missing key, so an unlisted name yields (0, 0)
        // rather than a scaled or shifted point.
        if (aDictionnary.TryGetValue(eGUIComponentName, out vPosition))
        {
            // Both switches below overwrite this value. Listing a name in a case is the only way
            // to move it off centre-centre scaling.
            AlignmentType eAlignment = AlignmentType.ALIGN_CENTER_CENTER;

            //Central aligned elements in landscape
            if (CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
            {
                //Manage alignment top screen
                switch (eGUIComponentName)
                {
                    //HUD
                    case GUIComponentNames.NAME_HUD_PAUSE:
                    case GUIComponentNames.NAME_HUD_SNAPSHOT:
                    case GUIComponentNames.NAME_HUD_CURRENTLEVEL_BACKGROUND:
                    case GUIComponentNames.NAME_PAUSE_BUTTON_RESUME:
                    // In landscape the loading bar joins the top group, while in portrait it is in
                    // the bottom group. Moving an entry between groups changes which axes stretch
                    // and when the vertical shift applies.
                    case GUIComponentNames.NAME_LOADING_PROGRESS_BACKGROUND:
                    case GUIComponentNames.NAME_LOADING_PROGRESS_FOREGROUND:
                    case GUIComponentNames.NAME_MAINMENU_WEBSITE:
                    case GUIComponentNames.NAME_MAINMENU_GAMECENTER:
                    case GUIComponentNames.NAME_MAINMENU_FACEBOOK:
                    case GUIComponentNames.NAME_MAINMENU_BACK:
                    case GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT:
                    case GUIComponentNames.NAME_MAINMENU_QUIT:
                        // Everything in this group is stretched on both axes in the transform
                        // below, so its distance from the centre stays the same fraction of the
                        // screen width and height.
                        eAlignment = AlignmentType.ALIGN_TOP_SIDE;
                        break;

                    //Manage alignment center left/right screen
                    case GUIComponentNames.NAME_WORLDSELECTION_PREVPAGE:
                    case GUIComponentNames.NAME_WORLDSELECTION_NEXTPAGE:
                    case GUIComponentNames.NAME_LEVELSELECTION_PREVPAGE:
                    case GUIComponentNames.NAME_LEVELSELECTION_NEXTPAGE:
                    // In landscape the HUD controls join the page arrows in the side group. x
                    // stretches with the screen width, so the column at x = -1028 keeps the same
                    // fraction of the width, while y scales uniformly.
                    case GUIComponentNames.NAME_HUD_BOTTOMAREA:
                    case GUIComponentNames.NAME_HUD_IDLECOMPONENTS_BACKGROUND:
                    case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN:
                    case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH:
                    case GUIComponentNames.NAME_HUD_PLAY:
                    case GUIComponentNames.NAME_HUD_SMELLSHIFT:
                    case GUIComponentNames.NAME_HUD_STOP:
                    case GUIComponentNames.NAME_HUD_TIMER_BACKGROUND:
                    case GUIComponentNames.NAME_HUD_OPTIONSBACKGROUND:
                    case GUIComponentNames.NAME_HUD_CAMERA:
                    case GUIComponentNames.NAME_HUD_FASTFORWARD:
                        eAlignment = AlignmentType.ALIGN_CENTER_SIDE;
                        break;

                    //Manage alignment center center
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_TIMEICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_NEWICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR1ICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR2ICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR3ICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED:
                    case GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED:
                    case GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_LOCKED:
                    case GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED:
                    // Offset entries are scaled uniformly and are never shifted.
                    case GUIComponentNames.NAME_HUD_SMELLBAR_FOREGROUND_OFFSET:
                    case GUIComponentNames.NAME_HUD_SMELLBARSTARYOFFSET:
                        eAlignment = AlignmentType.ALIGN_CENTER_CENTER_OFFSET;
                        break;

                    // Any other name, including most pause, score and hint entries, gets
                    // centre-centre scaling, plus the half-offset shift when UseAdMobPlugin is on.
                    default:
                        eAlignment = AlignmentType.ALIGN_CENTER_CENTER;
                        break;
                }
            }
            //Central aligned elements in portrait
            else
            {
                //Manage alignment top screen
                switch (eGUIComponentName)
                {
                    //HUD
                    case GUIComponentNames.NAME_HUD_PAUSE:
                    case GUIComponentNames.NAME_HUD_SNAPSHOT:
                    case GUIComponentNames.NAME_HUD_CURRENTLEVEL_BACKGROUND:
                    case GUIComponentNames.NAME_PAUSE_BUTTON_RESUME:
                    case GUIComponentNames.NAME_MAINMENU_WEBSITE:
                    case GUIComponentNames.NAME_MAINMENU_GAMECENTER:
                    case GUIComponentNames.NAME_MAINMENU_FACEBOOK:
                    case GUIComponentNames.NAME_MAINMENU_BACK:
                    case GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT:
                    case GUIComponentNames.NAME_MAINMENU_QUIT:
                        // The same top group as in landscape, minus the two loading bar entries.
                        eAlignment = AlignmentType.ALIGN_TOP_SIDE;
                        break;

                    //Manage alignment center left/right screen
                    case GUIComponentNames.NAME_WORLDSELECTION_PREVPAGE:
                    case GUIComponentNames.NAME_WORLDSELECTION_NEXTPAGE:
                    case GUIComponentNames.NAME_LEVELSELECTION_PREVPAGE:
                    case GUIComponentNames.NAME_LEVELSELECTION_NEXTPAGE:
                        // In portrait only the four page arrows align to a side; the HUD controls
                        // go to the bottom group instead.
                        eAlignment = AlignmentType.ALIGN_CENTER_SIDE;
                        break;

                    //Manage alignment bottom screen
                    case GUIComponentNames.NAME_HUD_BOTTOMAREA:
                    case GUIComponentNames.NAME_HUD_IDLECOMPONENTS_BACKGROUND:
                    case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN:
                    case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH:
                    case GUIComponentNames.NAME_HUD_PLAY:
                    case GUIComponentNames.NAME_HUD_SMELLSHIFT:
                    case GUIComponentNames.NAME_HUD_STOP:
                    case GUIComponentNames.NAME_HUD_TIMER_BACKGROUND:
                    case GUIComponentNames.NAME_HUD_OPTIONSBACKGROUND:
                    case GUIComponentNames.NAME_HUD_CAMERA:
                    case GUIComponentNames.NAME_HUD_FASTFORWARD:
                    case GUIComponentNames.NAME_LOADING_PROGRESS_BACKGROUND:
                    case GUIComponentNames.NAME_LOADING_PROGRESS_FOREGROUND:
                        // In the bottom group, y stretches with the screen height while x scales
                        // by ScaleFactor. Example: with a height ratio of 1.5 and a ScaleFactor of
                        // 1.2, NAME_HUD_PLAY (-299, 556) becomes (-358.8, 834). If UseAdMobPlugin
                        // is on, the full offset is then subtracted from 834.
                        eAlignment = AlignmentType.ALIGN_BOTTOM_CENTER;
                        break;

                    //Manage alignment bottom screen offseted
                    case GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET:
                    case GUIComponentNames.NAME_HINT_ANIM_POINTUP_OFFSET:
                        // The hint animation offsets scale like the bottom group but skip its
                        // shift. This case exists only for portrait.
                        eAlignment = AlignmentType.ALIGN_BOTTOM_CENTER_OFFSET;
                        break;

                    //Manage alignment center center
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_TIMEICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_NEWICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR1ICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR2ICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR3ICON:
                    case GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED:
                    case GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED:
                    case GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_LOCKED:
                    case GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED:
                    case GUIComponentNames.NAME_HUD_SMELLBAR_FOREGROUND_OFFSET:
                    case GUIComponentNames.NAME_HUD_SMELLBARSTARYOFFSET:
                        eAlignment = AlignmentType.ALIGN_CENTER_CENTER_OFFSET;
                        break;

                    // Same default as in landscape.
                    default:
                        eAlignment = AlignmentType.ALIGN_CENTER_CENTER;
                        break;
                }
            }

            //Position to screen transition
            switch (eAlignment)
            {
                // Top group example: NAME_HUD_PAUSE in portrait is (-359, -603). With width and
                // height ratios of 1.5 it becomes (-538.5, -904.5). With UseAdMobPlugin off and an
                // offset of 30 pixels, y then moves to -874.5.
                case AlignmentType.ALIGN_TOP_SIDE:
                    vPosition.x *= CM_Utils.ScreenWidth / CM_Utils.RefScreenSize.x;
                    // Each axis gets its own ratio, so the point is stretched unevenly whenever
                    // the screen's aspect differs from the aspect of RefScreenSize.
                    vPosition.y *= CM_Utils.ScreenHeight / CM_Utils.RefScreenSize.y;
                    //Apply AdMob Offset
                    if (!CM_GameConfig.Instance().UseAdMobPlugin)
                    {
                        // The offset in pixels is LandscapeVerticalOffsetNormalized times the
                        // current screen height, applied in full here.
                        float fOffset = CM_Utils.LandscapeVerticalOffsetNormalized * CM_Utils.ScreenHeight;
                        // Pulls the point toward y = 0 by fOffset from either side: a positive y
                        // decreases and a negative y increases. A y of exactly 0 counts as
                        // non-negative and ends at -fOffset.
                        vPosition.y = (vPosition.y >= 0.0f) ? vPosition.y - fOffset : vPosition.y + fOffset;
                    }
                    break;

                case AlignmentType.ALIGN_CENTER_SIDE:
                // CENTER_SIDE and its _OFFSET variant share this code; the eAlignment test below
                // is the only difference between them.
                case AlignmentType.ALIGN_CENTER_SIDE_OFFSET:
                    vPosition.x *= CM_Utils.ScreenWidth / CM_Utils.RefScreenSize.x;
                    // y uses ScaleFactor rather than a height ratio, so the vertical distance from
                    // the centre scales the same way trigger sizes do in GetGUITriggerRect.
                    vPosition.y *= CM_Utils.ScaleFactor;
                    //Apply AdMob Offset
                    if (CM_GameConfig.Instance().UseAdMobPlugin &&
                        eAlignment != AlignmentType.ALIGN_CENTER_SIDE_OFFSET)
                    {
                        // Half the offset is subtracted whatever the sign of y, unlike the
                        // two-sided pull of the top group.
                        float fOffset = CM_Utils.LandscapeVerticalOffsetNormalized * CM_Utils.ScreenHeight * 0.5f;
                        vPosition.y = vPosition.y - fOffset;
                    }
                    break;

                case AlignmentType.ALIGN_BOTTOM_CENTER:
                // Bottom group. The _OFFSET variant scales the same way and only skips the shift.
                case AlignmentType.ALIGN_BOTTOM_CENTER_OFFSET:
                    vPosition.x *= CM_Utils.ScaleFactor;
                    vPosition.y *= CM_Utils.ScreenHeight / CM_Utils.RefScreenSize.y;
                    //Apply AdMob Offset
                    if (CM_GameConfig.Instance().UseAdMobPlugin &&
                        eAlignment != AlignmentType.ALIGN_BOTTOM_CENTER_OFFSET)
                    {
                        // The full offset, the same amount the top group pulls by, is subtracted
                        // here regardless of the sign of y.
                        float fOffset = CM_Utils.LandscapeVerticalOffsetNormalized * CM_Utils.ScreenHeight;
                        vPosition.y = vPosition.y - fOffset;
                    }
                    break;

                case AlignmentType.ALIGN_CENTER_CENTER:
                case AlignmentType.ALIGN_CENTER_CENTER_OFFSET:
                    // Both components are multiplied at once, so relative distances from the
                    // centre keep their ratio. Example: (0, 220) with a ScaleFactor of 1.5 becomes
                    // (0, 330).
                    vPosition = vPosition * CM_Utils.ScaleFactor;
                    //Apply AdMob Offset
                    if (CM_GameConfig.Instance().UseAdMobPlugin &&
                        eAlignment != AlignmentType.ALIGN_CENTER_CENTER_OFFSET)
                    {
                        // Half the offset, as for the side group, is subtracted from y whatever
                        // its sign.
                        float fOffset = CM_Utils.LandscapeVerticalOffsetNormalized * CM_Utils.ScreenHeight * 0.5f;
                        vPosition.y = vPosition.y - fOffset;
                    }
                    break;

                default:
                    break;
            }
        }

        // The result is a pixel offset from the screen centre, not an absolute coordinate.
        // GetGUITriggerRect, for example, adds half the screen size to the point it is given.
        return vPosition;
    }

    /// <summary>
    /// Get the transformed rect from a reference UV rect
    /// </summary>
    /// <param name="eTriggerName"></param>
    /// <param name="vPosition"></param>
    public static Rect GetGUITriggerRect(GUITriggerNames eTriggerName, Vector2 vPosition)
    {
        // Returned unchanged, with vPosition ignored, when the trigger has no size entry.
        Rect vTriggerRect = new Rect(0f, 0f, 0f, 0f);
        Dictionary<GUITriggerNames, Vector2> aDictionnary = null;
        // Orientation selects only the size table here; vPosition is used exactly as passed, so
        // the caller supplies the matching orientation's position.
        if (CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
        {
            aDictionnary = m_vGUITriggersSize_Landscape;
        }
        else
        {
            aDictionnary = m_vGUITriggersSize_Portrait;
        }

        Vector2 vSize = Vector2.zero;
        // The rect is filled in only when the lookup succeeds.
        if (aDictionnary.TryGetValue(eTriggerName, out vSize))
        {
            // Sizes scale uniformly with ScaleFactor on both axes. Example: TRIGGER_MAINMENU_PLAY,
            // 356 by 195, becomes 712 by 390 with a ScaleFactor of 2.
            vTriggerRect.width = vSize.x * CM_Utils.ScaleFactor;
            vTriggerRect.height = vSize.y * CM_Utils.ScaleFactor;
            // Setting center after width and height matters: Rect.center moves x and y so that the
            // existing size is centred on the point. Set first, it would centre a zero-size rect
            // that then grows right and down. Example: if ScreenSize is 1080 by 1920, vPosition is
            // (0, 400) and the size is 712 by 390, the rect spans x 184 to 896 and y 1165 to 1555.
            vTriggerRect.center = vPosition + (CM_Utils.ScreenSize * 0.5f);
        }

        return vTriggerRect;
    }

    /// <summary>
    /// Get the transformed label rect from a reference rect
    /// </summary>
    /// <param name="eLabelName"></param>
    public static Rect GetGUILabelRect(GUILabelNames eLabelName)
    {
        // Returned as all zeros when the label has no entry, since TryGetValue also writes a
        // default Rect when the lookup fails.
        Rect vLabelRect = new Rect(0f, 0f, 0f, 0f);
        Dictionary<GUILabelNames, Rect> aDictionnary = null;
        // Same orientation rule as the other lookups: only ORIENTATION_LANDSCAPE reads the
        // landscape table.
        if (CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
        {
            aDictionnary = m_vGUILabelsRect_Landscape;
        }
        else
        {
            aDictionnary = m_vGUILabelsRect_Portrait;
        }

        // Rect is a struct, so vLabelRect is a copy of the table entry and the edits below leave
        // the stored reference values unchanged.
        if (aDictionnary.TryGetValue(eLabelName, out vLabelRect))
        {
            // Width and height must be scaled before the position cases below, because every case
            // subtracts half the scaled size to turn the centre offset into a corner.
            vLabelRect.width *= CM_Utils.ScaleFactor;
            vLabelRect.height *= CM_Utils.ScaleFactor;

            //Weird exceptions
            switch (eLabelName)
            {
                // Stretched labels: each coordinate uses its own screen-to-reference ratio, as the
                // top group does in GetScaledComponentPosition, while the size still uses
                // ScaleFactor.
                case GUILabelNames.LABEL_HUD_CURRENTLEVEL_TEXT:
                case GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT:
                case GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW:
                    //Scale position uniformly based on ref size, then push at the true center, scaled also
                    //, then ofsset it by half the actual width/height which should really be the origin
                    vLabelRect.x = 0.5f * CM_Utils.ScreenWidth + ((vLabelRect.x * (CM_Utils.ScreenWidth / CM_Utils.RefScreenSize.x)) - vLabelRect.width * 0.5f);
                    // Example: LABEL_HUD_CURRENTLEVEL_TEXT in portrait is (233, -603, 317, 61).
                    // With a ScaleFactor of 1.5, a height ratio of 1.5 and a 2000-pixel screen
                    // height, the height becomes 91.5 and y = 1000 + (-904.5 - 45.75) = 49.75.
                    vLabelRect.y = 0.5f * CM_Utils.ScreenHeight + ((vLabelRect.y * (CM_Utils.ScreenHeight / CM_Utils.RefScreenSize.y)) - vLabelRect.height * 0.5f);
                    // The condition is the opposite of the other two cases: this shift applies
                    // when UseAdMobPlugin is off, matching the top group in
                    // GetScaledComponentPosition.
                    if (!CM_GameConfig.Instance().UseAdMobPlugin)
                    {
                        // Added in full whatever the sign of y, so the label always moves by plus
                        // the offset. The top-group component pull, by contrast, moves toward the
                        // centre line from either side.
                        vLabelRect.y += CM_Utils.LandscapeVerticalOffsetNormalized * CM_Utils.ScreenHeight;
                    }
                    break;

                // The HUD timer labels scale like the HUD timer background in
                // GetScaledComponentPosition: side-style in landscape and bottom-style in
                // portrait.
                case CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME:
                case CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME_SHADOW:
                case CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_BESTTIME:
                    // Orientation is checked again because the timer rule swaps which axis
                    // stretches between the two layouts.
                    if (CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
                    {
                        vLabelRect.x = 0.5f * CM_Utils.ScreenWidth + ((vLabelRect.x * (CM_Utils.ScreenWidth / CM_Utils.RefScreenSize.x)) - vLabelRect.width * 0.5f);
                        vLabelRect.y = 0.5f * CM_Utils.ScreenHeight + ((vLabelRect.y * CM_Utils.ScaleFactor) - vLabelRect.height * 0.5f);
                    }
                    else
                    {
                        vLabelRect.x = 0.5f * CM_Utils.ScreenWidth + ((vLabelRect.x * CM_Utils.ScaleFactor) - vLabelRect.width * 0.5f);
                        vLabelRect.y = 0.5f * CM_Utils.ScreenHeight + ((vLabelRect.y * (CM_Utils.ScreenHeight / CM_Utils.RefScreenSize.y)) - vLabelRect.height * 0.5f);
                    }
                    // For these labels the full offset, not half, is subtracted from y when
                    // UseAdMobPlugin is on.
                    if (CM_GameConfig.Instance().UseAdMobPlugin)
                    {
                        vLabelRect.y -= CM_Utils.LandscapeVerticalOffsetNormalized * CM_Utils.ScreenHeight;
                    }
                    break;

                // Every other label scales uniformly around the screen centre.
                default:
                    // Example: LABEL_LEVELSPAGE_TOTALSCORE in portrait is (0, 460, 350, 100). With
                    // a ScaleFactor of 1.5 on a 1200 by 1920 screen, the size becomes 525 by 150,
                    // x = 600 + (0 - 262.5) = 337.5 and y = 960 + (690 - 75) = 1575.
                    vLabelRect.x = 0.5f * CM_Utils.ScreenWidth + ((vLabelRect.x * CM_Utils.ScaleFactor) - vLabelRect.width * 0.5f);
                    vLabelRect.y = 0.5f * CM_Utils.ScreenHeight + ((vLabelRect.y * CM_Utils.ScaleFactor) - vLabelRect.height * 0.5f);
                    if (CM_GameConfig.Instance().UseAdMobPlugin)
                    {
                        // This half offset matches the centre-centre component rule. A default
                        // label therefore stays centred on the point a default component with the
                        // same reference offset gets, once half the screen size is added to that
                        // point.
                        vLabelRect.y -= CM_Utils.LandscapeVerticalOffsetNormalized * CM_Utils.ScreenHeight * 0.5f;
                    }
                    break;
            }
        }

        // An absolute Rect whose x,y is its corner, unlike GetScaledComponentPosition, which
        // returns a point relative to the centre.
        return vLabelRect;
    }
}

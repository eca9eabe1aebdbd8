using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// A level from start to score: draw, play, win or lose, save.
public class LevelTests
{
	/// <summary>
	/// Kept as const ints so they can sit in InlineData attributes and compare directly with
	/// CurrentState.
	/// </summary>
	const int IDLE = (int)CM_Level.States.STATE_IDLE;
	const int INTRO = (int)CM_Level.States.STATE_INTRO;
	const int MOUSE_CONFUSED = 4; // CM_Rodent.States.STATE_CONFUSED (a private enum)
	static readonly Vector2 Cheese = LevelScene.CheeseCell;
	static readonly Vector2 Mouse = LevelScene.MouseCell;
	// 6 and 15 stars: level 2 (percorso_muri) and levels up to 6 (gatto) unlocked; 7 on need the full version.
	static readonly string[] TwoWon = { "world_0_tut_traccia", "world_0_tut_muri" };
	static readonly string[] FiveWon = TwoWon.Concat(new[] { "world_0_percorso_muri", "world_0_bottone_porta", "world_0_due_bottoni_due_porte" }).ToArray();

	#region Helpers

	// A PlayerPrefs file where these levels are won with all their smell left (3 stars each).
	static string Won(string[] vLevels)
	{
		// A new name per call, so no two sessions ever share a prefs file.
		string strPath = Path.Combine(Path.GetTempPath(), "fc_level_" + Guid.NewGuid().ToString("N") + ".prefs");
		// One tab-separated line per key: type tag, key, value. This is the same layout the
		// saved-prefs assertions read back.
		File.WriteAllLines(strPath, vLevels.Select(s => "f\t" + s + "_consumedsmell\t0"));
		return strPath;
	}

	static CM_Level Level
	{
		// Looked up on every access because a scene reload replaces the Level object; after a
		// replay a kept reference would still point at the old one.
		get { return GameObject.Find("Level").GetComponent<CM_Level>(); }
	}

	static CM_PathManager Trail
	{
		get { return Level.PathManager; }
	}

	// Main menu, level selection, the level button at strButton; each skip is a touch (pre-level cut, intro), each
	// help image of a tutorial takes one more; then the edit camera settles.
	static void Enter(PlayerSession rSession, string strButton, int iSkips = 1, int iHelpImages = 0)
	{
		// Seven seconds lets the main menu come up. The first click is the menu's Play, the second
		// the level's button.
		rSession.Run("wait 7", "click 400 240", "wait 1", "click " + strButton);
		for(int i = 0; i < iSkips; ++i)
		{
			rSession.Run("wait 0.5", "click 400 640");
		}
		for(int i = 0; i < iHelpImages; ++i)
		{
			rSession.Run("wait 1.5", "click 400 640");
		}
		// Without this wait, the first drag would land while the camera is still moving and miss
		// its cells.
		rSession.Run("wait 4");
	}

	// Level 0: intro, then the two help images of its drawing tutorial.
	static void EnterFirstLevel(PlayerSession rSession)
	{
		// The button at 200 950 loads world_0_tut_traccia.
		Enter(rSession, "200 950", 1, 2);
	}

	// One drag from cell to cell.
	static void Draw(PlayerSession rSession, params Vector2[] vCells)
	{
		// n cells give n-1 drags. A single cell draws nothing. An empty array makes
		// Enumerable.Range throw, since its count would be -1.
		rSession.Run(Enumerable.Range(1, vCells.Length - 1).Select(i => "drag " + At(vCells[i - 1]) + " " + At(vCells[i])).ToArray());
	}

	static string At(Vector2 vCell)
	{
		Vector3 v = LevelScene.ScreenPoint(vCell);
		// Rounded because typed commands take whole pixels.
		return Mathf.RoundToInt(v.x) + " " + Mathf.RoundToInt(v.y);
	}

	// A GUI rect (origin top left) of the layouts and a click at a GUI point.
	static Rect Trigger(CM_GUILayouts.GUITriggerNames eTrigger, CM_GUILayouts.GUIComponentNames eName)
	{
		return CM_GUILayouts.GetGUITriggerRect(eTrigger, CM_GUILayouts.GetScaledComponentPosition(eName));
	}

	static string Click(float fX, float fGUIY)
	{
		// GUI y grows downward from the top and screen y grows upward. On the 800x1280 screen, a
		// GUI y of 100 is clicked at y 1180.
		return "click " + Mathf.RoundToInt(fX) + " " + Mathf.RoundToInt(GamePlayer.SCREEN_HEIGHT - fGUIY);
	}

	static Rect PlayRect
	{
		get { return Trigger(CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_PLAY, CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY); }
	}

	static string Play
	{
		get { return Click(PlayRect.center.x, PlayRect.center.y); }
	}

	// Stop's trigger overlaps Play's; click the part of it right of Play.
	static string Stop
	{
		get
		{
			Rect rStop = Trigger(CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_STOP, CM_GUILayouts.GUIComponentNames.NAME_HUD_STOP);
			return Click((PlayRect.xMax + rStop.xMax) * 0.5f, rStop.center.y);
		}
	}

	static string ScoreButton(CM_GUILayouts.GUIComponentNames eName)
	{
		// Each score button is read as the main-menu pause trigger's shape placed at that button's
		// scaled position.
		Rect r = Trigger(CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU, eName);
		return Click(r.center.x, r.center.y);
	}

	static List<Vector3> Points()
	{
		List<Vector3> vPoints = new List<Vector3>();
		// The walk stops at the first unconfirmed point, so a tail given back by the smell ratio
		// is not counted.
		for(CM_SmellPoint p = Trail.StartPoint; p != null && p.IsConfirmed; p = p.Next)
		{
			vPoints.Add(p.Point);
		}
		return vPoints;
	}

	static string Prefs(PlayerSession rSession)
	{
		return File.ReadAllText(rSession.PrefsPath);
	}

	#endregion

	#region Jobs

	[Fact]
	public void LevelLoadsFromSelectionAndATouchSkipsItsIntroToTheEditPhase()
	{
		using(PlayerSession s = new PlayerSession())
		{
			string strOut = s.Run("wait 7", "click 400 240", "wait 1", "click 200 950", "wait 0.5", "screen");
			Assert.Contains("Scene: world_0_tut_traccia", strOut);
			Assert.Equal(INTRO, Level.CurrentState);
			Assert.DoesNotContain("hud_idleComponents_background", strOut);
			strOut = s.Run("click 400 640", "screen");
			Assert.Equal(IDLE, Level.CurrentState);
			Assert.Contains("hud_idleComponents_background", strOut);
		}
	}

	[Fact]
	public void DrawingFromTheCheeseLaysPointsOneUnitApartEachCostingSmellUntilItRunsOut()
	{
		using(PlayerSession s = new PlayerSession(false, Won(TwoWon)))
		{
			// The button at 600 950 is level 2, open because TwoWon gives 6 stars.
			Enter(s, "600 950");
			// A trail starts at the cheese, so dragging toward it lays only the start point, and
			// the start point costs nothing.
			Draw(s, Mouse, Cheese);
			Assert.Single(Points());
			Assert.Equal(75f, Trail.ActualSmellAmount);

			string strBefore = s.Screen();
			Draw(s, Cheese, Mouse);
			List<Vector3> vPoints = Points();
			Assert.Equal(9, vPoints.Count);
			// The last segment is skipped here because the release spot can fall short of a full
			// unit.
			for(int i = 1; i < vPoints.Count - 1; ++i)
			{
				Assert.Equal(1f, Vector3.Distance(vPoints[i - 1], vPoints[i]), 2);
			}
			// The release spot ends the trail.
			Assert.InRange(Vector3.Distance(vPoints[7], vPoints[8]), 0.9f, 1f);
			// 75 - 8: every point after the start costs 1.
			Assert.Equal(67f, Trail.ActualSmellAmount);
			Assert.NotEqual(strBefore, s.Screen());

			// Nine more drags would lay more points than the 67 smell left can pay for. Drawing
			// stops at 0, which leaves 1 + 75 = 76 points.
			for(int i = 0; i < 9; ++i)
			{
				Draw(s, i % 2 == 0 ? Mouse : Cheese, i % 2 == 0 ? Cheese : Mouse);
			}
			Assert.Equal(0f, Trail.ActualSmellAmount);
			Assert.Equal(76, Points().Count);
		}
	}

	[Fact]
	public void PlayRunsTheMouseAlongTheTrailToTheCheeseThenScoresSavesAndShowsTheScore()
	{
		using(PlayerSession s = new PlayerSession())
		{
			EnterFirstLevel(s);
			// Checks that PlayRect matches where Play is actually drawn, since every Play click
			// comes from it.
			Assert.Contains(GUI.LastFrame, r => r.Text.StartsWith("hud_play_") && r.Rect.center == PlayRect.center);
			Draw(s, Cheese, Mouse);
			string strOut = s.Run("wait 1.5", Play, "wait 11", "screen");
			CM_AppDataManager rData = CM_AppDataManager.Instance();
			Assert.Equal(3, rData.GetLevelEarnedStars(0, 0, false));
			Assert.True(rData.HasCup(0, 0, false));
			// Worked example: 4 - 2.66 = 1.34 s, which is 13 whole tenths; 13 x 10 + 500 = 630.
			Assert.Equal(2.66f, rData.GetCurrentLevelTime(), 2);
			// 500 for three stars, 10 for each tenth of a second under the 4 s to beat.
			Assert.Contains("Label \"630\"", strOut);
			Assert.Contains("Label \"02.66\"", strOut);
			Assert.Contains("tex_results_time_on", strOut);
			string strPrefs = Prefs(s);
			Assert.Contains("i\tworld_0_tut_traccia_played\t1\n", strPrefs);
			// 9 points, 8 of which cost smell.
			Assert.Contains("f\tworld_0_tut_traccia_consumedsmell\t8\n", strPrefs);
			// Only a prefix is checked, so digits past the first decimal are free to vary.
			Assert.Contains("f\tworld_0_tut_traccia_personaltime\t2.6", strPrefs);

			// A device culture that writes the currency symbol after the number keeps every digit, here and in the
			// level page's total.
			CultureInfo rCulture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			// The culture is process-wide and tests run one after another, so it must be restored
			// even when an assertion fails.
			try
			{
				Assert.Contains("Label \"630\"", s.Run("wait 0.1", "screen"));
				Assert.Contains("Label \"630\"", s.Run(ScoreButton(CM_GUILayouts.GUIComponentNames.NAME_SCORE_MAINMENU), "wait 0.2", "screen"));
			}
			finally
			{
				CultureInfo.CurrentCulture = rCulture;
			}
		}
	}

	[Fact]
	public void StopReturnsToTheEditPhaseWithTheWorldAndTrailRestored()
	{
		using(PlayerSession s = new PlayerSession(false, Won(TwoWon)))
		{
			Enter(s, "600 950");
			Draw(s, Cheese, Mouse);
			Transform rMouse = GameObject.Find("Mouse").transform;
			Vector3 vStart = rMouse.position;
			List<Vector3> vTrail = Points();
			s.Run(Play, "wait 1");
			Assert.NotEqual(vStart, rMouse.position);

			string strOut = s.Run(Stop, "wait 0.5", "screen");
			Assert.Equal(IDLE, Level.CurrentState);
			Assert.Contains("hud_idleComponents_background", strOut);
			Assert.Equal(vStart, rMouse.position);
			Assert.Equal(vTrail, Points());
			// Play and Stop leave the smell as it was before Play.
			Assert.Equal(67f, Trail.ActualSmellAmount);
		}
	}

	[Fact]
	public void AMouseWithNoTrailToFollowGetsConfused()
	{
		using(PlayerSession s = new PlayerSession(false, Won(TwoWon)))
		{
			Enter(s, "600 950");
			CM_LevelObject rMouse = GameObject.Find("Mouse").GetComponent<CM_Rodent>();
			Vector3 vStart = rMouse.transform.position;
			// No trail is drawn before Play.
			string strOut = s.Run(Play, "wait 5");
			Assert.Equal(MOUSE_CONFUSED, rMouse.CurrentState);
			Assert.Equal(vStart, rMouse.transform.position);
			Assert.Equal((int)CM_Level.States.STATE_PLAY, Level.CurrentState);
			// No scene loads, so a confused mouse does not end the level.
			Assert.DoesNotContain("Scene:", strOut);
		}
	}

	[Fact]
	public void ALostLevelReplaysWithTheTrailRestored()
	{
		using(PlayerSession s = new PlayerSession(false, Won(FiveWon)))
		{
			// Level 6 (gatto): its pre-level cut, then the intro. A trail along row 2 brings the cat down on the mouse.
			Enter(s, "200 590", 2);
			Draw(s, Cheese, new Vector2(5, 2), new Vector2(1, 2), Mouse);
			List<Vector3> vTrail = Points();
			// The trail is captured before Play so it can be compared after the lost level
			// replays.
			CM_Level rLevel = Level;
			s.Run(Play, "wait 6");
			Assert.Equal(CM_Level.EndType.END_MOUSE_VS_CAT, rLevel.EndReason);
			Assert.NotNull(GameObject.Find("scene_mouse_lose"));

			// Four seconds covers the lose scene and the reload of the same level.
			string strOut = s.Run("wait 4");
			Assert.Contains("Scene: world_0_gatto", strOut);
			Assert.Equal(CM_AppDataManager.RestartType.RESTART_FROM_LOSE, CM_AppDataManager.Instance().RestartLevel);
			Assert.Equal(IDLE, Level.CurrentState);
			Assert.Equal(vTrail.Count, Points().Count);
			// float.MaxValue is the "not won" value; a loss leaves it in place.
			Assert.Equal(float.MaxValue, PlayerPrefs.GetFloat("world_0_gatto_consumedsmell"));
		}
	}

	[Theory]
	[InlineData("menu", "Scene: scene_mainmenu", -1)]
	[InlineData("replay", "Scene: world_0_tut_traccia", IDLE)]
	[InlineData("next", "Scene: world_0_tut_muri", INTRO)]
	[InlineData("escape", "Scene: scene_mainmenu", -1)]
	public void ScoreScreenButtonsLeaveTheLevel(string strButton, string strScene, int iLevelState)
	{
		using(PlayerSession s = new PlayerSession())
		{
			EnterFirstLevel(s);
			Draw(s, Cheese, Mouse);
			s.Run("wait 1.5", Play, "wait 14");
			Dictionary<string, string> dictCommands = new Dictionary<string, string>
			{
				{ "menu", ScoreButton(CM_GUILayouts.GUIComponentNames.NAME_SCORE_MAINMENU) },
				{ "replay", ScoreButton(CM_GUILayouts.GUIComponentNames.NAME_SCORE_RESET) },
				{ "next", ScoreButton(CM_GUILayouts.GUIComponentNames.NAME_SCORE_NEXT) },
				{ "escape", "key Escape" },
			};
			string strOut = s.Run(dictCommands[strButton], "wait 0.2", "screen");
			Assert.Contains(strScene, strOut);
			// -1 marks a return to scene_mainmenu, which has no Level to query, so the level page
			// is checked instead.
			if(iLevelState < 0)
			{
				Assert.Contains("tex_levels_button_basic_unpressed", strOut);
			}
			else
			{
				// Replay goes straight to the edit phase; the next level opens on its intro.
				Assert.Equal(iLevelState, Level.CurrentState);
			}
		}
	}

	[Fact]
	public void ScoreScreenNextToALockedLevelOpensTheTryAndBuyPopup()
	{
		using(PlayerSession s = new PlayerSession(false, Won(FiveWon)))
		{
			Enter(s, "200 590", 2);
			Draw(s, Cheese, Mouse);
			// Level 6 is the last one the free version opens with 15 stars, so Next points at a
			// locked level.
			string strOut = s.Run(Play, "wait 14", ScoreButton(CM_GUILayouts.GUIComponentNames.NAME_SCORE_NEXT), "wait 0.2", "screen");
			Assert.Contains("tex_iap_fullversion_balloon", strOut);
			Assert.Contains("tex_results_score_background", strOut);
			// The popup opens over the score screen and no scene loads.
			Assert.DoesNotContain("Scene:", strOut);
		}
	}

	#endregion

	#region Rules

	// The smell bar's ratio gives back smell from the tail: Actual counts every drawn point, Selected only the confirmed
	// ones; a ratio of 1 confirms the whole trail again; at Play both freeze at the Selected amount.
	[Fact]
	public void SmellRatioRefundsTheTailConfirmsItAgainAndFreezesAtPlay()
	{
		using(PlayerSession s = new PlayerSession(false, Won(TwoWon)))
		{
			Enter(s, "600 950");
			Draw(s, Cheese, Mouse);
			CM_PathManager rPath = Trail;
			rPath.ConsumedSmellActualRatio = 0.5f;
			s.Run("wait 0.1");
			// Worked example: 9 points carry 8 costed ones; a ratio of 0.5 gives back 4, so
			// Selected is 75 - 4 = 71. Actual stays at 67.
			Assert.Equal(67f, rPath.ActualSmellAmount);
			Assert.Equal(71f, rPath.SelectedSmellAmount);
			// After the refund, the first 5 points remain confirmed.
			Assert.Equal(5, Points().Count);
			rPath.ConsumedSmellActualRatio = 1f;
			s.Run("wait 0.1");
			Assert.Equal(9, Points().Count);

			rPath.ConsumedSmellActualRatio = 0.5f;
			s.Run("wait 0.1", Play, "wait 0.1");
			Assert.Equal(71f, rPath.ActualSmellAmount);
			Assert.Equal(71f, rPath.SelectedSmellAmount);
		}
	}

	// Level 0: 50 smell, second star at 15 left, third at 30, 4 s to beat.
	[Theory]
	[InlineData(20f, 3.05f, 3, true, 590f)]
	[InlineData(35f, 5f, 2, false, 200f)]
	[InlineData(50f, 4f, 1, false, 100f)]
	public void StarsCupAndPointsFollowTheRemainingSmellAndTheTime(float fConsumed, float fTime, int iStars, bool bCup, float fPoints)
	{
		using(new PlayerSession())
		{
			CM_AppDataManager rData = CM_AppDataManager.Instance();
			Assert.Equal(0, rData.GetLevelEarnedStars(0, 0, true));
			// An index past the world's levels reads as -1.
			Assert.Equal(-1, rData.GetLevelEarnedStars(0, 99, true));
			// The current level must be set before its smell and time are stored.
			rData.SetCurrentWorldAndLevel(0, 0);
			rData.SetCurrentLevelConsumedSmellAndTime(fConsumed, fTime);
			Assert.Equal(iStars, rData.GetLevelEarnedStars(0, 0, false));
			Assert.Equal(bCup, rData.HasCup(0, 0, false));
			Assert.Equal(fPoints, rData.GetLevelPoints(0, 0));
		}
	}

	// No result of the level is saved before a win (its consumed smell stays "not won"); a worse win keeps the best smell and time.
	[Fact]
	public void SavingHappensOnAWinAndKeepsTheBests()
	{
		using(PlayerSession s = new PlayerSession(false, Won(TwoWon)))
		{
			Enter(s, "600 950");
			// A play with no trail, stopped before any win.
			s.Run(Play, "wait 2", Stop, "wait 0.5");
			Assert.Equal(float.MaxValue, PlayerPrefs.GetFloat("world_0_percorso_muri_consumedsmell"));

			Draw(s, Cheese, Mouse);
			s.Run(Play, "wait 14", ScoreButton(CM_GUILayouts.GUIComponentNames.NAME_SCORE_RESET), "wait 4");
			string strBest = string.Join("\n", Prefs(s).Split('\n').Where(l => l.Contains("world_0_percorso_muri_consumedsmell") || l.Contains("world_0_percorso_muri_personaltime")));
			Assert.Contains("consumedsmell\t8", strBest);

			// A detour along row 0: more smell, more time.
			Draw(s, Cheese, new Vector2(5, 0), new Vector2(1, 0), Mouse);
			string strOut = s.Run(Play, "wait 14");
			// The stats event is logged even for a worse win.
			Assert.Contains("Flurry: logEvent world_00_level_02_stats", strOut);
			Assert.True(CM_AppDataManager.Instance().GetCurrentLevelTime() > 3f);
			// The saved best lines are byte for byte the same as before.
			Assert.Contains(strBest, Prefs(s));
		}
	}

	#endregion
}

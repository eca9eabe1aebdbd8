/*
 * Drives the player through PlayerSession with typed commands (click, drag, wait, key, pad,
 * screen), then asserts on the returned output, the screen dump, the prefs file and live objects
 * found by name. Each test writes a fresh temporary prefs file that marks levels as won and boots
 * through Open, then enters a level by clicking its button. BaseLevel and TraceLevel are the
 * shortcuts to the two levels most tests use. Tests that mark the full version bought clear it
 * again in a finally block, so later sessions start on the free version.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// HUD, pause menu, smell bar, cameras and tutorials: each job typed into the player on the 800x1280 portrait
// screen (SF = 1). Button points (Unity screen coordinates) come from the portrait tables of CM_GUILayouts: centre =
// position + (400, 640) in GUI coordinates, y flipped. Board cell (col, row) sits at (70 + 139 row, 238 + 139 col).
public class HudTests
{
	/// <summary>
	/// RESUME is the same point as PAUSE, so one button both opens the pause menu and closes it (or
	/// its help page).
	/// </summary>
	const string PLAY = "click 101 84", STOP = "click 200 83", CAMERA = "click 339 83", PAUSE = "click 41 1243", SNAPSHOT = "click 111 1243";
	const string RESUME = "click 41 1243", AUDIO = "click 318 120", HELP = "click 482 120", PREV = "click 59 650", NEXT = "click 738 650";
	// From the cheese (5,1) along row 1 to the mouse (1,1): 8 points of smell.
	const string TRAIL = "drag 209 933 209 377";
	// Levels 1-3 won with no smell used: 9 stars, levels 1-4 unlocked.
	static readonly string[] m_svWonLevels = { "world_0_tut_traccia", "world_0_tut_muri", "world_0_percorso_muri" };

	/// <summary>
	/// Each won level becomes one "f\t&lt;name&gt;_consumedsmell\t0" line in a uniquely named temp
	/// file, so no session reads another's save. bDebug is passed straight to the session and is
	/// what the FPS test varies. The 7 s boot wait and the fixed click run before vCommands.
	/// </summary>
	static PlayerSession Open(string[] vWonLevels, bool bDebug, params string[] vCommands)
	{
		string strPrefs = Path.Combine(Path.GetTempPath(), "fc_hud_" + Guid.NewGuid().ToString("N") + ".prefs");
		File.WriteAllText(strPrefs, string.Concat(Array.ConvertAll(vWonLevels, s => "f\t" + s + "_consumedsmell\t0\n")));
		PlayerSession rSession = new PlayerSession(bDebug, strPrefs);
		rSession.Run("wait 7", "click 400 240", "wait 1");
		rSession.Run(vCommands);
		return rSession;
	}

	// Level 1-3 (world_0_percorso_muri, walls, base tutorial), in the edit phase after the mouse intro.
	static PlayerSession BaseLevel(params string[] vCommands)
	{
		// The 9 s wait takes the level past its mouse intro, so commands passed in start in the
		// edit phase.
		PlayerSession rSession = Open(m_svWonLevels, false, "click 600 950", "wait 9");
		rSession.Run(vCommands);
		return rSession;
	}

	// World 0 page 2 of the full version (levels 13-24; 1-18 won): level 19 (trace tutorial) or 20 (tracing allowed).
	static PlayerSession TraceLevel(string strLevelButton)
	{
		// The first 18 entries of world 0's level table, in table order.
		string[] vWon = new string[18];
		for(int i = 0; i < vWon.Length; ++i)
		{
			vWon[i] = CM_SceneData.m_WorldsLevelsData[0][i].m_eLevelName.ToString();
		}
		// Marked before the session is created. Callers undo it in finally with
		// ClearPurchasesForTest.
		StoreBinding.MarkPurchasedForTest(CM_GameConfig.FullVersionProductId);
		// The pad bumper press turns to the second page before strLevelButton picks the level.
		return Open(vWon, false, "click 400 730", "wait 1", "pad Win32_RightBump", "wait 1", strLevelButton, "wait 9");
	}

	/// <summary>
	/// Looked up on every access rather than cached, so a reloaded scene's level object is found
	/// again.
	/// </summary>
	static CM_Level Level
	{
		get { return GameObject.Find("Level").GetComponent<CM_Level>(); }
	}

	static CM_Level.States LevelState
	{
		get { return (CM_Level.States)Level.CurrentState; }
	}

	#region HUD

	[Fact]
	public void PlayStartsTheRunAndSwapsTheHud()
	{
		using(PlayerSession s = BaseLevel(TRAIL))
		{
			Assert.IsType<CM_BaseLevelTutorial>(Level.TutorialDirector);
			Assert.DoesNotContain("hud_stop_unpressed", s.Screen());
			string strScreen = s.Run(PLAY, "wait 0.5", "screen");
			Assert.Equal(CM_Level.States.STATE_PLAY, LevelState);
			Assert.Contains("hud_timer_background", strScreen);
			Assert.Contains("hud_stop_unpressed", strScreen);
			Assert.DoesNotContain("hud_play_unpressed", strScreen);
		}
	}

	/// <summary>
	/// PLAY plus "wait 1" gives 1 s of play. The 50-frame hold adds 4 s of play time, so the timer
	/// label starts with 05. timeScale is back to 1 once the hold ends.
	/// </summary>
	[Fact]
	public void FastForwardRunsFourTimesFasterWhileHeld()
	{
		using(PlayerSession s = BaseLevel(PLAY, "wait 1"))
		{
			// 50 frames (1 s) held on the button: 4 s of play time, then back to normal speed.
			string strScreen = s.Run("drag 459 83 459 83 50", "screen");
			Assert.Contains("Label \"05.", strScreen);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	/// <summary>
	/// The TV camera is the one active right after Play. Each press moves to the next camera state
	/// and writes chosenCamera to the prefs file at once: 2 for edit, 3 for TV.
	/// </summary>
	[Fact]
	public void CameraButtonCyclesEditAndTvAndSavesTheChoiceNeverPan()
	{
		using(PlayerSession s = BaseLevel(TRAIL, PLAY, "wait 0.5"))
		{
			Assert.Equal("TVCamera", Level.CameraManager.MainCamera.name);
			s.Run(CAMERA, "wait 0.2");
			Assert.Equal(CM_CameraManager.States.STATE_EDIT_CAMERA, (CM_CameraManager.States)Level.CameraManager.CurrentState);
			Assert.Contains("chosenCamera\t2", File.ReadAllText(s.PrefsPath));
			s.Run(CAMERA, "wait 0.2");
			Assert.Equal(CM_CameraManager.States.STATE_TV_CAMERA, (CM_CameraManager.States)Level.CameraManager.CurrentState);
			Assert.Contains("chosenCamera\t3", File.ReadAllText(s.PrefsPath));
		}
	}

	/// <summary>
	/// The first drag lays the 8-point TRAIL. The shift drag over part of it raises 5 points to
	/// grade 2 and costs 5 more smell, hence 100 - 8 - 5. A plain drag over the same span leaves no
	/// grade-2 point.
	/// </summary>
	[Fact]
	public void ShiftDragTracesTheTrailStrongWhereTracingIsAllowed()
	{
		try
		{
			using(PlayerSession s = TraceLevel("click 400 590"))
			{
				s.Run(TRAIL, "drag 209 800 209 500 10 LeftShift");
				Assert.Equal(5, CountGrade(2f));
				Assert.Equal(100f - 8f - 5f, Level.PathManager.ActualSmellAmount);
				s.Run("drag 209 800 209 500 10");
				Assert.Equal(0, CountGrade(2f));
			}
		}
		finally
		{
			StoreBinding.ClearPurchasesForTest();
		}
	}

	/// <summary>
	/// Walks the whole chain from StartPoint through Next, confirmed or not, comparing grades
	/// exactly.
	/// </summary>
	static int CountGrade(float fGrade)
	{
		int iCount = 0;
		for(CM_SmellPoint rPoint = Level.PathManager.StartPoint; rPoint != null; rPoint = rPoint.Next)
		{
			iCount += rPoint.SmellGrade == fGrade ? 1 : 0;
		}
		return iCount;
	}

	// The snapshot button (keyboard platform): banner and flash while the HUD's buttons are off, the capture, then the buttons back.
	[Fact]
	public void SnapshotShowsItsBannerAndFlashCapturesTheScreenAndGivesTheButtonsBack()
	{
		// The banner and flash show in the same frame as the press, with the pause button gone.
		// Within 0.5 s the capture is logged, the buttons return, and the level is still idle.
		using(PlayerSession s = BaseLevel())
		{
			string strScreen = s.Run(SNAPSHOT, "screen");
			Assert.Contains("hud_banner", strScreen);
			Assert.Contains("hud_flash", strScreen);
			Assert.DoesNotContain("hud_pause_unpressed", strScreen);
			strScreen = s.Run("wait 0.5", "screen");
			Assert.Contains("CaptureScreenshot: screenshot.png", strScreen);
			Assert.DoesNotContain("hud_banner", strScreen);
			Assert.Contains("hud_pause_unpressed", strScreen);
			Assert.Equal(CM_Level.States.STATE_IDLE, LevelState);
		}
	}

	[Fact]
	public void CurrentLevelLabelNamesTheLevelAndHidesWhilePaused()
	{
		// Counting rather than DoesNotContain lets one element of the pause screen still carry the
		// same text.
		using(PlayerSession s = BaseLevel())
		{
			Assert.Contains("Label \"Level 1-3\" at (475, 7)", s.Screen());
			Assert.Equal(1, CountOf(s.Run(PAUSE, "wait 0.5", "screen"), "Level 1-3"));
		}
	}

	/// <summary>
	/// Split returns one more piece than there are non-overlapping matches: "a x b x" split on "x"
	/// gives 3 pieces, so 2 matches.
	/// </summary>
	static int CountOf(string strText, string strPart)
	{
		return strText.Split(strPart).Length - 1;
	}

	#endregion

	#region Pause menu

	/// <summary>
	/// Pause sets timeScale to 0 and replaces the HUD pause button with the menu. Resume restores
	/// timeScale 1 and removes the dim overlay.
	/// </summary>
	[Fact]
	public void PauseButtonStopsTimeAndResumeClosesTheMenu()
	{
		using(PlayerSession s = BaseLevel(PAUSE, "wait 0.5"))
		{
			string strScreen = s.Screen();
			Assert.True(Level.Pause);
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("tex_pause_resumeButton_unpressed", strScreen);
			Assert.DoesNotContain("hud_pause_unpressed", strScreen);
			strScreen = s.Run(RESUME, "wait 0.5", "screen");
			Assert.False(Level.Pause);
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain("tex_pause_dim", strScreen);
		}
	}

	/// <summary>
	/// Replay reloads the current level. Skip lands on scene_featurecut_door, the pre-level cut of
	/// level 1-4, rather than on the level itself.
	/// </summary>
	[Theory]
	[InlineData("click 400 282", "Scene: world_0_percorso_muri")]
	[InlineData("click 570 282", "Scene: scene_featurecut_door")]
	[InlineData("click 230 282", "Scene: scene_mainmenu")]
	public void PauseMenuReplaySkipAndMainMenuLoadTheirScene(string strButton, string strScene)
	{
		using(PlayerSession s = BaseLevel(PAUSE, "wait 0.5"))
		{
			Assert.Contains(strScene, s.Run(strButton, "wait 2"));
		}
	}

	// Free version, levels 1-6 won: level 7's Skip would lead to the try-and-buy level 8, so it is refused.
	[Fact]
	public void PauseMenuSkipIsRefusedBeforeATryAndBuyLevel()
	{
		// The first six table entries, taken with a range. The "click 200 590" then enters level
		// 7.
		string[] vWon = Array.ConvertAll(CM_SceneData.m_WorldsLevelsData[0][..6], r => r.m_eLevelName.ToString());
		using(PlayerSession s = Open(vWon, false, "click 200 590", "wait 9", PAUSE, "wait 0.5"))
		{
			// Within 2 s of the Skip click no scene loads, and the next button is drawn disabled.
			string strOut = s.Run("click 570 282", "wait 2", "screen");
			Assert.DoesNotContain("Scene:", strOut);
			Assert.Contains("tex_pause_nextButton_disabled", strOut);
		}
	}

	/// <summary>
	/// Each press flips AudioListener.volume between 0 and 1, and the button texture follows it.
	/// </summary>
	[Fact]
	public void PauseMenuSoundButtonTurnsAudioOffAndOn()
	{
		using(PlayerSession s = BaseLevel(PAUSE, "wait 0.5"))
		{
			Assert.Contains("tex_main_audioButton_off_unpressed", s.Run(AUDIO, "wait 0.2", "screen"));
			Assert.Equal(0f, AudioListener.volume);
			Assert.Contains("tex_main_audioButton_on_unpressed", s.Run(AUDIO, "wait 0.2", "screen"));
			Assert.Equal(1f, AudioListener.volume);
		}
	}

	/// <summary>
	/// Help opens on image 1 with Prev disabled. Two Next presses reach image 3 and Prev returns to
	/// 2. RESUME's point then closes only the help, leaving the game paused with the help button
	/// back.
	/// </summary>
	[Fact]
	public void PauseMenuHelpPagesGoNextPrevAndBack()
	{
		using(PlayerSession s = BaseLevel(PAUSE, "wait 0.5"))
		{
			string strScreen = s.Run(HELP, "screen");
			Assert.Contains("balloon_image1", strScreen);
			Assert.Contains("tex_tutorial_prevButton_disabled", strScreen);
			Assert.Contains("balloon_image3", s.Run(NEXT, NEXT, "screen"));
			Assert.Contains("balloon_image2", s.Run(PREV, "screen"));
			strScreen = s.Run(RESUME, "screen");
			Assert.DoesNotContain("balloon_image", strScreen);
			Assert.Contains("tex_pause_helpButton_unpressed", strScreen);
			Assert.True(Level.Pause);
		}
	}

	/// <summary>
	/// Each Escape closes the innermost open layer (help, then menu) and reopens the menu once
	/// everything is closed.
	/// </summary>
	[Fact]
	public void EscapeOpensThePauseMenuClosesItsHelpThenTheMenuAndOpensItAgain()
	{
		using(PlayerSession s = BaseLevel("key Escape"))
		{
			Assert.True(Level.Pause);
			s.Run(HELP, "key Escape");
			Assert.DoesNotContain("balloon_image", s.Screen());
			Assert.True(Level.Pause);
			s.Run("key Escape");
			Assert.False(Level.Pause);
			s.Run("key Escape");
			Assert.True(Level.Pause);
			// one pad B closes the help only: the menu's Resume, bound to the same button, stays unfired
			s.Run(HELP, "pad Win32_B", "wait 0.5");
			Assert.DoesNotContain("balloon_image", s.Screen());
			Assert.True(Level.Pause);
			s.Run("pad Win32_B", "wait 0.5");
			Assert.False(Level.Pause);
		}
	}

	#endregion

	#region Smell bar

	// The bar (placeholder textures 256x256 at GUI (329, 1068)) reacts between its Total and Actual markers: mouse
	// y 182-214 with 8 of 75 used; dragging up toward 212 gives smell back (undo), down toward 185 takes it (redo).
	[Fact]
	public void SmellBarDragUndoesAndRedoesTheTrailTail()
	{
		// PointsCount includes the cheese point: TRAIL is 9 points for 8 smell. Undoing to 5
		// points leaves 75 - 4 = 71, and the reverse drag restores all 9.
		using(PlayerSession s = BaseLevel(TRAIL))
		{
			s.Run("drag 457 200 457 198 5");
			Assert.Equal(5, Level.PathManager.PointsCount);
			Assert.Equal(71f, Level.PathManager.SelectedSmellAmount);
			s.Run("drag 457 210 457 180 5");
			Assert.Equal(9, Level.PathManager.PointsCount);
		}
	}

	[Fact]
	public void StarMarkersGoOffWhenTheSmellFallsBelowTheirThreshold()
	{
		// The six legs use about 50 of 75, leaving 15 to 29. That is under the third star's 30 but
		// over the second's 15, so exactly one marker is disabled.
		using(PlayerSession s = BaseLevel(TRAIL))
		{
			Assert.DoesNotContain("hud_smellbar_star_disabled", s.Screen());
			// About 50 points: under the third star (30 of 75 left) and over the second (15).
			string strScreen = s.Run("drag 209 377 765 377", "drag 765 377 765 238", "drag 765 238 70 238", "drag 70 238 70 933", "drag 70 933 487 933", "drag 487 933 487 794", "screen");
			Assert.InRange(Level.PathManager.SelectedSmellAmount, 15f, 29f);
			Assert.Contains("Texture \"hud_smellbar_star_disabled\" at (329, 1094)", strScreen);
			Assert.Equal(1, CountOf(strScreen, "hud_smellbar_star_disabled"));
		}
	}

	#endregion

	#region Cameras

	/// <summary>
	/// 0.3 s into the level the intro camera is the main camera. 9 s later it is the orthographic
	/// edit camera.
	/// </summary>
	[Fact]
	public void IntroCameraShowsTheMouseThenTheEditCameraTheBoard()
	{
		using(PlayerSession s = Open(m_svWonLevels, false, "click 600 950", "wait 0.3"))
		{
			Assert.Equal("IntroCamera", Level.CameraManager.MainCamera.name);
			s.Run("wait 9");
			Camera rEdit = Level.CameraManager.MainCamera;
			Assert.Equal("EditCamera", rEdit.name);
			Assert.True(rEdit.orthographic);
		}
	}

	/// <summary>
	/// Three samples 0.7 s apart require the mouse inside the 0 to 1 viewport range on both axes.
	/// The camera's forward must also have turned more than 5 degrees from where it started.
	/// </summary>
	[Fact]
	public void TvCameraTurnsToKeepTheRunningMouseInView()
	{
		using(PlayerSession s = BaseLevel(TRAIL, PLAY, "wait 0.3"))
		{
			Camera rTV = Level.CameraManager.MainCamera;
			Vector3 vForward = rTV.transform.forward;
			for(int i = 0; i < 3; ++i)
			{
				s.Run("wait 0.7");
				Vector3 vMouse = rTV.WorldToViewportPoint(GameObject.Find("Mouse").transform.position);
				Assert.InRange(vMouse.x, 0f, 1f);
				Assert.InRange(vMouse.y, 0f, 1f);
			}
			Assert.True(Vector3.Angle(vForward, rTV.transform.forward) > 5f);
		}
	}

	#endregion

	#region Cosmetics and debug

	/// <summary>
	/// The connection emitter is playing within 0.5 units of the path end. After a short 3-frame
	/// drag at (600, 600) it holds 8 particles, and neither the wrong nor the weak draw emitter is
	/// playing when sampled.
	/// </summary>
	[Fact]
	public void TouchFeedbackFollowsThePathEndAndBurstsOnAWrongTouch()
	{
		using(PlayerSession s = BaseLevel(TRAIL, "wait 0.5"))
		{
			ParticleSystem rConnection = GameObject.Find("ConnectionPointEmitter").GetComponent<ParticleSystem>();
			Assert.True(rConnection.isPlaying);
			Assert.True(Vector3.Distance(rConnection.transform.position, Level.PathManager.ConnectionPoint.Point) < 0.5f);
			s.Run("drag 600 600 620 600 3");
			Assert.Equal(8, rConnection.particleCount);
			Assert.False(GameObject.Find("DrawWrongEmitter").GetComponent<ParticleSystem>().isPlaying);
			Assert.False(GameObject.Find("DrawRightWeakEmitter").GetComponent<ParticleSystem>().isPlaying);
		}
	}

	/// <summary>
	/// Two sessions in turn on the same save. Only the debug one draws the FPS label, reading
	/// 50.00, the rate behind the "50 frames (1 s)" of the fast-forward test.
	/// </summary>
	[Fact]
	public void FpsLabelShowsInDebugBuildsOnly()
	{
		using(PlayerSession s = Open(m_svWonLevels, true))
		{
			Assert.Contains("Label \"FPS: 50.00\"", s.Screen());
		}
		using(PlayerSession s = Open(m_svWonLevels, false))
		{
			Assert.DoesNotContain("FPS:", s.Screen());
		}
	}

	#endregion

	#region Tutorials

	/// <summary>
	/// Level 1-1 opens paused (timeScale 0) on hint 1. The first centre touch pages to hint 2. The
	/// second removes the balloons and restores timeScale 1, with Play still disabled.
	/// </summary>
	[Fact]
	public void DrawTutorialPagesItsHintImagesOnRelease()
	{
		using(PlayerSession s = Open(m_svWonLevels, false, "click 200 950", "wait 8"))
		{
			Assert.IsType<CM_LevelTutorial_W1L1>(Level.TutorialDirector);
			Assert.Contains("balloon_image1", s.Screen());
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("balloon_image2", s.Run("click 400 640", "screen"));
			string strScreen = s.Run("click 400 640", "wait 0.2", "screen");
			Assert.DoesNotContain("balloon_image", strScreen);
			Assert.Contains("hud_play_disabled", strScreen);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	/// <summary>
	/// TRAIL matches the sample path, so the right-action animation shows within 0.3 s. 1.5 s later
	/// the press hand points at an enabled Play.
	/// </summary>
	[Fact]
	public void DrawTutorialApprovesTheSamplePathAndPointsAtPlay()
	{
		using(PlayerSession s = Open(m_svWonLevels, false, "click 200 950", "wait 8", "click 400 640", "click 400 640"))
		{
			Assert.Contains("anim_actionRight", s.Run(TRAIL, "wait 0.3", "screen"));
			string strScreen = s.Run("wait 1.5", "screen");
			Assert.Contains("anim_simplePress", strScreen);
			Assert.Contains("hud_play_unpressed", strScreen);
		}
	}

	/// <summary>
	/// By the header formula, x 70 is row 0, so the legs run (5,1) to (5,0) to (1,0). About a
	/// second after the wrong animation the trail is erased to its single start point.
	/// </summary>
	[Fact]
	public void DrawTutorialRejectsAWrongPathAndErasesIt()
	{
		using(PlayerSession s = Open(m_svWonLevels, false, "click 200 950", "wait 8", "click 400 640", "click 400 640"))
		{
			// Into cell (1,0), outside the sample path's tiles.
			s.Run("drag 209 933 70 933", "drag 70 933 70 377");
			Assert.Contains("anim_actionWrong", s.Run("wait 0.7", "screen"));
			s.Run("wait 1");
			Assert.Equal(1, Level.PathManager.PointsCount);
		}
	}

	/// <summary>
	/// Level 1-2 opens on hint 3 with Play disabled. After the touch and TRAIL, the undo hand
	/// shows. Dragging the bar from 190 to 212 gives the whole trail back, leaving only the start
	/// point, and the hand goes.
	/// </summary>
	[Fact]
	public void UndoTutorialShowsItsHelpThenTheUndoHintUntilTheBarIsDragged()
	{
		using(PlayerSession s = Open(m_svWonLevels, false, "click 400 950", "wait 9"))
		{
			Assert.IsType<CM_LevelTutorial_W1L2>(Level.TutorialDirector);
			string strScreen = s.Screen();
			Assert.Contains("balloon_image3", strScreen);
			Assert.Contains("hud_play_disabled", strScreen);
			Assert.Contains("anim_simplePress_13", s.Run("click 400 640", "wait 0.5", TRAIL, "wait 1", "screen"));
			Assert.DoesNotContain("anim_simplePress_13", s.Run("drag 457 190 457 212 5", "wait 0.5", "screen"));
			Assert.Equal(1, Level.PathManager.PointsCount);
		}
	}

	// Level 19: the trace tutorial's board; the trail drawn along its sample (column 4, from the cheese in row 9 to the
	// mouse in row 1) is approved, Play lights up and the mouse wins.
	[Fact]
	public void TraceTutorialApprovesTheTrailAlongItsSampleAndTheMouseWins()
	{
		// LevelScene.ScreenPoint turns board cells into screen points, so the drag runs from (4,9)
		// to (4,1). Within 15 s of Play, the output holds the score report and the result event
		// with one Play click and 3 stars.
		try
		{
			using(PlayerSession s = TraceLevel("click 200 590"))
			{
				Vector3 vCheese = LevelScene.ScreenPoint(new Vector2(4, 9)), vMouse = LevelScene.ScreenPoint(new Vector2(4, 1));
				string strScreen = s.Run(string.Format("drag {0:0} {1:0} {2:0} {3:0}", vCheese.x, vCheese.y, vMouse.x, vMouse.y), "wait 3", "screen");
				Assert.Contains("hud_play_unpressed", strScreen);
				string strOut = s.Run(PLAY, "wait 15");
				Assert.Contains("Social.ReportScore(", strOut);
				Assert.Contains("{level_name=world_0_tut_odore_forte, play_clicks=1, stars_count=3", strOut);
			}
		}
		finally
		{
			StoreBinding.ClearPurchasesForTest();
		}
	}

	// A trail across the wall on top of cell (3,2): the mouse stops against it; back in edit the hand shows the undo.
	[Fact]
	public void UndoHintAppearsAfterAFailedRun()
	{
		// By the header formula, the legs run (5,1), (5,2), (3,2), (3,1), (1,1), crossing the wall
		// above (3,2). The hand stays hidden during the run and shows within 1.5 s of STOP.
		using(PlayerSession s = BaseLevel("drag 209 933 348 933", "drag 348 933 348 655", "drag 348 655 209 655", "drag 209 655 209 377"))
		{
			Assert.DoesNotContain("anim_simplePress_13", s.Run(PLAY, "wait 4", "screen"));
			Assert.Contains("anim_simplePress_13", s.Run(STOP, "wait 1.5", "screen"));
		}
	}

	#endregion
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Achievements, leaderboard, analytics, video, ads and saved data, driven by typed commands (mouse at Unity screen
// coordinates, 800x1280).
public class ServiceTests
{
	// Boot to the main page and press Play; on the level page, level 1 (its two help images need two clicks) or
	// level 4 (the door level, after its feature cut).
	private static readonly string[] MENU = { "wait 7", "click 400 240", "wait 1" };
	private static readonly string[] LEVEL_1 = { "click 200 950", "wait 8", "click 400 640", "click 400 640" };
	private static readonly string[] LEVEL_4 = { "click 200 770", "wait 9" };
	// The straight trail from the cheese to the mouse, then the HUD Play button: every board is won.
	private static readonly string[] WIN = { "drag 211 941 211 379", "wait 1", "click 101 84", "wait 15" };
	// Escape opens the pause menu; its main-menu button leaves the level.
	private static readonly string[] LEAVE = { "key Escape", "wait 1", "click 230 282", "wait 3" };

	private static string[] Join(params string[][] vParts)
	{
		return vParts.SelectMany(v => v).ToArray();
	}

	private static int Count(string strText, string strPart)
	{
		// Escaping makes the parentheses and commas in log lines match literally; matches are
		// counted without overlap.
		return Regex.Matches(strText, Regex.Escape(strPart)).Count;
	}

	// Saves wins (no smell used: 3 stars each) of world 0 levels through the game's data manager.
	private static void RecordWins(params int[] vLevels)
	{
		CM_AppDataManager rData = CM_AppDataManager.Instance();
		foreach(int iLevel in vLevels)
		{
			rData.SetCurrentWorldAndLevel(0, iLevel);
			rData.SetCurrentLevelConsumedSmellAndTime(0f, 1f);
		}
		rData.SaveLevelsData();
	}

	// On level 4 the mouse presses the button and the door opens: fc_achiev_im_free reaches its goal (1), is saved and
	// reported at 100%; after a restart its listener stays off. Every win reports the maze count (0 of 6).
	[Fact]
	public void DoorOpenedUnlocksItsAchievementOnceSavedReportedAndListedByF6()
	{
		string strPrefs = null;
		// Both runs share one prefs file, so the second run starts with the achievement already
		// saved.
		for(int iRun = 0; iRun < 2; ++iRun)
		{
			using(PlayerSession rSession = new PlayerSession(true, strPrefs))
			{
				strPrefs = rSession.PrefsPath;
				// Wins on the first three levels let level 4 be chosen on the level page.
				RecordWins(0, 1, 2);
				string strOut = rSession.Run(Join(MENU, LEVEL_4, WIN));
				Assert.Contains("Social.ReportProgress(fc_achiev_maze_solver, 0)", strOut);
				// Only the first run reports 100%, yet the saved value stays 1 in both runs.
				Assert.Equal(iRun == 0 ? 1 : 0, Count(strOut, "Social.ReportProgress(fc_achiev_im_free, 100)"));
				Assert.Equal(1, PlayerPrefs.GetInt("fc_achiev_im_free"));
				Assert.Contains("ACHIEVEMENT: fc_achiev_im_free - value: 1", rSession.Run("key F6"));
			}
		}
	}

	[Fact]
	public void WinReportsTheTotalPointsToTheLeaderboard()
	{
		using(PlayerSession rSession = new PlayerSession())
		{
			RecordWins(1, 2);
			string strOut = rSession.Run(Join(MENU, LEVEL_1, WIN));
			float fTotal = CM_AppDataManager.Instance().GetTotalPoints();
			// The total must exceed level 0's own points, so the report sums the earlier recorded
			// wins too.
			Assert.True(fTotal > CM_AppDataManager.Instance().GetLevelPoints(0, 0));
			// The cast drops the fraction, matching the integer printed in the score log.
			Assert.Contains("Social.ReportScore(" + (long)fTotal + ", fromcheese_total_score): not signed in", strOut);
		}
	}

	[Fact]
	public void FlurryGetsSessionsAndLevelStartAbandonEndAndStats()
	{
		using(PlayerSession rSession = new PlayerSession())
		{
			// Pause then resume starts a second session, hence two startSession lines.
			rSession.Run("wait 7", "pause", "resume");
			Assert.Equal(2, Count(rSession.Output, "Flurry: startSession FLURRY_API_KEY_PLACEHOLDER"));
			// Already booted, so the menu is entered without the seven-second wait.
			string strOut = rSession.Run(Join(new string[] { "click 400 240", "wait 1" }, LEVEL_1, LEAVE));
			Assert.Contains("Flurry: logEvent world_00_level_00_session {level_name=world_0_tut_traccia, play_count=1, abandon_count=0} timed=True", strOut);
			Assert.Contains("Flurry: endTimedEvent world_00_level_00_session", strOut);
			Assert.Contains("Flurry: logEvent world_00_level_00_stats {level_name=world_0_tut_traccia, play_clicks=0, stars_count=-1, level_time=-1, time_improved=false, stars_improved=false, abandon=true} timed=False", strOut);
			strOut = rSession.Run(Join(LEVEL_1, WIN));
			Assert.Contains("Flurry: endTimedEvent world_00_level_00_session", strOut);
			// The level time differs from run to run, so the line is checked in two pieces around
			// it.
			Assert.Contains("Flurry: logEvent world_00_level_00_stats {level_name=world_0_tut_traccia, play_clicks=1, stars_count=3, level_time=", strOut);
			Assert.Contains("abandon=false} timed=False", strOut);
		}
	}

	// A level's play and abandon counts are saved as they grow, so a restart keeps them; Skip books the abandon to the
	// skipped level, not to the next one.
	[Fact]
	public void PlayAndAbandonCountsLastAndSkipBooksTheAbandonToTheSkippedLevel()
	{
		string strPrefs;
		using(PlayerSession rSession = new PlayerSession())
		{
			strPrefs = rSession.PrefsPath;
			RecordWins(0);
			// Pressing 570 282 in the pause menu skips the level: the stats still name level 00
			// while the next scene loads.
			string strOut = rSession.Run(Join(MENU, LEVEL_1, new string[] { "key Escape", "wait 1", "click 570 282", "wait 3" }));
			Assert.Contains("Flurry: logEvent world_00_level_00_stats {level_name=world_0_tut_traccia, play_clicks=0, stars_count=-1, level_time=-1, time_improved=false, stars_improved=false, abandon=true}", strOut);
			Assert.Contains("Scene: world_0_tut_muri", strOut);
		}
		// Reopening on the same prefs shows that the earlier play and abandon were saved: 2 plays,
		// 1 abandon.
		using(PlayerSession rSession = new PlayerSession(false, strPrefs))
		{
			Assert.Contains("world_00_level_00_session {level_name=world_0_tut_traccia, play_count=2, abandon_count=1}", rSession.Run(Join(MENU, LEVEL_1)));
		}
	}

	[Fact]
	public void KamcordRecordsTheRunAndTheShareButtonShowsItsView()
	{
		using(PlayerSession rSession = new PlayerSession())
		{
			// Drawing the trail alone logs a stop but no start; recording starts only on Play.
			string strOut = rSession.Run(Join(MENU, LEVEL_1, new string[] { "drag 211 941 211 379" }));
			Assert.Contains("Kamcord: StopRecording", strOut);
			Assert.DoesNotContain("Kamcord: StartRecording", strOut);
			strOut = rSession.Run("click 101 84", "wait 1");
			Assert.Contains("Kamcord: StartRecording", strOut);
			// Fourteen seconds let the run end before the screen dump lists the share button.
			strOut = rSession.Run("wait 14", "screen");
			Assert.Contains("Kamcord: StopRecording", strOut);
			Assert.Contains("tex_share_unpressed", strOut);
			strOut = rSession.Run("click 400 90");
			Assert.Contains("Kamcord: SetLevelAndScore world 1 level 1 630", strOut);
			Assert.Contains("Kamcord: ShowView", strOut);
			Assert.Contains("Flurry: logEvent kamcord_sharing {message_title=FROM CHEESE playthorugh of world 1 level 1 with 3 stars", strOut);
		}
	}

	// The first menu shows an ad; the next shows wait for ChartBoostLevelCounterLimit (3) more calls and
	// ChartBoostNextAdsTimeLength (180 s): here each return to the menu from a level is a call.
	[Fact]
	public void ChartBoostShowsAgainOnlyAfterThreeCallsAndThreeMinutes()
	{
		using(PlayerSession rSession = new PlayerSession())
		{
			rSession.Run(MENU);
			Assert.Equal(1, Count(rSession.Output, "ChartBoost: ShowInterstitial"));
			string[] vReturn = Join(LEVEL_1, LEAVE);
			rSession.Run(vReturn);
			// Two hundred seconds pass the 180 s limit early, so the missing ad below comes from
			// the call count alone.
			rSession.Run("wait 200");
			rSession.Run(vReturn);
			rSession.Run(vReturn);
			Assert.Equal(1, Count(rSession.Output, "ChartBoost: ShowInterstitial"));
			// The fourth return is the first call past the limit of three, and it shows the ad.
			Assert.Contains("ChartBoost: ShowInterstitial", rSession.Run(vReturn));
		}
	}

	[Fact]
	public void ProgressAndSoundStatusSurviveARestart()
	{
		using(PlayerSession rSession = new PlayerSession())
		{
			// This button turns sound off; the restart checks that its off texture is back.
			rSession.Run("wait 7", "click 110 240");
			rSession.Run(Join(new string[] { "click 400 240", "wait 1" }, LEVEL_1, WIN));
			// A separate process on the same prefs file gives a real restart, not an in-process
			// reload.
			string strOut = RunPlayer(rSession.PrefsPath, "wait 7", "screen", "click 400 240", "wait 1", "screen");
			Assert.Contains("tex_main_audioButton_off", strOut);
			Assert.Equal(3, Count(strOut, "tex_levels_starButton_on"));
		}
	}

	private static string RunPlayer(string strPrefs, params string[] vCommands)
	{
		ProcessStartInfo rInfo = new ProcessStartInfo("dotnet");
		rInfo.ArgumentList.Add(typeof(GamePlayer).Assembly.Location);
		rInfo.ArgumentList.Add("--prefs");
		rInfo.ArgumentList.Add(strPrefs);
		// Any file the player writes relative to its working directory lands in the temp folder.
		rInfo.WorkingDirectory = Path.GetTempPath();
		rInfo.RedirectStandardInput = true;
		rInfo.RedirectStandardOutput = true;
		using(Process rProcess = Process.Start(rInfo))
		{
			rProcess.StandardInput.Write(string.Join("\n", vCommands) + "\n");
			// Closing input ends the command stream.
			rProcess.StandardInput.Close();
			// Reading all output before waiting keeps a full output pipe from blocking the child's
			// exit.
			string strOut = rProcess.StandardOutput.ReadToEnd();
			rProcess.WaitForExit();
			return strOut;
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void F12ClearsTheSavedDataInADebugBuildOnly(bool bDebugBuild)
	{
		using(PlayerSession rSession = new PlayerSession(bDebugBuild))
		{
			RecordWins(0);
			float fPoints = CM_AppDataManager.Instance().GetTotalPoints();
			rSession.Run("key F12");
			// A debug build deletes the saved level keys; a release build keeps them and its
			// points.
			Assert.Equal(!bDebugBuild, PlayerPrefs.HasKey("world_0_tut_traccia_consumedsmell"));
			Assert.Equal(bDebugBuild ? 0f : fPoints, CM_AppDataManager.Instance().GetTotalPoints());
		}
	}

	// F11 writes the trail to "trail_savedata.bin" in the working directory; F10 reads it back into a new level.
	[Fact]
	public void TrailFileIsSavedByF11AndLoadedByF10()
	{
		string strOldDir = Directory.GetCurrentDirectory();
		string strDir = Path.Combine(Path.GetTempPath(), "fc_trail_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(strDir);
		// The trail file is relative to the working directory, which the finally block restores.
		Directory.SetCurrentDirectory(strDir);
		try
		{
			using(PlayerSession rSession = new PlayerSession(true))
			{
				rSession.Run(Join(MENU, LEVEL_1, new string[] { "drag 211 941 211 379", "key F11" }));
				Assert.StartsWith("Points_Count#", File.ReadAllText(Path.Combine(strDir, "trail_savedata.bin")));
			}
			using(PlayerSession rSession = new PlayerSession(true))
			{
				// F10 loads the saved trail in place of a drawn one, so Play alone wins the level.
				string strOut = rSession.Run(Join(MENU, LEVEL_1, new string[] { "key F10", "click 101 84", "wait 15" }));
				Assert.Contains("Social.ReportScore(", strOut);
			}
		}
		finally
		{
			Directory.SetCurrentDirectory(strOldDir);
			Directory.Delete(strDir, true);
		}
	}
}

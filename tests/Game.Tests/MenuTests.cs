/*
 * Drives the main menu and its world and level pages through a PlayerSession, telling pages apart
 * by the texture names and log lines the player prints. Each test boots a session, sometimes on a
 * PlayerPrefs file seeded with three-star wins so that later level buttons open, waits for the
 * main page, then sends clicks, keys and pad presses. It asserts on what Run returns, or on Output
 * for the whole session. Tests that need the full version mark it bought on the store and clear it
 * in finally.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Every main-menu job driven by typed commands (mouse at Unity screen coordinates, 800x1280).
public class MenuTests
{
	/// <summary>
	/// Which of these level buttons opens depends on the wins seeded by PrefsWithStars.
	/// </summary>
	private const string PLAY = "click 400 240", LEVEL_2 = "click 400 950", LEVEL_4 = "click 200 770", LEVEL_8 = "click 400 590";
	/// <summary>
	/// Markers for the page or popup in a screen dump; a locked level's button shows as LEVEL_PAGE
	/// plus "_disabled".
	/// </summary>
	private const string LEVEL_PAGE = "tex_levels_button_basic", WORLD_PAGE = "tex_worlds_worldButton_1", MAIN_PAGE = "tex_main_playButton", POPUP = "tex_iap_fullversion_balloon";

	// A fresh PlayerPrefs file in which the first iLevels levels of world 0 were won with 3 stars.
	private static string PrefsWithStars(int iLevels)
	{
		// A new file per call keeps runs apart; setting FilePath first sends the SetFloat calls
		// below to it, and the session then boots on the returned path.
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "fc_test_" + Guid.NewGuid().ToString("N") + ".prefs");
		for(int i = 0; i < iLevels; ++i)
		{
			// Key is the level name plus the consumed-smell label; 0 consumed means all smell
			// left, three stars. Levels go in table order, so 3 seeds the first three.
			PlayerPrefs.SetFloat(CM_SceneData.m_WorldsLevelsData[0][i].m_eLevelName + CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CONSUMEDSMELL], 0f);
		}
		return PlayerPrefs.FilePath;
	}

	/// <summary>
	/// With null the session makes its own fresh prefs file.
	/// </summary>
	private static PlayerSession MainMenu(string strPrefs = null)
	{
		PlayerSession rSession = new PlayerSession(false, strPrefs);
		// Seven seconds let the boot reach the main page before any click.
		rSession.Run("wait 7");
		return rSession;
	}

	[Fact]
	public void PlayOpensLevelSelectionInTheFreeVersionAndEscapeGoesBack()
	{
		using(PlayerSession rSession = MainMenu())
		{
			string strScreen = rSession.Run(PLAY, "wait 1", "screen");
			Assert.Contains(LEVEL_PAGE, strScreen);
			Assert.DoesNotContain(WORLD_PAGE, strScreen);
			Assert.Contains(MAIN_PAGE, rSession.Run("key Escape", "wait 1", "screen"));
		}
	}

	[Fact]
	public void WorldButtonOpensItsLevelsOnlyWithEnoughStarsAndEscapeGoesBack()
	{
		// Without the purchase, Play skips the world page, as the test above shows.
		StoreBinding.MarkPurchasedForTest(CM_GameConfig.FullVersionProductId);
		try
		{
			using(PlayerSession rSession = MainMenu())
			{
				Assert.Contains(WORLD_PAGE, rSession.Run(PLAY, "wait 1", "screen"));
				// world 2 asks 65 stars: its button is not drawn and a click stays on the page
				string strScreen = rSession.Run("pad Win32_RightBump", "click 400 550", "wait 1", "screen");
				Assert.Contains("Label \"65\"", strScreen);
				Assert.DoesNotContain(LEVEL_PAGE, strScreen);
				// The left bumper returns to world 1, whose button does open its level page.
				Assert.Contains(LEVEL_PAGE, rSession.Run("pad Win32_LeftBump", "click 400 550", "wait 1", "screen"));
				Assert.Contains(WORLD_PAGE, rSession.Run("key Escape", "wait 1", "screen"));
				Assert.Contains(MAIN_PAGE, rSession.Run("key Escape", "wait 1", "screen"));
			}
		}
		finally
		{
			// Cleared here as well, so a failure before the session ends leaves nothing bought for
			// later tests.
			StoreBinding.ClearPurchasesForTest();
		}
	}

	[Fact]
	public void LevelButtonLoadsItsFeatureCutThenTheLevel()
	{
		using(PlayerSession rSession = MainMenu(PrefsWithStars(3)))
		{
			// Three wins open the fourth button, whose level plays a feature cut first.
			string strOut = rSession.Run(PLAY, "wait 1", LEVEL_4, "wait 1");
			Assert.Contains("Scene: scene_featurecut_door", strOut);
			Assert.Contains("Scene: world_0_bottone_porta", rSession.Run("wait 5"));
			// CurrentLevel counts from 0, so the fourth button gives 3.
			Assert.Equal(3, CM_AppDataManager.Instance().CurrentLevel);
		}
	}

	[Fact]
	public void LockedLevelDoesNothing()
	{
		using(PlayerSession rSession = MainMenu())
		{
			// With no wins the second button is still locked.
			string strOut = rSession.Run(PLAY, "wait 1", LEVEL_2, "wait 2", "screen");
			Assert.DoesNotContain("Scene:", strOut);
			Assert.Contains(LEVEL_PAGE + "_disabled", strOut);
		}
	}

	[Fact]
	public void TryAndBuyLevelOpensThePopupWhosePurchaseStaysUnpaidAndCancelEscapeOrPadBClose()
	{
		using(PlayerSession rSession = MainMenu(PrefsWithStars(5)))
		{
			// Five wins open the eighth button only as try-and-buy: the popup shows instead of a
			// scene.
			Assert.Contains(POPUP, rSession.Run(PLAY, "wait 1", LEVEL_8, "screen"));
			// 489 333 is the popup's buy button; the store reports not paid and the popup closes
			// all the same.
			string strOut = rSession.Run("click 489 333", "screen");
			Assert.Contains("Store: requestPurchase fromcheese_full_version -> not paid", strOut);
			Assert.DoesNotContain(POPUP, strOut);
			Assert.Contains(POPUP, rSession.Run(LEVEL_8, "screen"));
			// 311 333 is the popup's cancel.
			Assert.DoesNotContain(POPUP, rSession.Run("click 311 333", "screen"));
			Assert.Contains(POPUP, rSession.Run(LEVEL_8, "screen"));
			// Escape closes only the popup; the level page stays.
			strOut = rSession.Run("key Escape", "wait 1", "screen");
			Assert.DoesNotContain(POPUP, strOut);
			Assert.Contains(LEVEL_PAGE, strOut);
			// one pad press closes the popup only: the page's Back, bound to the same button, stays unfired
			strOut = rSession.Run(LEVEL_8, "pad Win32_B", "wait 1", "screen");
			Assert.DoesNotContain(POPUP, strOut);
			Assert.Contains(LEVEL_PAGE, strOut);
			// Output spans the whole session, so no level scene loaded at any step.
			Assert.DoesNotContain("Scene: world_", rSession.Output);
		}
	}

	[Fact]
	public void PurchaseReportedByTheStoreShowsTheFullVersionWithoutTryAndBuyLocks()
	{
		// Seeded before the purchase; with the full version the same eighth button loads its level
		// directly.
		string strPrefs = PrefsWithStars(5);
		StoreBinding.MarkPurchasedForTest(CM_GameConfig.FullVersionProductId);
		try
		{
			using(PlayerSession rSession = MainMenu(strPrefs))
			{
				Assert.Contains(WORLD_PAGE, rSession.Run(PLAY, "wait 1", "screen"));
				// 400 550 is world 1's button on the world page.
				string strOut = rSession.Run("click 400 550", "wait 1", LEVEL_8, "wait 1");
				Assert.Contains("Scene: world_0_gatto_muro", strOut);
			}
		}
		finally
		{
			StoreBinding.ClearPurchasesForTest();
		}
	}

	[Fact]
	public void CreditsPageGoesBackOnGamepadBOrEscape()
	{
		using(PlayerSession rSession = MainMenu())
		{
			Assert.Contains("TextureCredits", rSession.Run("click 690 240", "wait 1", "screen"));
			Assert.Contains(MAIN_PAGE, rSession.Run("pad Win32_B", "wait 1", "screen"));
			Assert.Contains("TextureCredits", rSession.Run("click 690 240", "wait 1", "screen"));
			Assert.Contains(MAIN_PAGE, rSession.Run("key Escape", "wait 1", "screen"));
		}
	}

	[Fact]
	public void QuitPageYesStopsThePlayerNoAndEscapeGoBack()
	{
		using(PlayerSession rSession = MainMenu())
		{
			// Escape on the main page opens the quit page.
			Assert.Contains("tex_quit_yes", rSession.Run("key Escape", "wait 1", "screen"));
			// 489 433 is No.
			Assert.Contains(MAIN_PAGE, rSession.Run("click 489 433", "wait 1", "screen"));
			rSession.Run("key Escape", "wait 1");
			Assert.Contains(MAIN_PAGE, rSession.Run("key Escape", "wait 1", "screen"));
			// The key is absent while the player runs.
			Assert.DoesNotContain("world_0_tut_traccia_played", System.IO.File.ReadAllText(rSession.PrefsPath));
			// Escape reopens the quit page and pad A picks Yes.
			rSession.Run("key Escape", "wait 1", "pad Win32_A");
			Assert.False(GamePlayer.Running);
			// Quitting destroys the scene: the SceneManager saves the data on its way out.
			Assert.Contains("world_0_tut_traccia_played", System.IO.File.ReadAllText(rSession.PrefsPath));
		}
	}

	[Fact]
	public void AudioButtonFlipsTheSavedSoundStatusAndTheListenerVolume()
	{
		using(PlayerSession rSession = MainMenu())
		{
			// Expectations follow the state at start, so they hold whichever way audio begins;
			// Dispose turns sound back on.
			bool bWasEnabled = CM_AudioManager.Instance.AudioEnabled;
			string strScreen = rSession.Run("click 110 240", "screen");
			// After the flip, sound_status is 1 for on and 0 for off.
			Assert.Equal(bWasEnabled ? 0 : 1, PlayerPrefs.GetInt("sound_status"));
			Assert.Equal(bWasEnabled ? 0f : 1f, AudioListener.volume);
			Assert.Contains(bWasEnabled ? "tex_main_audioButton_off" : "tex_main_audioButton_on", strScreen);
		}
	}

	[Fact]
	public void GameCenterButtonAsksForAchievementsWhileNotSignedIn()
	{
		using(PlayerSession rSession = MainMenu())
		{
			// 70 1115 is the Game Center button.
			string strOut = rSession.Run("click 70 1115", "screen");
			Assert.Contains("Social.ShowAchievementsUI: not signed in", strOut);
			Assert.Contains(MAIN_PAGE, strOut);
		}
	}

	[Fact]
	public void WebsiteButtonOpensItsUrl()
	{
		using(PlayerSession rSession = MainMenu())
		{
			// 70 1215 is the website button; the player only logs the URL it would open.
			Assert.Contains("OpenURL: http://website.example/", rSession.Run("click 70 1215"));
		}
	}

	// The third launch prompts for a rating (and shows no ad); each button sends its message to UniRate, tells Flurry
	// which button it was and closes the prompt.
	[Theory]
	[InlineData("click 400 650", "UniRate: user wants to rate", "NAME_RATE_RATENOW")]
	[InlineData("click 400 480", "UniRate: user wants a reminder", "NAME_RATE_LATER")]
	[InlineData("click 400 310", "UniRate: user declined", "NAME_RATE_NOTHANKS")]
	public void RatePromptOnTheThirdLaunchSendsEachAnswer(string strClick, string strLog, string strButton)
	{
		// Zero levels: just a fresh prefs file, so the launch count carries across the three
		// sessions.
		string strPrefs = PrefsWithStars(0);
		for(int i = 0; i < 2; ++i)
		{
			// Two sessions booted and disposed at once count as the first two launches.
			MainMenu(strPrefs).Dispose();
		}
		using(PlayerSession rSession = MainMenu(strPrefs))
		{
			Assert.Contains("tex_rating_panel", rSession.Screen());
			Assert.DoesNotContain("ChartBoost: ShowInterstitial", rSession.Output);
			string strOut = rSession.Run(strClick, "screen");
			Assert.Contains(strLog, strOut);
			// prompt_count=1 marks the first prompt.
			Assert.Contains("Flurry: logEvent rating_prompt {prompt_count=1, prompt_button=" + strButton + "}", strOut);
			Assert.DoesNotContain("tex_rating_panel", strOut);
		}
	}
}

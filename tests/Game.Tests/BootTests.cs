/*
 * Boots a fresh session and checks the timed chain: scene_zero at once, no intro within 1.5 s,
 * scene_intro by 2.5 s, then the main menu with its play button and no logged error.
 */
using Xunit;

// The boot chain to the main menu.
public class BootTests
{
	[Fact]
	public void BootGoesThroughSplashAndIntroToTheMainMenu()
	{
		using(PlayerSession rSession = new PlayerSession())
		{
			Assert.Contains("Scene: scene_zero", rSession.Output);
			string strOut = rSession.Run("wait 1.5");
			Assert.DoesNotContain("scene_intro", strOut);
			strOut = rSession.Run("wait 1");
			Assert.Contains("Scene: scene_intro", strOut);
			strOut = rSession.Run("wait 4.5", "screen");
			Assert.Contains("Scene: scene_mainmenu", strOut);
			Assert.Contains("tex_main_playButton", strOut);
			Assert.DoesNotContain("Error:", rSession.Output);
		}
	}
}

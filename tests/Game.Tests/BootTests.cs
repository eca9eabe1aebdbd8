using Xunit;

// Issue 3 and 4: the level table read through the game's data manager; the boot chain to the main menu.
public class BootTests
{
	[Fact]
	public void LevelTableIsReadThroughTheDataManager()
	{
		using(new PlayerSession())
		{
			CM_AppDataManager rData = CM_AppDataManager.Instance();
			Assert.True(rData.SetCurrentWorldAndLevel(0, 3));
			Assert.Equal(50f, rData.GetCurrentLevelSmellQuantity());
			Assert.Equal(new float[] { 0f, 12f, 23f }, new float[] { rData.GetCurrentLevelStarQuantity(1), rData.GetCurrentLevelStarQuantity(2), rData.GetCurrentLevelStarQuantity(3) });
			Assert.Equal("world_0_bottone_porta", CM_SceneData.m_WorldsLevelsData[rData.CurrentWorld][rData.CurrentLevel].m_eLevelName.ToString());
		}
	}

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

using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the player on its own PlayerPrefs file and runs typed commands, collecting what it prints.
public sealed class PlayerSession : IDisposable
{
	/// <summary>
	/// Captured when the session is built and restored in Dispose.
	/// </summary>
	private readonly TextWriter m_rOldOut = Console.Out;
	private readonly StringWriter m_rOut = new StringWriter();
	public readonly string PrefsPath;

	public PlayerSession(bool bDebugBuild = false, string strPrefsPath = null)
	{
		PrefsPath = strPrefsPath ?? Path.Combine(Path.GetTempPath(), "fc_test_" + Guid.NewGuid().ToString("N") + ".prefs");
		// Redirected before Boot so the boot output is captured too.
		Console.SetOut(m_rOut);
		GamePlayer.Boot(PrefsPath, bDebugBuild);
	}

	public string Output
	{
		get { return m_rOut.ToString(); }
	}

	// Runs the commands and returns what they printed.
	public string Run(params string[] vCommands)
	{
		// Only output printed from this point on is returned.
		int iStart = m_rOut.GetStringBuilder().Length;
		foreach(string strCommand in vCommands)
		{
			// Any rejected command fails the test, with the command text as the failure message.
			Assert.True(GamePlayer.Execute(strCommand), strCommand);
		}
		return m_rOut.ToString().Substring(iStart);
	}

	public string Screen()
	{
		return Run("screen");
	}

	// The audio manager and the store outlive a session in one process: leave the sound on and nothing bought.
	public void Dispose()
	{
		StoreBinding.ClearPurchasesForTest();
		if(!CM_AudioManager.Instance.AudioEnabled)
		{
			CM_AudioManager.Instance.ToggleAudio();
		}
		Console.SetOut(m_rOldOut);
	}
}

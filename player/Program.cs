using System;

// `dotnet run --project player [-- --prefs FILE] [--debug]`: boots "From Cheese" headless on an 800x1280 portrait
// screen and reads one command a line from standard input.
public static class Program
{
	public static int Main(string[] vArgs)
	{
		string strPrefs = "fromcheese.prefs";
		bool bDebug = false;
		for(int i = 0; i < vArgs.Length; ++i)
		{
			if(vArgs[i] == "--prefs" && i + 1 < vArgs.Length)
			{
				strPrefs = vArgs[++i];
			}
			else if(vArgs[i] == "--debug")
			{
				bDebug = true;
			}
			else
			{
				Console.WriteLine("usage: player [--prefs FILE] [--debug]; " + GamePlayer.USAGE);
				return 2;
			}
		}
		GamePlayer.Boot(strPrefs, bDebug);
		GamePlayer.RunScript(Console.In);
		return 0;
	}
}

using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The player: boots the game in the engine stand-in and turns typed commands into input and frames.
public static class GamePlayer
{
	public const int SCREEN_WIDTH = 800;
	public const int SCREEN_HEIGHT = 1280;
	public const string USAGE = "commands: click X Y | drag X1 Y1 X2 Y2 [STEPS [KEY]] | key NAME | pad AXIS | wait SECONDS | screen | pause | resume | quit";

	public static bool Running
	{
		get { return !EngineLoop.QuitRequested; }
	}

	// Builds scene_zero (the boot scene) and runs its first frame. strPrefsPath is the PlayerPrefs file.
	public static void Boot(string strPrefsPath, bool bDebugBuild)
	{
		EngineLoop.Reset();
		Screen.SetResolution(SCREEN_WIDTH, SCREEN_HEIGHT, true);
		PlayerPrefs.FilePath = strPrefsPath;
		Debug.isDebugBuild = bDebugBuild;
		EngineLoop.SceneBuilder = Scenes.Build;
		// Cleared first, so a second Boot does not print each scene name twice.
		EngineLoop.SceneLoaded = null;
		EngineLoop.SceneLoaded += delegate(string strName) { Console.WriteLine("Scene: " + strName); };
		EngineLoop.LoadScene(MenuScenes.SCENE_ZERO);
		EngineLoop.Step();
	}

	// Runs one command line; false when the line is not a command.
	public static bool Execute(string strLine)
	{
		// Blank lines and lines starting with "#" count as commands and do nothing, so scripts can
		// hold comments and spacing.
		string[] vWords = strLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if(vWords.Length == 0 || vWords[0].StartsWith("#"))
		{
			return true;
		}
		try
		{
			switch(vWords[0])
			{
			case "click":
				Click(Number(vWords, 1), Number(vWords, 2));
				return true;
			case "drag":
				// STEPS defaults to 20 and KEY to none; the key name is matched
				// case-insensitively.
				Drag(Number(vWords, 1), Number(vWords, 2), Number(vWords, 3), Number(vWords, 4), vWords.Length > 5 ? (int)Number(vWords, 5) : 20, vWords.Length > 6 ? (KeyCode)Enum.Parse(typeof(KeyCode), vWords[6], true) : KeyCode.None);
				return true;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), vWords[1], true));
				Frames(2);
				return true;
			case "pad":
				Input.SetAxis(vWords[1], 1.0f);
				Frames(1);
				Input.SetAxis(vWords[1], 0.0f);
				Frames(1);
				return true;
			case "wait":
				EngineLoop.Run(Number(vWords, 1));
				return true;
			case "screen":
				PrintScreen();
				return true;
			case "pause":
				EngineLoop.SetApplicationPause(true);
				EngineLoop.SetApplicationFocus(false);
				Frames(1);
				return true;
			case "resume":
				EngineLoop.SetApplicationPause(false);
				EngineLoop.SetApplicationFocus(true);
				Frames(1);
				return true;
			case "quit":
				Application.Quit();
				return true;
			}
		}
		catch(Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
		}
		// Reached for an unknown word, a missing argument or one that fails to parse; any other
		// exception still propagates.
		Console.WriteLine("? " + strLine.Trim() + " (" + USAGE + ")");
		return false;
	}

	private static float Number(string[] vWords, int iIndex)
	{
		// InvariantCulture, so "1.5" parses the same under any system locale.
		return float.Parse(vWords[iIndex], CultureInfo.InvariantCulture);
	}

	private static void Frames(int iCount)
	{
		// Stops early once a quit is requested, so no frame runs after the game has quit.
		for(int i = 0; i < iCount && Running; ++i)
		{
			EngineLoop.Step();
		}
	}

	// Pointer up, down, up at one point (Unity screen coordinates, origin bottom left).
	public static void Click(float fX, float fY)
	{
		Input.SetMousePosition(new Vector3(fX, fY, 0.0f));
		// One frame with the button up first, so the press that follows is a fresh down edge even
		// if the button was left down.
		Input.SetMouseButton(0, false);
		Frames(1);
		Input.SetMouseButton(0, true);
		Frames(2);
		Input.SetMouseButton(0, false);
		Frames(2);
	}

	// Pointer down at the first point, moved in iSteps frames to the second, then up; eKey (if not None) is held
	// from the press to the release (for example LeftShift, the bold modifier).
	public static void Drag(float fX1, float fY1, float fX2, float fY2, int iSteps, KeyCode eKey = KeyCode.None)
	{
		Input.SetMousePosition(new Vector3(fX1, fY1, 0.0f));
		Input.SetMouseButton(0, false);
		Frames(1);
		Input.SetMouseButton(0, true);
		// With KeyCode.None this sets the key up, so no modifier is held.
		Input.SetKey(eKey, eKey != KeyCode.None);
		Frames(1);
		for(int i = 1; i <= iSteps; ++i)
		{
			// fT runs 1/iSteps .. 1, so the last step lands exactly on the second point; 20 steps
			// from x 100 to 300 move 10 px a frame. With iSteps 0 or less the pointer is released
			// where it was pressed.
			float fT = (float)i / iSteps;
			Input.SetMousePosition(new Vector3(fX1 + (fX2 - fX1) * fT, fY1 + (fY2 - fY1) * fT, 0.0f));
			Frames(1);
		}
		Input.SetMouseButton(0, false);
		Input.SetKey(eKey, false);
		Frames(2);
	}

	public static void PrintScreen()
	{
		Console.WriteLine("screen: " + Application.loadedLevelName);
		foreach(GUI.Record rRecord in GUI.LastFrame)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} \"{1}\" at ({2:0}, {3:0}) {4:0}x{5:0}", rRecord.Kind, rRecord.Text, rRecord.Rect.x, rRecord.Rect.y, rRecord.Rect.width, rRecord.Rect.height));
		}
	}

	// Reads commands until the input ends or the game quits; then quits.
	public static void RunScript(TextReader rInput)
	{
		string strLine;
		// Running is tested before reading, so lines after a quit are never read.
		while(Running && (strLine = rInput.ReadLine()) != null)
		{
			Execute(strLine);
		}
		if(Running)
		{
			Application.Quit();
		}
	}
}

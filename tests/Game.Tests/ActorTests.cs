using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level actors (cats, dog, rats, buttons, doors, fans, walls) and the pre-level feature cuts, played on the
// player's level board (player/LevelScene.cs: cells are (column, row), trails are drawn from the cheese at 5,1).
// Each test starts on a save with the earlier levels won (and, for a try-and-buy level, the full version marked bought by
// the test) and selects its level as the level button does; drawing and HUD presses are typed commands.
public class ActorTests
{
	// World 0 level indexes (CM_SceneData).
	const int PERCORSO_MURI = 2, BOTTONE_PORTA = 3, GATTO = 6, RATTO_TRACCIA = 12, RATTO_WANDERING = 14, RATTO_TRACCIA_GATTO = 15;
	const int ASPIRAPOLVERE_GITTATA = 24, ASPIRAPOLVERE_BOTTONE_SCANSA = 26, GATTO_CANE_LONTANI = 34;
	/// <summary>
	/// From the cheese at 5,1 straight along row 1 to 1,1.
	/// </summary>
	const string STRAIGHT = "5,1 1,1";

	#region Helpers

	// Boots to the main menu on a save where the earlier levels of world 0 are won (3 stars each); for a try-and-buy
	// level the test itself marks the full version bought (PlayerSession clears it).
	static PlayerSession Boot(int iLevel)
	{
		// Each session gets its own prefs file, so tests never share a save.
		string strPrefs = Path.Combine(Path.GetTempPath(), "fc_actor_" + Guid.NewGuid().ToString("N") + ".prefs");
		// One tab-separated line per earlier level, with zero smell used. Boot(GATTO) writes six
		// lines, for indexes 0-5.
		File.WriteAllLines(strPrefs, Enumerable.Range(0, iLevel).Select(i => "f\t" + CM_SceneData.m_WorldsLevelsData[0][i].m_eLevelName + "_consumedsmell\t0"));
		if(CM_SceneData.m_WorldsLevelsData[0][iLevel].m_bTryAndBuyLock)
		{
			// This runs before the session is created; Select then asserts that the try-and-buy
			// lock is open.
			StoreBinding.MarkPurchasedForTest(CM_GameConfig.FullVersionProductId);
		}
		PlayerSession rSession = new PlayerSession(false, strPrefs);
		// 7 s covers the boot chain to the main menu (1.5 + 1 + 4.5 s in BootTests).
		rSession.Run("wait 7");
		return rSession;
	}

	// Selects the level as its button does once the button's locks (stars, try-and-buy) let it through.
	static void Select(int iLevel)
	{
		CM_AppDataManager rData = CM_AppDataManager.Instance();
		// These mirror the button's locks, so a bad save fails here rather than partway through a
		// run.
		Assert.True(rData.IsLevelUnlocked(0, iLevel, rData.GetEarnedStarsPerWorld(0)));
		Assert.False(CM_SceneData.m_WorldsLevelsData[0][iLevel].m_bTryAndBuyLock && CM_GameConfig.Instance().FreeVersionTryAndBuy);
		rData.SetCurrentWorldAndLevel(0, iLevel);
		// A throwaway handler posts the message in the button's place. It is then taken off the
		// dispatcher so it receives nothing more.
		CM_MessageHandler rButton = new CM_MessageHandler();
		rButton.SendMessage(GameObject.Find("SceneManager").GetComponent<CM_SceneManager>().MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_LEVEL_SELECTED, rButton));
		rButton.RemoveFromDispatcher();
	}

	// Selects the level and waits through its cut and the mouse intro to the edit phase.
	static PlayerSession Enter(int iLevel)
	{
		PlayerSession rSession = Boot(iLevel);
		Select(iLevel);
		// 7 s covers the level's cut, if any, and the mouse intro.
		rSession.Run("wait 7");
		return rSession;
	}

	static T Get<T>(string strName) where T : Component
	{
		return GameObject.Find(strName).GetComponent<T>();
	}

	static string Format(string strFormat, params object[] vArgs)
	{
		return string.Format(CultureInfo.InvariantCulture, strFormat, vArgs);
	}

	// Screen point of a (possibly fractional) cell through the level's current camera.
	static Vector3 Point(string strCell)
	{
		string[] v = strCell.Split(',');
		float fCol = float.Parse(v[0], CultureInfo.InvariantCulture), fRow = float.Parse(v[1], CultureInfo.InvariantCulture);
		// Cells are 2 units wide and rows go down. 5,1 maps to origin + (11, -3, 0), and 1.6,1 to
		// origin + (4.2, -3, 0).
		Vector3 vWorld = LevelScene.GridOrigin + new Vector3(2f * fCol + 1f, -2f * fRow - 1f, 0f);
		// Reads the camera in use now, so a point taken under another camera gives other pixels.
		return Get<CM_Level>("Level").CameraManager.MainCamera.WorldToScreenPoint(vWorld);
	}

	// One drag per leg of the trail ("col,row col,row ...").
	static void Draw(PlayerSession rSession, string strTrail)
	{
		// An empty trail or a single cell gives no drag at all; RATTO_WANDERING relies on this.
		string[] vCells = strTrail.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		for(int i = 1; i < vCells.Length; ++i)
		{
			Vector3 vFrom = Point(vCells[i - 1]), vTo = Point(vCells[i]);
			// Coordinates are rounded to whole pixels. The trailing 20 is the length of the drag.
			rSession.Run(Format("drag {0:0} {1:0} {2:0} {3:0} 20", vFrom.x, vFrom.y, vTo.x, vTo.y));
		}
	}

	// Clicks the HUD button at the centre of its trigger rect (GUI coordinates, origin top left).
	static void Press(PlayerSession rSession, CM_GUILayouts.GUITriggerNames eTrigger, CM_GUILayouts.GUIComponentNames eName)
	{
		Rect rTrigger = CM_GUILayouts.GetGUITriggerRect(eTrigger, CM_GUILayouts.GetScaledComponentPosition(eName));
		// GUI y grows downward and screen y upward, so y is flipped against the screen height.
		rSession.Run(Format("click {0:0} {1:0}", rTrigger.center.x, Screen.height - rTrigger.center.y));
	}

	static void Play(PlayerSession rSession)
	{
		Press(rSession, CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_PLAY, CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY);
	}

	// Presses Play and samples the run every 0.1 s until it ends (at most 12 s): the states the watched object went
	// through. The level's end reason is then read from rLevel.
	static HashSet<int> PlayToEnd(PlayerSession rSession, CM_Level rLevel, CM_LevelObject rWatched)
	{
		HashSet<int> vStates = new HashSet<int>();
		Play(rSession);
		// At most 120 samples of 0.1 s each, which is 12 s. Sampling stops at the first check that
		// finds the level out of STATE_PLAY.
		for(int i = 0; i < 120 && rLevel.CurrentState == (int)CM_Level.States.STATE_PLAY; ++i)
		{
			// The state is sampled before each wait, so a state shorter than 0.1 s can be missed.
			vStates.Add(rWatched.CurrentState);
			rSession.Run("wait 0.1");
		}
		return vStates;
	}

	#endregion

	#region Cat and dog

	// Straight trail: two rows off, the cat only alerts. Row 2: it jumps on the mouse (lose, the level reloads). Through
	// the corner cell 2,2: the mouse has left the attack range when the alert ends, so the cat jumps at the last seen
	// cell and misses (the hit is decided at jump start).
	[Theory]
	[InlineData(STRAIGHT, CM_Level.EndType.END_MOUSE_WON, false)]
	[InlineData("5,1 5,2 1,2 1,1", CM_Level.EndType.END_MOUSE_VS_CAT, true)]
	[InlineData("5,1 2,1 2,2 1,2 1,1", CM_Level.EndType.END_MOUSE_WON, true)]
	public void CatAlertsThenJumpsOnAMouseWithinOneCell(string strTrail, CM_Level.EndType eEnd, bool bJumps)
	{
		using(PlayerSession rSession = Enter(GATTO))
		{
			CM_Level rLevel = Get<CM_Level>("Level");
			Draw(rSession, strTrail);
			HashSet<int> vCatStates = PlayToEnd(rSession, rLevel, Get<CM_Cat>("Cat1"));
			Assert.Equal(eEnd, rLevel.EndReason);
			Assert.Contains((int)CM_Cat.States.STATE_ALERT, vCatStates);
			Assert.Equal(bJumps, vCatStates.Contains((int)CM_Cat.States.STATE_ATTACK));
			if(eEnd == CM_Level.EndType.END_MOUSE_VS_CAT)
			{
				// A loss reloads the level, so its scene is announced again within 5 s.
				Assert.Contains("Scene: world_0_gatto", rSession.Run("wait 5"));
			}
		}
	}

	// The rat following a trail along row 4 passes next to the cat, which jumps on it; the mouse (no trail) is unharmed.
	[Fact]
	public void CatBrawlsWithARatPassingBy()
	{
		using(PlayerSession rSession = Enter(RATTO_TRACCIA_GATTO))
		{
			Draw(rSession, "5,1 5,4 1,4 1,5");
			CM_Rodent rRat = Get<CM_Rodent>("Rat1");
			CM_Cat rCat = Get<CM_Cat>("Cat1");
			Play(rSession);
			// After 6 s the cat has finished its brawl. The level still playing shows that the
			// mouse was left alone.
			string strOut = rSession.Run("wait 6");
			Assert.Contains("fc_achiev_cat_instigator", strOut);
			Assert.Equal((int)CM_Cat.States.STATE_END, rCat.CurrentState);
			Assert.Equal(CM_Rodent.FinalStateReason.REASON_CAT_BRAWL, rRat.FinalReason);
			Assert.Equal((int)CM_Level.States.STATE_PLAY, Get<CM_Level>("Level").CurrentState);
		}
	}

	// The row-2 trail that loses in world_0_gatto wins here: the dog barks along row 3 at the cat, which stays scared.
	[Fact]
	public void DogBarksAtTheCatInLineAndHoldsItOff()
	{
		using(PlayerSession rSession = Enter(GATTO_CANE_LONTANI))
		{
			CM_Level rLevel = Get<CM_Level>("Level");
			CM_Dog rDog = Get<CM_Dog>("Dog");
			Draw(rSession, "5,1 5,2 1,2 1,1");
			HashSet<int> vCatStates = PlayToEnd(rSession, rLevel, Get<CM_Cat>("Cat1"));
			// Output holds everything the session has printed so far, including the run itself.
			Assert.Contains("fc_achiev_scaring_a_cat", rSession.Output);
			Assert.Equal((int)CM_Dog.States.STATE_BARK, rDog.CurrentState);
			Assert.Contains((int)CM_Cat.States.STATE_BARKINGDOG, vCatStates);
			Assert.DoesNotContain((int)CM_Cat.States.STATE_ATTACK, vCatStates);
			Assert.Equal(CM_Level.EndType.END_MOUSE_WON, rLevel.EndReason);
		}
	}

	#endregion

	#region Rats

	// A trail into the rat's cell sets it after the cheese; one that leads it past the (confused) mouse makes them
	// brawl; a wandering rat walks along row 5 and up column 5 to the cheese. Each loses and reloads the level.
	[Theory]
	[InlineData(RATTO_TRACCIA, "5,1 5,5 1,5", CM_Level.EndType.END_RAT_WON)]
	[InlineData(RATTO_TRACCIA, "5,1 1.6,1 1.6,5 1,5", CM_Level.EndType.END_MOUSE_VS_RAT)]
	[InlineData(RATTO_WANDERING, "", CM_Level.EndType.END_RAT_WON)]
	public void RatFollowsTheTrailOrWandersAndLoses(int iLevel, string strTrail, CM_Level.EndType eEnd)
	{
		using(PlayerSession rSession = Enter(iLevel))
		{
			CM_Level rLevel = Get<CM_Level>("Level");
			Draw(rSession, strTrail);
			// The level is watched only to end the run; just its end reason is checked.
			PlayToEnd(rSession, rLevel, rLevel);
			Assert.Equal(eEnd, rLevel.EndReason);
			// The level reloads under its own name, which loadedLevelName gives.
			Assert.Contains("Scene: " + Application.loadedLevelName, rSession.Run("wait 5"));
		}
	}

	#endregion

	#region Buttons and doors

	// The mouse on the red button opens the red door in front of it (collider off) and walks through to the cheese.
	[Fact]
	public void MouseOnTheButtonOpensTheDoor()
	{
		using(PlayerSession rSession = Enter(BOTTONE_PORTA))
		{
			CM_Level rLevel = Get<CM_Level>("Level");
			CM_Door rDoor = Get<CM_Door>("Door1");
			Draw(rSession, STRAIGHT);
			HashSet<int> vDoorStates = PlayToEnd(rSession, rLevel, rDoor);
			Assert.Contains("fc_achiev_im_free", rSession.Output);
			Assert.Contains((int)CM_Door.States.STATE_CLOSE, vDoorStates);
			Assert.Equal((int)CM_Door.States.STATE_OPEN, rDoor.CurrentState);
			// With the collider off, nothing blocks the mouse in the door cell.
			Assert.False(rDoor.collider.enabled);
			Assert.Equal(CM_Level.EndType.END_MOUSE_WON, rLevel.EndReason);
		}
	}

	// A trail that steps off the button and back presses it twice: open, then closed again. The closed door stops the
	// mouse, which stays on the button: holding it sends nothing more (press edge only).
	[Fact]
	public void SecondPressClosesTheDoorAndTheClosedDoorStopsTheMouse()
	{
		using(PlayerSession rSession = Enter(BOTTONE_PORTA))
		{
			CM_Door rDoor = Get<CM_Door>("Door1");
			Transform rMouse = GameObject.Find("Mouse").transform;
			Draw(rSession, "5,1 2,1 2,0 2,1 1,1");
			Play(rSession);
			// The first press of the button comes within 1 s of Play.
			Assert.Contains("fc_achiev_im_free", rSession.Run("wait 1"));
			rSession.Run("wait 2");
			// The mouse is sampled at 3 s and again at 5 s. Equal positions mean it stood still in
			// between.
			Vector3 vStop = rMouse.position;
			rSession.Run("wait 2");
			Assert.Equal((int)CM_Door.States.STATE_CLOSE, rDoor.CurrentState);
			Assert.True(rDoor.collider.enabled);
			Assert.Equal(vStop, rMouse.position);
			// It stopped on its own side of the door.
			Assert.True(vStop.x < rDoor.transform.position.x);
			Assert.Equal((int)CM_Level.States.STATE_PLAY, Get<CM_Level>("Level").CurrentState);
		}
	}

	// Stop during the run sends the open door back to its idle state; the next Play closes it again (collider on).
	[Fact]
	public void StopRestoresTheDoorForTheNextRun()
	{
		using(PlayerSession rSession = Enter(BOTTONE_PORTA))
		{
			CM_Door rDoor = Get<CM_Door>("Door1");
			Draw(rSession, STRAIGHT);
			Play(rSession);
			rSession.Run("wait 1");
			Assert.Equal((int)CM_Door.States.STATE_OPEN, rDoor.CurrentState);
			Press(rSession, CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_STOP, CM_GUILayouts.GUIComponentNames.NAME_HUD_STOP);
			// One 0.1 s step is enough for Stop to reach the door.
			rSession.Run("wait 0.1");
			Assert.Equal((int)CM_Level.States.STATE_IDLE, Get<CM_Level>("Level").CurrentState);
			Assert.Equal((int)CM_Door.States.STATE_IDLE, rDoor.CurrentState);
			Play(rSession);
			rSession.Run("wait 0.1");
			// The same Play that starts the run closes the door again.
			Assert.Equal((int)CM_Door.States.STATE_CLOSE, rDoor.CurrentState);
			Assert.True(rDoor.collider.enabled);
		}
	}

	// Drawing over a button previews what it drives: the LED of its channel on the door or the fan lights up.
	[Theory]
	[InlineData(BOTTONE_PORTA, "door_led1_on")]
	[InlineData(ASPIRAPOLVERE_BOTTONE_SCANSA, "fan_led1_on")]
	public void DrawingOverTheButtonLightsTheLinkedLed(int iLevel, string strLed)
	{
		using(PlayerSession rSession = Enter(iLevel))
		{
			GameObject rLed = CM_Utils.FindInChildren(GameObject.Find(iLevel == BOTTONE_PORTA ? "Door1" : "Fan1"), strLed);
			// This first leg stops short of the button, so the LED has to stay dark.
			Draw(rSession, "5,1 3,1");
			rSession.Run("wait 0.5");
			Assert.False(rLed.activeSelf);
			Draw(rSession, "3,1 1,1");
			bool bLit = false;
			// Polls up to 50 times at 0.02 s, so for at most 1 s, and stops at the first lit
			// sample.
			for(int i = 0; i < 50 && !bLit; ++i)
			{
				bLit = rLed.activeSelf;
				rSession.Run("wait 0.02");
			}
			Assert.True(bLit);
		}
	}

	#endregion

	#region Fans and walls

	// The fan at 5,4 blows west along row 4: at Play the weak trail through its cells loses them and all of the trail
	// beyond (toward the mouse), so the mouse has no smell left in its cell and stays put.
	[Fact]
	public void RunningFanCutsTheTrailThroughItsRow()
	{
		using(PlayerSession rSession = Enter(ASPIRAPOLVERE_GITTATA))
		{
			CM_PathManager rPath = Get<CM_PathManager>("Level");
			Transform rMouse = GameObject.Find("Mouse").transform;
			Vector3 vStart = rMouse.position;
			Draw(rSession, "5,1 3,1 3,4 1,4 1,1");
			int iDrawn = rPath.PointsCount;
			Play(rSession);
			rSession.Run("wait 3");
			Assert.Equal((int)CM_Fan.States.STATE_ON, Get<CM_Fan>("Fan1").CurrentState);
			// At least 2 points remain, and at least 10 of those drawn are gone.
			Assert.InRange(rPath.PointsCount, 2, iDrawn - 10);
			// Exact equality: the mouse never moved.
			Assert.Equal(vStart, rMouse.position);
		}
	}

	// The mouse on the button switches the fan of its channel off (collider off) and wins.
	[Fact]
	public void ButtonSwitchesTheFanOff()
	{
		using(PlayerSession rSession = Enter(ASPIRAPOLVERE_BOTTONE_SCANSA))
		{
			CM_Level rLevel = Get<CM_Level>("Level");
			CM_Fan rFan = Get<CM_Fan>("Fan1");
			Draw(rSession, STRAIGHT);
			HashSet<int> vFanStates = PlayToEnd(rSession, rLevel, rFan);
			Assert.Contains((int)CM_Fan.States.STATE_ON, vFanStates);
			Assert.Contains((int)CM_Fan.States.STATE_OFF, vFanStates);
			Assert.False(rFan.collider.enabled);
			Assert.Equal(CM_Level.EndType.END_MOUSE_WON, rLevel.EndReason);
		}
	}

	// Drawing from row 2 into row 1 across the wall on top of cell 3,2 raises the warning feedback on the wall; at Play
	// the point past it is unreachable and the mouse stops in front of the wall.
	[Fact]
	public void TrailAcrossAWallWarnsAndStopsTheMouse()
	{
		using(PlayerSession rSession = Enter(PERCORSO_MURI))
		{
			CM_PathManager rPath = Get<CM_PathManager>("Level");
			Draw(rSession, "5,1 5,2 3,2");
			// This first part does not cross the wall, so no feedback is alive yet.
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CM_FeedbackObject>(), f => f.IsAlive);
			Draw(rSession, "3,2 3,1 1,1");
			// A cell is 2 units tall, so the top edge of 3,2 lies 1 unit above its centre.
			float fWallY = LevelScene.CellCenter(3, 2).y + 1f;
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<CM_FeedbackObject>(), f => f.IsAlive && Mathf.Abs(f.transform.position.y - fWallY) < 0.2f);
			Play(rSession);
			rSession.Run("wait 4");
			List<CM_SmellPoint.States> vStates = new List<CM_SmellPoint.States>();
			// Only confirmed points are walked, starting from the start point.
			for(CM_SmellPoint rPoint = rPath.StartPoint; rPoint != null && rPoint.IsConfirmed; rPoint = rPoint.Next)
			{
				vStates.Add(rPoint.CurrentState);
			}
			Assert.Contains(CM_SmellPoint.States.STATE_NOT_REACHABLE, vStates);
			Vector3 vMouse = GameObject.Find("Mouse").transform.position;
			// The mouse stays above the wall, east of the centre of 2,1. The position goes into
			// the failure message.
			Assert.True(vMouse.y > fWallY && vMouse.x > LevelScene.CellCenter(2, 1).x, vMouse.ToString());
			Assert.Equal((int)CM_Level.States.STATE_PLAY, Get<CM_Level>("Level").CurrentState);
		}
	}

	#endregion

	#region Feature cuts

	// A level with a pre-level cut plays the cut first; its end (the 4 s clip) or a touch loads the level.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FeatureCutPlaysBeforeTheLevel(bool bTouch)
	{
		using(PlayerSession rSession = Boot(BOTTONE_PORTA))
		{
			Select(BOTTONE_PORTA);
			Assert.Contains("Scene: scene_featurecut_door", rSession.Run("wait 1"));
			// 400 640 is the centre of the 800x1280 screen. Without a touch, 1 + 2.5 = 3.5 s is
			// still inside the 4 s clip, so the level has not loaded yet.
			string strOut = bTouch ? rSession.Run("click 400 640", "wait 0.5") : rSession.Run("wait 2.5");
			Assert.Equal(bTouch, strOut.Contains("Scene: world_0_bottone_porta"));
			// Another 1.5 s brings the time to 5 s, past the clip, so both branches must have
			// loaded the level by then.
			Assert.Contains("Scene: world_0_bottone_porta", strOut + rSession.Run("wait 1.5"));
		}
	}

	#endregion
}

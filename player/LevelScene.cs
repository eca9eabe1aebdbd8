using System;
using UnityEngine;

// The level scenes (one plain board for every LevelName) and the pre-level feature cuts, built with the objects,
// names, tags, layers and components the game looks up. Build them through EngineLoop.LoadScene /
// Application.LoadLevel: Awake then runs in creation order, Level first.
//
// Board: "Labyrinth", 6 columns x 8 rows of 2x2 cells, top-left corner at (-6, 8, 0); cell (col, row) has its
// centre at (2col-5, 7-2row, 0); rows grow toward -y. Everything lies at z = 0. The edit camera of an 800x1280
// screen shows columns 0-5 bottom to top and rows 0-5 left to right.
//
//          col 0     col 1     col 2       col 3     col 4       col 5
//   row 0  >fan#2    .         .           .         .           .
//   row 1  .         MOUSE>    button#1 |  .         button#2 |  CHEESE    (| = door#1, door#2 on the east side)
//                              ========    ========  ========              (== wall, wall levels only)
//   row 2  .         .         .           .         .           .
//   row 3  dog>      .         .           cat#1     .           cat#2
//   row 4  .         .        |.           .        |.           <fan#1    (| = wall, wall levels only)
//   row 5  .         rat#1     .           rat#2     .           .
//
// One actor per word of the level name (gatto/cane/porta/bottone/aspirapolvere/ratto; the plurals gatti, porte,
// bottoni, aspirapolveri, ratti give two; muri/muro/maze give the walls), so the straight trail from the cheese
// along row 1 to the mouse wins every level: each button sits before the door of its channel (door #1 red, #2 blue;
// a door with no button before it starts open), the cats sit two rows off the trail (alert, no attack), the dog
// faces cat #1 along row 3, the rats idle off the trail (with "wandering" they walk east along row 5 and turn north
// at the edge, toward the cheese), the fans (green, or red when there is no door) blow along
// rows 0 and 4. A trail through row 2 brings a cat down on the mouse; one into a rat's cell sets the rat after the
// cheese; one through a fan's row is cut when the fan runs; one across a wall is refused at Play. The mouse sits in
// cell (1,1), the goal of the sample trail of CM_LevelTutorial_W1L1, so that tutorial accepts the straight trail.
public static class LevelScene
{
	public const int COLUMNS = 6;
	public const int ROWS = 8;
	/// <summary>
	/// Top-left corner of the board; with the trace level's larger board the origin moves.
	/// </summary>
	public static readonly Vector3 GridOrigin = new Vector3(-6f, 8f, 0f);

	public static readonly Vector2 MouseCell = new Vector2(1, 1);
	public static readonly Vector2 CheeseCell = new Vector2(5, 1);
	public static readonly Vector2[] ButtonCells = { new Vector2(2, 1), new Vector2(4, 1) };
	// Each door stands on the east side of its cell.
	public static readonly Vector2[] DoorCells = { new Vector2(2, 1), new Vector2(4, 1) };
	public static readonly Vector2[] CatCells = { new Vector2(3, 3), new Vector2(5, 3) };
	public static readonly Vector2 DogCell = new Vector2(0, 3);
	public static readonly Vector2[] RatCells = { new Vector2(1, 5), new Vector2(3, 5) };
	public static readonly Vector2[] FanCells = { new Vector2(5, 4), new Vector2(0, 0) };
	// Cells with a wall on their top side, and cells with a wall on their left side.
	public static readonly Vector2[] TopWallCells = { new Vector2(2, 2), new Vector2(3, 2), new Vector2(4, 2) };
	public static readonly Vector2[] LeftWallCells = { new Vector2(2, 4), new Vector2(4, 4) };

	// The board being built: the trace tutorial's sample trails (CM_LevelTutorial_W1L3) run along column 4 from the
	// cheese in row 9 to the mouse in row 1, at about x = 1 from y = -8 to 8, so its level's grid starts at (-8, 11);
	// 14 rows, as the edit camera's size follows the rows count and shows rows 0-9 at 14.
	static Vector3 m_svOrigin = GridOrigin;
	/// <summary>
	/// Build state shared by CellCenter and every Node call: BuildLevel sets both before any object
	/// is placed, and resets them each time so the trace board does not leak into the next level.
	/// </summary>
	static int m_siRows = ROWS;

	/// <summary>
	/// Indexed like FanCells: fan #1 faces 180 degrees (west), fan #2 faces 0 degrees (east).
	/// </summary>
	static readonly float[] m_svFanAngles = { 180f, 0f };
	/// <summary>
	/// -90 degrees about z turns the screen's up onto the grid's +x.
	/// </summary>
	static readonly Quaternion m_sqCameraRotation = Quaternion.Euler(0f, 0f, -90f);

	public static Vector3 CellCenter(int iCol, int iRow)
	{
		// Cell (1, 1) on the plain board: (-6 + 3, 8 - 3, 0) = (-3, 5, 0).
		return m_svOrigin + new Vector3(2f * iCol + 1f, -2f * iRow - 1f, 0f);
	}

	public static Vector3 CellCenter(Vector2 vCell)
	{
		return CellCenter((int)vCell.x, (int)vCell.y);
	}

	// Screen point (Unity coordinates, origin bottom left) of a cell centre through the level's current camera
	// (in the edit phase the edit camera, settled about a second after the phase starts).
	public static Vector3 ScreenPoint(Vector2 vCell)
	{
		// Needs the level scene loaded; without "Level" the lookup fails and this throws.
		CM_Level rLevel = GameObject.Find("Level").GetComponent<CM_Level>();
		return rLevel.CameraManager.MainCamera.WorldToScreenPoint(CellCenter(vCell));
	}

	public static bool Build(string strSceneName)
	{
		LevelName eLevel;
		// The ToString check rejects what TryParse also accepts, such as numeric strings and comma
		// lists.
		if(Enum.TryParse(strSceneName, out eLevel) && eLevel != LevelName.LEVEL_NONE && eLevel.ToString() == strSceneName)
		{
			BuildLevel(strSceneName);
			return true;
		}
		FeatureCut eCut;
		if(Enum.TryParse(strSceneName, out eCut) && eCut != FeatureCut.FEATURECUT_NONE && eCut.ToString() == strSceneName)
		{
			// Every FeatureCut name but NONE must start with "scene_featurecut_"; a shorter name
			// throws here.
			BuildFeatureCut(strSceneName.Substring("scene_featurecut_".Length));
			return true;
		}
		return false;
	}

	#region Level

	// How many of an actor the level name asks for: 1 for the singular word, 2 for the plural.
	static int Count(string[] vWords, string strOne, string strTwo)
	{
		// The plural wins: Max keeps a singular that follows it from lowering the count back to 1.
		int iCount = 0;
		foreach(string strWord in vWords)
		{
			if(strWord == strOne)
			{
				iCount = Math.Max(iCount, 1);
			}
			else if(strWord == strTwo)
			{
				iCount = 2;
			}
		}
		return iCount;
	}

	static void BuildLevel(string strName)
	{
		string[] vWords = strName.Split('_');
		int iCats = Count(vWords, "gatto", "gatti");
		// A null plural matches no word, so there is at most one dog.
		int iDogs = Count(vWords, "cane", null);
		int iDoors = Count(vWords, "porta", "porte");
		int iButtons = Count(vWords, "bottone", "bottoni");
		int iFans = Count(vWords, "aspirapolvere", "aspirapolveri");
		int iRats = Count(vWords, "ratto", "ratti");
		bool bWalls = Array.Exists(vWords, s => s == "muri" || s == "muro" || s == "maze");
		CM_Utils.DirectionLabels eRatWander = Array.IndexOf(vWords, "wandering") >= 0 ? CM_Utils.DirectionLabels.DIR_WEST : CM_Utils.DirectionLabels.DIR_NONE;
		// The trace level alone gets the larger board and its own mouse and cheese cells.
		bool bTrace = strName == LevelName.world_0_tut_odore_forte.ToString();
		m_svOrigin = bTrace ? new Vector3(-8f, 11f, 0f) : GridOrigin;
		m_siRows = bTrace ? 14 : ROWS;
		Vector2 vMouse = bTrace ? new Vector2(4, 1) : MouseCell, vCheese = bTrace ? new Vector2(4, 9) : CheeseCell;

		// Prefab templates: under an inactive root, so neither Find nor the wake-up sees them.
		GameObject rPrefabs = Scenes.PrefabRoot("LevelPrefabs").gameObject;
		GameObject rEndScenario = EndScenarioPrefab(rPrefabs);
		GameObject rParticle = Scenes.Child(rPrefabs, "SmellParticleSprite");
		Scenes.Child(rParticle, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_WEAK]).AddComponent<MeshRenderer>();
		Scenes.Child(rParticle, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_STRONG]).AddComponent<MeshRenderer>();
		GameObject rFeedback = Scenes.Child(rPrefabs, "Feedback");
		rFeedback.AddComponent<CM_FeedbackObject>();
		GameObject rFeedbackAnim = Scenes.Child(rFeedback, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_ANIM]);
		rFeedbackAnim.AddComponent<Animation>();
		Scenes.Child(rFeedbackAnim, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_OBJ]).AddComponent<MeshRenderer>();
		GameObject rSmellPoint = Scenes.Child(rPrefabs, "SmellPoint");
		rSmellPoint.AddComponent<MeshRenderer>();

		// "Level" first: CM_Level wakes before every CM_LevelObject, CM_PathManager before CM_LevelHUD.
		GameObject rLevel = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE]);
		rLevel.AddComponent<CM_Level>().m_EndLevelScenarioPrefab = rEndScenario;
		rLevel.AddComponent<CM_PathManager>().m_rSmellPointPrefab = rSmellPoint;
		rLevel.AddComponent<CM_PathPainter>().m_rParticlePrefab = rParticle;
		rLevel.AddComponent<CM_FeedbackGenerator>().m_goPrefabs = rFeedback;
		rLevel.AddComponent<CM_PauseMenu>();
		rLevel.AddComponent<CM_LevelHUD>();
		Sound(rLevel, CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_START]);
		Sound(rLevel, CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_HUD_FASTFORWARD_LOOP]);
		Sound(rLevel, CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_DRAWING_WRONG_TOUCH]);

		BuildLabyrinth(bWalls);
		BuildCameras(vMouse);

		// Static objects, then the agents (after CM_CameraManager, whose list their CM_WeightedTarget joins).
		GameObject rObjects = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_OBJECTS]);
		Node(rObjects, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_GOAL], vCheese, 0f).AddComponent<MeshRenderer>();
		CM_Button.Channel[] vDoorChannels = { CM_Button.Channel.CHANNEL_RED, CM_Button.Channel.CHANNEL_BLUE };
		// With doors, fans take green and stay off the door channels; without doors the buttons
		// and fans share red.
		CM_Button.Channel eFanChannel = iDoors > 0 ? CM_Button.Channel.CHANNEL_GREEN : CM_Button.Channel.CHANNEL_RED;
		for(int i = 0; i < iButtons; ++i)
		{
			// Button i takes door i's channel, clamped to the last door: one door with two buttons
			// gives two red buttons.
			Button(rObjects, i, iDoors > 0 ? vDoorChannels[Math.Min(i, iDoors - 1)] : eFanChannel);
		}
		for(int i = 0; i < iDoors; ++i)
		{
			// A door with no button of its own starts open: "porte" with "bottone" leaves door #2
			// open.
			Door(rObjects, i, vDoorChannels[i], i < iButtons ? CM_Door.States.STATE_CLOSE : CM_Door.States.STATE_OPEN);
		}
		for(int i = 0; i < iFans; ++i)
		{
			Fan(rObjects, i, eFanChannel);
		}

		GameObject rAgents = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_AI_NODE]);
		Rodent(rAgents, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MOUSE], vMouse, CM_Rodent.RodentType.RODTYPE_MOUSE);
		for(int i = 0; i < iRats; ++i)
		{
			// Rat names are numbered from 1; RatCells, like the other cell arrays, holds two
			// entries, the most Count returns.
			Rodent(rAgents, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RAT] + (i + 1), RatCells[i], CM_Rodent.RodentType.RODTYPE_RAT, eRatWander);
		}
		for(int i = 0; i < iCats; ++i)
		{
			Cat(rAgents, i);
		}
		if(iDogs > 0)
		{
			Dog(rAgents);
		}

		// The drawing cosmetics (a level object too): CM_TouchFeedback puts its four emitters under "Cosmetics".
		GameObject rCosmetics = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_COSMETICS_NODE]);
		GameObject rTouchFeedbackNode = Scenes.Child(rCosmetics, "TouchFeedback");
		// Inactive while the component is added and its prefab fields are set, so it wakes only on
		// reactivation, with the fields already in place.
		rTouchFeedbackNode.SetActive(false);
		CM_TouchFeedback rTouchFeedback = rTouchFeedbackNode.AddComponent<CM_TouchFeedback>();
		rTouchFeedback.m_rConnectionEmitterPrefab = Particles(rPrefabs, "ConnectionEmitter");
		rTouchFeedback.m_rDrawWrongEmitterPrefab = Particles(rPrefabs, "DrawWrongEmitter");
		rTouchFeedback.m_rDrawRightWeakEmitterPrefab = Particles(rPrefabs, "DrawRightWeakEmitter");
		rTouchFeedback.m_rDrawRightStrongEmitterPrefab = Particles(rPrefabs, "DrawRightStrongEmitter");
		rTouchFeedbackNode.SetActive(true);
	}

	static void BuildLabyrinth(bool bWalls)
	{
		GameObject rLabyrinth = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_LABYRINTH_NODE]);
		// Tiles are positioned at their cell centres, not relative to this node.
		rLabyrinth.transform.position = m_svOrigin;
		CM_WorldDescriptor rGrid = rLabyrinth.AddComponent<CM_WorldDescriptor>();
		rGrid.m_iRowsCount = m_siRows;
		rGrid.m_iColumnsCount = COLUMNS;
		for(int iRow = 0; iRow < m_siRows; ++iRow)
		{
			for(int iCol = 0; iCol < COLUMNS; ++iCol)
			{
				Vector2 vCell = new Vector2(iCol, iRow);
				GameObject rTile = Node(rLabyrinth, "tile_" + iCol + "_" + iRow, vCell, 0f);
				rTile.AddComponent<CM_WorldTile>().m_vTileCoord = vCell;
				if(bWalls && Array.IndexOf(TopWallCells, vCell) >= 0)
				{
					// Top edge of the cell (+1 y, as rows grow toward -y); a 0.2 thick slab as
					// wide as the cell.
					Wall(rTile, "top-wall", CellCenter(vCell) + new Vector3(0f, 1f, 0f), new Vector3(2f, 0.2f, 2f));
				}
				if(bWalls && Array.IndexOf(LeftWallCells, vCell) >= 0)
				{
					// Left edge of the cell, -1 x from its centre.
					Wall(rTile, "left-wall", CellCenter(vCell) - new Vector3(1f, 0f, 0f), new Vector3(0.2f, 2f, 2f));
				}
			}
		}
	}

	static void Wall(GameObject rTile, string strName, Vector3 vPosition, Vector3 vSize)
	{
		GameObject rWall = Scenes.Child(rTile, strName);
		rWall.transform.position = vPosition;
		// Walls, doors and fans use layer 8; cats use layer 9.
		Box(rWall, vSize, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE], 8);
	}

	// "Tall" (portrait) and "Wide" (landscape) camera sets, turned so that the screen's up is the grid's +x.
	static void BuildCameras(Vector2 vMouse)
	{
		GameObject rCameras = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_CAMERA_NODE]);
		rCameras.AddComponent<CM_CameraManager>();
		foreach(CM_Utils.StringLabel eSet in new CM_Utils.StringLabel[] { CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_TALLSCREENCAMERA, CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_WIDESCREENCAMERA })
		{
			GameObject rSet = Scenes.Child(rCameras, CM_Utils.m_sdictLabels[eSet]);
			// Only the edit camera is orthographic; the pan and TV cameras are perspective and
			// closer, at z = -16.
			LevelCamera(rSet, CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_EDITCAMERA, true, new Vector3(0f, 0f, -20f));
			LevelCamera(rSet, CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_PANCAMERA, false, new Vector3(0f, 0f, -16f));
			LevelCamera(rSet, CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_TVCAMERA, false, new Vector3(0f, 0f, -16f));
		}
		// The intro camera looks at the mouse from 8 units in front of it.
		LevelCamera(rCameras, CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_INTROCAMERA, false, CellCenter(vMouse) + new Vector3(0f, 0f, -8f));
	}

	static void LevelCamera(GameObject rParent, CM_Utils.StringLabel eName, bool bOrthographic, Vector3 vPosition)
	{
		GameObject rCamera = Scenes.Child(rParent, CM_Utils.m_sdictLabels[eName]);
		rCamera.tag = "MainCamera";
		rCamera.transform.position = vPosition;
		rCamera.transform.rotation = m_sqCameraRotation;
		rCamera.AddComponent<Camera>().orthographic = bOrthographic;
	}

	static void Button(GameObject rParent, int iIndex, CM_Button.Channel eChannel)
	{
		GameObject rButton = Node(rParent, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_BUTTON] + (iIndex + 1), ButtonCells[iIndex], 0f);
		rButton.AddComponent<CM_Button>().m_eChannel = eChannel;
		foreach(CM_Utils.StringLabel eLabel in new CM_Utils.StringLabel[] { CM_Utils.StringLabel.LABEL_OBJECT_BUTTON_PRESSED_OBJ, CM_Utils.StringLabel.LABEL_OBJECT_BUTTON_UNPRESSED_OBJ })
		{
			// A new material for each renderer, so the pressed and unpressed parts never share
			// one.
			Material rMaterial = new Material();
			rMaterial.name = "button";
			Scenes.Child(rButton, CM_Utils.m_sdictLabels[eLabel]).AddComponent<MeshRenderer>().sharedMaterial = rMaterial;
		}
	}

	// A slab across row 1 on the east side of its cell: its collider (on = closed) stops the rodents' rays.
	static void Door(GameObject rParent, int iIndex, CM_Button.Channel eChannel, CM_Door.States eInitState)
	{
		GameObject rDoor = Node(rParent, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR] + (iIndex + 1), DoorCells[iIndex], 0f);
		// Moved 1 unit east from the cell centre onto the cell's east edge; the 0.3 x 2 box closes
		// the whole row.
		rDoor.transform.position += new Vector3(1f, 0f, 0f);
		CM_Door rDoorScript = rDoor.AddComponent<CM_Door>();
		rDoorScript.m_eChannel = eChannel;
		rDoorScript.m_eInitState = eInitState;
		Box(rDoor, new Vector3(0.3f, 2f, 2f), CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR], 8);
		Model(rDoor, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_OBJ]);
		Children(rDoor, "door_led1_on", "door_led1_off", "door_led2_on", "door_led2_off", "door_led3_on", "door_led3_off", "neon1", "neon2", "neon3");
	}

	static void Fan(GameObject rParent, int iIndex, CM_Button.Channel eChannel)
	{
		GameObject rFan = Node(rParent, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN] + (iIndex + 1), FanCells[iIndex], m_svFanAngles[iIndex]);
		CM_Fan rFanScript = rFan.AddComponent<CM_Fan>();
		rFanScript.m_eChannel = eChannel;
		rFanScript.m_eInitState = CM_Fan.States.STATE_ON;
		Box(rFan, new Vector3(1.6f, 1.6f, 2f), CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE], 8);
		Sound(rFan, CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_FAN_ON]);
		Model(rFan, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_OBJ]);
		Children(rFan, "fan_led1_on", "fan_led1_off", "fan_led2_on", "fan_led2_off", "fan_led3_on", "fan_led3_off", "base1", "base2", "base3", "antenna");
		Particles(rFan, "particles_dust");
		Particles(rFan, "particles_wind");
	}

	static void Rodent(GameObject rParent, string strName, Vector2 vCell, CM_Rodent.RodentType eType, CM_Utils.DirectionLabels eWander = CM_Utils.DirectionLabels.DIR_NONE)
	{
		bool bMouse = eType == CM_Rodent.RodentType.RODTYPE_MOUSE;
		GameObject rRodent = Node(rParent, strName, vCell, 0f);
		CM_Rodent rScript = rRodent.AddComponent<CM_Rodent>();
		rScript.m_eRodentType = eType;
		// The mouse is faster than the rats: 3 against 2.5.
		rScript.m_fBaseSpeed = bMouse ? 3f : 2.5f;
		rScript.m_fSpeedIncreaseRate = 0.5f;
		rScript.m_fBodyRotationTime = 0.25f;
		rScript.m_fHeadRotationTime = 0.25f;
		rScript.m_eWishedWanderDirection = eWander;
		// The two joint names depend on the model: the mouse and the rat rigs differ.
		Children(Model(rRodent, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RODENT_OBJ]), bMouse ? "exp_joint3" : "exp_joint1", bMouse ? "exp_joint16" : "exp_joint11");
		Particles(rRodent, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RODENT_OBJ_BRAWL]);
	}

	// The cat's own collider (tag "cat", layer 9 of the agents) is what the dog's rays look for.
	static void Cat(GameObject rParent, int iIndex)
	{
		// Cats are turned 90 degrees.
		GameObject rCat = Node(rParent, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT] + (iIndex + 1), CatCells[iIndex], 90f);
		rCat.AddComponent<CM_Cat>();
		Box(rCat, new Vector3(1.8f, 1.8f, 2f), CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_CAT], 9);
		Children(Model(rCat, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_OBJ]), CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_NECK_JOINT]);
		Particles(rCat, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_JUMP_EMITTER]);
		Particles(rCat, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_STOMP_EMITTER]);
	}

	// Faces east (0 degrees), toward cat #1 along row 3.
	static void Dog(GameObject rParent)
	{
		GameObject rDog = Node(rParent, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOG], DogCell, 0f);
		rDog.AddComponent<CM_Dog>();
		Model(rDog, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOG_OBJ]);
	}

	// The score screen instantiated as "FinalCut" at the end (CM_GameScoreGUI.Awake finds these names).
	static GameObject EndScenarioPrefab(GameObject rPrefabs)
	{
		GameObject rScenario = Scenes.Child(rPrefabs, "EndLevelScenario");
		// Placed at x = 100, away from the board, with its own camera 10 units in front.
		rScenario.transform.position = new Vector3(100f, 0f, 0f);
		CM_GameScoreGUI rScore = rScenario.AddComponent<CM_GameScoreGUI>();
		Sound(rScenario, CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_WIN]);
		Sound(rScenario, CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_LOSE]);
		Sound(rScenario, CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_RESULTS]);
		Animated(Scenes.Child(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSEWIN]), "mouse@anim_mouse_win", CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_MOUSE_WIN]);
		Animated(Scenes.Child(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSELOSE]), "mouse@anim_mouse_lose", CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_MOUSE_CATCHED]);
		Animated(Scenes.Child(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_RATWIN]), "rat@anim_rat_win", CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_RAT_WIN]);
		GameObject rCamera = Scenes.Child(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA]);
		rCamera.tag = "MainCamera";
		rCamera.transform.position = rScenario.transform.position + new Vector3(0f, 0f, -10f);
		rCamera.AddComponent<Camera>();
		// Stars are named "<label>_1" up to m_iStarsPerLevel.
		for(int i = 1; i <= CM_AppDataManager.m_iStarsPerLevel; ++i)
		{
			Scenes.Child(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STAR] + "_" + i).AddComponent<Animation>();
		}
		Animated(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_RIGHT], CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_IMPROVEDRESULT_RIGHT_ENTEREXIT]);
		Animated(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_LEFT], CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_IMPROVEDRESULT_LEFT_ENTEREXIT]);
		Model(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_BKG]);
		Model(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STRIP]);
		Animated(rScenario, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_OVERLAY], "anim_finalcut_overlay");

		rScore.m_rFinalCutOverlayPrefab = Model(rPrefabs, "FinalCutFlash");
		rScore.m_rOutroPrefab_W1 = Scenes.Child(rPrefabs, "Outro_W1");
		Animated(rScore.m_rOutroPrefab_W1, "Outro", "anim_outro_w1");
		rScore.m_rOutroPrefab_W2 = Scenes.Child(rPrefabs, "Outro_W2");
		Animated(rScore.m_rOutroPrefab_W2, "Outro", "anim_outro_w2");
		return rScenario;
	}

	#endregion

	#region Feature cut

	// CM_FeatureCut waits for the clip of "obj_featureCut_<kind>" (or a touch), then ends the pre-level phase.
	static void BuildFeatureCut(string strKind)
	{
		GameObject rCamera = new GameObject("Main Camera");
		rCamera.tag = "MainCamera";
		rCamera.transform.position = new Vector3(0f, 0f, -10f);
		rCamera.AddComponent<Camera>();
		new GameObject("FeatureCut").AddComponent<CM_FeatureCut>();
		// A root object; its clip is given a 4 second length, which is how long the cut waits
		// without a touch.
		Animated(null, "obj_featureCut_" + strKind, "anim_featurecut_" + strKind).animation.clip.length = 4f;
	}

	#endregion

	#region Parts

	static GameObject Node(GameObject rParent, string strName, Vector2 vCell, float fAngle)
	{
		GameObject rNode = Scenes.Child(rParent, strName);
		rNode.transform.position = CellCenter(vCell);
		rNode.transform.rotation = Quaternion.Euler(0f, 0f, fAngle);
		return rNode;
	}

	// A child with an Animation (its states are made on demand) and a Renderer, as the models are.
	static GameObject Model(GameObject rParent, string strName)
	{
		GameObject rModel = Scenes.Child(rParent, strName);
		rModel.AddComponent<Animation>();
		rModel.AddComponent<MeshRenderer>();
		return rModel;
	}

	static GameObject Animated(GameObject rParent, string strName, string strClip)
	{
		GameObject rNode = Scenes.Child(rParent, strName);
		AnimationClip rClip = new AnimationClip();
		rClip.name = strClip;
		rNode.AddComponent<Animation>().clip = rClip;
		return rNode;
	}

	static void Children(GameObject rParent, params string[] vNames)
	{
		foreach(string strName in vNames)
		{
			Scenes.Child(rParent, strName).AddComponent<MeshRenderer>();
		}
	}

	static GameObject Particles(GameObject rParent, string strName)
	{
		GameObject rNode = Scenes.Child(rParent, strName);
		rNode.AddComponent<ParticleSystem>();
		return rNode;
	}

	static void Sound(GameObject rNode, string strClip)
	{
		AudioClip rClip = new AudioClip();
		rClip.name = strClip;
		rNode.AddComponent<AudioSource>().clip = rClip;
	}

	static void Box(GameObject rNode, Vector3 vSize, string strTag, int iLayer)
	{
		rNode.tag = strTag;
		rNode.layer = iLayer;
		rNode.AddComponent<BoxCollider>().size = vSize;
	}

	#endregion
}

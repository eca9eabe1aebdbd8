/*
 * Keeps the player's progress for a world and level game in memory and moves it to and from Unity
 * PlayerPrefs. Level records sit in one flat list that LoadLevelsData fills in world-major order.
 * Most per-level methods turn a (world, level) pair into an index in that list by summing the
 * lengths of earlier worlds in CM_SceneData.m_WorldsLevelsData, so LoadLevelsData must run before
 * any of them. A finished run is stored through SetCurrentLevelConsumedSmellAndTime, and stars,
 * cups, points and unlocks are then derived from the stored values against the static level table.
 * Settings go straight to PlayerPrefs, while SaveLevelsData and SaveAchievementsData write the
 * cached data back and flush it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// CM_AppDataManager - gestisce i dati dell'applicazione da caricare e salvare:
///                     - nome del livello corrente.
///                     - numero delle stelle relative al livello corrente.
///                     - dati relativi ai livelli.
/// </summary>
public class CM_AppDataManager
{
	/// <summary>
	/// Mutable record for one level. Instances are held by reference in the list, so the update
	/// methods change them in place and SaveLevelsData later persists them.
	/// </summary>
	public class LevelData
	{
		/// <summary>
		/// Set by SetLevelPlayed and stored per level name.
		/// </summary>
		public bool m_bPlayed;
		
		/// <summary>
		/// Position of the record in the level table; SaveLevelsData uses these to look up the
		/// level name that forms each PlayerPrefs key.
		/// </summary>
		public int m_iWorldId;
		public int m_iLevelId;
		
		/// <summary>
		/// Lowest consumed smell recorded. It starts at float.MaxValue when nothing is saved, so
		/// the first real result is always lower and replaces it.
		/// </summary>
		public float m_fConsumedSmell;
		/// <summary>
		/// Best completion time. It defaults to the level's m_TimeToBeat, so an unplayed level
		/// earns no cup and no time points.
		/// </summary>
		public float m_fPersonalTime;
		
		public int m_iPlayCount;
		public int m_iAbandonCount;
	}
	/// <summary>
	/// Reason the current level is being restarted; SetCurrentWorldAndLevel resets it to
	/// RESTART_NONE whenever the position changes.
	/// </summary>
	public enum RestartType
	{
		RESTART_NONE = -1,
		RESTART_FROM_REPLAY = 0,
		RESTART_FROM_LOSE = 1
	}
	
	private int m_iCurrentLevel;
	private int m_iCurrentWorld;
	/// <summary>
	/// Level records in world-major order: index = number of levels in all earlier worlds + level
	/// index. The list is empty until LoadLevelsData runs.
	/// </summary>
	private List<CM_AppDataManager.LevelData> m_vLoadedLevelsData;
	/// <summary>
	/// Achievement values keyed by id. LoadAchievementsData adds an entry for every id from 0 to
	/// 27, which SetAchievementStatus and SaveAchievementsData depend on.
	/// </summary>
	private Dictionary<Achievements, int> m_vLoadedAchievementsData;
	
	/// <summary>
	/// Used only to compute the maximum stars a world can give; GetLevelEarnedStars tops out at
	/// three through its own thresholds.
	/// </summary>
	public static readonly int   m_iStarsPerLevel	= 3;
	public static readonly int   m_iCupsPerLevel	= 1;
	
	/// <summary>
	/// Results of the last run stored with bSaveCurrent set. They are read back when
	/// GetLevelEarnedStars or HasCup is asked for the current score rather than the saved one.
	/// </summary>
	private float				m_fCurrentConsumedSmell;
	private float				m_fCurrentTime	;
	/// <summary>
	/// Personal best as it stood before the last run was stored, captured before the record is
	/// overwritten.
	/// </summary>
	private float				m_fCurrentBeatenTime;
	private bool				m_bCurrentCup;
	/// <summary>
	/// True only when the last stored run lowered the consumed smell record or the time record.
	/// </summary>
	private bool				m_bStarScoreImproved;
	
	/// <summary>
	/// Points per level by saved star count, applied in GetStarPoints; zero stars give zero points.
	/// </summary>
	public static readonly float m_fOneStarPoints	= 100.0f;
	public static readonly float m_fTwoStarPoints	= 200.0f;
	public static readonly float m_fThreeStarPoints	= 500.0f;
	
	/// <summary>
	/// Time bonus: every full 0.1 units under the time to beat is worth 10 points (see
	/// GetTimePoints).
	/// </summary>
	private readonly float m_fTimeDivider    = 0.1f;
	private readonly float m_fTimeUnitPoints = 10.0f;
	
	/// <summary>
	/// In-memory copies of the usage flags. They are valid only after the matching _loaded flag has
	/// been set by the first read of ScreeenshotUsed or ZoomUsed.
	/// </summary>
	private bool m_bScreenshotUsed;
	private bool m_bZoomUsed;
	
	
	private bool m_bScreenshotUsed_loaded;
	private bool m_bZoomUsed_loaded;
	
	private RestartType m_eRestartLevel = RestartType.RESTART_NONE;
	
	/// <summary>
	/// Created on the first call to Instance(); the constructor is private, so no other instance
	/// can be made.
	/// </summary>
	private static CM_AppDataManager m_rSingleton = null;

	
	/// <summary>
	/// Leaves the level list and the achievement map empty; LoadLevelsData and LoadAchievementsData
	/// must fill them. Selecting world 0, level 0 needs world 0 to have at least one level,
	/// otherwise a debug build logs an error and pauses the editor.
	/// </summary>
	private CM_AppDataManager()
	{	
		m_vLoadedLevelsData	= new List<CM_AppDataManager.LevelData>();
		m_vLoadedAchievementsData = new Dictionary<Achievements, int>();
		
		SetCurrentWorldAndLevel(0,0);
	}
	
	
	public int CurrentLevel
	{
		get
		{
			return m_iCurrentLevel;
		}
	}
	public int CurrentWorld
	{
		get
		{
			return m_iCurrentWorld;
		}
	}

	public int WorldsCount
	{
		get
		{
			// Outer length of the jagged level table, which is the number of worlds; every world
			// bounds check compares against this.
			return CM_SceneData.m_WorldsLevelsData.GetLength(0);
		}
	}

	public bool StarScoreImproved
	{
		get
		{
			return m_bStarScoreImproved;
		}
	}
	
	public bool SoundStatus_OnFile
	{
		get
		{
			bool bSoundStatus = true;
			// When the key is absent, the default (sound on) is written back and returned, so
			// later reads find the key. A stored value counts as on when it is positive.
			if(PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_AUDIO_STATUS]))
			{
				bSoundStatus = (PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_AUDIO_STATUS]) > 0) ? true : false;
			}
			else
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_AUDIO_STATUS]	,
								   ((true == bSoundStatus) ? 1 : 0)										);
			}
			if(Debug.isDebugBuild)
			{
				Debug.Log("LoadedSoundStatus: " + bSoundStatus);
			}
			return bSoundStatus;
		}
		set
		{
			PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_AUDIO_STATUS]	,
							   ((true == value) ? 1 : 0)											);
			if(Debug.isDebugBuild)
			{
				Debug.Log("SavedSoundStatus: " + value);
			}
		}
	}
	
	public int ChosenCamera_OnFile
	{
		get
		{
			// Defaults to the TV camera state, stored as its int value; the first read writes this
			// default to PlayerPrefs.
			int iChosenCamera = (int)CM_CameraManager.States.STATE_TV_CAMERA;
			if(PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CHOSENCAMERA]))
			{
				iChosenCamera = PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CHOSENCAMERA]);
			}
			else
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CHOSENCAMERA]	,
								   iChosenCamera														);
			}
			if(Debug.isDebugBuild)
			{
				Debug.Log("LoadedChosenCamera: " + iChosenCamera);
			}
			return iChosenCamera;
		}
		set
		{
			PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CHOSENCAMERA], value);
			if(Debug.isDebugBuild)
			{
				Debug.Log("SavedChosenCamera: " + value);
			}
		}
	}
	
	private bool ScreenshotUsed_OnFile
	{
		// Only the gamepad platform family stores this flag. Every other family reports it as
		// already used, and the setter writes nothing for them.
		get 
		{
			bool bScreenshotUsed = false;
			if(CM_Utils.PlatformFamily.FAMILY_GAMEPAD == CM_GameConfig.Instance().PlatformFamily)
			{
				if(PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_SCREENSHOTUSED]))
				{
					bScreenshotUsed = (PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_SCREENSHOTUSED]) > 0) ? true : false;
				}
				else
				{
					PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_SCREENSHOTUSED], 0);
				}
			}
			else
			{
				bScreenshotUsed = true;
			}
			return bScreenshotUsed;
		}
		set
		{
			if(CM_Utils.PlatformFamily.FAMILY_GAMEPAD == CM_GameConfig.Instance().PlatformFamily)
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_SCREENSHOTUSED], ((true == value) ? 1 : 0));
			}
		}		
	}
	
	private bool ZoomUsed_OnFile
	{
		// Same scheme as ScreenshotUsed_OnFile, but the flag is stored only on the touch platform
		// family; other families read true.
		get 
		{
			bool bZoomUsed = false;
			if(CM_Utils.PlatformFamily.FAMILY_TOUCH == CM_GameConfig.Instance().PlatformFamily)
			{
				if(PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_ZOOMUSED]))
				{
					bZoomUsed = (PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_ZOOMUSED]) > 0) ? true : false;
				}
				else
				{
					PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_ZOOMUSED], 0);
				}
			}
			else
			{
				bZoomUsed = true;
			}
			return bZoomUsed;
		}
		set
		{
			if(CM_Utils.PlatformFamily.FAMILY_TOUCH == CM_GameConfig.Instance().PlatformFamily)
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_ZOOMUSED], ((true == value) ? 1 : 0));
			}
		}		
	}
	
	public bool ScreeenshotUsed
	{
		// On the gamepad family the first read loads the flag from PlayerPrefs and caches it, and
		// later reads use the cache. Other families always get true without touching storage.
		get 
		{ 
			bool bScreenshotUsed = false;
			if(CM_Utils.PlatformFamily.FAMILY_GAMEPAD == CM_GameConfig.Instance().PlatformFamily)
			{
				if(m_bScreenshotUsed_loaded)
				{
					bScreenshotUsed = m_bScreenshotUsed;
				}
				else
				{
					bScreenshotUsed = m_bScreenshotUsed = ScreenshotUsed_OnFile;
					m_bScreenshotUsed_loaded = true;
				}
			}
			else
			{
				bScreenshotUsed = true;
			}
			return bScreenshotUsed;
		}
		set
		{
			// Writes the cache and then the file. The loaded flag is not set here, so a later
			// first read still goes to PlayerPrefs, which on the gamepad family now holds the same
			// value.
			ScreenshotUsed_OnFile = m_bScreenshotUsed = value;
		}		
	}

	/// <summary>
	/// Same caching scheme as ScreeenshotUsed, but the flag is tracked only on the touch platform
	/// family.
	/// </summary>
	public bool ZoomUsed
	{
		get 
		{ 
			bool bZoomUsed = false;
			if(CM_Utils.PlatformFamily.FAMILY_TOUCH == CM_GameConfig.Instance().PlatformFamily)
			{
				if(m_bZoomUsed_loaded)
				{
					bZoomUsed = m_bZoomUsed;
				}
				else
				{
					bZoomUsed = m_bZoomUsed = ZoomUsed_OnFile;
					m_bZoomUsed_loaded = true;
				}
			}
			else
			{
				bZoomUsed = true;
			}
			return bZoomUsed;
		}
		set
		{
			ZoomUsed_OnFile = m_bZoomUsed = value;
		}		
	}
	
	public int LastVersionUsed_OnFile
	{
		get
		{
			// -1 means no version has been recorded; the first read also stores -1, so the key
			// exists afterwards.
			int iVersion = -1;
			
			if(PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_LASTVERSIONUSED]))
			{
				iVersion = PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_LASTVERSIONUSED]);
			}
			else
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_LASTVERSIONUSED], -1);
			}
			
			return iVersion;
		}
		set
		{
			PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_LASTVERSIONUSED], value);
		}		
	}
	
	public int LastVersionFirstLaunch_OnFile
	{
		get 
		{ 
			// Same scheme as LastVersionUsed_OnFile: -1 is returned and stored when the key is
			// missing.
			int iVersion = -1;
			
			if(PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_FIRST_LAUNCH]))
			{
				iVersion = PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_FIRST_LAUNCH]);
			}
			else
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_FIRST_LAUNCH], -1);
			}
			
			return iVersion;
		}
		set
		{
			PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_FIRST_LAUNCH], value);
		}		
	}
	
	public bool FacebookActive_OnFile
	{
		get
		{
			// Defaults to off, which is written as 0 on the first read when the key is missing.
			bool bFacebookActive = false;
			if(PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_FACEBOOK]))
			{
				bFacebookActive = (PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_FACEBOOK]) > 0) ? true : false;
			}
			else
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_FACEBOOK], 0);
			}
			return bFacebookActive;
		}
		set
		{
			PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_FACEBOOK], ((true == value) ? 1 : 0));
		}		
	}
	
	public int RatePromptCount_OnFile
	{
		get 
		{ 
			// Counter stored as an int; it starts at 0 and is written as 0 on the first read when
			// the key is missing.
			int iRatePromptCount = 0;
			if(PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_RATEPROMPT]))
			{
				iRatePromptCount = PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_RATEPROMPT]);
			}
			else
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_RATEPROMPT], 0);
			}
			return iRatePromptCount;
		}
		set
		{
			PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_RATEPROMPT], value);
		}		
	}

	/// <summary>
	/// Plain in-memory value that is not persisted; SetCurrentWorldAndLevel clears it on every
	/// successful change of position.
	/// </summary>
	public RestartType RestartLevel
	{
		get
		{
			return m_eRestartLevel;
		}
		set
		{
			m_eRestartLevel = value;
		}
	}

	public int GetStarsCountToUnlockWorld(int iWorld)
	{
		// Returns the total stars needed to open the world, read from
		// CM_SceneData.m_WorldsUnlockData at that world index.
		int iStarsCount = 0;

		int iLevelsCount = GetLevelsCount(iWorld);
		if(iLevelsCount >= 0)
		{
			iStarsCount = CM_SceneData.m_WorldsUnlockData[iWorld];
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetStarsCountToUnlockWorld: numero mondo non valido!");
			Debug.Break();
		}
		
		return iStarsCount;
	}
	
	public int GetStarsCountToUnlockLevel(int iWorld, int iLevel)
	{
		// Reads the level's m_StarsToUnlock threshold. Out-of-range indices return 0 and, in a
		// debug build, log an error and pause the editor.
		int iStarsCount = 0;

		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			iStarsCount = (int)CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_StarsToUnlock;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.LevelStarsToUnlock: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return iStarsCount;
	}

	public bool IsNextLevelUnlocked()
	{
		// Finds the next visible level after the current one with GetNextLevel and checks it
		// against the saved star total. Returns false when the current level is the last one.
		bool bNextLevelUnlocked = false;
		int iNextWorldId  = CurrentWorld;
		int iNextLevelId  = CurrentLevel;
		if(GetNextLevel(ref iNextWorldId, ref iNextLevelId))
		{
			bNextLevelUnlocked = IsLevelUnlocked(iNextWorldId, iNextLevelId, GetTotalEarnedStars());
		}
		return bNextLevelUnlocked;
	}

	public bool IsLevelUnlocked(int iWorld, int iLevel, int iTotalEarnedStars)
	{
		// A level opens once the given star total reaches its m_StarsToUnlock. For example, with
		// 14 stars a level needing 15 stays locked and one needing 14 opens. Taking the total as a
		// parameter lets a caller reuse one GetTotalEarnedStars result for many checks.
		bool bLevelUnlocked = false;
		
		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			bLevelUnlocked = (iTotalEarnedStars >= CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_StarsToUnlock);
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.IsLevelUnlocked: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return bLevelUnlocked;
	}
	
	public bool IsWorldUnlocked(int iWorld, int iTotalEarnedStars)
	{
		// Same rule as IsLevelUnlocked, applied to the per-world threshold in m_WorldsUnlockData.
		bool bWorldUnlocked = false;

		if(((iWorld >= 0) && (iWorld < WorldsCount)))
		{
			bWorldUnlocked = (iTotalEarnedStars >= CM_SceneData.m_WorldsUnlockData[iWorld]);
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.IsWorldUnlocked: numero mondo non valido!");
			Debug.Break();
		}
		
		return bWorldUnlocked;
	}
	
	public bool IsWorldCompleted(int iWorld)
	{
		// A world counts as completed when each level that is not TYPE_INVISIBLE has at least one
		// saved star; the loop stops at the first level without one. An index outside the worlds
		// gives false, while a world with no levels gives true.
		bool bWorldCompleted = true;

		if(((iWorld >= 0) && (iWorld < WorldsCount)))
		{
			int iLevelsCount = GetLevelsCount(iWorld);
		
			for(int iLevel = 0; iLevel < iLevelsCount && bWorldCompleted == true; ++iLevel)
			{
				if(CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_LevelType != LevelType.TYPE_INVISIBLE &&
				   GetLevelEarnedStars(iWorld, iLevel, true) == 0											)
				{
					bWorldCompleted = false;
				}
			}
		}
		else
		{
			bWorldCompleted = false;
		}

		return bWorldCompleted;
	}

	public bool IsLevelPlayed(int iWorld, int iLevel)
	{
		bool isPlayed 	 = false;

		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			// Flat index into m_vLoadedLevelsData. For worlds of 10 and 12 levels, world 1 level 3
			// maps to 10 + 3 = 13. The same computation is repeated in every per-level accessor
			// below.
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			// Before LoadLevelsData has filled the list, every valid level is reported as played.
			if(m_vLoadedLevelsData.Count > 0)
			{
				isPlayed = m_vLoadedLevelsData[i].m_bPlayed;
			}
			else
			{
				isPlayed = true;
			}
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.IsLevelPlayed: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return isPlayed;
	}
	
	public int GetLevelsCount(int iWorld)
	{
		// Returns 0 for any world index out of range. The callers' iLevel < count checks turn that
		// into a rejection, and GetNextLevel uses it to detect the end of the last world.
		int iLevelsCount = 0;

		if((iWorld >= 0) && (iWorld < WorldsCount))
		{
			iLevelsCount = CM_SceneData.m_WorldsLevelsData[iWorld].Length;
		}

		return iLevelsCount;
	}
	//Levels Count - INVISIBLE
	public int GetActualLevelsCount(int iWorld)
	{
		// Counts only levels not marked TYPE_INVISIBLE; the maximum star and cup totals are based
		// on this count.
		int iLevelsCount = 0;
		
		if((iWorld >= 0) && (iWorld < WorldsCount))
		{
			for(int iLevel = 0; iLevel < CM_SceneData.m_WorldsLevelsData[iWorld].Length; ++iLevel)
			{	
				if(CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_LevelType != LevelType.TYPE_INVISIBLE)
				{
					++iLevelsCount;	
				}				
			}
		}
		
		return iLevelsCount;
	}
	
	public bool SkipToNextLevel()
	{
		// Moves the current position to the next visible level, which also clears the restart
		// reason. When no level is left, the position stays put and false is returned.
		bool bNextLevelFound = false;

		int iNextWorldId 	 = CurrentWorld;
		int iNextLevelId 	 = CurrentLevel;
		if(GetNextLevel(ref iNextWorldId, ref iNextLevelId))
		{
			SetCurrentWorldAndLevel(iNextWorldId, iNextLevelId);
			bNextLevelFound = true;
		}
		
		return bNextLevelFound;
	}
	
	public bool SetCurrentWorldAndLevel(int iWorld, int iLevel)
	{
		// Rejects an out-of-range pair without changing anything; on success it also clears the
		// restart reason.
		bool bSuccess    = false;
		
		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			m_eRestartLevel = RestartType.RESTART_NONE;
			m_iCurrentWorld = iWorld;
			m_iCurrentLevel = iLevel;
			bSuccess = true;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.SetCurrentWorldAndLevel: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return bSuccess;
	}
	
	public void SetCurrentLevelPlayed()
	{
		SetLevelPlayed(CurrentWorld, CurrentLevel);
	}

	public bool GetNextLevel(ref int iWorld, ref int iLevel)
	{
		// Skips invisible levels within the world, and if it runs off the end moves to the first
		// visible level of the next world. Example: world 0 = [A, hidden B, C], world 1 = [D].
		// From (0,0) it returns (0,2), and from (0,2) it returns (1,0). From (1,0) world 2 has 0
		// levels, so it returns false and leaves iWorld and iLevel unchanged.
		bool bNotLastLevel = true;
		
		int iNextWorldId  = iWorld;
		int iNextLevelId  = iLevel;
		
		do
		{
			iNextLevelId++;
		}
		// The count check is evaluated first, so the table is never indexed past a world's end or
		// for a world that does not exist.
		while((iNextLevelId < GetLevelsCount(iNextWorldId)) &&
		      (CM_SceneData.m_WorldsLevelsData[iNextWorldId][iNextLevelId].m_LevelType == LevelType.TYPE_INVISIBLE)	);

		if(iNextLevelId >= GetLevelsCount(iNextWorldId))
		{
			iNextWorldId = iNextWorldId + 1;
						   
			// GetLevelsCount gives 0 past the last world, which marks the end of the sequence.
			if(GetLevelsCount(iNextWorldId) == 0)
			{
				iNextLevelId = 0;
				bNotLastLevel = false;
			}
			else
			{
				// Starts at -1 so that the do-while tests level 0 first.
				iNextLevelId = -1;
				do
				{
					iNextLevelId++;
				}
				while((iNextLevelId < GetLevelsCount(iNextWorldId)) &&
				      (CM_SceneData.m_WorldsLevelsData[iNextWorldId][iNextLevelId].m_LevelType == LevelType.TYPE_INVISIBLE)	);
			}
		}
		
		if(bNotLastLevel)
		{
			iWorld = iNextWorldId;
			iLevel = iNextLevelId;
		}
		
		return bNotLastLevel;
	}

	private void SetLevelPlayed(int iWorld, int iLevel)
	{
		// Sets the flag in the loaded record only; SaveLevelsData must run afterwards for it to
		// reach PlayerPrefs.
		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			m_vLoadedLevelsData[i].m_bPlayed = true;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.SetLevelPlayed: numero livello o mondo non valido!");
			Debug.Break();
		}
	}

	public float GetCurrentLevelTime()
	{
		return m_fCurrentTime;
	}
	
	public float GetCurrentLevelBeatenTime()
	{
		return m_fCurrentBeatenTime;
	}
	
	public bool HasCup(int iWorld, int iLevel, bool bSavedScore)
	{
		// With bSavedScore, the cup is earned when the stored best time is strictly below the
		// level's time to beat; an unplayed level stores exactly that time, so it has no cup.
		// Without bSavedScore, the method returns the cup flag of the last stored run, which
		// depends on iWorld and iLevel only through the range check.
		bool bHasCup = false;

		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			if(bSavedScore)
			{
				bHasCup = (m_vLoadedLevelsData[i].m_fPersonalTime < CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_TimeToBeat); 
			}
			else
			{
				bHasCup = m_bCurrentCup;
			}
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.HasCup: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return bHasCup;
	}

	public int GetEarnedCupsPerWorld(int iWorld)
	{
		// Sums saved cups over every level of the world, invisible ones included; an invalid world
		// has 0 levels and gives 0.
		int iLevelEarnedCups = 0;

		int iWorldLevelsCount = GetLevelsCount(iWorld);
		for(int iLevel = 0; iLevel < iWorldLevelsCount; ++iLevel)
		{
			iLevelEarnedCups += (HasCup(iWorld, iLevel, true) ? 1 : 0);
		}
		
		return iLevelEarnedCups;
	}
	
	public int GetWorldAvailableCups(int iWorld)
	{
		// Maximum cups: visible levels times m_iCupsPerLevel, so 8 visible levels give 8.
		return GetActualLevelsCount(iWorld) * m_iCupsPerLevel;
	}
	
	public int GetLevelEarnedStars(int iWorld, int iLevel, bool bSavedScore)
	{
		// Returns -1 for an invalid pair, otherwise 0 to 3 stars from the smell left: remaining =
		// m_SmellQuantity - consumed, tested against the third, second and first thresholds in
		// that order. Example: quantity 100 and consumed 30 leave 70. With thresholds 40/60/80, 70
		// passes 60 but not 80, giving 2 stars.
		int iEarnedStars = -1;

		int iLevelsCount = GetLevelsCount(iWorld);

		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			iEarnedStars = 0;
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			// bSavedScore picks the stored best instead of the last run. An unplayed level holds
			// float.MaxValue here, so the remaining amount falls below any finite threshold and
			// gives 0 stars.
			float fConsumedSmell = bSavedScore ? m_vLoadedLevelsData[i].m_fConsumedSmell : m_fCurrentConsumedSmell;
			
			float fFinalQuantity = CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_SmellQuantity - fConsumedSmell; 
			
			if(fFinalQuantity >= CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_ThirdStarQuantity)
			{
				iEarnedStars = 3;
			}
			else if(fFinalQuantity >= CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_SecondStarQuantity)
			{
				iEarnedStars = 2;
			}
			else if(fFinalQuantity >= CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_FirstStarQuantity)
			{
				iEarnedStars = 1;
			}
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetLevelEarnedStars: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return iEarnedStars;
	}

	public int GetTotalEarnedStars()
	{
		// Sum of saved stars over every level of every world; this is the total that unlock checks
		// compare against.
		int iEarnedStars = 0;
		
		int iWorldsCount = WorldsCount;
		for(int iWorld = 0; iWorld < iWorldsCount; ++iWorld)
		{
			int iLevelsCount = GetLevelsCount(iWorld);
			for(int iLevel = 0; iLevel < iLevelsCount; ++iLevel)
			{
				iEarnedStars += GetLevelEarnedStars(iWorld, iLevel, true);
			}
		}
		
		return iEarnedStars;
	}
	
	public int GetEarnedStarsPerWorld(int iWorld)
	{
		// Saved stars for one world; an invalid world has 0 levels and gives 0.
		int iEarnedStars = 0;
		
		int iLevelsCount = GetLevelsCount(iWorld);
		for(int iLevel = 0; iLevel < iLevelsCount; ++iLevel)
		{
			iEarnedStars += GetLevelEarnedStars(iWorld, iLevel, true);
		}
		
		return iEarnedStars;
	}

	public int GetWorldAvailableStars(int iWorld)
	{
		// Maximum stars: visible levels times three, so 8 visible levels give 24.
		return GetActualLevelsCount(iWorld) * m_iStarsPerLevel;
	}
	
	public float GetCurrentLevelStarQuantity(int iStar)
	{
		// iStar selects threshold 1, 2 or 3. Any other value returns -1, as does an invalid
		// current position.
		float fStarQuantity = -1.0f;

		int iLevelsCount = GetLevelsCount(CurrentWorld);

		if((CurrentLevel >= 0) && (CurrentLevel < iLevelsCount))
		{
			switch(iStar)
			{
				case 1:
					fStarQuantity = CM_SceneData.m_WorldsLevelsData[CurrentWorld][CurrentLevel].m_FirstStarQuantity;
				break;
				case 2:
					fStarQuantity = CM_SceneData.m_WorldsLevelsData[CurrentWorld][CurrentLevel].m_SecondStarQuantity;
				break;
				case 3:
					fStarQuantity = CM_SceneData.m_WorldsLevelsData[CurrentWorld][CurrentLevel].m_ThirdStarQuantity;
				break;
				default:
				break;
			}
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetCurrentLevelSmellQuantity: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return fStarQuantity;
	}

	public float GetCurrentLevelSmellQuantity()
	{
		// Total smell available in the current level, the amount from which GetLevelEarnedStars
		// subtracts the consumed smell; -1 on an invalid position.
		float fSmellQuantity = -1.0f;

		int iLevelsCount = GetLevelsCount(CurrentWorld);

		if((CurrentLevel >= 0) && (CurrentLevel < iLevelsCount))
		{
			fSmellQuantity = CM_SceneData.m_WorldsLevelsData[CurrentWorld][CurrentLevel].m_SmellQuantity;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetCurrentLevelSmellQuantity: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return fSmellQuantity;
	}

	public float GetCurrentLevelTimeToBeat()
	{
		// Returns the stored personal best for the current level, not the table's m_TimeToBeat.
		// When nothing has been saved the two are equal, because LoadLevelsData seeds the record
		// with the table value.
		float fTimeToBeat = -1.0f;

		int iLevelsCount = GetLevelsCount(CurrentWorld);

		if((CurrentLevel >= 0) && (CurrentLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorld = 0; iWorld < CurrentWorld; ++iWorld)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorld].Length;
			}
			i += CurrentLevel;
			
			fTimeToBeat = m_vLoadedLevelsData[i].m_fPersonalTime;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetCurrentLevelTimeToBeat: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return fTimeToBeat;
	}

	public void SetCurrentLevelConsumedSmellAndTime(float fConsumedSmell, float fPersonalTime)
	{
		// Stores a finished run for the current level and also records it as the current result
		// (bSaveCurrent is true).
		SetConsumedSmellAndTime(CurrentWorld , CurrentLevel, fConsumedSmell, fPersonalTime, true);
	}

	public float GetTotalPoints()
	{
		// Sum of GetLevelPoints over every level of every world, using saved data only.
		float fPoints = 0.0f;
		
		int iWorldsCount = WorldsCount;
		for(int iWorld = 0; iWorld < iWorldsCount; ++iWorld)
		{
			int iLevelsCount = GetLevelsCount(iWorld);
			for(int iLevel = 0; iLevel < iLevelsCount; ++iLevel)
			{
				fPoints += GetLevelPoints(iWorld, iLevel);
			}
		}
		
		return fPoints;
	}

	public float GetEarnedPointPerWorld(int iWorld)
	{
		float fPoints = 0.0f;
		
		int iLevelsCount = GetLevelsCount(iWorld);
		for(int iLevel = 0; iLevel < iLevelsCount; ++iLevel)
		{
			fPoints += GetLevelPoints(iWorld, iLevel);
		}
		
		return fPoints;
	}

	public float GetLevelPoints(int iWorld, int iLevel)
	{
		// Star points plus time bonus, both from saved data. Example: 2 saved stars give 200. A
		// best time of 28.25 against a time to beat of 30 gives a delta of -1.75, which is 17 full
		// 0.1 steps, so 170. The total is 370.
		float fPoints   = 0.0f;

		int iLevelsStars = GetLevelEarnedStars(iWorld, iLevel, true);

		if(iLevelsStars >= 0)
		{
			fPoints += GetStarPoints(iLevelsStars);
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetLevelPoints: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			// A delta of zero or more (not faster than the time to beat) yields no bonus.
			fPoints += GetTimePoints(m_vLoadedLevelsData[i].m_fPersonalTime - CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_TimeToBeat);
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.ComputeLevelPoints  : numero livello o mondo non valido!");
			Debug.Break();
		}

		return fPoints;
	}

	private void SetConsumedSmellAndTime(int iWorld, int iLevel, float fConsumedSmell, float fPersonalTime, bool bSaveCurrent)
	{
		// Keeps the lowest consumed smell and the lowest time ever recorded for the level. With
		// bSaveCurrent it also stores this run as the current result, keeps the previous best as
		// the beaten time, sets the cup flag when the run is strictly faster than that best, and
		// flags an improvement when either record was lowered. The records change only in memory
		// until SaveLevelsData runs.
		const bool bTrue  = true;
		const bool bFalse = false;
		
		int iLevelsCount = GetLevelsCount(iWorld);

		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			float fSmellPreviousData = m_vLoadedLevelsData[i].m_fConsumedSmell;

			// Cleared on each valid call, so the flag describes only the latest run.
			m_bStarScoreImproved = false;
			if(fConsumedSmell < fSmellPreviousData)
			{
				m_vLoadedLevelsData[i].m_fConsumedSmell = fConsumedSmell;
				if(bSaveCurrent)
				{
					m_bStarScoreImproved |= bTrue;
				}
			}
			else if(bSaveCurrent)
			{
				m_bStarScoreImproved |= bFalse;
			}
						
			if(bSaveCurrent)
			{
				m_fCurrentConsumedSmell = fConsumedSmell;
			}
			
			// Read before the record is updated below, so the beaten time and the cup test use the
			// old best. Example: old best 30 and run 28 give beaten time 30 and cup true, and the
			// record becomes 28.
			float fTimePreviousData = m_vLoadedLevelsData[i].m_fPersonalTime;
			
			if(bSaveCurrent)
			{
				m_fCurrentTime     = fPersonalTime;
				m_fCurrentBeatenTime = fTimePreviousData;
				m_bCurrentCup      = (fPersonalTime < fTimePreviousData);
			}

			if(fPersonalTime < fTimePreviousData)
			{
				m_vLoadedLevelsData[i].m_fPersonalTime = fPersonalTime;
				if(bSaveCurrent)
				{
					m_bStarScoreImproved |= bTrue;
				}
			}
			else if(bSaveCurrent)
			{
				m_bStarScoreImproved |= bFalse;
			}
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetLevelData: numero livello o mondo non valido!");
			Debug.Break();
		}
	}

	private float GetStarPoints(int iStarsCount)
	{
		// Maps 1, 2 and 3 stars to 100, 200 and 500 points; 0 or any other count gives 0.
		float fStarPoints = 0.0f;
		
		switch(iStarsCount)
		{
			case 1:
			{
				fStarPoints = m_fOneStarPoints;
			}
			break;
			case 2:
			{
				fStarPoints = m_fTwoStarPoints;
			}
			break;
			case 3:
			{
				fStarPoints = m_fThreeStarPoints;
			}
			break;
			default:
			break;
		}
		
		return fStarPoints;
	}
	
	private float GetTimePoints(float fDeltaTime)
	{
		// Only a negative delta (faster than the target) earns points: floor(|delta| / 0.1) × 10.
		// Example: -0.35 gives 3.5, so 3 steps and 30 points; any delta of 0 or more gives 0.
		float fTimePoints = 0.0f;
		if(fDeltaTime < 0.0f)
		{
			fDeltaTime = Mathf.Abs(fDeltaTime);
			int iPoints = Mathf.FloorToInt(fDeltaTime / m_fTimeDivider);
			fTimePoints = iPoints * m_fTimeUnitPoints;
		}
		
		return fTimePoints;
	}
	
	public int GetAchievementStatus(Achievements eAchievementId)
	{
		// Ids missing from the map read as 0.
		int iStatus = 0;

		if(m_vLoadedAchievementsData.TryGetValue(eAchievementId, out iStatus) == false)
		{
			iStatus = 0;
		}
		
		return iStatus;
	}

	public void SetAchievementStatus(Achievements eAchievementId, int iStatus)
	{
		// Only updates ids already in the map, so a value set before LoadAchievementsData has run
		// is not kept. Changes stay in memory until SaveAchievementsData runs.
		if(m_vLoadedAchievementsData.ContainsKey(eAchievementId))
		{
			m_vLoadedAchievementsData[eAchievementId] = iStatus;
		}			
	}

	public int GetPlayCount(int iWorld, int iLevel)
	{
		// Returns 0 for an invalid pair; otherwise returns the loaded count, which includes
		// increments not yet saved.
		int playCount 	 = 0;

		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			playCount = m_vLoadedLevelsData[i].m_iPlayCount;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetPlayCount: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return playCount;		
	}
	
	public void IncrementPlayCount(int iWorld, int iLevel)
	{
		// Changes stay in memory until SaveLevelsData runs.
		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			m_vLoadedLevelsData[i].m_iPlayCount++;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetPlayCount: numero livello o mondo non valido!");
			Debug.Break();
		}
	}

	public int GetAbandonCount(int iWorld, int iLevel)
	{
		// Same lookup as GetPlayCount, for the abandon counter.
		int iAbandonCount 	 = 0;
		
		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			iAbandonCount = m_vLoadedLevelsData[i].m_iAbandonCount;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetPlayCount: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return iAbandonCount;		
	}
	
	public void IncrementAbandonCount(int iWorld, int iLevel)
	{
		// Changes stay in memory until SaveLevelsData runs.
		int iLevelsCount = GetLevelsCount(iWorld);
		if((iLevel >= 0) && (iLevel < iLevelsCount))
		{
			int i = 0;
			for(int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				i += CM_SceneData.m_WorldsLevelsData[iWorldIndex].Length;
			}
			i += iLevel;

			m_vLoadedLevelsData[i].m_iAbandonCount++;
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetPlayCount: numero livello o mondo non valido!");
			Debug.Break();
		}
	}

	public void LoadLevelsData()
	{
		// Rebuilds the record list from PlayerPrefs in world-major order, matching the flat index
		// used everywhere else. Each key is the level's m_eLevelName text followed by a per-field
		// label. Missing keys fall back to: not played, consumed smell float.MaxValue, personal
		// time equal to m_TimeToBeat, and zero counts. It must run before any per-level accessor.
		if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugLevelsData)
		{
			Debug.Log("####################   START LOADING LEVELS DATA   ########################");
		}
		// Clearing first keeps repeated loads from appending duplicate records and shifting the
		// flat indices.
		m_vLoadedLevelsData.Clear();

		int iWorldsCount = WorldsCount;
		for(int iWorld = 0; iWorld < iWorldsCount; ++iWorld)
		{
			int iLevelsCount = GetLevelsCount(iWorld);
			for(int iLevel = 0; iLevel < iLevelsCount; ++iLevel)
			{
				bool isPlayed = false;
				string strPlayed = CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_PLAYED];
				if(PlayerPrefs.HasKey(strPlayed))
				{
					isPlayed = (PlayerPrefs.GetInt(strPlayed) > 0) ? true : false;
				}
				
				float fConsumedSmell    = float.MaxValue;
				string strConsumedSmell = CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_CONSUMEDSMELL ];
				if(PlayerPrefs.HasKey(strConsumedSmell))
				{
					fConsumedSmell = PlayerPrefs.GetFloat(strConsumedSmell);
				}
				
				float fPersonalTime  = float.MaxValue;
				string strPersonTime = CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_PERSONALTIME ];
				if(PlayerPrefs.HasKey(strPersonTime))
				{
					fPersonalTime = PlayerPrefs.GetFloat(strPersonTime);
				}
				else
				{
					// Seeding with the table value makes the cup test and the time bonus both come
					// out negative until the player actually beats the target.
					fPersonalTime = CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_TimeToBeat;
				}
				
				int iPlayCount    = 0;
				string strPlayCount = CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_PLAYCOUNT ];
				if(PlayerPrefs.HasKey(strPlayCount))
				{
					iPlayCount = PlayerPrefs.GetInt(strPlayCount);
				}
				
				int iAbandonCount    = 0;
				string strAbandonCount = CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_ABANDONCOUNT ];
				if(PlayerPrefs.HasKey(strAbandonCount))
				{
					iAbandonCount = PlayerPrefs.GetInt(strAbandonCount);
				}
				
				CM_AppDataManager.LevelData data = new CM_AppDataManager.LevelData();
				data.m_bPlayed 	  = isPlayed;
				data.m_iWorldId   = iWorld;
				data.m_iLevelId   = iLevel;
				data.m_fConsumedSmell    = fConsumedSmell;
				data.m_fPersonalTime     = fPersonalTime;
				data.m_iPlayCount 	  = iPlayCount;
				data.m_iAbandonCount 	  = iAbandonCount;
				
				m_vLoadedLevelsData.Add(data);

				if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugLevelsData)
				{
					Debug.Log("m_bPlayed: " + data.m_bPlayed 			+ " - " + 
							  "level name: " +CM_SceneData.m_WorldsLevelsData[iWorld][iLevel].m_eLevelName.ToString()+" - " +
							  "m_fConsumedSmell: " + data.m_fConsumedSmell 	+ " - " + 
							  "m_fPersonalTime: " + data.m_fPersonalTime 	+ " - " + 
							  "m_iPlayCount: " + data.m_iPlayCount 	+ " - " + 
							  "m_iAbandonCount: " + data.m_iAbandonCount);
				}
			}
		}
		if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugLevelsData)
		{
			Debug.Log("####################   END LOADING LEVELS DATA   ########################");
		}	
	}
	
	public void LoadAchievementsData()
	{
		// Clears the map and adds one entry for each enum value 0 to 27, read from PlayerPrefs
		// under the value's name or set to 0 when the key is absent. This makes sure every key
		// that SaveAchievementsData and PrintAchievementData look up is present.
		if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
		{
			Debug.Log("####################   START LOADING ACHIEVEMENTS DATA   ########################");
		}
		m_vLoadedAchievementsData.Clear();

		for(int iAchievement = 0; iAchievement < 28; ++iAchievement)
		{
			Achievements eAchievement = (Achievements)iAchievement;
			string 		 strLabel     = eAchievement.ToString();
			if(PlayerPrefs.HasKey(strLabel) && false == m_vLoadedAchievementsData.ContainsKey(eAchievement))
			{
				m_vLoadedAchievementsData.Add(eAchievement, PlayerPrefs.GetInt(strLabel));
				if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
				{
					Debug.Log("LOADED ACHIEVEMENT: " + eAchievement 			+ " - " + 
							  "value: "+ m_vLoadedAchievementsData[eAchievement]);
				}
			}
			else
			{
				m_vLoadedAchievementsData.Add(eAchievement, 0);
				if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
				{
					Debug.Log("CREATED ACHIEVEMENT: " + eAchievement 			+ " - " + 
							  "value: "+ m_vLoadedAchievementsData[eAchievement]);
				}
			}
		}
		if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
		{
			Debug.Log("####################   END LOADING ACHIEVEMENTS DATA   ########################");
		}	
	}

	public void SaveLevelsData()
	{
		// Writes every loaded record back under the same keys LoadLevelsData reads, then calls
		// PlayerPrefs.Save to flush. With an empty list nothing is written apart from the flush.
		if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugLevelsData)
		{
			Debug.Log("####################   START SAVING LEVELS DATA   ########################");
		}
		
		for(int i = 0; i < m_vLoadedLevelsData.Count; ++i)
		{
			CM_AppDataManager.LevelData data = m_vLoadedLevelsData[i]; 
			
			// The level name comes from the record's own world and level ids, not from the loop
			// index.
			string strPlayed = CM_SceneData.m_WorldsLevelsData[m_vLoadedLevelsData[i].m_iWorldId][m_vLoadedLevelsData[i].m_iLevelId].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_PLAYED];
			PlayerPrefs.SetInt(strPlayed, data.m_bPlayed ? 1 : 0);
			
			string strConsumedSmell = CM_SceneData.m_WorldsLevelsData[m_vLoadedLevelsData[i].m_iWorldId][m_vLoadedLevelsData[i].m_iLevelId].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_CONSUMEDSMELL];
			PlayerPrefs.SetFloat(strConsumedSmell, data.m_fConsumedSmell);
			
			string strPersonTime = CM_SceneData.m_WorldsLevelsData[m_vLoadedLevelsData[i].m_iWorldId][m_vLoadedLevelsData[i].m_iLevelId].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_PERSONALTIME];
			PlayerPrefs.SetFloat(strPersonTime, data.m_fPersonalTime);
			
			string strPlayCount = CM_SceneData.m_WorldsLevelsData[m_vLoadedLevelsData[i].m_iWorldId][m_vLoadedLevelsData[i].m_iLevelId].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_PLAYCOUNT];
			PlayerPrefs.SetInt(strPlayCount, data.m_iPlayCount);
			
			string strAbandonCount = CM_SceneData.m_WorldsLevelsData[m_vLoadedLevelsData[i].m_iWorldId][m_vLoadedLevelsData[i].m_iLevelId].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_FILE_ABANDONCOUNT];
			PlayerPrefs.SetInt(strAbandonCount, data.m_iAbandonCount);
			
			if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugLevelsData)
			{
				Debug.Log("m_bPlayed: " + data.m_bPlayed 			+ " - " + 
						  "level name: " +CM_SceneData.m_WorldsLevelsData[m_vLoadedLevelsData[i].m_iWorldId][m_vLoadedLevelsData[i].m_iLevelId].m_eLevelName.ToString()+ " - " +
						  "m_fConsumedSmell: " + data.m_fConsumedSmell 	+ " - " + 
						  "m_fPersonalTime: " + data.m_fPersonalTime 	+ " - " + 
						  "m_iPlayCount: " + data.m_iPlayCount 	+ " - " + 
						  "m_iAbandonCount: " + data.m_iAbandonCount);
			}			
		}
		if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugLevelsData)
		{
			Debug.Log("####################   END SAVING LEVELS DATA   ########################");
		}	
		PlayerPrefs.Save();
	}
	
	public void SaveAchievementsData()
	{
		// Writes all 28 ids through the dictionary indexer, which throws KeyNotFoundException
		// unless LoadAchievementsData has filled the map first.
		if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
		{
			Debug.Log("####################   START SAVING ACHIEVEMENTS DATA   ########################");
		}
		
		for(int iAchievement = 0; iAchievement < 28; ++iAchievement)
		{
			Achievements eAchievement = (Achievements)iAchievement;
			string 		 strLabel     = eAchievement.ToString();
			PlayerPrefs.SetInt(strLabel, m_vLoadedAchievementsData[eAchievement]);
			
			if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
			{
				Debug.Log("ACHIEVEMENT: " + eAchievement 			+ " - " + 
						  "value: "+ m_vLoadedAchievementsData[eAchievement]);
			}
		}
		if(Debug.isDebugBuild && CM_GameConfig.Instance().DebugAchievementData)
		{
			Debug.Log("####################   END SAVING ACHIEVEMENTS DATA   ########################");
		}	
		PlayerPrefs.Save();
	}
	
	public void PrintAchievementData()
	{
		// Logs each achievement value, in a debug build only. It indexes the map the same way
		// SaveAchievementsData does, so the map must be loaded first, and it ends by flushing
		// PlayerPrefs.
		if(Debug.isDebugBuild)
		{
			Debug.Log("####################   START PRINTING ACHIEVEMENTS DATA   ########################");
		}
		
		for(int iAchievement = 0; iAchievement < 28; ++iAchievement)
		{
			Achievements eAchievement = (Achievements)iAchievement;
			if(Debug.isDebugBuild)
			{
				Debug.Log("ACHIEVEMENT: " + eAchievement 			+ " - " + 
						  "value: "+ m_vLoadedAchievementsData[eAchievement]);
			}
		}
		if(Debug.isDebugBuild)
		{
			Debug.Log("####################   END PRINTING ACHIEVEMENTS DATA   ########################");
		}
		
		PlayerPrefs.Save();
	}
	
	public static CM_AppDataManager Instance()
	{
		// Creates the single instance on the first call. Loading is left to the caller through
		// LoadLevelsData and LoadAchievementsData.
		if(null == m_rSingleton)
		{
			m_rSingleton = new CM_AppDataManager();
		}
		return m_rSingleton;	
	}

}

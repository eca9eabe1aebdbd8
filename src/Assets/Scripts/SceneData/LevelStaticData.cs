// LEVEL STATIC DATA: THE ROW OF CM_SceneData.m_WorldsLevelsData DESCRIBING ONE LEVEL
// AND THE ENUMS ITS ARGUMENTS USE

// Scene name of each level (also the prefix of its saved data)
public enum LevelName
{
	/// <summary>
	/// Values count from 0 in declaration order: world_0_tut_traccia is 0, world_0_final is 47, and
	/// world_1_due_ratti_introduttivo is 48.
	/// </summary>
	LEVEL_NONE = -1,
	world_0_tut_traccia,
	world_0_tut_muri,
	world_0_percorso_muri,
	world_0_bottone_porta,
	world_0_due_bottoni_due_porte,
	world_0_due_bottoni_una_porta,
	world_0_gatto,
	world_0_gatto_muro,
	world_0_gatto_bottone_porta,
	world_0_gatto_insegue,
	world_0_gatto_scansa,
	world_0_maze_introduttivo,
	world_0_ratto_traccia,
	world_0_ratto_traccia_scansa,
	world_0_ratto_wandering,
	world_0_ratto_traccia_gatto,
	world_0_due_gatti_odore_normale,
	world_0_maze_topo_asx_cheese_bdx,
	world_0_tut_odore_forte,
	world_0_odore_forte_ratto,
	world_0_odore_forte_ratto_porta,
	world_0_cane,
	world_0_cane_porta,
	world_0_maze_topo_c_cheese_c,
	world_0_aspirapolvere_gittata,
	world_0_aspirapolvere_porta,
	world_0_aspirapolvere_bottone_scansa,
	world_0_cane_porta_ratto,
	world_0_aspirapolvere_ratto_bottone,
	world_0_maze_topo_csx_cheese_csx,
	world_0_gatti_inseguono,
	world_0_tempismo_ratto_porte,
	world_0_ratto_adesca_gatto,
	world_0_ratto_aspirapolveri,
	world_0_gatto_cane_lontani,
	world_0_maze_topo_adx_cheese_c,
	world_0_puzzle_bottoni_porte,
	world_0_puzzle_bottoni_porte_ratto,
	world_0_sacrificio_ratto,
	world_0_sacrificio_ratto_tempismo,
	world_0_sacrificio_ratto_su_bottone,
	world_0_maze_topo_csx_cheese_cdx,
	world_0_doppio_accesso,
	world_0_tempismo_due_gatti_ratto,
	world_0_due_gatti_traccia_a_S,
	world_0_gatto_con_ratto_dispari,
	world_0_cane_gatto_ratto_cunicolo,
	world_0_final,
	world_1_due_ratti_introduttivo,
	world_1_due_ratti_doppio_giro,
	world_1_due_ratti_corri_chiudi_porta,
	world_1_due_ratti_corridoio_stretto,
	world_1_due_ratti_giro_largo,
	world_1_due_ratti_maze,
	world_1_due_ratti_4_poltrone,
	world_1_due_ratti_salotto,
	world_1_due_ratti_meccanismo,
	/// <summary>
	/// world_1_due_ratti_meccanismo_boss is 57, the last value; a name inserted anywhere shifts
	/// every value after it.
	/// </summary>
	world_1_due_ratti_meccanismo_boss
}

// Scene name of each feature cut played before a level
public enum FeatureCut
{
	/// <summary>
	/// The cuts run from 0, scene_featurecut_cat, to 5, scene_featurecut_rats; -1 means no cut
	/// before the level.
	/// </summary>
	FEATURECUT_NONE = -1,
	scene_featurecut_cat,
	scene_featurecut_dog,
	scene_featurecut_door,
	scene_featurecut_fan,
	scene_featurecut_rat,
	scene_featurecut_rats
}

/// <summary>
/// TYPE_NONE is -1, and the real types run from 0, TYPE_BASIC, to 3, TYPE_INVISIBLE.
/// </summary>
public enum LevelType
{
	TYPE_NONE = -1,
	TYPE_BASIC,
	TYPE_MAZE,
	TYPE_SPECIAL,
	TYPE_INVISIBLE
}

/// <summary>
/// There is no NONE value: TUTORIAL_BASE is 0, and TUTORIAL_UNDO, 2, is the one
/// CM_LevelTutorial_W1L2 follows.
/// </summary>
public enum TutorialName
{
	TUTORIAL_BASE = 0,
	TUTORIAL_DRAW,
	TUTORIAL_UNDO,
	TUTORIAL_TRACE
}

/// <summary>
/// Six lighting presets, 0 to 5, with no NONE value; RUNLIGHTS_DAY is the default of an unset
/// field.
/// </summary>
public enum RuntimeAmbientLights
{
	RUNLIGHTS_DAY = 0,
	RUNLIGHTS_NIGHT,
	RUNLIGHTS_COLDHOT,
	RUNLIGHTS_HOTCOLD,
	RUNLIGHTS_MAZE,
	RUNLIGHTS_SUNSET
}

/// <summary>
/// A plain row with public, writable fields; nothing here checks or derives values, so every number
/// is read exactly as the table row gives it.
/// </summary>
public class LevelStaticData
{
	public LevelName			m_eLevelName;
	public float				m_StarsToUnlock;		// total stars earned in the world
	public float				m_SmellQuantity;		// smell available to draw the trail
	public float				m_FirstStarQuantity;	// smell left needed for 1, 2, 3 stars
	public float				m_SecondStarQuantity;
	public float				m_ThirdStarQuantity;
	public float				m_TimeToBeat;			// seconds, under it the cup is won
	public RuntimeAmbientLights	m_RuntimeAmbientLight;
	public LevelType			m_LevelType;
	public FeatureCut			m_ePreLevelCut;
	public TutorialName			m_eTutorialName;
	public bool					m_bTryAndBuyLock;		// locked in the free try-and-buy version

	/// <summary>
	/// The arguments are positional and several are floats in a row (stars to unlock, smell, the
	/// three star amounts, time), so a swapped pair compiles silently.
	/// </summary>
	public LevelStaticData(LevelName eLevelName, float fStarsToUnlock, float fSmellQuantity,
	                       float fFirstStarQuantity, float fSecondStarQuantity, float fThirdStarQuantity, float fTimeToBeat,
	                       RuntimeAmbientLights eRuntimeAmbientLight, LevelType eLevelType, FeatureCut ePreLevelCut,
	                       TutorialName eTutorialName, bool bTryAndBuyLock)
	{
		// Each argument is stored unchanged in the field of the same meaning.
		m_eLevelName			= eLevelName;
		m_StarsToUnlock			= fStarsToUnlock;
		m_SmellQuantity			= fSmellQuantity;
		m_FirstStarQuantity		= fFirstStarQuantity;
		m_SecondStarQuantity	= fSecondStarQuantity;
		m_ThirdStarQuantity		= fThirdStarQuantity;
		m_TimeToBeat			= fTimeToBeat;
		m_RuntimeAmbientLight	= eRuntimeAmbientLight;
		m_LevelType				= eLevelType;
		m_ePreLevelCut			= ePreLevelCut;
		m_eTutorialName			= eTutorialName;
		m_bTryAndBuyLock		= bTryAndBuyLock;
	}// !LevelStaticData()
}// !LevelStaticData

/*
 * Holds the static table of every level in the app, grouped by world, plus a per-world integer
 * array. Nothing here computes anything. Both fields are plain static arrays, built by the type's
 * static initialiser the first time CM_SceneData is touched. The outer index of m_WorldsLevelsData
 * is the world and the inner index is the level, so m_WorldsLevelsData[1][10] is the world 1 boss
 * entry. Both fields are public and writable, so every reader shares the same arrays and sees any
 * change made to them.
 */
using UnityEngine;

/// <summary>
/// m_WorldsUnlockData holds two values, one for each world in m_WorldsLevelsData (0 for world 0, 65
/// for world 1). World 0 has 48 entries (indexes 0–47), and its second float argument rises from 0
/// to 111. World 1 has 12 entries. Indexes 9 and 11 are LEVEL_NONE entries of TYPE_INVISIBLE with
/// all-zero floats, and the TYPE_SPECIAL boss sits between them at index 10. Inserting or removing
/// an entry shifts every later index. Only world 0 levels 0–6 pass false for the last argument. The
/// third float is 0 in every entry.
/// </summary>
public class CM_SceneData {
	
	// WORLD N - LEVEL N - DATA
	// THIS STRUCT CONTAINS THE SIGNAL INFORMATION OF EVERY SINGLE LEVEL IN THE APP
	// AND IT IS USED TO BUILD THE MENU STRUCTURE AND STATUS

	public static int [] m_WorldsUnlockData = 
		{   0, 65};
	
	// ARGUMENTS: NAME, POSITION, WIDTH, HEIGHT, CAMERA ANGLE, CAMERA HEIGHT FROM CENTER, CAMERA DISTANCE,
	//            AMBIENT, TYPE, FEATURE CUT, TUTORIAL, REPLAYABLE
	public static LevelStaticData [][] m_WorldsLevelsData = 
	{
		new LevelStaticData [] //WORLD 0
		{
			//LEVEL 0
			new LevelStaticData(LevelName.world_0_tut_traccia, 0f, 50f, 0f, 15f, 30f, 4f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_DRAW, false),
			//LEVEL 1
			new LevelStaticData(LevelName.world_0_tut_muri, 1f, 50f, 0f, 5f, 10f, 8f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_UNDO, false),
			//LEVEL 2
			new LevelStaticData(LevelName.world_0_percorso_muri, 4f, 75f, 0f, 15f, 30f, 8f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, false),
			//LEVEL 3
			new LevelStaticData(LevelName.world_0_bottone_porta, 8f, 50f, 0f, 12f, 23f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.scene_featurecut_door, TutorialName.TUTORIAL_BASE, false),
			//LEVEL 4
			new LevelStaticData(LevelName.world_0_due_bottoni_due_porte, 8f, 75f, 0f, 20f, 35f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, false),
			//LEVEL 5
			new LevelStaticData(LevelName.world_0_due_bottoni_una_porta, 8f, 50f, 0f, 20f, 30f, 4f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, false),
			//LEVEL 6
			new LevelStaticData(LevelName.world_0_gatto, 14f, 50f, 0f, 10f, 20f, 5f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_BASIC, FeatureCut.scene_featurecut_cat, TutorialName.TUTORIAL_BASE, false),
			//LEVEL 7
			new LevelStaticData(LevelName.world_0_gatto_muro, 14f, 50f, 0f, 12f, 23f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 8
			new LevelStaticData(LevelName.world_0_gatto_bottone_porta, 14f, 75f, 0f, 20f, 36f, 8f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 9
			new LevelStaticData(LevelName.world_0_gatto_insegue, 14f, 50f, 0f, 8f, 25f, 5f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 10
			new LevelStaticData(LevelName.world_0_gatto_scansa, 22f, 75f, 0f, 20f, 30f, 9f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 11
			new LevelStaticData(LevelName.world_0_maze_introduttivo, 22f, 150f, 0f, 30f, 55f, 20f,
				RuntimeAmbientLights.RUNLIGHTS_MAZE, LevelType.TYPE_MAZE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 12
			new LevelStaticData(LevelName.world_0_ratto_traccia, 22f, 75f, 0f, 15f, 35f, 8f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.scene_featurecut_rat, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 13
			new LevelStaticData(LevelName.world_0_ratto_traccia_scansa, 22f, 75f, 0f, 20f, 42f, 4f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 14
			new LevelStaticData(LevelName.world_0_ratto_wandering, 22f, 50f, 0f, 23f, 38f, 3f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 15
			new LevelStaticData(LevelName.world_0_ratto_traccia_gatto, 22f, 50f, 0f, 8f, 22f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 16
			new LevelStaticData(LevelName.world_0_due_gatti_odore_normale, 32f, 75f, 0f, 22f, 44f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 17
			new LevelStaticData(LevelName.world_0_maze_topo_asx_cheese_bdx, 32f, 150f, 0f, 15f, 55f, 18f,
				RuntimeAmbientLights.RUNLIGHTS_MAZE, LevelType.TYPE_MAZE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 18
			new LevelStaticData(LevelName.world_0_tut_odore_forte, 32f, 50f, 0f, 7f, 12f, 3f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_TRACE, true),
			//LEVEL 19
			new LevelStaticData(LevelName.world_0_odore_forte_ratto, 32f, 100f, 0f, 36f, 58f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 20
			new LevelStaticData(LevelName.world_0_odore_forte_ratto_porta, 32f, 50f, 0f, 12f, 22f, 4f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 21
			new LevelStaticData(LevelName.world_0_cane, 42f, 75f, 0f, 17f, 32f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.scene_featurecut_dog, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 22
			new LevelStaticData(LevelName.world_0_cane_porta, 42f, 100f, 0f, 20f, 38f, 8f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 23
			new LevelStaticData(LevelName.world_0_maze_topo_c_cheese_c, 42f, 150f, 0f, 30f, 60f, 13f,
				RuntimeAmbientLights.RUNLIGHTS_MAZE, LevelType.TYPE_MAZE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 24
			new LevelStaticData(LevelName.world_0_aspirapolvere_gittata, 42f, 50f, 0f, 15f, 24f, 4f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.scene_featurecut_fan, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 25
			new LevelStaticData(LevelName.world_0_aspirapolvere_porta, 54f, 75f, 0f, 30f, 48f, 4f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 26
			new LevelStaticData(LevelName.world_0_aspirapolvere_bottone_scansa, 54f, 75f, 0f, 20f, 32f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 27
			new LevelStaticData(LevelName.world_0_cane_porta_ratto, 54f, 75f, 0f, 12f, 26f, 9f,
				RuntimeAmbientLights.RUNLIGHTS_COLDHOT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 28
			new LevelStaticData(LevelName.world_0_aspirapolvere_ratto_bottone, 54f, 100f, 0f, 40f, 66f, 4f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 29
			new LevelStaticData(LevelName.world_0_maze_topo_csx_cheese_csx, 62f, 150f, 0f, 25f, 55f, 14f,
				RuntimeAmbientLights.RUNLIGHTS_MAZE, LevelType.TYPE_MAZE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 30
			new LevelStaticData(LevelName.world_0_gatti_inseguono, 62f, 150f, 0f, 40f, 80f, 9f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 31
			new LevelStaticData(LevelName.world_0_tempismo_ratto_porte, 62f, 50f, 0f, 18f, 25f, 4f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 32
			new LevelStaticData(LevelName.world_0_ratto_adesca_gatto, 62f, 150f, 0f, 60f, 110f, 5f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 33
			new LevelStaticData(LevelName.world_0_ratto_aspirapolveri, 62f, 100f, 0f, 14f, 50f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 34
			new LevelStaticData(LevelName.world_0_gatto_cane_lontani, 74f, 100f, 0f, 35f, 52f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_COLDHOT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 35
			new LevelStaticData(LevelName.world_0_maze_topo_adx_cheese_c, 74f, 150f, 0f, 25f, 55f, 13f,
				RuntimeAmbientLights.RUNLIGHTS_MAZE, LevelType.TYPE_MAZE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 36
			new LevelStaticData(LevelName.world_0_puzzle_bottoni_porte, 74f, 75f, 0f, 12f, 25f, 9f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 37
			new LevelStaticData(LevelName.world_0_puzzle_bottoni_porte_ratto, 74f, 100f, 0f, 15f, 54f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 38
			new LevelStaticData(LevelName.world_0_sacrificio_ratto, 74f, 100f, 0f, 30f, 50f, 9f,
				RuntimeAmbientLights.RUNLIGHTS_DAY, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 39
			new LevelStaticData(LevelName.world_0_sacrificio_ratto_tempismo, 74f, 100f, 0f, 30f, 50f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 40
			new LevelStaticData(LevelName.world_0_sacrificio_ratto_su_bottone, 74f, 100f, 0f, 25f, 40f, 14f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 41
			new LevelStaticData(LevelName.world_0_maze_topo_csx_cheese_cdx, 88f, 150f, 0f, 15f, 25f, 24f,
				RuntimeAmbientLights.RUNLIGHTS_MAZE, LevelType.TYPE_MAZE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 42
			new LevelStaticData(LevelName.world_0_doppio_accesso, 88f, 100f, 0f, 10f, 40f, 8f,
				RuntimeAmbientLights.RUNLIGHTS_COLDHOT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 43
			new LevelStaticData(LevelName.world_0_tempismo_due_gatti_ratto, 88f, 150f, 0f, 20f, 45f, 13f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 44
			new LevelStaticData(LevelName.world_0_due_gatti_traccia_a_S, 88f, 100f, 0f, 28f, 62f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 45
			new LevelStaticData(LevelName.world_0_gatto_con_ratto_dispari, 88f, 150f, 0f, 35f, 70f, 11f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 46
			new LevelStaticData(LevelName.world_0_cane_gatto_ratto_cunicolo, 88f, 150f, 0f, 35f, 62f, 12f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 47
			new LevelStaticData(LevelName.world_0_final, 111f, 150f, 0f, 35f, 70f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD, LevelType.TYPE_SPECIAL, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
		}, 
		new LevelStaticData [] //WORLD 1
		{
			//LEVEL 0
			new LevelStaticData(LevelName.world_1_due_ratti_introduttivo, 0f, 75f, 0f, 10f, 24f, 9f,
				RuntimeAmbientLights.RUNLIGHTS_SUNSET, LevelType.TYPE_BASIC, FeatureCut.scene_featurecut_rats, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 1
			new LevelStaticData(LevelName.world_1_due_ratti_doppio_giro, 1f, 100f, 0f, 18f, 32f, 13f,
				RuntimeAmbientLights.RUNLIGHTS_SUNSET, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 2
			new LevelStaticData(LevelName.world_1_due_ratti_corri_chiudi_porta, 1f, 75f, 0f, 15f, 22f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_SUNSET, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 3
			new LevelStaticData(LevelName.world_1_due_ratti_corridoio_stretto, 1f, 150f, 0f, 60f, 85f, 11f,
				RuntimeAmbientLights.RUNLIGHTS_SUNSET, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 4
			new LevelStaticData(LevelName.world_1_due_ratti_giro_largo, 1f, 100f, 0f, 20f, 35f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_SUNSET, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 5
			new LevelStaticData(LevelName.world_1_due_ratti_maze, 6f, 100f, 0f, 12f, 40f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_MAZE, LevelType.TYPE_MAZE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 6
			new LevelStaticData(LevelName.world_1_due_ratti_4_poltrone, 10f, 100f, 0f, 36f, 56f, 6f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 7
			new LevelStaticData(LevelName.world_1_due_ratti_salotto, 10f, 150f, 0f, 30f, 55f, 9f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL 8
			new LevelStaticData(LevelName.world_1_due_ratti_meccanismo, 10f, 100f, 0f, 20f, 38f, 7f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_BASIC, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL N EMPTY			
			new LevelStaticData(LevelName.LEVEL_NONE, 0f, 0f, 0f, 0f, 0f, 0f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_INVISIBLE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
			//LEVEL N FINAL BOSS
			new LevelStaticData(LevelName.world_1_due_ratti_meccanismo_boss, 15f, 150f, 0f, 30f, 62f, 26f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_SPECIAL, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
		
			//LEVEL N EMPTY			
			new LevelStaticData(LevelName.LEVEL_NONE, 0f, 0f, 0f, 0f, 0f, 0f,
				RuntimeAmbientLights.RUNLIGHTS_NIGHT, LevelType.TYPE_INVISIBLE, FeatureCut.FEATURECUT_NONE, TutorialName.TUTORIAL_BASE, true),
		
		} 	
	};
}

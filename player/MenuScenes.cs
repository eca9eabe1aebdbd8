using UnityEngine;

// The boot, splash, intro and main menu scenes, with the objects, names and components the code looks up.
public static class MenuScenes
{
	public const string SCENE_ZERO = "scene_zero";

	public static bool Build(string strSceneName)
	{
		switch(strSceneName)
		{
		case SCENE_ZERO:
			BuildZero();
			return true;
		case "scene_splashscreens":
			new GameObject("SplashScreens").AddComponent<CM_SplashScreensHandler>();
			return true;
		case "scene_intro":
			new GameObject("obj_intro").AddComponent<CM_CutHandler>();
			return true;
		case "scene_mainmenu":
			BuildMainMenu();
			return true;
		}
		// False lets Scenes.Build go on to the level scenes.
		return false;
	}

	// "SceneManager" keeps the managers for the whole run; it starts the splash screens as the boot scene does.
	private static void BuildZero()
	{
		Transform rPrefabs = Scenes.PrefabRoot("Prefabs");
		GameObject rKamcordPrefab = Scenes.Child(rPrefabs.gameObject, "KamcordPrefab");
		rKamcordPrefab.AddComponent<Kamcord>();

		GameObject rManager = new GameObject("SceneManager");
		// Inactive while the components are added and m_eStartScene is set, so none of them wakes
		// first; activating it wakes them all together.
		rManager.SetActive(false);
		rManager.AddComponent<CM_SceneManager>().m_eStartScene = CM_SceneManager.Scenes.SCENE_SPLASHSCREEN;
		rManager.AddComponent<CM_LoadingScreen>();
		rManager.AddComponent<CM_PluginsManager>().m_rKamcordPrefab = rKamcordPrefab;
		rManager.AddComponent<CM_Pointer>();
		rManager.AddComponent<CM_AchievementsManager>();
		rManager.AddComponent<CM_FPSDraw>();
		rManager.SetActive(true);
	}

	private static void BuildMainMenu()
	{
		GameObject rCamera = new GameObject("Main Camera");
		rCamera.tag = "MainCamera";
		rCamera.AddComponent<Camera>();

		// Bare objects: only their names are looked up.
		Scenes.Child(null, "main_normal");
		Scenes.Child(null, "main_tall");
		foreach(string strName in new string[] { "menu_fascia", "menu_gatto", "menu_particella", "menu_titolo", "menu_topo" })
		{
			Scenes.Child(null, strName).AddComponent<MeshRenderer>();
		}
		Scenes.Child(null, "warning");
		new GameObject("MainMenuGUI").AddComponent<CM_MainMenuHandler>();
	}
}

using UnityEngine;

// Builds the objects of a scene by name (no Unity scene file exists): the menus in MenuScenes, the levels in LevelScene.
public static class Scenes
{
	public static bool Build(string strSceneName)
	{
		// Menus are tried first; a name neither knows returns false.
		return MenuScenes.Build(strSceneName) || LevelScene.Build(strSceneName);
	}

	// An object that Find cannot see and that the engine does not wake: the parent of prefab templates.
	public static Transform PrefabRoot(string strName)
	{
		GameObject rRoot = new GameObject(strName);
		rRoot.SetActive(false);
		return rRoot.transform;
	}

	public static GameObject Child(GameObject rParent, string strName)
	{
		GameObject rChild = new GameObject(strName);
		if(rParent != null)
		{
			// A null parent leaves the child at the scene root.
			rChild.transform.parent = rParent.transform;
		}
		return rChild;
	}
}

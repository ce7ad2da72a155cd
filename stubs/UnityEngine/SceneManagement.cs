// Stand-in for the Unity engine: scenes, loaded at the end of the frame through the host's registered builders.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name => sceneName;

		public GameObject[] GetRootGameObjects()
		{
			string n = sceneName;
			return EngineHost.objects.FindAll(g => g.InScene && g.transform.parent == null && g.scene.name == n).ToArray();
		}
	}

	public static class SceneManager
	{
		internal static Scene active;

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
		public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			int index = EngineHost.scenes.FindIndex(s => s.name == sceneName);
			if (index < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			return LoadSceneAsync(index);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineHost.scenes.Count)
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			// The operation reports a progress of 0.9 from the moment it is made, where Unity's
			// progress rises as the scene loads.
			AsyncOperation operation = new AsyncOperation { progressValue = 0.9f };
			EngineHost.pendingLoad = (sceneBuildIndex, operation);
			return operation;
		}
	}
}

// Stand-in for UnityEngine.SceneManagement (the engine can't be had here): scene calls handed to Application's level loading.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel };
		}

		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }

		public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
	}
}

// Stand-in for UnityEngine.SceneManagement (the engine can't be had here): only the namespace, which a game script imports.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

// Stand-in for Unity's scene manager: loads go through the scene builders the host registered and are
// done on the next frame.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public int buildIndex { get; internal set; }

		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.RequestLoad(sceneBuildIndex, null, false);
		}

		public static void LoadScene(string sceneName)
		{
			Engine.RequestLoad(-1, sceneName, false);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			return Engine.RequestLoad(sceneBuildIndex, null, mode == LoadSceneMode.Additive);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Engine.activeScene.buildIndex, name = Engine.activeScene.name };
		}
	}
}

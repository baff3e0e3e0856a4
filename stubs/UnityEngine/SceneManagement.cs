// Stand-in for UnityEngine.SceneManagement (engine not available here): scenes are the builders the
// host registers with Engine.RegisterScene, by name and build index; a load happens at the end of
// the frame.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int m_Index;

		public string name { get { return Engine.SceneName(m_Index); } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { m_Index = Engine.s_ActiveScene }; }

		public static void LoadScene(string sceneName) { Engine.QueueLoad(Engine.SceneIndex(sceneName), sceneName); }

		public static void LoadScene(int sceneBuildIndex) { Engine.QueueLoad(sceneBuildIndex, sceneBuildIndex.ToString()); }
	}
}

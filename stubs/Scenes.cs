// Stand-in for Unity's UnityEngine.SceneManagement, AsyncOperation and Application: a plain implementation so the game runs without the engine.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The load happens at the end of the frame it was asked in; while allowSceneActivation is false it waits at 0.9.
    public class AsyncOperation
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application
    {
        public static bool isPlaying => true;

        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.m_GameObject.CanMessage && b.m_GameObject.activeInHierarchy)
                    Engine.Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);
        public static AsyncOperation LoadLevelAsync(int index) => SceneManager.LoadSceneAsync(index);
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex, sceneBuildIndex.ToString());
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(Engine.FindScene(sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName, buildIndex = Engine.SceneIndex };
    }
}

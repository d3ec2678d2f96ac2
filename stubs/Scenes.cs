// Stand-in for Unity's UnityEngine.SceneManagement, AsyncOperation and Application: a plain implementation so the game runs without the engine.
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
        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.m_GameObject.CanMessage && b.m_GameObject.activeInHierarchy)
                    Engine.Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoad(Engine.FindScene(name));
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
    }
}

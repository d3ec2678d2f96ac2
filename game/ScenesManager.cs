/*
 * Starts an asynchronous load of a scene by its build index.
 */
using UnityEngine.SceneManagement;

public static class ScenesManager
{
    public const int menuSceneIndex = 1;
    public const int gameSceneIndex = 2;

    public static void LoadSceneAsync(int index)
    {
        SceneManager.LoadSceneAsync(index);
    }
}

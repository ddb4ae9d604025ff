// Stand-in for the Unity engine, not the engine: scene loading.
namespace UnityEngine.SceneManagement;

/// <summary>Loads a scene by build index at the end of the step.</summary>
public static class SceneManager
{
    public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
}

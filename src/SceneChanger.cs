using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes that follow the game; build index 3 is the win scene.
/// </summary>
public class SceneChanger : MonoBehaviour
{
    public void LoadWinScene()
    {
        SceneManager.LoadScene(3);
    }
}

/*
 * Toggles pause with Escape or a UI call by setting Time.timeScale to 0 or 1 and showing or hiding
 * the pause panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PauseOnAndOff : MonoBehaviour
{
    private bool pauseOn;

    public GameObject pausePanel;
    void Start()
    {
        pauseOn = false;
        pausePanel.SetActive(false);
    }

    public void PauseGame()
    {
        pauseOn = !pauseOn;
        if (pauseOn)
        {
            Time.timeScale = 0;
            pausePanel.SetActive(true);
        }
        else
        {
            Time.timeScale = 1;
            pausePanel.SetActive(false);
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            PauseGame();
        }
    }

    public void LoadFirstScene()
    {
        // timeScale is global and carries over into the next scene, so it is reset before scene 0
        // loads.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        // Resetting the flag makes the next toggle pause again.
        pauseOn = false;
    }
}

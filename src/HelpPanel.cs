/*
 * Shows and hides a help panel from UI calls, starting hidden, and can quit the application.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour
{
    public GameObject helpPanel;

    private bool isActive;

    private void Start()
    {
        isActive = false;
        helpPanel.SetActive(isActive);
    }
    public void QuitGame() { Application.Quit(); }

    public void PanelChange()
    {
        isActive = !isActive;
        helpPanel.SetActive(isActive);
    }

    
}

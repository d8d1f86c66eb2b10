/*
 * Handlers for UI buttons that load scenes by name, quit, or resume time.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Buttons : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void onClick_PlayAgain()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public void onClick_QuitGame()
    {
        Application.Quit(); //quits the application
    }

    public void onClick_SettingsScene()
    {
        SceneManager.LoadScene("Settings");
    }

    public void onClick_Credits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void onClick_MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Loads no scene. It only undoes a zero time scale, such as the one Timer sets when a round
    /// ends.
    /// </summary>
    public void onClick_ResumeGame()
    {
        Time.timeScale = 1;
    }
}

/*
 * Toggles a pause menu with Escape or joystick button 9. Pausing shows the panel, sets timeScale
 * to zero and disables the player controller; resuming reverses all three. The static flags are
 * shared: VictoryScreen sets PauseMenuLocked to stop this toggle while its panel is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public static bool PauseMenuLocked = false;
    public static bool GameIsPaused = false;
    public GameObject pauseMenuUI;
    public ResetGame resetGame;

    void Update()
    {
        print(PauseMenuLocked);
        // While locked, key presses are ignored, so a victory screen cannot be paused or unpaused
        // over.
        if(!PauseMenuLocked) {
            if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton9)) 
            {
                if(GameIsPaused)
                {
                    Resume();
                }
                else
                {
                    Pause();
                }
            }
        }
    }

    public void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;

        PlayerMainController.PlayerMainControllerInstance.gameObject.GetComponent<PlayerMainController>().enabled = true;
    }

    public void Pause()
    {
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;

        PlayerMainController.PlayerMainControllerInstance.gameObject.GetComponent<PlayerMainController>().enabled = false;
    }

    public void LoadMenu()
    {
        resetGame.ResetPlayerSettings();
        StopAllCoroutines();
        // Resume runs before loading so timeScale is back to 1 and GameIsPaused false in the new
        // scene, since both persist across loads.
        Resume();
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Debug.Log("Game was quit.");
        Application.Quit();
    }
}

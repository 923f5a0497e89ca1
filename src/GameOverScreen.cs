/*
 * Shows or hides the game over panel, freezing time while it is open, and offers return to menu or
 * quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverScreen : MonoBehaviour
{
    public ResetGame resetGame;
    public GameObject gameOverUI;

    public void CloseGameOverScreen()
    {
        gameOverUI.SetActive(false);
        Time.timeScale = 1f;
    }

    public void OpenGameOverScreen()
    {
        Time.timeScale = 0f;
        gameOverUI.SetActive(true);
    }

    public void LoadMenu()
    {
        // Player settings are reset before the scene changes; closing restores timeScale, which is
        // global and would otherwise stay at zero.
        resetGame.ResetPlayerSettings();
        StopAllCoroutines();
        CloseGameOverScreen();
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Debug.Log("Game was quit.");
        Application.Quit();    
    }
}

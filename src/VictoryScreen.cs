/*
 * Opens the victory panel when TriggerVictorScreen fires. Opening locks the pause menu, disables
 * the player controller and freezes time; closing reverses each step. The menu button resets
 * player settings, closes the panel so time and the pause lock are restored, then loads MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class VictoryScreen : MonoBehaviour
{
    public GameObject victoryUI;
    public ResetGame resetGame;

    void Start()
    {
        TriggerVictorScreen.OnLastEnemyDeath += OpenVictoryScreen;
    }

    /// <summary>
    /// The event is static and outlives the scene, so the handler is removed on destroy.
    /// </summary>
    void OnDestroy()
    {
        TriggerVictorScreen.OnLastEnemyDeath -= OpenVictoryScreen;
    }

    public void CloseVictoryScreen()
    {
        PauseMenu.PauseMenuLocked = false;
        victoryUI.SetActive(false);
        Time.timeScale = 1f;
        
        PlayerMainController.PlayerMainControllerInstance.gameObject.GetComponent<PlayerMainController>().enabled = true;
    }

    public void OpenVictoryScreen()
    {
        PauseMenu.PauseMenuLocked = true;
        victoryUI.SetActive(true);
        
        PlayerMainController.PlayerMainControllerInstance.gameObject.GetComponent<PlayerMainController>().enabled = false;
        
        Time.timeScale = 0f;
    }

    public void LoadMenu()
    {
        resetGame.ResetPlayerSettings();
        StopAllCoroutines();
        CloseVictoryScreen();
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Debug.Log("Game was quit.");
        Application.Quit();
    }
}

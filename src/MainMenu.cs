using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so the number set in the settings survives the load of the game scene; the default
    /// leaves room for the three boss rooms.
    /// </summary>
    public static int AmountOfAdditionalRooms = 6;

    public void PlayGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void QuitGame()
    {
        Debug.Log("Game was quit.");
        Application.Quit();
    }
}

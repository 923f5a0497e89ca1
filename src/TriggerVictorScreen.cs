/*
 * Static event raised on the last enemy's death to open the victory screen.
 */
using UnityEngine;

public class TriggerVictorScreen : MonoBehaviour
{
    public delegate void VictoryScreenHandler();
    public static event VictoryScreenHandler OnLastEnemyDeath;
    
    public static void ShowVictoryScreen()
    {
        OnLastEnemyDeath();
    }
}

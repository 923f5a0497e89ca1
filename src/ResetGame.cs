/*
 * Undoes player state before leaving for the menu. Start must have run, since it caches the player
 * used in ResetPlayerSettings.
 */
using UnityEngine;

public class ResetGame : MonoBehaviour
{
    public HealthBarStatsUI healthStats;
    private PlayerMainController _player;
    
    
    void Start()
    {
        _player = PlayerMainController.PlayerMainControllerInstance;
    }

    public void ResetPlayerSettings()
    {
        // Removes the health bar's item pickup handler from the static event.
        CollectItemEventHandler.OnPlayerCollectItem -= healthStats.UpdateCurrentHealth;
        _player.playerAbilityController.standardAbilitySpawner.ResetPlayerAbilities();
    }
}

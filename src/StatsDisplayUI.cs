/*
 * Shows four player stats and appends the current item bonus to each. Start writes each stat's
 * modified value followed by a space; each StatsDisplayUpdateEventHandler event calls UpdateStat,
 * which looks up the item controller's modifier of the same stat type.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class StatsDisplayUI : MonoBehaviour
{
    public TextMeshProUGUI movementSpeedText;
    public TextMeshProUGUI attackDamageText;
    public TextMeshProUGUI attackSpeedText;
    public TextMeshProUGUI projectileVelocityText;
    
    private EntityStats _playerStats;
    private PlayerItemController _playerItemController;
    
    
    public void Start()
    {
        // Subscribed before the stats are cached, so an event raised before Start finishes would
        // find them unset.
        StatsDisplayUpdateEventHandler.OnPlayerCollectItem += UpdateStatsDisplay;
        _playerStats = PlayerMainController.PlayerMainControllerInstance.entityStats;
        _playerItemController = PlayerMainController.PlayerMainControllerInstance.playerItemController;
        
        movementSpeedText.text = _playerStats.GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue() + " ";
        attackDamageText.text = _playerStats.GetSpecificModifiedStat(new AttackDamage()).GetModifiedStatValue() + " ";
        attackSpeedText.text = _playerStats.GetSpecificModifiedStat(new AttackSpeed()).GetModifiedStatValue() + " ";
        projectileVelocityText.text = _playerStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue() + " ";
    }

    /// <summary>
    /// The event is static and outlives this component, so the handler is removed here.
    /// </summary>
    private void OnDestroy()
    {
        StatsDisplayUpdateEventHandler.OnPlayerCollectItem -= UpdateStatsDisplay;
    }
    
    private void UpdateStatsDisplay()
    {
        UpdateStat(movementSpeedText, new MovementSpeed());
        UpdateStat(attackDamageText, new AttackDamage());
        UpdateStat(attackSpeedText, new AttackSpeed());
        UpdateStat(projectileVelocityText, new ProjectileVelocity());
    }

    private void UpdateStat(TextMeshProUGUI uiText, IStatType statType)
    {
        // Matches by runtime type because each call passes a fresh stat instance; only the first
        // matching modifier is shown.
        var modifier = _playerItemController.modifiers.FirstOrDefault(mod => mod.StatType.GetType() == statType.GetType());
        
        if (modifier != null)
        {
            // Text before the first "+" is kept, so updates replace the bonus rather than
            // stacking: "5 " becomes "5 + 2", then "5 + 3".
            uiText.text = uiText.text.Split("+")[0] + "+ " + modifier.ModifierValue;
        }
    }
}

/*
 * Draws the player's health as text and a bar whose width scales with current over maximum health.
 * The maximum is read once in Start; each item pickup event recomputes the text and width.
 */
using TMPro;
using UnityEngine;

public class HealthBarStatsUI : MonoBehaviour
{
    
    public GameObject healthBar;
    public TextMeshProUGUI maxHealthText;
    public TextMeshProUGUI currentHealthText;

    private const float MaxWidth = 116;
    private float _playerMaxHealth;
    private float _percentage = 1f;
    
    private EntityStats _playerStats;
    
    void Start()
    {
        // Maximum health is the modified value at startup, so later changes to the maximum are not
        // reflected here.
        _playerStats = PlayerMainController.PlayerMainControllerInstance.entityStats;
        _playerMaxHealth = _playerStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue();
        
        currentHealthText.text = _playerMaxHealth.ToString();
        maxHealthText.text = _playerMaxHealth.ToString();

        CollectItemEventHandler.OnPlayerCollectItem += UpdateCurrentHealth;
    }
    

    /// <summary>
    /// The parameter is not used; values are read from the cached player stats.
    /// </summary>
    public void UpdateCurrentHealth(EntityStats entityStats)
    {
        currentHealthText.text = _playerStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue().ToString();
        _percentage = (_playerStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue() / _playerMaxHealth);
        // Width is the health fraction times 116, e.g. 50 of 100 health gives 0.5 × 116 = 58.
        float newWidth = _percentage * MaxWidth;
        healthBar.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, healthBar.GetComponent<RectTransform>().sizeDelta.y);
    }
}

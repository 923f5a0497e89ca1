using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Applies collected item stats to the player and keeps their running sum per stat type.
/// </summary>
public class PlayerItemController : MonoBehaviour
{
    /// <summary>
    /// One modifier per stat type, holding the sum of every value collected for it.
    /// </summary>
    public List<Modifier> modifiers;

    private EntityStats _playerStats;

    private void Awake()
    {
        modifiers = new List<Modifier>();
        _playerStats = GetComponent<EntityStats>();
    }

    private void OnEnable()
    {
        CollectItemEventHandler.OnPlayerCollectItem += AddItemModifiers;
    }

    private void OnDisable()
    {
        CollectItemEventHandler.OnPlayerCollectItem -= AddItemModifiers;
    }

    public void AddItemModifiers(EntityStats itemStats)
    {
        foreach (var stat in itemStats.baseStats)
        {
            _playerStats.AddSpecificModifierToStat(new Modifier(stat.GetStatType(), stat.value));

            var index = modifiers.FindIndex(modifier => modifier.StatType.GetType() == stat.GetStatType().GetType());
            if (index < 0)
            {
                modifiers.Add(new Modifier(stat.GetStatType(), stat.value));
            }
            else
            {
                modifiers[index] = new Modifier(stat.GetStatType(), modifiers[index].ModifierValue + stat.value);
            }
        }
    }
}

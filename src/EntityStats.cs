/*
 * Keeps an entity's own list of stats, built as new Stat objects from its configuration asset.
 * Modifiers therefore go onto this list and not onto the asset's Stat objects. Stats are looked up
 * by the runtime type of their stat type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EntityStats : MonoBehaviour
{   
    [SerializeField]
    private EntityConfiguration configuration;
    public List<Stat> baseStats;

    private void Awake()
    {
        baseStats = new List<Stat>();
        foreach (var stat in configuration.baseStats)
        {
            baseStats.Add(new Stat(stat.GetStatType(), stat.value, stat.description));
        }
    }

    /// <summary>
    /// Repeats the Awake copy when asked and returns this for chaining; the old list, with any
    /// modifiers added to it, is replaced.
    /// </summary>
    public EntityStats InitializeStatsManually()
    {
        baseStats = new List<Stat>();
        foreach (var stat in configuration.baseStats)
        {
            baseStats.Add(new Stat(stat.GetStatType(), stat.value, stat.description));
        }
        return this;
    }

    /// <summary>
    /// Returns a new Stat built from the first matching stat's modified value; if no stat has that
    /// type, it logs an error and throws.
    /// </summary>
    public Stat GetSpecificModifiedStat(IStatType statType)
    {
        foreach (var stat in baseStats.Where(stat => stat.GetStatType().GetType() == statType.GetType()))
        {
            return new Stat(stat.GetStatType(), stat.GetModifiedStatValue(), stat.description);
        }
        
        Debug.LogError("StatType: " + statType + " not found.");
        throw new Exception();
    }

    public void AddSpecificModifierToStat(Modifier modifier)
    {
        // Adds the modifier to every stat of the matching type; if none matches, nothing changes.
        foreach (var stat in baseStats.Where(stat => stat.GetStatType().GetType() == modifier.StatType.GetType()))
        {
            stat.AddStatModifier(modifier);
        }
    }
}

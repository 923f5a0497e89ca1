using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base value of one stat type; modifiers added at runtime are summed on top of it.
/// </summary>
[Serializable]
public class Stat
{
    [SerializeField]
    private IStatType statType;
    public int value;
    public string description;

    private readonly List<Modifier> _modifiers = new List<Modifier>();

    public Stat(IStatType statType, int value, string description)
    {
        this.statType = statType;
        this.value = value;
        this.description = description;
    }

    public IStatType GetStatType()
    {
        return statType;
    }

    public void AddStatModifier(Modifier modifier)
    {
        _modifiers.Add(modifier);
    }

    public int GetModifiedStatValue()
    {
        return value + _modifiers.Sum(modifier => modifier.ModifierValue);
    }
}

/*
 * Asset listing an entity's base stats, which EntityStats copies at startup.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EntityConfiguration", menuName = "Entity Configuration")]
public class EntityConfiguration : ScriptableObject
{
    public List<Stat> baseStats;
}

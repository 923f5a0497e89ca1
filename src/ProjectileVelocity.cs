/*
 * Empty marker stat type; StatsDisplayUI matches stats by runtime type.
 */
using UnityEngine;

public class ProjectileVelocity : IStatType
{
    
}

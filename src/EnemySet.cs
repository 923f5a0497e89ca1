using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing the enemy prefabs that a room spawns together.
/// </summary>
[CreateAssetMenu(fileName = "EnemySet", menuName = "Enemy Set")]
public class EnemySet : ScriptableObject
{
    public List<BasicBehavior> enemies;
    public SetType setType;
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Asset holding a room type's enemy sets and the sprite that gives the room its size.
/// </summary>
[CreateAssetMenu(fileName = "RoomConfiguration", menuName = "Room Configuration")]
public class RoomConfiguration : ScriptableObject
{
    public RoomTypes roomType;
    public List<EnemySet> enemySets;
    public Sprite roomSprite;

    /// <summary>
    /// Returns the first enemy set of the given type; throws if there is none.
    /// </summary>
    public EnemySet GetSpecificEnemySet(SetType setType)
    {
        return enemySets.First(enemySet => enemySet.setType == setType);
    }

    public float ReturnSpriteWidth()
    {
        return roomSprite.bounds.size.x;
    }

    public float ReturnSpriteHeight()
    {
        return roomSprite.bounds.size.y;
    }
}

/*
 * Spawns a room's enemies the first time the player enters this trigger. Each enemy's health and
 * attack damage are raised in proportion to the number of rooms the player has visited. Each enemy
 * is placed at a fixed point in boss rooms, or at a random point near the spawner otherwise. The
 * room's enemy count is set to the size of the enemy set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    private bool _alreadySpawned;
    private const string JsonEnemyPrefabFile = "JSON/EnemyPrefabPath";
    private float _healthModifier;
    private float _attackDamageModifier;

    private Vector2 _spawnPoint = new Vector2(0f, 0f);
    private readonly List<string> _pathToEnemyPrefabs = new List<string>();
    private RoomObject _associatedRoom;
    private List<BasicBehavior> _enemySet;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!_alreadySpawned)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                // Both scales are 0.1 per visited room, so after 3 rooms the scale is 0.3.
                _healthModifier = 0.1f *
                                  other.gameObject.GetComponent<EntityStats>().GetSpecificModifiedStat(new VisitedRooms())
                                      .value;
                _attackDamageModifier = 0.1f *
                                        other.gameObject.GetComponent<EntityStats>().GetSpecificModifiedStat(new VisitedRooms())
                                            .value;
                SpawnEnemies();
                // The visit is counted after spawning, so entering a room does not scale that
                // room's own enemies.
                other.gameObject.GetComponent<EntityStats>().AddSpecificModifierToStat(new Modifier(new VisitedRooms(), 1));
                _alreadySpawned = true;
            }
        }
    }

    public void SetRoom(RoomObject room)
    {
        _associatedRoom = room;
    }
    
    private void CreateRandomSpawnPoint()
    {
        var spawnPointX = transform.position.x;
        var spawnPointY = transform.position.y;
        if (_associatedRoom.GetProperty().GetRoomType() == RoomTypes.RotationBossRoom)
        {
            spawnPointX = transform.position.x - 4.4f;
            spawnPointY = transform.position.y + 2.2f;
        }
        else if(_associatedRoom.GetProperty().GetRoomType() == RoomTypes.AINetBossRoom)
        {
            spawnPointX = transform.position.x;
            spawnPointY = transform.position.y;
        }
        else if (_associatedRoom.GetProperty().GetRoomType() == RoomTypes.AdaptationBossRoom)
        {
            spawnPointX = transform.position.x - 5.0f;
            spawnPointY = transform.position.y - 2.7f;
        }
        else
        {
            // Non-boss rooms get a random point within 4.7 units horizontally and 2.4 units
            // vertically of the spawner.
            spawnPointX = transform.position.x + Random.Range(-4.7f, 4.7f);
            spawnPointY = transform.position.y + Random.Range(-2.4f, 2.4f);
        }
        
        _spawnPoint = new Vector2(spawnPointX, spawnPointY);
    }

    private void SpawnEnemies()
    {
        _enemySet = _associatedRoom.GetProperty().GetSpecificEnemySetOfTheRoom().enemies;
        for (int i = 0; i < _enemySet.Count; i++)
        {
            CreateRandomSpawnPoint();
            var enemyCopy = Instantiate(_enemySet[i], _spawnPoint, Quaternion.identity);
            if(i == 0)
                enemyCopy.GetComponent<BasicBehavior>().canDropItem = true;
            enemyCopy.SetAssociatedRoomOfTheEnemy(_associatedRoom);

            var previousEnemyHealth = enemyCopy.GetEntityStats().GetSpecificModifiedStat(new Health()).GetModifiedStatValue();
            var previousEnemyAttackDamage = enemyCopy.GetEntityStats().GetSpecificModifiedStat(new AttackDamage()).GetModifiedStatValue();
            // The bonus is truncated to an int: health 15 at scale 0.3 gives 4.5, so 4 is added.
            enemyCopy.GetEntityStats().AddSpecificModifierToStat(new Modifier(new Health(), (int) (previousEnemyHealth * _healthModifier)));
            enemyCopy.GetEntityStats().AddSpecificModifierToStat(new Modifier(new AttackDamage(), (int) (previousEnemyAttackDamage * _attackDamageModifier)));

            // Sets the count to the full set size; each pass repeats it with the same value.
            _associatedRoom.SetEnemyCount(_enemySet.Count);
        }
    }
}

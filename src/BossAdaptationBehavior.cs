/*
 * Runs a staged boss fight in which the boss starts hidden and motionless while three waves of
 * enemies are spawned into its room. Each new wave starts only after the room's enemy count drops
 * to one or less. After the third wave the boss appears, patrols a triangle of checkpoints at
 * speed 12 with a pause at each, and starts its attack. The wave index _currentEnemySet is shared:
 * the spawning coroutine advances it when a wave ends, and Update reads it to choose the next
 * stage. _ownerRoom must be assigned before Start, which reads its position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossAdaptationBehavior : BasicBehavior, IEnemy
{
    public EntityStats entityStats;
    public SpriteRenderer spriteRendererOfTheBoss;
    /// <summary>
    /// Needs at least three entries, because waves read indices 0, 1 and 2.
    /// </summary>
    public List<EnemySet> enemySetsTheBossWillSpawn;
    public PatrollingPath pathToPatrolPrefab;
    public Checkpoint pathCheckpointPrefab;
    public BossAdaptationAttackSpawner attackSpawner;
    
    private Vector2 _direction;

    private RoomObject _ownerRoom;
    
    /// <summary>
    /// True while a wave coroutine runs, so Update cannot start a second wave in parallel.
    /// </summary>
    private bool _isSpawningEnemyWaves;

    private int _currentEnemySet;

    private float _timeBetweenMovement = 0.5f;

    private float _secondsBetweenEnemySpawn = 2f;

    private Vector2 _spawnPoint;
    
    private PatrollingPath _pathToPatrol;

    private int _currentAmountOfNormalEnemiesInTheRoom;

    private GameObject _player;
    
    private void Start()
    {
        Initialize();
        _player = PlayerMainController.Player;
        SetMovementSpeedOfTheBoss(0);
        spriteRendererOfTheBoss.enabled = false;
        // Wave 0 spawns here at the room's center; later waves overwrite this point in SpawnEnemy.
        _spawnPoint = _ownerRoom.transform.position;
        StartCoroutine(SpawnEnemySet());
        _pathToPatrol = Instantiate(pathToPatrolPrefab, _ownerRoom.transform.position,
            Quaternion.identity, transform);
        CreatePathForBossEnemy();

    }

    private void Update()
    {
        // Each spawned enemy raises the room count. Once the count falls to one or less, it is
        // reset to 1 and the next stage begins: indices 1 and 2 start waves, and index 3 reveals
        // the boss.
        if (_currentEnemySet == 1 && _ownerRoom.GetEnemyCount() <= 1 && !_isSpawningEnemyWaves)
        {
            _ownerRoom.SetEnemyCount(1);
            StartCoroutine(SpawnEnemySet());
        }
        else if (_currentEnemySet == 2 && _ownerRoom.GetEnemyCount() <= 1 && !_isSpawningEnemyWaves)
        {
            _ownerRoom.SetEnemyCount(1);
            StartCoroutine(SpawnEnemySet());
        }
        else if (_currentEnemySet == 3 && _ownerRoom.GetEnemyCount() <= 1 && !_isSpawningEnemyWaves)
        {
            _ownerRoom.SetEnemyCount(1);
            spriteRendererOfTheBoss.enabled = true;
            SetMovementSpeedOfTheBoss(12);
            StartStandardAttack();
            // Moving the index past 3 leaves no branch that can match, so the reveal happens only
            // once.
            _currentEnemySet++;
        }

        if (_player == null)
        {
            StopStandardAttack();
        }
        
    }

    /// <summary>
    /// Moves every physics step, but the speed stays 0 until the reveal, so the boss holds still
    /// while hidden.
    /// </summary>
    private void FixedUpdate()
    {
        MoveEnemy(_direction);
    }

    public override void DecrementRoomCount()
    {
        _ownerRoom.SetEnemyCount(_ownerRoom.GetEnemyCount() - 1);
    }

    public void IncrementRoomCount()
    {
        _ownerRoom.SetEnemyCount(_ownerRoom.GetEnemyCount() + 1);
    }

    public override void SetAssociatedRoomOfTheEnemy(RoomObject correspondingRoom)
    {
        _ownerRoom = correspondingRoom;
    }

    public override EntityStats GetEntityStats()
    {
        return entityStats;
    }
    
    protected override void MoveEnemy(Vector2 direction)
    {
        OwnBody.MovePosition(OwnBody.position + GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue()
            * Time.deltaTime * direction);
    }
    
    private Stat GetSpecificModifiedStat(IStatType statType)
    {
        foreach (var stat in entityStats.baseStats.Where(stat => stat.GetStatType().GetType() == statType.GetType()))
        {
            return new Stat(stat.GetStatType(), stat.GetModifiedStatValue(), stat.description);
        }

        throw new Exception();
    }

    public override void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent("Data_Set_3 processed");
    }

    public override void ModifyEntityStats(List<Modifier> modifiers)
    {
    }
    
    private void SetMovementSpeedOfTheBoss(int movementSpeed)
    {
        var statValue = GetEntityStats().GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue();
        GetEntityStats().AddSpecificModifierToStat(new Modifier(new MovementSpeed(), movementSpeed - statValue));
    }
    
    /// <summary>
    /// Chooses the spawn point by wave: wave 0 reuses the room center, wave 1 uses the player's
    /// position at that moment, and wave 2 uses a random point. Each spawned enemy is tied to the
    /// room and counted in it.
    /// </summary>
    private void SpawnEnemy(BasicBehavior enemyType)
    {
        if (_currentEnemySet == 1)
        {
            _spawnPoint = PlayerMainController.Player.GetComponent<Rigidbody2D>().position;
        }
        else if (_currentEnemySet == 2)
        {
            _spawnPoint = CreateRandomSpawnPoint();
        }
        
        var instance = Instantiate(enemyType, _spawnPoint, Quaternion.identity);
        IncrementRoomCount();
        instance.SetAssociatedRoomOfTheEnemy(_ownerRoom);
    }

    /// <summary>
    /// Waits two seconds before each enemy, so a wave of three enemies takes six seconds; the index
    /// advances only after the last spawn.
    /// </summary>
    private IEnumerator SpawnEnemySet()
    {
        _isSpawningEnemyWaves = true;
        foreach (var enemy in enemySetsTheBossWillSpawn[_currentEnemySet].enemies)
        {
            yield return new WaitForSeconds(_secondsBetweenEnemySpawn);
            SpawnEnemy(enemy);
        }

        _currentEnemySet++;
        _isSpawningEnemyWaves = false;
    }

    /// <summary>
    /// Places three checkpoints with IDs 0 to 2: two at 5 units left and right of the center and
    /// 2.7 above it, and one 2.7 below. The boss aims at checkpoint 0 first.
    /// </summary>
    private void CreatePathForBossEnemy()
    {
        var position = _ownerRoom.transform.position;
        var cornerOffset = new List<Vector2>
        {
            new(position.x - 5f, position.y + 2.7f),
            new(position.x + 5f, position.y + 2.7f),
            new(position.x + 0f, position.y - 2.7f),
        };

        for (var i = 0; i < cornerOffset.Count; i++)
        {
            var cornerCheckpointInstance = Instantiate(pathCheckpointPrefab, cornerOffset[i], Quaternion.identity);
            cornerCheckpointInstance.checkpointID = i;
            _pathToPatrol.AddCheckpointToPath(cornerCheckpointInstance);
        }
        _direction = ((Vector2)_pathToPatrol.GetPath()[0].transform.position - OwnBody.position).normalized;
        
    }

    /// <summary>
    /// The direction to the next checkpoint is fixed at the moment a checkpoint is entered, and IDs
    /// wrap: touching checkpoint 2 gives 3, which equals the count of 3, so the boss heads back to
    /// 0.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Checkpoint"))
        {
            var idOfNextPoint = collision.GetComponent<Checkpoint>().checkpointID + 1;
            if (idOfNextPoint == _pathToPatrol.GetPath().Count)
            {
                idOfNextPoint = 0;
            }

            var nextPoint =
                _pathToPatrol.GetPath().First(point => point.checkpointID == idOfNextPoint);
            StartCoroutine(WaitAtCheckpoint());


            _direction = ((Vector2)nextPoint.transform.position - OwnBody.position).normalized;
        }
    }

    /// <summary>
    /// Pauses the patrol for _timeBetweenMovement seconds by dropping the speed to 0, then restores
    /// it to 12.
    /// </summary>
    private IEnumerator WaitAtCheckpoint()
    {
        SetMovementSpeedOfTheBoss(0);
        yield return new WaitForSeconds(_timeBetweenMovement);
        SetMovementSpeedOfTheBoss(12);
    }

    /// <summary>
    /// Returns a random point within 4.7 units horizontally and 2.4 units vertically of the room
    /// center.
    /// </summary>
    private Vector2 CreateRandomSpawnPoint()
    {
        var xCoordinate = _ownerRoom.transform.position.x + UnityEngine.Random.Range(-4.7f, 4.7f);
        var yCoordinate = _ownerRoom.transform.position.y + UnityEngine.Random.Range(-2.4f, 2.4f);
        
        return new Vector2(xCoordinate, yCoordinate);
    }

    private void StartStandardAttack()
    {
        attackSpawner.StartStandardAttack(null);
    }

    private void StopStandardAttack()
    {
        attackSpawner.StopStandardAttack();
    }

    /// <summary>
    /// Returns a unit vector toward the player's Rigidbody2D, or zero when there is no player.
    /// </summary>
    public Vector2 CalculatePointOfAim()
    {
        Vector2 direction;
        if (_player != null)
        {
            var playerPosition = _player.GetComponent<Rigidbody2D>().position;
            var ownPosition = OwnBody.position;
            direction = (playerPosition - ownPosition).normalized;
        }
        else
        {
            direction = Vector2.zero;
        }
        return direction;
    }
    
}

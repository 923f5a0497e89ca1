/*
 * Moves an enemy back and forth between two checkpoints inside its room while it fires through a
 * patrolling attack spawner. Once SetAssociatedRoomOfTheEnemy has supplied the room, the next
 * FixedUpdate instantiates the path under this enemy. It places checkpoint 0 at the enemy and
 * checkpoint 1 at a random room point at least 4 units away. From then on, each Checkpoint trigger
 * points the enemy at the next checkpoint ID. Attacking starts in Start and stops once the player
 * reference is gone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PatrolBehavior : BasicBehavior
{
    private readonly int _minimumDistanceOfTheCheckpoints = 4;
    public PatrolingEnemyAttackSpawner attackSpawner;
    public EntityStats entityStats;
    public PatrollingPath pathToPatrolPrefab;
    public Checkpoint pathCheckpointPrefab;
    private RoomObject _ownerRoom;
    private Vector2 _direction;
    private PatrollingPath _pathToPatrol;
    private bool _created;
    private GameObject _player;

    private void Start()
    {
        Initialize();
        _player = PlayerMainController.Player;
        StartStandardAttack();
    }

    private void FixedUpdate()
    {
        // _created limits path creation to one run. Movement still runs every step, with a zero
        // direction until the path exists.
        if (!_created && _ownerRoom != null)
        {
            _pathToPatrol = Instantiate(pathToPatrolPrefab, _ownerRoom.transform.position, Quaternion.identity,
                transform);
            CreateCheckpointsForPath();
            // Normalizes the world position of the path's first entry, which is a vector from the
            // world origin. The first checkpoint trigger replaces it with a heading toward the
            // next checkpoint.
            _direction = _pathToPatrol.GetPath()[0].transform.position.normalized;
            _created = true;
        }

        if (_player == null)
        {
            StopStandardAttack();
        }

        MoveEnemy(_direction);
    }

    public override void SetAssociatedRoomOfTheEnemy(RoomObject belongingRoom)
    {
        _ownerRoom = belongingRoom;
    }

    public override EntityStats GetEntityStats()
    {
        return entityStats;
    }

    protected override void MoveEnemy(Vector2 direction)
    {
        // Inside FixedUpdate, Time.deltaTime equals the fixed step, so speed 3 with a 0.02 second
        // step moves 0.06 units per step.
        OwnBody.MovePosition(OwnBody.position + GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue() *
            Time.deltaTime * direction);
    }

    public override void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent("UDP Diversion bypassed!");
    }

    public override void ModifyEntityStats(List<Modifier> modifiers)
    {
    }

    public override void DecrementRoomCount()
    {
        _ownerRoom.SetEnemyCount(_ownerRoom.GetEnemyCount() - 1);
    }

    private void CreateCheckpointsForPath()
    {
        var firstCheckpoint = Instantiate(pathCheckpointPrefab, OwnBody.position, Quaternion.identity);
        firstCheckpoint.checkpointID = 0;
        _pathToPatrol.AddCheckpointToPath(firstCheckpoint);
        var creationPoint = CreateRandomSpawnPoint();
        // Retries until a random point lies at least the minimum distance from the first
        // checkpoint.
        while (!CheckIfPathPointsAreFarEnoughApart(firstCheckpoint.transform.position, creationPoint))
        {
            creationPoint = CreateRandomSpawnPoint();
        }

        var secondCheckpoint = Instantiate(pathCheckpointPrefab, creationPoint, Quaternion.identity);
        secondCheckpoint.checkpointID = 1;
        _pathToPatrol.AddCheckpointToPath(secondCheckpoint);
    }

    /// <summary>
    /// Returns a new Stat whose value is the first matching stat's modified value; a type absent
    /// from baseStats throws.
    /// </summary>
    private Stat GetSpecificModifiedStat(IStatType statType)
    {
        foreach (var stat in entityStats.baseStats.Where(stat => stat.GetStatType().GetType() == statType.GetType()))
        {
            return new Stat(stat.GetStatType(), stat.GetModifiedStatValue(), stat.description);
        }

        throw new System.Exception();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Checkpoint"))
        {
            // With two checkpoints, leaving ID 0 targets 1, and leaving ID 1 gives 2, which equals
            // the path count and so wraps to 0.
            var idOfNextPoint = collision.GetComponent<Checkpoint>().checkpointID + 1;
            if (idOfNextPoint == _pathToPatrol.GetPath().Count)
            {
                idOfNextPoint = 0;
            }

            // First throws if no checkpoint carries the wanted ID.
            var nextPoint = _pathToPatrol.GetPath().First(point =>
            {
                return point.checkpointID == idOfNextPoint;
            });
            _direction = (Vector2)nextPoint.transform.position - OwnBody.position;
            _direction = _direction.normalized;
        }
    }

    private void StartStandardAttack()
    {
        attackSpawner.StartStandardAttack(null);
    }

    private void StopStandardAttack()
    {
        attackSpawner.StopStandardAttack();
    }

    private Vector2 CreateRandomSpawnPoint()
    {
        var center = _ownerRoom.transform.position;
        // The offsets keep the point within 4.7 units horizontally and 2.4 units vertically of the
        // room center.
        var xOffset = Random.Range(-4.7f, 4.7f);
        var yOffset = Random.Range(-2.4f, 2.4f);
        return new Vector2(center.x + xOffset, center.y + yOffset);
    }

    private bool CheckIfPathPointsAreFarEnoughApart(Vector2 point1, Vector2 point2)
    {
        return Vector2.Distance(point1, point2) >= _minimumDistanceOfTheCheckpoints;
    }
}

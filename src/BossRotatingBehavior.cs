/*
 * Runs a boss that spins steadily and patrols a loop of four checkpoints near its room's corners,
 * attacking from Start onward. On the first physics step after its room is assigned, it builds the
 * path. It also places one immobile ranged enemy at each corner and adds each to the room's count.
 * A shadow object is moved every step to the boss position plus its starting offset. The attack
 * stops once the player object is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossRotatingBehavior : BasicBehavior, IEnemy
{
    public GameObject shadow;
    public EntityStats entityStats;
    public BossEnemyAttackSpawner attackSpawner;
    public PatrollingPath pathToPatrolPrefab;
    public Checkpoint pathCheckpointPrefab;
    public RangedBehavior rangedEnemyPrefab;

    /// <summary>
    /// The shadow's local position at Start, reused as a world-space offset on every step.
    /// </summary>
    private Vector3 _initialLocalPosition;
    
    private List<RangedBehavior> _cornerEnemies;
    
    private Vector2 _direction;

    private RoomObject _ownerRoom;
    
    private PatrollingPath _pathToPatrol;

    private bool _created;

    private List<Vector2> _cornerOffset;

    private List<Vector2> _cornerEnemyPosition;

    private int _attackSpeed;

    private GameObject _player;

    private void Start()
    {
        Initialize();
        _player = PlayerMainController.Player;
        StartStandardAttack();
        _cornerEnemies = new List<RangedBehavior>();
        _initialLocalPosition = shadow.transform.localPosition;

    }

    private void FixedUpdate()
    {
        // Building waits for _ownerRoom, so the room may be assigned after Start; _created limits
        // the build to a single run.
        if (!_created && _ownerRoom != null)
        {
            _pathToPatrol = Instantiate(pathToPatrolPrefab, _ownerRoom.transform.position,
                Quaternion.identity, transform);
            CreateCheckpointsForPath();
            // The boss heads first for checkpoint 0; later legs are set in OnTriggerEnter2D.
            _direction = ((Vector2)_pathToPatrol.GetPath()[0].transform.position - OwnBody.position).normalized;
            _created = true;

        }

        // The spawner is asked again on every step while it reports 0.
        if (_attackSpeed == 0)
        {
            _attackSpeed = attackSpawner.GetAttackSpeedOfTheBoss();
        }
        
        if (_player == null)
        {
            StopStandardAttack();
        }
        
        var rotation = new Vector3(0f, 0f, 1f);
        // Rotates 1.2 degrees about the z axis per physics step; with a 0.02 s fixed step, that is
        // 60 degrees per second.
        transform.Rotate(rotation, 1.2f);
        
        MoveEnemy(_direction);
        var currentPositionWithOffset = transform.position + _initialLocalPosition;
        shadow.transform.position = currentPositionWithOffset;
        shadow.transform.eulerAngles = new Vector3(0f, 0f, -transform.position.z);
    }
    
    public override void DecrementRoomCount()
    {
        _ownerRoom.SetEnemyCount(_ownerRoom.GetEnemyCount() - 1);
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

    /// <summary>
    /// Checkpoints run clockwise from the top-left at (-4.6, 2.7), (5, 2.3), (4.6, -2.7) and (-5,
    /// -2.3) relative to the room center. The enemies sit on the exact ±5, ±2.7 corners. Both lists
    /// must have the same length because they share one loop.
    /// </summary>
    private void CreateCheckpointsForPath()
    {
        var position = _ownerRoom.transform.position;
        _cornerOffset = new List<Vector2>
            {
                new(position.x - 4.6f, position.y + 2.7f),
                new(position.x + 5f, position.y + 2.3f),
                new(position.x + 4.6f, position.y - 2.7f),
                new(position.x - 5f, position.y - 2.3f)

            };

        _cornerEnemyPosition = new List<Vector2>
        {
            new(position.x - 5f, position.y + 2.7f),
            new(position.x + 5f, position.y + 2.7f),
            new(position.x + 5f, position.y - 2.7f),
            new(position.x - 5f, position.y - 2.7f)
        };
        
        for (int i = 0; i < _cornerOffset.Count; i++)
        {
            var cornerCheckpointInstance = Instantiate(pathCheckpointPrefab, _cornerOffset[i], Quaternion.identity);
            cornerCheckpointInstance.checkpointID = i;
            _pathToPatrol.AddCheckpointToPath(cornerCheckpointInstance);

            var cornerEnemyInstance = Instantiate(rangedEnemyPrefab, _cornerEnemyPosition[i], Quaternion.identity);
            cornerEnemyInstance.SetAssociatedRoomOfTheEnemy(_ownerRoom);
            _ownerRoom.SetEnemyCount(_ownerRoom.GetEnemyCount()+1);
            _cornerEnemies.Add(cornerEnemyInstance);
            // Adds the negative of the enemy's current movement speed, cancelling it so each
            // corner enemy stays where it is placed.
            cornerEnemyInstance.GetEntityStats().AddSpecificModifierToStat(new Modifier(new MovementSpeed(),
                -cornerEnemyInstance.GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue()));
            cornerEnemyInstance.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    
    /// <summary>
    /// Returns a new Stat with the modified value of the first base stat whose type class matches;
    /// it throws if none does.
    /// </summary>
    private Stat GetSpecificModifiedStat(IStatType statType)
    {
        foreach (var stat in entityStats.baseStats.Where(stat => stat.GetStatType().GetType() == statType.GetType()))
        {
            return new Stat(stat.GetStatType(), stat.GetModifiedStatValue(), stat.description);
        }
        
        throw new Exception();
    }
    
    /// <summary>
    /// IDs wrap at the path's count, so after checkpoint 3 the boss heads for 0 again. The
    /// direction is computed from the current position when the trigger fires.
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
            _direction = ((Vector2)nextPoint.transform.position - OwnBody.position).normalized;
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

    public override void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent("Data_Set_1 processed");
    }

    public override void ModifyEntityStats(List<Modifier> modifiers)
    {
    }
}

/*
 * Runs a boss that steers by CheckForTargetPosition each physics step and changes behavior in
 * phases as its health falls below three quarters, half and a quarter of its starting value. The
 * first phase starts the spawner's attack. Each phase replaces the spawner's modifier list, and
 * the later two also raise the boss's movement speed. When the player object is gone, the boss
 * stops attacking and heads back to its room's center. It halts for good once it is within 0.1
 * units of that center.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossAINetBehavior : BasicBehavior, IEnemy
{
    public EntityStats entityStats;
    public BossAInetAttackSpawner attackSpawner;
    
    private Vector2 _direction;

    private RoomObject _ownerRoom;

    /// <summary>
    /// Health read at Start and used as the reference for every phase limit; a starting value of
    /// 100 gives limits of 75, 50 and 25.
    /// </summary>
    private float _health;

    private GameObject _player;

    private bool _stage = true;

    private bool _hasPassedHalfHealth;

    private bool _isAttacking;

    /// <summary>
    /// Once set, this is never cleared, so the boss stays still for the rest of its life.
    /// </summary>
    private bool _hasReturnToItsOriginalPosition;

    private bool _isTouchingPlayer;

    private void Start()
    {
        Initialize();
        _player = PlayerMainController.Player;
        // Movement speed is forced to 0, so the boss does not walk until the half-health phase
        // sets it to 2.
        SetMovementSpeedOfTheBoss(0);
        _health = entityStats.GetSpecificModifiedStat(new Health()).value;
    }

    private void FixedUpdate()
    {
        _direction = CheckForTargetPosition();

        // _stage flips at each phase so every branch fires once, in order: true→false at 75%,
        // false→true at 50%, true→false at 25%. If health drops past several limits in one step,
        // the skipped branches run one a step, in order, so the attack still starts.
        if (entityStats.GetSpecificModifiedStat(new Health()).value <= (_health * 0.75f) &&
            _stage && !_hasPassedHalfHealth)
        {
            // Only this first phase starts the attack; the later phases just change its modifiers
            // and the boss's speed.
            StartStandardAttack();
            List<Modifier> modifierList = new List<Modifier>
            {
                new(new AttackSpeed(), 1),
                new(new ProjectileVelocity(), 5)
            };
            attackSpawner.SetModifierList(modifierList);
            _stage = false;
        }
        else if (entityStats.GetSpecificModifiedStat(new Health()).value <= _health / 2 && !_stage && 
                 !_hasPassedHalfHealth)
        {
            _stage = true;
            _hasPassedHalfHealth = true;
            SetMovementSpeedOfTheBoss(2);
            List<Modifier> modifierList = new List<Modifier>
            {
                new(new AttackSpeed(), 3),
                new(new ProjectileVelocity(), 6)
            };
            attackSpawner.SetModifierList(modifierList);
        }
        else if (entityStats.GetSpecificModifiedStat(new Health()).value <= _health / 4 && _stage)
        {
            // This is reached only after the half-health phase has set _stage back to true.
            // Setting it false here leaves no branch able to fire again, since the first two need
            // _hasPassedHalfHealth to be false.
            _stage = false;
            SetMovementSpeedOfTheBoss(4);
            List<Modifier> modifierList = new List<Modifier>
            {
                new(new AttackSpeed(), 5),
                new(new ProjectileVelocity(), 8)
            };
            attackSpawner.SetModifierList(modifierList);
        }

        if (_player == null)
        {
            // This overrides the direction computed at the top of the method and sends the boss
            // toward the room's center instead.
            _direction = ((Vector2)_ownerRoom.transform.position - OwnBody.position).normalized;

            if (_isAttacking)
            {
                StopStandardAttack();
            }

            // Being within 0.1 units of the center counts as arrived, and movement is skipped from
            // then on.
            if ((OwnBody.position - (Vector2)_ownerRoom.transform.position).magnitude <= 0.1f)
            {
                _hasReturnToItsOriginalPosition = true;
            }
        }
        
        if (!_hasReturnToItsOriginalPosition)
        {
            MoveEnemy(_direction);
        }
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

    /// <summary>
    /// Does nothing while the boss touches the player. Otherwise it clears the velocity so
    /// collision pushes add no drift, then steps by speed times Time.deltaTime, which is the fixed
    /// step inside FixedUpdate: speed 2 with a 0.02 s step moves 0.04 units.
    /// </summary>
    protected override void MoveEnemy(Vector2 direction)
    {
        if (!_isTouchingPlayer)
        {
            OwnBody.velocity = Vector3.zero;
            OwnBody.MovePosition(OwnBody.position + GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue()
                                                  * Time.deltaTime * direction);
        }
    }
    
    /// <summary>
    /// Returns a new Stat holding the modified value of the first base stat whose type class
    /// matches the argument's; it throws if none matches.
    /// </summary>
    private Stat GetSpecificModifiedStat(IStatType statType)
    {
        foreach (var stat in entityStats.baseStats.Where(stat => stat.GetStatType().GetType() == statType.GetType()))
        {
            return new Stat(stat.GetStatType(), stat.GetModifiedStatValue(), stat.description);
        }
        
        throw new Exception();
    }
    
    private void StartStandardAttack()
    {
        attackSpawner.StartStandardAttack(null);
        _isAttacking = true;
    }
    
    private void StopStandardAttack()
    {
        attackSpawner.StopStandardAttack();
        _isAttacking = false;
    }
    
    /// <summary>
    /// Returns a unit vector from the boss to the player's Rigidbody2D; with no player, it stops
    /// the attack and returns zero.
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
            StopStandardAttack();
            direction = Vector2.zero;
        }
        return direction;
    }
    
    /// <summary>
    /// Adds a modifier equal to the target minus the current modified speed: a current speed of 2
    /// and a target of 4 give a modifier of +2.
    /// </summary>
    private void SetMovementSpeedOfTheBoss(int movementSpeed)
    {
        var statValue = GetEntityStats().GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue();
        GetEntityStats().AddSpecificModifierToStat(new Modifier(new MovementSpeed(), movementSpeed - statValue));
    }

    public override void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent("Data_Set_2 processed");
    }

    public override void ModifyEntityStats(List<Modifier> modifiers)
    {
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            _isTouchingPlayer = true;
        }    
    }
    
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            _isTouchingPlayer = false;
        }    
    }
}

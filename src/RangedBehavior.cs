/*
 * Keeps a ranged enemy within a distance band from its target and supplies the aim for its attack
 * spawner. Update refreshes the movement direction from CheckForTargetPosition. FixedUpdate moves
 * along that direction while the player exists and otherwise stops the attack. CalculatePointOfAim
 * returns the unit vector from this enemy to the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RangedBehavior : BasicBehavior
{
    public EntityStats entityStats;

    public RangedEnemyAttackSpawner attackSpawner;
    private Vector2 _direction;
    private RoomObject _ownerRoom;
    private GameObject _player;

    private void Start()
    {
        Initialize();
        _player = PlayerMainController.Player;
        StartStandardAttack();
    }
    
    private void Update()
    {
        _direction = CheckForTargetPosition();
    }

    private void FixedUpdate()
    {
        if (_player != null)
        {
            MoveEnemy(_direction);
        }
        else
        {
            StopStandardAttack();
        }
    }

    public override void SetAssociatedRoomOfTheEnemy(RoomObject belongingRoom)
    {
        _ownerRoom = belongingRoom;
    }
    public override EntityStats GetEntityStats()
    {
        return entityStats;
    }

    public override void DecrementRoomCount()
    {
        _ownerRoom.SetEnemyCount(_ownerRoom.GetEnemyCount() - 1);
    }
    
    public RoomObject GetRoomOfTheEnemy()
    {
        return _ownerRoom;
    }

    protected override void MoveEnemy(Vector2 direction)
    {
        // Beyond 5 units the enemy moves along the direction, under 4 it moves against it, and
        // between 4 and 5 it holds still; at distance 6 it closes in, and at 3 it backs off.
        if (GetDistanceToTarget() > 5f)
        {
            OwnBody.MovePosition(OwnBody.position + GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue() * Time.deltaTime * direction);
        }
        else if (GetDistanceToTarget() < 4f)
        {
            OwnBody.MovePosition(OwnBody.position - GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue() * Time.deltaTime * direction);
        }
    }
    
    public override void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent("Man in the Middle!");
    }
    
    public override void ModifyEntityStats(List<Modifier> modifiers)
    {
    }

    /// <summary>
    /// Returns a new Stat copying the first matching stat's modified value; a type absent from
    /// baseStats throws.
    /// </summary>
    public Stat GetSpecificModifiedStat(IStatType statType)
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
    }

    private void StopStandardAttack()
    {
        attackSpawner.StopStandardAttack();
    }
    
    public Vector2 CalculatePointOfAim()
    {
        if (_player != null)
        {
            Vector2 playerPosition = _player.GetComponent<Rigidbody2D>().position;
            Vector2 thisPosition = OwnBody.position;
            Vector2 direction = (playerPosition - thisPosition).normalized;
            return direction;
        }
        // Without a player, it stops the attack loop and returns a zero vector as the aim.
        StopStandardAttack();
        return Vector2.zero;
    }
}

/*
 * Moves an enemy in alternating intervals. In one interval it stands still while its direction
 * follows CheckForTargetPosition; in the next it moves in the last direction it took, without
 * re-aiming. An endless coroutine flips _isDashing and then waits, with both interval lengths
 * taken from the Cooldown stat. Contact with the player pauses movement.
 */
using System.Collections;
using UnityEngine;

public class DashingBehavior : BasicBehavior
{
    /// <summary>
    /// Starts true, but the coroutine flips it to false on its first run, so the first full
    /// interval is a still one.
    /// </summary>
    private bool _isDashing = true;
    
    private float _dashDuration;
    
    private float _chaseDuration;

    private const bool AlternateBetweenBehavior = true;

    private Vector2 _direction;

    private Coroutine _dashBehavior;

    private RoomObject _ownerRoom;

    private GameObject _player;

    private bool _isTouchingPlayer;

    public EntityStats entityStats;
    
    private void Start()
    {
        Initialize();
        _player = PlayerMainController.Player;
        _dashDuration = entityStats.GetSpecificModifiedStat(new Cooldown()).GetModifiedStatValue();
        _chaseDuration = entityStats.GetSpecificModifiedStat(new Cooldown()).GetModifiedStatValue();
    }

    private void Update()
    {
        // Aim is frozen while dashing, so a dash keeps the direction held when it began.
        if (!_isDashing)
        {
            _direction = CheckForTargetPosition();
        }
    }

    private void FixedUpdate()
    {
        if (_player != null)
        {
            MoveEnemy(_direction);
        }
    }

    public override void SetAssociatedRoomOfTheEnemy(RoomObject correspondingRoom)
    {
        _ownerRoom = correspondingRoom;
    }

    public override EntityStats GetEntityStats()
    {
        return entityStats;
    }

    public override void DecrementRoomCount()
    {
        _ownerRoom.SetEnemyCount(_ownerRoom.GetEnemyCount() - 1);
    }

    protected override void MoveEnemy(Vector2 direction)
    {
        if (_isDashing)
        {
            MoveToPlayer(direction);
        }
        // Started on the first move; the coroutine then runs for the enemy's whole lifetime.
        if (_dashBehavior == null)
        {
            _dashBehavior = StartCoroutine(ChangeBehavior());
        }
    }

    public override void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent("Anti-Virus bypassed!");
    }

    public override void ModifyEntityStats(System.Collections.Generic.List<Modifier> modifiers)
    {
    }

    public RoomObject GetRoomOfTheEnemy()
    {
        return _ownerRoom;
    }

    private IEnumerator ChangeBehavior()
    {
        while (AlternateBetweenBehavior)
        {
            yield return DashAndChase();
        }
    }

    /// <summary>
    /// Skips the step while touching the player, and clears the velocity so collision pushes do not
    /// make the body drift.
    /// </summary>
    private void MoveToPlayer(Vector2 direction)
    {
        if (!_isTouchingPlayer)
        {
            OwnBody.velocity = Vector3.zero;
            OwnBody.MovePosition(OwnBody.position + entityStats.GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue()
                                                      * Time.deltaTime * direction);
        }
    }

    /// <summary>
    /// Flips the flag and returns the wait for the phase just entered. With a Cooldown of 2, the
    /// first call sets _isDashing to false and waits 2 s, and the next call sets it to true and
    /// waits another 2 s.
    /// </summary>
    private WaitForSeconds DashAndChase()
    {
        float waitTime;
        if (_isDashing)
        {
            waitTime = _dashDuration;
            _isDashing = false;
        }
        else
        {
            waitTime = _chaseDuration;
            _isDashing = true;
        }
        return new WaitForSeconds(waitTime);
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

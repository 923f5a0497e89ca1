/*
 * Base class for enemy behaviours. Subclasses call Initialize to cache the player and both
 * rigidbodies, then use CheckForTargetPosition and GetDistanceToTarget to steer. Room bookkeeping,
 * stats and movement are left to the subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BasicBehavior : MonoBehaviour, IEnemy
{
    private Vector2 _movement;

    private GameObject _target;
    private Rigidbody2D _targetBody;
    protected Rigidbody2D OwnBody;
    public Droppables droppableItems;
    public bool canDropItem = false;

    public abstract void DecrementRoomCount();
    public abstract void SetAssociatedRoomOfTheEnemy(RoomObject correspondingRoom);

    /// <summary>
    /// Must run before the helpers below, because they read _targetBody and OwnBody. Freezing
    /// rotation keeps collisions from spinning the body.
    /// </summary>
    protected void Initialize()
    {
        _target = PlayerMainController.Player;
        _targetBody = _target.GetComponent<Rigidbody2D>();
        OwnBody = GetComponent<Rigidbody2D>();
        OwnBody.freezeRotation = true;
    }

    protected Vector2 CheckForTargetPosition()
    {
        // Unity's overloaded null check also treats a destroyed player as null, so in that case
        // the enemy gets a zero direction and stands still.
        if (_target != null)
        {
            _movement = (_targetBody.position - OwnBody.position).normalized;
        }
        else
        {
            _movement = new Vector2(0, 0);
        }

        return _movement;
    }

    protected float GetDistanceToTarget()
    {
        return (_targetBody.position - OwnBody.position).magnitude;
    }

    public abstract EntityStats GetEntityStats();
    protected abstract void MoveEnemy(Vector2 direction);
    public abstract void ActionToCommandPrompt();
    public abstract void ModifyEntityStats(List<Modifier> modifiers);


}

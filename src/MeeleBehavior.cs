/*
 * Chases by CheckForTargetPosition: every frame it takes the direction and turns to face it. Every
 * physics step it moves along that direction, unless it touches the player or no player remains.
 */
using System.Linq;
using UnityEngine;

public class MeeleBehavior : BasicBehavior
{
    public EntityStats entityStats;

    private Vector2 _direction;

    private RoomObject _ownerRoom;

    private GameObject _player;

    /// <summary>
    /// Set and cleared only by contacts with objects tagged Player.
    /// </summary>
    private bool _isTouchingPlayer;

    private void Start()
    {
        Initialize();
        _player = PlayerMainController.Player;
    }

    private void Update()
    {
        _direction = CheckForTargetPosition();
        // Atan2 gives the heading in degrees, and subtracting 90 turns the object's local up axis
        // onto that heading; a direction straight right (angle 0) yields -90.
        var angle = Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg;
        transform.rotation =
            Quaternion.AngleAxis(angle - 90, Vector3.forward);
    }

    private void FixedUpdate()
    {
        if (_player != null)
        {
            MoveEnemy(_direction);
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

    /// <summary>
    /// Step length is the modified speed times Time.deltaTime; the velocity is cleared first so
    /// collision pushes do not add drift.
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

    public override void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent("Fixed Bug!");
    }

    public override void ModifyEntityStats(System.Collections.Generic.List<Modifier> modifiers)
    {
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
        
        throw new System.Exception();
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

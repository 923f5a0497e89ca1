/*
 * A projectile that flies in a straight line: HandleAttack sets its Rigidbody2D velocity from the
 * given direction and its ProjectileVelocity stat, and the object destroys itself once the player
 * reference is gone or while it touches an object carrying an EdgeCollider2D. The rigidbody is
 * fetched in Awake, which runs during Instantiate, so it is ready when a spawner calls
 * HandleAttack.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicEnemyAttack : Attack, ILinearTrajectoryAttack
{
    private Rigidbody2D _basicAttackRigidBody2D;
    [SerializeField] private EntityStats entityStats;
    private GameObject _player;

    private void Awake()
    {
        _basicAttackRigidBody2D = gameObject.GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        _player = PlayerMainController.Player;
    }

    private void Update()
    {
        if (_player == null)
        {
            Destroy(gameObject);
        }
    }

    public override void HandleAttack(Vector2 shootingDirection)
    {
        SetTrajectory(shootingDirection);
    }

    public override EntityStats GetEntityStats()
    {
        return entityStats;
    }

    private void SetTrajectory(Vector2 direction)
    {
        // The direction is not normalized here, so its length scales the speed: direction (0.6,
        // 0.8) with velocity 5 gives (3, 4).
        _basicAttackRigidBody2D.velocity =
            direction * entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue();
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.TryGetComponent(out EdgeCollider2D floorCollider))
        {
            Destroy(gameObject);
        }
    }

    public override void ModifyEntityStats(List<Modifier> modifiers)
    {
        foreach (var stat in entityStats.baseStats)
        {
            foreach (var modifier in modifiers)
            {
                // Stat types match by runtime type, so every modifier of a matching type is added;
                // an empty list leaves the stats unchanged.
                if (stat.GetStatType().GetType() == modifier.StatType.GetType())
                {
                    stat.AddStatModifier(modifier);
                }
            }
        }
    }
}

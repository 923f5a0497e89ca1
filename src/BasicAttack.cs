/*
 * Straight-line projectile: HandleAttack sets the Rigidbody2D velocity once from the aim direction
 * and the modified projectile velocity stat, physics then carries it, and contact with any edge
 * collider destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicAttack : Attack, ILinearTrajectoryAttack
{
    private Rigidbody2D _basicAttackRigidBody2D;

    [SerializeField]
    private EntityStats entityStats;

    private void Awake()
    {
        _basicAttackRigidBody2D = gameObject.GetComponent<Rigidbody2D>();
    }

    public override void HandleAttack(Vector2 shootingDirection)
    {
        SetTrajectory(shootingDirection);
    }

    public override EntityStats GetEntityStats()
    {
        return entityStats;
    }

    public override void ModifyEntityStats(List<Modifier> modifiers)
    {
        foreach (var baseType in entityStats.baseStats)
        {
            foreach (var changeType in modifiers)
            {
                // Types match by runtime class, so every modifier is added to every base stat of
                // the same class, once per matching pair.
                if (baseType.GetStatType().GetType() == changeType.StatType.GetType())
                {
                    baseType.AddStatModifier(changeType);
                }
            }
        }
    }

    private void SetTrajectory(Vector2 direction)
    {
        // Speed is the stat times the direction's length, e.g. direction (0, 1) with stat 8 gives
        // velocity (0, 8).
        _basicAttackRigidBody2D.velocity = direction * entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue();
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.TryGetComponent(out EdgeCollider2D edgeCollider2D))
        {
            Destroy(gameObject);
        }
    }
}

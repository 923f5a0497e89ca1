/*
 * One side pellet of a spread shot: HandleAttack turns it to the aim and sets its velocity 11.25
 * degrees counter-clockwise of the aim at exactly the projectile velocity stat's speed, and each
 * physics step keeps the shadow at its starting offset. Edge collider contact destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotgunAttack1 : Attack, IShotgun
{
    public GameObject shadow;
    private Vector3 _initialLocalPosition;

    private Rigidbody2D _basicAttackRigidBody2D;

    [SerializeField]
    private EntityStats entityStats;

    private void Awake()
    {
        _basicAttackRigidBody2D = gameObject.GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        _initialLocalPosition = shadow.transform.localPosition;
    }

    private void FixedUpdate()
    {
        // The offset is added unrotated, so the shadow's world displacement never changes with the
        // pellet's rotation.
        var shadowPosition = transform.position + _initialLocalPosition;
        shadow.transform.position = shadowPosition;
        shadow.transform.eulerAngles = new Vector3(0, 0, -transform.position.z);
    }

    public override void HandleAttack(Vector2 shootingDirection)
    {
        SetTrajectory(shootingDirection);
    }

    public override void ModifyEntityStats(List<Modifier> modifiers)
    {
        foreach (var baseType in entityStats.baseStats)
        {
            foreach (var changeType in modifiers)
            {
                if (baseType.GetStatType().GetType() == changeType.StatType.GetType())
                {
                    baseType.AddStatModifier(changeType);
                }
            }
        }
    }

    public override EntityStats GetEntityStats()
    {
        return entityStats;
    }

    private void SetTrajectory(Vector2 direction)
    {
        var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // Plus 90 turns the transform's down axis onto the aim, not onto the deflected path.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle + 90));
        var newDirection = Quaternion.Euler(0, 0, 22.5f) * direction;
        // Both vectors share a length, so their normalized sum is the bisector, 11.25 degrees off
        // aim; e.g. aim (1, 0) gives about (0.98, 0.20).
        _basicAttackRigidBody2D.velocity = (direction + (Vector2)newDirection).normalized * entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue();
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.TryGetComponent(out EdgeCollider2D edgeCollider2D))
        {
            Destroy(gameObject);
        }
    }
}

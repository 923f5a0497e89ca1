/*
 * Accelerating projectile with a shadow: HandleAttack points the rocket along the shot and sets
 * velocity to the current speed factor times the projectile velocity stat, then each physics step
 * grows factor and velocity until the factor reaches 1.4. The shadow is kept at its starting
 * offset, and touching an edge collider destroys the rocket.
 */
using System.Collections.Generic;
using UnityEngine;

public class RocketAttack : Attack, IAcceleration
{
    public GameObject shadow;
    private Vector3 _initialLocalPosition;
    private float _increaseInPercent;
    private const float InitialValue = 0.75f;
    private const float AccelerationRate = 1.15f;

    private Rigidbody2D _basicAttackRigidBody2D;

    [SerializeField]
    private EntityStats entityStats;

    private void Awake()
    {
        _increaseInPercent = InitialValue;
        _basicAttackRigidBody2D = gameObject.GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        _initialLocalPosition = shadow.transform.localPosition;
    }

    private void FixedUpdate()
    {
        if (_increaseInPercent < 1.4f)
        {
            // Time.deltaTime inside FixedUpdate is the fixed step; at 0.02 s each step multiplies
            // by 1.023, e.g. 0.75 to about 0.767, reaching 1.4 after about 28 steps.
            _increaseInPercent += _increaseInPercent * AccelerationRate * Time.deltaTime;
            // Velocity grows by the same ratio as the factor, so speed stays factor times projectile velocity.
            _basicAttackRigidBody2D.velocity *= 1 + AccelerationRate * Time.deltaTime;
        }
        // The start offset is added unrotated, so the shadow keeps one world displacement however
        // the rocket turns.
        var shadowPosition = transform.position + _initialLocalPosition;
        shadow.transform.position = shadowPosition;
        shadow.transform.eulerAngles = new Vector3(0, 0, -transform.position.z);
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
                if (baseType.GetStatType().GetType() == changeType.StatType.GetType())
                {
                    baseType.AddStatModifier(changeType);
                }
            }
        }
    }

    private void SetTrajectory(Vector2 direction)
    {
        var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // Minus 90 turns the transform's up axis onto the shot, since Atan2 measures from +x; e.g.
        // (0, 1) gives 90, so rotation 0.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle - 90));
        // The factor is read at call time, so a shot fired before any physics step starts at 0.75
        // of the stat speed.
        _basicAttackRigidBody2D.velocity = _increaseInPercent * entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue() * direction;
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.TryGetComponent(out EdgeCollider2D edgeCollider2D))
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Wavy missile aimed at the mouse, swaying opposite to SinCoAttack_1: HandleAttack stores the unit
 * vector from the missile to the cursor, ignoring its argument, and each frame Update moves the
 * body a fixed step along it plus a cosine-weighted sideways step. Frequency, amplitude and
 * forward step come from the projectile velocity stat once in Start. Until HandleAttack runs the
 * direction is zero and the missile stays put.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class SinCoAttack_2 : Attack, IWavy
{
    private float _cycle;
    private float _frequency;
    private float _amplitude;
    private float _missileTravelingSpeed;
    private Vector2 _direction;

    private Rigidbody2D _sinCoRigidBody2D;
    
    [SerializeField]
    private EntityStats entityStats;

    public void Start()
    {
        _sinCoRigidBody2D = gameObject.GetComponent<Rigidbody2D>();
        // E.g. stat 10: the cycle gains 10 radians per second, the sideways scale is 0.1 and the
        // forward step 0.2 units per Update call.
        _frequency = entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue();
        _amplitude = entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue() * 0.01f;
        _missileTravelingSpeed = entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue() * 0.02f;
    }

    private void Update()
    {
        _cycle += Time.deltaTime * _frequency;
        // The sideways vector (-dir.y, dir.x) is the counter-clockwise normal; e.g. aim (1, 0)
        // gives (0, amplitude times cos).
        _sinCoRigidBody2D.MovePosition(_sinCoRigidBody2D.position + new Vector2(_missileTravelingSpeed * _direction.x, _missileTravelingSpeed * _direction.y) + _amplitude * new Vector2(_direction.y * -Mathf.Cos(_cycle), _direction.x * Mathf.Cos(_cycle)));
    }

    public override void HandleAttack(Vector2 shootingDirection)
    {
        Vector3 mouseCoordinatesInPixels = Mouse.current.position.ReadValue();
        mouseCoordinatesInPixels.z = 10;
        Vector2 mouseCoordinatesInWorld = PlayerMainController.MainCamera.ScreenToWorldPoint(mouseCoordinatesInPixels);
        // The origin is the missile's own position, not the player's.
        Vector2 playerTransformLocal = transform.position;
        // A cursor exactly on the missile gives a zero vector, which normalizes to zero.
        _direction = (mouseCoordinatesInWorld - playerTransformLocal).normalized;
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

    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.TryGetComponent(out EdgeCollider2D edgeCollider2D))
        {
            Destroy(gameObject);
        }
    }
}

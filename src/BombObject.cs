/*
 * Moves a single bomb in a straight line away from the detonation point and removes it when it
 * touches an edge collider. SetParameters sets its direction, rotation, stats and starting offset.
 * FixedUpdate then advances it each physics step, using the ProjectileVelocity stat from the stats
 * it was given.
 */
using UnityEngine;

public class BombObject : MonoBehaviour
{
    private float _angle;
    private const float Radius = 1f;
    private float _spawnAngleDegrees;
    private Rigidbody2D _bombRigidBody2d;

    [SerializeField] private EntityStats entityStats;

    private void Awake()
    {
        _bombRigidBody2d = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // Each step moves velocity × 0.01 units along the angle; a velocity of 5 gives 0.05 units
        // per physics step.
        var x = _bombRigidBody2d.position.x + Mathf.Cos(_angle) * entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue() * 0.01f;
        var y = _bombRigidBody2d.position.y + Mathf.Sin(_angle) * entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue() * 0.01f;
        _bombRigidBody2d.MovePosition(new Vector2(x, y));
    }

    public void SetParameters(float spawnAngleDegrees, EntityStats stats, Vector2 detonationPosition)
    {
        // Subtracting 90 degrees turns the object's local up axis onto the direction of travel.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, spawnAngleDegrees - 90));
        entityStats = stats;
        _spawnAngleDegrees = spawnAngleDegrees;
        // Converted to radians because Mathf.Cos and Mathf.Sin take radians.
        _angle = _spawnAngleDegrees * Mathf.PI / 180f;
        _bombRigidBody2d.MovePosition(detonationPosition);
        // The start point lies Radius (one unit) out from the detonation point along the
        // direction.
        var x = detonationPosition.x + Mathf.Cos(_angle) * Radius;
        var y = detonationPosition.y + Mathf.Sin(_angle) * Radius;
        _bombRigidBody2d.MovePosition(new Vector2(x, y));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other is EdgeCollider2D)
        {
            Destroy(gameObject);
        }
    }
}

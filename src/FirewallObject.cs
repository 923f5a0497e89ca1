/*
 * Orbits an object around the player: SetParameters converts a spawn angle to radians and derives
 * a per-step angle change from the velocity stat, and each physics step puts it on a unit circle
 * around the player's body. Before SetParameters both values are zero, so it sits at the player's
 * right.
 */
using UnityEngine;

public class FirewallObject : MonoBehaviour
{
    private float _angle;
    private float _angleVelocity;
    private float _spawnAngleDegrees;
    private const float Radius = 1f;

    private Rigidbody2D _playerRigidBody2d;
    private Rigidbody2D _firewallRigidBody2d;

    [SerializeField]
    private EntityStats entityStats;

    private void Start()
    {
        _playerRigidBody2d = PlayerMainController.Player.GetComponent<Rigidbody2D>();
        _firewallRigidBody2d = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        // Spins 200 degrees every rendered frame.
        transform.Rotate(0f, 0f, 200f);
    }

    private void FixedUpdate()
    {
        _firewallRigidBody2d.MovePosition(_playerRigidBody2d.position);
        var x = _playerRigidBody2d.position.x + Mathf.Cos(_angle) * Radius;
        var y = _playerRigidBody2d.position.y + Mathf.Sin(_angle) * Radius;
        _firewallRigidBody2d.MovePosition(new Vector2(x, y));
        // Subtracting turns clockwise; e.g. stat 4 at a 0.02 s fixed step moves 0.4 radians per
        // step.
        _angle -= _angleVelocity;
    }

    public void SetParameters(float spawnAngleDegrees, EntityStats stats)
    {
        entityStats = stats;
        _spawnAngleDegrees = spawnAngleDegrees;
        _angle = _spawnAngleDegrees * Mathf.PI / 180;
        _angleVelocity = 5 * entityStats.GetSpecificModifiedStat(new ProjectileVelocity()).GetModifiedStatValue() * Time.fixedDeltaTime;
    }
}

/*
 * Laser that stays on the player and turns toward the mouse: HandleAttack only recomputes the
 * target angle from the cursor, while each frame Update snaps the body to the player's position
 * and eases its rotation toward that angle.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class LaserAttack : Attack, IContinuousLaser
{
    private readonly float _speed = 90f;

    private Rigidbody2D _laserRigidbody2D;
    private Rigidbody2D _playerRigidbody2D;
    private float _angle;

    [SerializeField]
    private EntityStats entityStats;

    private void Awake()
    {
        _laserRigidbody2D = gameObject.GetComponent<Rigidbody2D>();
        _playerRigidbody2D = PlayerMainController.Player.GetComponent<Rigidbody2D>();
        _laserRigidbody2D.angularVelocity = Mathf.Clamp(_laserRigidbody2D.angularVelocity, -1, 1);
    }

    private void Update()
    {
        _laserRigidbody2D.position = _playerRigidbody2D.position;
        var adaptiveTurnSpeed = _speed * Time.deltaTime;
        // LerpAngle clamps the fraction to 1, so at 90 fps or slower the laser jumps straight to
        // the target; e.g. 120 fps gives 0.75 of the way.
        _laserRigidbody2D.MoveRotation(Mathf.LerpAngle(_laserRigidbody2D.rotation, _angle, adaptiveTurnSpeed));
    }

    private void UpdateLaserAngle()
    {
        Vector3 mouseCoordinatesInPixels = Mouse.current.position.ReadValue();
        mouseCoordinatesInPixels.z = 10;
        Vector2 mouseCoordinatesInWorld = PlayerMainController.MainCamera.ScreenToWorldPoint(mouseCoordinatesInPixels);
        Vector2 playerTransformLocal = transform.position;
        // Vector2.Angle is unsigned, 0 to 180, so cursors below the laser are mirrored into 180 to
        // 360; e.g. straight below gives 90, which becomes 270.
        _angle = Vector2.Angle(Vector2.right, mouseCoordinatesInWorld - playerTransformLocal);
        if (mouseCoordinatesInWorld.y < playerTransformLocal.y)
        {
            _angle = 180 + (180 - _angle);
        }
    }

    public override void HandleAttack(Vector2 shootingDirection)
    {
        UpdateLaserAngle();
    }

    public override void ModifyEntityStats(System.Collections.Generic.List<Modifier> modifiers)
    {
    }

    public override EntityStats GetEntityStats()
    {
        return entityStats;
    }
}

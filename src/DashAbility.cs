/*
 * Dashes the player in the last non-zero movement direction. HandleAbility starts the dash and the
 * cooldown together. The dash turns off normal movement on the shared player controller, sets the
 * velocity, waits for the Duration stat, then zeroes the velocity and restores movement.
 */
using System.Collections;
using UnityEngine;

public class DashAbility : Ability, IDash
{
    private bool _canDash = true;
    
    private Rigidbody2D _playerRigidBody2d;

    [SerializeField] private EntityStats entityStats;

    private void Awake()
    {
        _playerRigidBody2d = PlayerMainController.Player.GetComponent<Rigidbody2D>();
    }

    public override void HandleAbility()
    {
        if (_canDash)
        {
            StartCoroutine(PerformDash());
            StartCoroutine(SetDashOnCooldown());
        }
    }

    IEnumerator PerformDash()
    {
        PlayerMainController.PlayerMainControllerInstance.movementActive = false;
        // The direction is scaled by 20; a unit direction moves the player 20 units per second for
        // the dash.
        _playerRigidBody2d.velocity = PlayerMainController.PlayerMainControllerInstance.lastNoneZeroMovementDirection * 20;
        // Duration is read in milliseconds: a value of 200 gives a 0.2 second dash.
        yield return new WaitForSeconds(entityStats.GetSpecificModifiedStat(new Duration()).GetModifiedStatValue()/1000f);
        _playerRigidBody2d.velocity = Vector2.zero;
        PlayerMainController.PlayerMainControllerInstance.movementActive = true;
    }

    IEnumerator SetDashOnCooldown()
    {
        _canDash = false;
        // The cooldown counts from the start of the dash, not its end.
        yield return new WaitForSeconds(entityStats.GetSpecificModifiedStat(new Cooldown()).GetModifiedStatValue());
        _canDash = true;
    }
}

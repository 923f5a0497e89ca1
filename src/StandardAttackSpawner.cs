using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The player's attack spawner: while the button is held it fires the current attack toward the
/// mouse, each kind of attack its own way.
/// </summary>
public class StandardAttackSpawner : AttackSpawner
{
    private bool _holdingAttackButton;
    private List<Modifier> _playerModifiers;
    private Coroutine _standardAttackRoutine;
    private Attack _laserAttack;

    [SerializeField]
    private Attack attack;
    [SerializeField]
    private Attack shotgunAttack1;
    [SerializeField]
    private Attack shotgunAttack2;
    [SerializeField]
    private Attack shotgunAttack3;
    [SerializeField]
    private Attack sinCoAttack1;
    [SerializeField]
    private Attack sinCoAttack2;

    /// <summary>
    /// Only one firing coroutine runs at a time, so pressing again during the delay does not fire
    /// sooner.
    /// </summary>
    public override void StartStandardAttack(List<Modifier> modifiers)
    {
        _holdingAttackButton = true;
        _playerModifiers = modifiers;
        _standardAttackRoutine ??= StartCoroutine(ContinuousAttack());
    }

    public override void StopStandardAttack()
    {
        _holdingAttackButton = false;
        DestroyLaserAttack();
    }

    /// <summary>
    /// Fires at once, then every 1 / AttackSpeed of the player seconds while the button is held.
    /// </summary>
    private IEnumerator ContinuousAttack()
    {
        while (_holdingAttackButton)
        {
            StandardAttack();
            yield return new WaitForSeconds(1f / PlayerMainController.PlayerMainControllerInstance.entityStats
                .GetSpecificModifiedStat(new AttackSpeed()).GetModifiedStatValue());
        }

        _standardAttackRoutine = null;
    }

    private void StandardAttack()
    {
        var direction = CalculateShootingDirection();
        switch (attack)
        {
            case ILinearTrajectoryAttack:
            case IAcceleration:
                SpawnAttack(attack, direction);
                break;
            case IShotgun:
                SpawnAttack(shotgunAttack1, direction);
                SpawnAttack(shotgunAttack2, direction);
                SpawnAttack(shotgunAttack3, direction);
                break;
            case IWavy:
                SpawnAttack(sinCoAttack1, direction);
                SpawnAttack(sinCoAttack2, direction);
                break;
            case IContinuousLaser:
                UseLaserAttack(direction);
                break;
            default:
                Debug.LogError(string.Format("Tried to use the attack: {0}, but no appropriate behavior was found", attack));
                break;
        }
    }

    /// <summary>
    /// Unit vector from the player to the mouse in world coordinates.
    /// </summary>
    private Vector2 CalculateShootingDirection()
    {
        Vector3 mouseCoordinatesInPixels = Mouse.current.position.ReadValue();
        // Depth for ScreenToWorldPoint, distance from camera.
        mouseCoordinatesInPixels.z = 10;
        Vector2 mouseCoordinatesInWorld = PlayerMainController.MainCamera.ScreenToWorldPoint(mouseCoordinatesInPixels);
        Vector2 playerPosition = transform.position;
        return (mouseCoordinatesInWorld - playerPosition).normalized;
    }

    private void SpawnAttack(Attack attackToSpawn, Vector2 direction)
    {
        var attackTmp = Instantiate(attackToSpawn, transform.position, Quaternion.identity);
        attackTmp.ModifyEntityStats(_playerModifiers);
        attackTmp.HandleAttack(direction);
    }

    /// <summary>
    /// The beam is kept while the button is held and only re-aimed; a new one replaces it when it
    /// is gone.
    /// </summary>
    private void UseLaserAttack(Vector2 direction)
    {
        if (_laserAttack == null)
        {
            _laserAttack = Instantiate(attack, transform.position, Quaternion.identity);
            _laserAttack.ModifyEntityStats(_playerModifiers);
        }
        _laserAttack.HandleAttack(direction);
    }

    private void DestroyLaserAttack()
    {
        if (_laserAttack != null)
        {
            Destroy(_laserAttack.gameObject);
            _laserAttack = null;
        }
    }

    public override void ChangeStandardAttack(Attack changedAttack)
    {
        DestroyLaserAttack();
        attack = changedAttack;
    }
}

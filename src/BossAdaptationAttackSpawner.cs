/*
 * Fires a boss's projectiles on a timer, aiming each one at the point given by the
 * BossAdaptationBehavior on the same object. StartStandardAttack sets the hold flag, and the
 * ContinuousAttack coroutine spawns and launches one attack prefab instance per interval. The
 * modifiers argument is not used, and no modifiers are applied to spawned attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAdaptationAttackSpawner : AttackSpawner
{
    private bool _holdingAttackButton;
    private static Vector2 _pointOfAim;
    private List<Modifier> _enemyModifiers;
    private Coroutine _standardAttackRoutine;
    private EntityStats _currentEnemyStats;
    private EntityStats _attackStats;
    [SerializeField] private Attack attack;
    private bool _firstAttack = true;
    private BossAdaptationBehavior _bossAdaptationBehavior;

    private void Awake()
    {
        // The prefab's stats supply the attack speed for the first timed wait, before any instance
        // exists.
        _attackStats = attack.GetEntityStats();
        _pointOfAim = new Vector2();
        _bossAdaptationBehavior = GetComponent<BossAdaptationBehavior>();
    }

    public override void StartStandardAttack(List<Modifier> modifiers)
    {
        _holdingAttackButton = true;
        // Starts the loop only if none is running; a stop clears the flag and the loop ends after
        // its current wait, without firing.
        _standardAttackRoutine ??= StartCoroutine(ContinuousAttack());
    }

    public override void StopStandardAttack()
    {
        _holdingAttackButton = false;
    }

    private IEnumerator ContinuousAttack()
    {
        while (_holdingAttackButton)
        {
            if (_firstAttack)
            {
                _firstAttack = false;
                yield return new WaitForSeconds(0f);
            }
            else
            {
                // Waits 1 / AttackSpeed seconds, so a speed of 4 gives 0.25 seconds; the first
                // shot of this spawner's lifetime waits zero seconds.
                yield return new WaitForSeconds(1f /
                                                _attackStats.GetSpecificModifiedStat(new AttackSpeed())
                                                    .GetModifiedStatValue());
            }

            // A stop during the wait ends the loop without another shot.
            if (_holdingAttackButton)
            {
                StandardAttack();
            }
        }

        _standardAttackRoutine = null;
    }


    private void StandardAttack()
    {
        SpawnStandardAttack();
    }

    private void SpawnStandardAttack()
    {
        SpawnAttack();
    }


    private void SpawnAttack()
    {
        // The aim is recomputed before every shot.
        _pointOfAim = _bossAdaptationBehavior.CalculatePointOfAim();
        SpawnRangedEnemyAttack();
    }

    private void SpawnRangedEnemyAttack()
    {
        var curAttack = Instantiate(attack, transform.position, Quaternion.identity);
        curAttack.HandleAttack(_pointOfAim);
        // Later waits read the stats of the instance just spawned rather than the prefab's.
        _attackStats = curAttack.GetEntityStats();
    }

    public override void ChangeStandardAttack(Attack changedAttack)
    {
    }
}

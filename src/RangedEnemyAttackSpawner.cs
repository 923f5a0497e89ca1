/*
 * Fires one attack at a time, toward a point that the RangedBehavior on the same object picks,
 * while the attack is held. StartStandardAttack sets the hold flag and starts a single
 * ContinuousAttack coroutine if none is running. StopStandardAttack only clears the flag, and the
 * coroutine clears its handle when it exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RangedEnemyAttackSpawner : AttackSpawner
{
    private bool _firstAttack = true;
    private bool _holdingAttackButton = false;
    /// <summary>
    /// Static, so every instance of this spawner shares one aim value, set just before each shot.
    /// </summary>
    private static Vector2 _pointOfAim;
    private List<Modifier> _enemyModifiers;
    private Coroutine _standardAttackRoutine;
    private EntityStats _currentEnemyStats;
    private EntityStats _attackStats;
    private RangedBehavior _rangedBehavior;
    
    [SerializeField]
    private Attack attack;

    private void Awake()
    {
        _attackStats = attack.GetEntityStats();
        _pointOfAim = default;
        _rangedBehavior = GetComponent<RangedBehavior>();
    }

    public override void StartStandardAttack(List<Modifier> modifiers)
    {
        _holdingAttackButton = true;

        // Repeated start calls while the loop runs only set the flag again, so the loop never runs
        // twice.
        if (_standardAttackRoutine == null)
        {
            _standardAttackRoutine = StartCoroutine(ContinuousAttack());
        }
    }

    public override void StopStandardAttack()
    {
        _holdingAttackButton = false;
    }

    IEnumerator ContinuousAttack()
    {
        // Stopping takes effect after the current wait, and no shot follows a stop call.
        while (_holdingAttackButton)
        {
            if (_firstAttack)
            {
                // Never set back, so only the first shot in this spawner's lifetime skips the
                // delay.
                _firstAttack = false;
                yield return new WaitForSeconds(0f);
            }
            else
            {
                // An AttackSpeed of 4 gives 0.25 seconds between shots.
                yield return new WaitForSeconds(1f/_attackStats.GetSpecificModifiedStat(new AttackSpeed()).GetModifiedStatValue());
            }
            if (_holdingAttackButton)
            {
                StandardAttack();
            }
        }

        // Clearing the handle lets the next StartStandardAttack start a new loop.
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
        // The aim point is calculated again for every shot.
        _pointOfAim = _rangedBehavior.CalculatePointOfAim();
        SpawnRangedEnemyAttack();
    }

    private void SpawnRangedEnemyAttack()
    {
        var attackTmp = Instantiate(attack, transform.position, Quaternion.identity);
        attackTmp.HandleAttack(_pointOfAim);
        // Later delays use the stats of the most recently spawned attack.
        _attackStats = attackTmp.GetEntityStats();
    }

    public override void ChangeStandardAttack(Attack changedAttack)
    {
    }
}

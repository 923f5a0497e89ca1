/*
 * Fires volleys of four attacks, aimed down, left, up and right, from the enemy's position while
 * the attack is held. StartStandardAttack sets the hold flag and starts one ContinuousAttack
 * coroutine if none is running. StopStandardAttack only clears the flag, and the coroutine clears
 * its own handle when it exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PatrolingEnemyAttackSpawner : AttackSpawner
{
    private bool _firstAttack = true;
    private bool _holdingAttackButton = false;
    /// <summary>
    /// Static, so every instance of this spawner shares one aim value; each shot sets it just
    /// before it spawns.
    /// </summary>
    private static Vector2 _pointOfAim;
    private List<Modifier> _enemyModifiers;
    private Coroutine _standardAttackRoutine;
    private EntityStats _currentEnemyStats;
    private EntityStats _attackStats;
    private PatrolBehavior _patrolBehavior;
    
    [SerializeField]
    private Attack attack;

    private void Awake()
    {
        _attackStats = attack.GetEntityStats();
        _pointOfAim = default;
        _patrolBehavior = GetComponent<PatrolBehavior>();
    }

    public override void StartStandardAttack(List<Modifier> modifiers)
    {
        _holdingAttackButton = true;

        // A second start call while the loop runs only sets the flag again, so the loop never runs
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
        // The flag is checked again after each wait, so a stop request takes effect after the
        // current delay and no further volley fires.
        while (_holdingAttackButton)
        {
            if (_firstAttack)
            {
                // The flag is never set back, so only the first volley in this spawner's lifetime
                // skips the delay.
                _firstAttack = false;
                yield return new WaitForSeconds(0f);
            }
            else
            {
                // An AttackSpeed of 2 gives 0.5 seconds between volleys.
                yield return new WaitForSeconds(1f/_attackStats.GetSpecificModifiedStat(new AttackSpeed()).GetModifiedStatValue());
            }
            if (_holdingAttackButton)
            {
                StandardAttack();
            }
        }

        // Clearing the handle lets the next StartStandardAttack start a fresh coroutine.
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
        _pointOfAim = Vector2.down;
        SpawnRangedEnemyAttack();
        _pointOfAim = Vector2.left;
        SpawnRangedEnemyAttack();
        _pointOfAim = Vector2.up;
        SpawnRangedEnemyAttack();
        _pointOfAim = Vector2.right;
        SpawnRangedEnemyAttack();
    }

    private void SpawnRangedEnemyAttack()
    {
        var attackTmp = Instantiate(attack, transform.position, Quaternion.identity);
        attackTmp.HandleAttack(_pointOfAim);
        // Later delays use the stats of the most recently spawned attack.
        _attackStats = attackTmp.GetEntityStats();
    }

    public override void ChangeStandardAttack(Attack alternateAttack)
    {
    }
}

/*
 * Fires a boss's projectiles on a timer. StartStandardAttack launches a single ContinuousAttack
 * coroutine that, while the hold flag is set, waits and then instantiates the attack prefab at the
 * boss, applies the modifiers given by SetModifierList, and launches it toward the point returned
 * by the BossAINetBehavior on the same object. StopStandardAttack only clears the flag, and the
 * coroutine clears its own handle when it exits, so a later start can launch a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAInetAttackSpawner : AttackSpawner
{
    private bool _holdingAttackButton;
    private float _attackDirectionOffset;
    private static Vector2 _pointOfAim;
    private List<Modifier> _enemyModifiers;
    private Coroutine _standardAttackRoutine;
    private EntityStats _attackStats;
    [SerializeField] private Attack attack;
    private bool _firstAttack = true;
    private BossAINetBehavior _bossBehavior;

    private void Awake()
    {
        _pointOfAim = new Vector2();
        _bossBehavior = GetComponent<BossAINetBehavior>();
    }

    public override void StopStandardAttack()
    {
        _holdingAttackButton = false;
    }

    public override void StartStandardAttack(List<Modifier> modifiers)
    {
        // The stats are prepared once from the prefab so the first timed wait can read
        // AttackSpeed; after that, each spawn replaces them.
        if (_attackStats == null)
        {
            _attackStats = attack.GetEntityStats().InitializeStatsManually();
        }

        _holdingAttackButton = true;
        _standardAttackRoutine ??= StartCoroutine(ContinuousAttack());
    }

    public override void ChangeStandardAttack(Attack alternateAttack)
    {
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
                // Attack speed is shots per second, so a value of 2 waits 0.5 seconds. Only the
                // first shot this spawner ever makes skips the delay, because _firstAttack is
                // never set back.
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
        _pointOfAim = _bossBehavior.CalculatePointOfAim();
        SpawnRangedEnemyAttack();
    }

    private void SpawnRangedEnemyAttack()
    {
        var curAttack = Instantiate(attack, transform.position, Quaternion.identity);
        // The list passed here is whatever SetModifierList last stored.
        curAttack.ModifyEntityStats(_enemyModifiers);
        curAttack.HandleAttack(_pointOfAim);
        _attackStats = curAttack.GetEntityStats();
    }

    public void SetModifierList(List<Modifier> modifiers)
    {
        _enemyModifiers = modifiers;
    }
}

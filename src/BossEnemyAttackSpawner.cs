/*
 * Fires a rotating cross of projectiles. Each volley spawns four attack instances aimed down,
 * left, up and right, all turned by a shared angle offset that grows by π/30 radians (6 degrees)
 * per volley, so the pattern spins over time. Timing follows the other boss spawners: a zero wait
 * before the first volley, then 1 / AttackSpeed seconds between volleys, ending when
 * StopStandardAttack clears the flag. The boss's attack speed is also cached for
 * GetAttackSpeedOfTheBoss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossEnemyAttackSpawner : AttackSpawner
{
    private bool _holdingAttackButton;
    private float _attackDirectionOffset;
    private static Vector2 _pointOfAim;
    private List<Modifier> _enemyModifiers;
    private Coroutine _standardAttackRoutine;
    private EntityStats _currentEnemyStats;
    private EntityStats _attackStats;
    private BossRotatingBehavior _bossBehavior;
    private bool _firstAttack = true;
    private int _attackSpeedOfTheBoss;

    [SerializeField] private Attack attack;

    private void Awake()
    {
        _pointOfAim = new Vector2();
        _bossBehavior = GetComponent<BossRotatingBehavior>();
        _attackStats = attack.GetEntityStats();
    }

    public override void StartStandardAttack(List<Modifier> modifiers)
    {
        _holdingAttackButton = true;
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
                // The speed is cached only while the field is still zero, starting from the first
                // timed wait; until then GetAttackSpeedOfTheBoss returns 0.
                if (_attackSpeedOfTheBoss == 0)
                    _attackSpeedOfTheBoss = _attackStats.GetSpecificModifiedStat(new AttackSpeed()).GetModifiedStatValue();
                yield return new WaitForSeconds(1f /
                                                _attackStats.GetSpecificModifiedStat(new AttackSpeed())
                                                    .GetModifiedStatValue());
            }

            // A stop during the wait ends the loop without another volley.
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
        // Once the offset passes 2π it is reduced by 2π, which gives the same directions while
        // keeping the value small.
        if (_attackDirectionOffset > 2 * System.Math.PI)
        {
            _attackDirectionOffset -= 2 * Mathf.PI;
        }

        // The four base directions are a quarter turn apart, and the same offset rotates all of
        // them together.
        _pointOfAim = Rotate(Vector2.down, _attackDirectionOffset);
        SpawnRangedEnemyAttack();
        _pointOfAim = Rotate(Vector2.left, _attackDirectionOffset);
        SpawnRangedEnemyAttack();
        _pointOfAim = Rotate(Vector2.up, _attackDirectionOffset);
        SpawnRangedEnemyAttack();
        _pointOfAim = Rotate(Vector2.right, _attackDirectionOffset);
        SpawnRangedEnemyAttack();

        _attackDirectionOffset += Mathf.PI / 30;
    }

    private void SpawnRangedEnemyAttack()
    {
        var curAttack = Instantiate(attack, transform.position, Quaternion.identity);
        curAttack.HandleAttack(_pointOfAim);
        _attackStats = curAttack.GetEntityStats();
    }

    public override void ChangeStandardAttack(Attack alternateAttack)
    {
    }

    /// <summary>
    /// Rotates v counterclockwise by delta radians with the standard 2D rotation matrix; for
    /// example, down (0, -1) turned by π/2 gives (1, 0).
    /// </summary>
    public static Vector2 Rotate(Vector2 v, float delta) {
        return new Vector2(
            v.x * Mathf.Cos(delta) - v.y * Mathf.Sin(delta),
            v.x * Mathf.Sin(delta) + v.y * Mathf.Cos(delta));
    }

    public int GetAttackSpeedOfTheBoss()
    {
        return _attackSpeedOfTheBoss;
    }
}

/*
 * Abstract MonoBehaviour contract to start the standard attack with stat modifiers, stop it, or
 * swap the attack used.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AttackSpawner : MonoBehaviour
{
    public abstract void StopStandardAttack();
    public abstract void StartStandardAttack(List<Modifier> modifiers);
    public abstract void ChangeStandardAttack(Attack changedAttack);
}

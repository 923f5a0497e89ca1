/*
 * Abstract base for attack behaviours that can also announce its own pickup.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Attack : MonoBehaviour, IEntity
{
    public abstract void HandleAttack(Vector2 shootingDirection);

    public abstract void ModifyEntityStats(List<Modifier> modifiers);

    public abstract EntityStats GetEntityStats();

    public void ActionToCommandPrompt()
    {
        // Drops the suffix Unity gives instantiated copies, so the prompt shows the prefab name.
        CommandPromptEvent.TriggerGameEvent($"{name.Replace("(Clone)", "")} collected!");
    }
}

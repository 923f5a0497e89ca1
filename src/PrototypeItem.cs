/*
 * Pickup that, when CollectItem is called, raises the collect and stats-display events with its
 * stats and posts a fixed message to the command prompt. It then destroys its own object. It
 * starts no hover.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrototypeItem : Item, IEntity
{
    [SerializeField] private EntityStats entityStats;

    public void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent("GOD MODE");
    }
    
    public void ModifyEntityStats(List<Modifier> modifiers)
    {
    }

    public void CollectItem()
    {
        CollectItemEventHandler.CollectItem(entityStats);
        StatsDisplayUpdateEventHandler.StatsDisplayUpdated();
        ActionToCommandPrompt();
        Destroy(gameObject);
    }
}

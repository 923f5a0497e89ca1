/*
 * Pickup that hovers in place. When ChangeAttack is called, it equips its attack on the player,
 * raises the collect and stats-display events with its stats, and posts its notification to the
 * command prompt. It then destroys its parent object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeAttackItem : Item, IEntity
{
    public string eventNotification;
    public Attack attackToEquip;
    
    [SerializeField] private EntityStats entityStats;

    private void Start()
    {
        StartCoroutine(Hover(gameObject.transform.position));
    }

    public void ActionToCommandPrompt()
    {
        CommandPromptEvent.TriggerGameEvent(eventNotification);
    }

    public void ModifyEntityStats(List<Modifier> modifiers)
    {
    }

    public void ChangeAttack()
    {
        PlayerMainController.PlayerMainControllerInstance.SwitchWeapon(attackToEquip);
        CollectItemEventHandler.CollectItem(entityStats);
        StatsDisplayUpdateEventHandler.StatsDisplayUpdated();
        ActionToCommandPrompt();
        Destroy(transform.parent.gameObject);
    }
}

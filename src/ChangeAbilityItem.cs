/*
 * Pickup that hovers in place. When ChangeAbility is called, it gives the player its ability,
 * raises the collect and stats-display events with its own stats, and posts its notification text
 * to the command prompt. It then destroys its parent object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeAbilityItem : Item, IEntity
{
    public string eventNotification;
    public Ability abilityToEquip;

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

    public void ChangeAbility()
    {
        PlayerMainController.PlayerMainControllerInstance.SwitchAbility(abilityToEquip);
        CollectItemEventHandler.CollectItem(entityStats);
        StatsDisplayUpdateEventHandler.StatsDisplayUpdated();
        ActionToCommandPrompt();
        Destroy(transform.parent.gameObject);
    }
}

/*
 * Routes ability input to spawned ability instances: each slot's ability is matched by interface
 * and handed to a per-kind helper, which on first use instantiates the given prefab as a child of
 * the player, stores it in a static property, and then calls HandleAbility on that stored instance
 * every use. Because the stored instances are static, all spawners share them, and they persist
 * until ChangeAbility or ResetPlayerAbilities clears them. ChangeAbility assigns an ability to the
 * fixed slot for its kind.
 */
using UnityEngine;

public class StandardAbilitySpawner : AbilitySpawner
{
    public Ability dashAbility;
    public Ability abilitySlotOne;
    public Ability abilitySlotTwo;
    public Ability abilitySlotThree;

    /// <summary>
    /// Static, so one spawned instance per kind exists across all spawners; null means spawn on
    /// next use.
    /// </summary>
    private static Ability SingletonDashAbility { get; set; }

    private static Ability SingletonAbilitySlotOne { get; set; }

    private static Ability SingletonAbilitySlotTwo { get; set; }

    private static Ability SingletonAbilitySlotThree { get; set; }

    public override void UseDashAbility()
    {
        // Unity's bool conversion is false for an unassigned or destroyed object, so an empty slot
        // does nothing.
        if (dashAbility)
        {
            // Only IDash is handled; any other ability in the dash slot just logs an error.
            switch (dashAbility)
            {
                case IDash:
                    UseIDashAbility();
                    break;
                default:
                    Debug.LogError(string.Format("Tried to use the ability: {0}, but no appropriate behavior was found", dashAbility));
                    break;
            }
        }
    }

    public override void UseAbilitySlotOne()
    {
        if (abilitySlotOne)
        {
            // Any slot can hold firewall, rage mode or bomb; each kind always uses its own fixed
            // static instance, spawned from the slot that first uses it.
            switch (abilitySlotOne)
            {
                case IFirewall:
                    UseIFirewallAbility(abilitySlotOne);
                    break;
                case IRageMode:
                    UseIRageModeAbility(abilitySlotOne);
                    break;
                case IBomb:
                    UseIBombAbility(abilitySlotOne);
                    break;
                default:
                    Debug.LogError(string.Format("Tried to use the ability: {0}, but no appropriate behavior was found", abilitySlotOne));
                    break;
            }
        }
    }

    public override void UseAbilitySlotTwo()
    {
        if (abilitySlotTwo)
        {
            switch (abilitySlotTwo)
            {
                case IFirewall:
                    UseIFirewallAbility(abilitySlotTwo);
                    break;
                case IRageMode:
                    UseIRageModeAbility(abilitySlotTwo);
                    break;
                case IBomb:
                    UseIBombAbility(abilitySlotTwo);
                    break;
                default:
                    Debug.LogError(string.Format("Tried to use the ability: {0}, but no appropriate behavior was found", abilitySlotTwo));
                    break;
            }
        }
    }

    public override void UseAbilitySlotThree()
    {
        if (abilitySlotThree)
        {
            switch (abilitySlotThree)
            {
                case IFirewall:
                    UseIFirewallAbility(abilitySlotThree);
                    break;
                case IRageMode:
                    UseIRageModeAbility(abilitySlotThree);
                    break;
                case IBomb:
                    UseIBombAbility(abilitySlotThree);
                    break;
                default:
                    Debug.LogError(string.Format("Tried to use the ability: {0}, but no appropriate behavior was found", abilitySlotThree));
                    break;
            }
        }
    }

    public override void ChangeAbility(Ability ability)
    {
        // Changing a slot clears the kind's spawned instance, so the new ability is spawned on its
        // next use.
        switch (ability)
        {
            // Each kind has a fixed slot: firewall one, rage mode two, bomb three, whichever slot
            // held it before.
            case IFirewall:
                abilitySlotOne = ability;
                SingletonAbilitySlotOne = null;
                break;
            case IRageMode:
                abilitySlotTwo = ability;
                SingletonAbilitySlotTwo = null;
                break;
            case IBomb:
                abilitySlotThree = ability;
                SingletonAbilitySlotThree = null;
                break;
            default:
                // An ability of no listed kind changes no slot and only logs.
                Debug.LogError(string.Format("Tried to use the ability: {0}, but no appropriate behavior was found", ability));
                break;
        }
    }

    private void UseIDashAbility()
    {
        // The is null test checks the managed reference, not Unity's destroyed state, so only
        // clearing the property causes a respawn.
        if (SingletonDashAbility is null)
        {
            // Spawned at this spawner's position and parented to the player, so it moves with the
            // player.
            SingletonDashAbility = Instantiate(dashAbility, transform.position, Quaternion.identity, PlayerMainController.Player.transform);
        }
        // The dash prefab is read only on first spawn; ChangeAbility never updates the dash slot.
        SingletonDashAbility.HandleAbility();
    }

    private void UseIFirewallAbility(Ability ability)
    {
        if (SingletonAbilitySlotOne is null)
        {
            SingletonAbilitySlotOne = Instantiate(ability, transform.position, Quaternion.identity, PlayerMainController.Player.transform);
        }
        SingletonAbilitySlotOne.HandleAbility();
    }

    private void UseIRageModeAbility(Ability ability)
    {
        if (SingletonAbilitySlotTwo is null)
        {
            SingletonAbilitySlotTwo = Instantiate(ability, transform.position, Quaternion.identity, PlayerMainController.Player.transform);
        }
        SingletonAbilitySlotTwo.HandleAbility();
    }

    private void UseIBombAbility(Ability ability)
    {
        if (SingletonAbilitySlotThree is null)
        {
            SingletonAbilitySlotThree = Instantiate(ability, transform.position, Quaternion.identity, PlayerMainController.Player.transform);
        }
        SingletonAbilitySlotThree.HandleAbility();
    }

    public override void ResetPlayerAbilities()
    {
        // Clears only the stored references; slot fields and objects already spawned are left as
        // they are, and each kind spawns anew on next use.
        SingletonDashAbility = null;
        SingletonAbilitySlotOne = null;
        SingletonAbilitySlotTwo = null;
        SingletonAbilitySlotThree = null;
    }
}

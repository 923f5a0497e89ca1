/*
 * Abstract MonoBehaviour contract for firing the dash and three ability slots, swapping an
 * ability, and resetting abilities.
 */
using UnityEngine;

public abstract class AbilitySpawner : MonoBehaviour
{
    public abstract void UseDashAbility();
    public abstract void UseAbilitySlotOne();
    public abstract void UseAbilitySlotTwo();
    public abstract void UseAbilitySlotThree();
    public abstract void ChangeAbility(Ability ability);
    public abstract void ResetPlayerAbilities();
}

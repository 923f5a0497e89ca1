/*
 * Base for player abilities; each subclass performs its effect in HandleAbility.
 */
using UnityEngine;

public abstract class Ability : MonoBehaviour
{
    public abstract void HandleAbility();
}

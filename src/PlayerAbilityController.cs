using UnityEngine;

/// <summary>
/// Holds the player's ability spawner.
/// </summary>
public class PlayerAbilityController : MonoBehaviour
{
    public StandardAbilitySpawner standardAbilitySpawner;
}

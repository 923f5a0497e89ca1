/*
 * Timed buff: when off cooldown, HandleAbility starts two coroutines at once, a three-second boost
 * that passes this ability's stats to the player's item controller and attaches wings to the
 * player controller's object, and a four-second lock on reuse.
 */
using System.Collections;
using UnityEngine;

public class RageModeAbility : Ability, IRageMode
{
    private bool _canUseRageMode = true;
    [SerializeField]
    private GameObject overdriveWings;
    [SerializeField]
    private EntityStats entityStats;

    public override void HandleAbility()
    {
        if (_canUseRageMode)
        {
            StartCoroutine(PerformRageModeAbility());
            StartCoroutine(SetOverdriveOnCooldown());
        }
    }

    private IEnumerator PerformRageModeAbility()
    {
        PlayerMainController.PlayerMainControllerInstance.playerItemController.AddItemModifiers(entityStats);
        var wings = Instantiate(overdriveWings, PlayerMainController.PlayerMainControllerInstance.transform);
        // Set after the first call, so the call after the wait passes -5 in the first base stat; 5
        // is restored for the next use.
        entityStats.baseStats[0].value = -5;
        yield return new WaitForSeconds(3);
        PlayerMainController.PlayerMainControllerInstance.playerItemController.AddItemModifiers(entityStats);
        Destroy(wings);
        entityStats.baseStats[0].value = 5;
    }

    private IEnumerator SetOverdriveOnCooldown()
    {
        _canUseRageMode = false;
        yield return new WaitForSeconds(4);
        _canUseRageMode = true;
    }
}

/*
 * Spawns a ring of eight firewall objects parented to the player, each removed after three
 * seconds. It then blocks reuse for the Cooldown stat's value in seconds. Each object gets its
 * angle from a static counter that all instances share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirewallAbility : Ability, IFirewall
{
    private const int AmountOfFirewallObjects = 8;
    
    private static float _spawnAngleDegrees;

    private bool _canUseFirewall = true;
    
    [SerializeField]
    private FirewallObject firewallObject;

    [SerializeField] private EntityStats entityStats;

    public override void HandleAbility()
    {
        if (_canUseFirewall)
        {
            PerformFirewallAbility();
            StartCoroutine(SetFirewallOnCooldown());
        }
    }

    private void PerformFirewallAbility()
    {
        for (int i = 0; i < AmountOfFirewallObjects; i++)
        {
            // Steps of 45 degrees over eight objects cover a full circle; the static counter
            // carries on between casts.
            _spawnAngleDegrees += 45;
            // Parenting to the player makes the ring move with the player.
            var firewall
                = Instantiate(firewallObject, transform.position, Quaternion.identity, 
                    PlayerMainController.Player.transform);
            firewall.SetParameters(_spawnAngleDegrees, entityStats);
            Destroy(firewall.gameObject, 3f);
        }
    }

    IEnumerator SetFirewallOnCooldown()
    {
        _canUseFirewall = false;
        yield return new WaitForSeconds(entityStats.GetSpecificModifiedStat(new Cooldown()).GetModifiedStatValue());
        _canUseFirewall = true;
    }
}

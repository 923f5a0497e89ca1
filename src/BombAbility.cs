/*
 * Fires a burst of three rings of bombs around the player, then blocks reuse for the Cooldown
 * stat's value in seconds. HandleAbility starts the burst and the cooldown coroutines together.
 * The burst spawns eight BombObject instances per ring, 0.1 seconds apart, and each bomb takes its
 * direction from a spawn angle kept in a static field that every instance shares.
 */
using System.Collections;
using UnityEngine;

public class BombAbility : Ability, IBomb
{
    private const int AmountOfBombObjectsPerWave = 8;
    
    private static float _spawnAngleDegrees;
    
    private bool _canUseBomb = true;
    
    private Rigidbody2D _playerRigidBody2d;
    
    [SerializeField]
    private BombObject bombObject;

    [SerializeField] private EntityStats entityStats;

    private void Awake()
    {
        _playerRigidBody2d = PlayerMainController.Player.GetComponent<Rigidbody2D>();
    }

    public override void HandleAbility()
    {
        if (_canUseBomb)
        {
            StartCoroutine(PerformBombAbility());
            StartCoroutine(SetBombOnCooldown());
        }
    }

    IEnumerator PerformBombAbility()
    {
        // Read once, so all three rings start where the player stood when the ability fired, even
        // if the player moves during the burst.
        var detonationPosition = _playerRigidBody2d.position;
        InstantiateBombWave(detonationPosition);
        yield return new WaitForSeconds(0.1f);
        InstantiateBombWave(detonationPosition);
        yield return new WaitForSeconds(0.1f);
        InstantiateBombWave(detonationPosition);
    }

    private void InstantiateBombWave(Vector2 detonationPosition)
    {
        for (var i = 0; i < AmountOfBombObjectsPerWave; i++)
        {
            // Eight steps of 45 degrees make a full circle; from 0 the first ring uses 45 to 360.
            _spawnAngleDegrees += 45;
            var bomb = Instantiate(bombObject, detonationPosition, Quaternion.identity);
            bomb.SetParameters(_spawnAngleDegrees, entityStats, detonationPosition);
            // Each bomb is removed after 0.75 seconds unless it hits an edge first.
            Destroy(bomb.gameObject, 0.75f);
        }
        // The half step staggers the next ring: after 382.5 the second ring starts at 427.5, which
        // is 67.5 degrees, halfway between the first ring's bombs.
        _spawnAngleDegrees += 22.5f;
    }

    IEnumerator SetBombOnCooldown()
    {
        _canUseBomb = false;
        yield return new WaitForSeconds(entityStats.GetSpecificModifiedStat(new Cooldown()).GetModifiedStatValue());
        _canUseBomb = true;
    }
}

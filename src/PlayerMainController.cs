using UnityEngine;

/// <summary>
/// Reads the player's input each frame: movement, the standard attack, the dash and ability slots,
/// and interaction with the item the player stands on.
/// </summary>
public class PlayerMainController : MonoBehaviour
{
    public static GameObject Player { get; private set; }
    public static PlayerMainController PlayerMainControllerInstance { get; private set; }
    public static Camera MainCamera { get; private set; }

    public EntityStats entityStats;
    public PlayerItemController playerItemController;
    public PlayerAbilityController playerAbilityController;
    public AttackSpawner attackSpawner;

    /// <summary>
    /// Health when the game starts; doors heal the player back up to it.
    /// </summary>
    public int maxHealth;
    /// <summary>
    /// Turned off by the dash, so that movement input does not overwrite the dash velocity.
    /// </summary>
    public bool movementActive = true;
    public Vector2 lastNoneZeroMovementDirection;

    private Rigidbody2D _playerRigidbody2D;
    private PlayerInteraction _playerInteraction;

    private void Awake()
    {
        Player = gameObject;
        PlayerMainControllerInstance = this;
        MainCamera = Camera.main;
        _playerRigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        maxHealth = entityStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue();
    }

    private void Update()
    {
        HandleMovement();
        HandleAttack();
        HandleAbilities();
        HandleInteraction();
    }

    private void HandleMovement()
    {
        var direction = Vector2.zero;
        if (Input.GetKey(KeyCode.W))
        {
            direction += Vector2.up;
        }
        if (Input.GetKey(KeyCode.A))
        {
            direction += Vector2.left;
        }
        if (Input.GetKey(KeyCode.S))
        {
            direction += Vector2.down;
        }
        if (Input.GetKey(KeyCode.D))
        {
            direction += Vector2.right;
        }
        direction = direction.normalized;

        if (direction != Vector2.zero)
        {
            lastNoneZeroMovementDirection = direction;
        }

        if (movementActive)
        {
            _playerRigidbody2D.velocity = direction * entityStats.GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue();
        }
    }

    private void HandleAttack()
    {
        if (Input.GetMouseButtonDown(0))
        {
            attackSpawner.StartStandardAttack(playerItemController.modifiers);
        }
        if (Input.GetMouseButtonUp(0))
        {
            attackSpawner.StopStandardAttack();
        }
    }

    private void HandleAbilities()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            playerAbilityController.standardAbilitySpawner.UseDashAbility();
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            playerAbilityController.standardAbilitySpawner.UseAbilitySlotOne();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            playerAbilityController.standardAbilitySpawner.UseAbilitySlotTwo();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            playerAbilityController.standardAbilitySpawner.UseAbilitySlotThree();
        }
    }

    private void HandleInteraction()
    {
        // A destroyed item compares equal to null, so a collected item is not used again.
        if (Input.GetKeyDown(KeyCode.E) && _playerInteraction != null)
        {
            _playerInteraction.Interact();
        }
    }

    public void SwitchAbility(Ability ability)
    {
        playerAbilityController.standardAbilitySpawner.ChangeAbility(ability);
    }

    public void SwitchWeapon(Attack attack)
    {
        attackSpawner.ChangeStandardAttack(attack);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Other triggers (rooms, spawners, doors) leave the tracked item alone.
        if (other.GetComponent<PlayerInteraction>() != null)
        {
            _playerInteraction = other.GetComponent<PlayerInteraction>();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<PlayerInteraction>() == _playerInteraction)
        {
            _playerInteraction = null;
        }
    }
}

/*
 * Handles the player's contacts by the other object's tag. Enemy attacks lower Health, melee
 * enemies deal damage each second while touching, and closed doors move the player into the next
 * room and refill Health. Awake fills three tag-to-handler tables for collision enter, collision
 * exit and trigger enter; each Unity callback looks up the tag and, on a match, runs the handler
 * and refreshes the health bar. Reaching zero Health opens the game-over screen and destroys the
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerCollison : MonoBehaviour
{
    public TextMeshProUGUI score;
    public EntityStats playerEntityStats;
    public HealthBarStatsUI healthBarStatsUI;
    public GameOverScreen gameOverScreen;

    /// <summary>
    /// Set once the player dies, so the game-over sequence runs only once.
    /// </summary>
    private bool _alreadyDead;
    /// <summary>
    /// Shared by every running MeleeAttack coroutine; clearing it ends each of them at its next
    /// check.
    /// </summary>
    private bool _isAttacking;

    /// <summary>
    /// One handler per tag in each table, since Dictionary.Add throws on a duplicate key.
    /// </summary>
    private Dictionary<string, System.Action<Collision2D>> _collisionEnterActions;
    private Dictionary<string, System.Action<Collision2D>> _collisionExitActions;
    private Dictionary<string, System.Action<Collider2D>> _triggerEnterActions;

    private void Awake()
    {
        _collisionEnterActions = new Dictionary<string, System.Action<Collision2D>>();
        _collisionExitActions = new Dictionary<string, System.Action<Collision2D>>();
        _triggerEnterActions = new Dictionary<string, System.Action<Collider2D>>();

        // Tags not listed in a table are ignored by its callback.
        _collisionEnterActions.Add("Attack", HandleAttackCollision);
        _collisionEnterActions.Add("MeeleEnemy", HandleAttackFromMeleeEnemy);
        _collisionEnterActions.Add("DashingEnemy", HandleAttackFromDashingEnemy);
        _collisionEnterActions.Add("BossEnemy2", HandleAttackFromAiNetEnemy);

        // Each melee enemy tag has a matching exit handler that ends its damage loop.
        _collisionExitActions.Add("MeeleEnemy", HandleStopMeleeEnemyAttack);
        _collisionExitActions.Add("DashingEnemy", HandleStopMeleeDashingAttack);
        _collisionExitActions.Add("BossEnemy2", HandleStopAiNetEnemyAttack);

        // Door tags are matched in the trigger table because doors are handled through
        // OnTriggerEnter2D.
        _triggerEnterActions.Add("Door(North)", HandleNorthDoorCollision);
        _triggerEnterActions.Add("Door(East)", HandleEastDoorCollision);
        _triggerEnterActions.Add("Door(South)", HandleSouthDoorCollision);
        _triggerEnterActions.Add("Door(West)", HandleWestDoorCollision);
    }

    /// <summary>
    /// Marks the player dead, opens the game-over screen and destroys the player object, which also
    /// stops the coroutines running on it.
    /// </summary>
    public void ActionToCommandPrompt()
    {
        if (!_alreadyDead)
        {
            _alreadyDead = true;
            gameOverScreen.OpenGameOverScreen();
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (_collisionEnterActions.TryGetValue(collision.gameObject.tag, out var action))
        {
            action(collision);
            // The health bar is refreshed after every matched handler, including exit handlers
            // that change no stats.
            healthBarStatsUI.UpdateCurrentHealth(playerEntityStats);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (_collisionExitActions.TryGetValue(collision.gameObject.tag, out var action))
        {
            action(collision);
            healthBarStatsUI.UpdateCurrentHealth(playerEntityStats);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (_triggerEnterActions.TryGetValue(collision.gameObject.tag, out var action))
        {
            action(collision);
            healthBarStatsUI.UpdateCurrentHealth(playerEntityStats);
        }
    }

    private void HandleAttackCollision(Collision2D collision)
    {
        // Unity destroys the object at the end of the frame, so its EntityStats can still be read
        // on the next line.
        Destroy(collision.gameObject);
        // Damage is applied as a Health modifier equal to minus the attacking object's
        // AttackDamage.
        playerEntityStats.AddSpecificModifierToStat(new Modifier(new Health(),
            -collision.gameObject.GetComponent<EntityStats>().GetSpecificModifiedStat(new AttackDamage()).GetModifiedStatValue()));

        // Health at or below zero ends the game; the flag check keeps it from running twice.
        if (playerEntityStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue() <= 0 && !_alreadyDead)
        {
            ActionToCommandPrompt();
            _alreadyDead = true;
        }
        
        // From the second visited room on, each hit costs one point: score text "12" becomes "11".
        // int.Parse needs the text to hold a plain integer.
        if (playerEntityStats.GetSpecificModifiedStat(new VisitedRooms()).GetModifiedStatValue() >= 2)
        {
            score.text =
                (int.Parse(score.text) - 1)
                .ToString();
        }
    }

    /// <summary>
    /// Each contact starts a new coroutine, and all the running coroutines share one flag, so an
    /// exit event from any enemy stops all of them at once.
    /// </summary>
    private void HandleAttackFromMeleeEnemy(Collision2D collision)
    {
        _isAttacking = true;
        StartCoroutine(MeleeAttack(collision.gameObject));
    }

    private void HandleStopMeleeEnemyAttack(Collision2D collision)
    {
        _isAttacking = false;
        // StopAllCoroutines ends the loops at once instead of at their next one-second check.
        StopAllCoroutines();
    }
    
    private void HandleAttackFromDashingEnemy(Collision2D collision)
    {
        _isAttacking = true;
        // Same contact damage loop as a melee enemy.
        StartCoroutine(MeleeAttack(collision.gameObject));
    }

    private void HandleStopMeleeDashingAttack(Collision2D collision)
    {
        _isAttacking = false;
        StopAllCoroutines();
    }
    
    private void HandleAttackFromAiNetEnemy(Collision2D collision)
    {
        _isAttacking = true;
        // Same contact damage loop as a melee enemy.
        StartCoroutine(MeleeAttack(collision.gameObject));
    }

    private void HandleStopAiNetEnemyAttack(Collision2D collision)
    {
        _isAttacking = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// When the touched NormalDoor reports closed, the player moves 2.6 units up into the next room
    /// and Health is refilled to the controller's maxHealth.
    /// </summary>
    private void HandleNorthDoorCollision(Collider2D collision)
    {
        if (collision.GetComponent<NormalDoor>() != null)
        {
            collision.gameObject.GetComponent<NormalDoor>().CheckIfClosed();
            
            // IsClosed is read after CheckIfClosed has run on the same door.
            if (collision.gameObject.GetComponent<NormalDoor>().IsClosed)
            {
                CommandPromptEvent.TriggerGameEvent("DataSet Type: N(orth)");
                // North and south doors move the player 2.6 units vertically; east and west doors
                // move it 3.6 units horizontally.
                transform.SetPositionAndRotation(transform.position + new Vector3(0, 2.6f, 0), transform.rotation);
                var health = playerEntityStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue();
                // The modifier is maxHealth minus current health, e.g. 100 − 35 = +65, which lifts
                // Health back to maxHealth.
                playerEntityStats.AddSpecificModifierToStat(new Modifier(new Health(), 
                    PlayerMainController.PlayerMainControllerInstance.maxHealth - health));
                healthBarStatsUI.UpdateCurrentHealth(null);
            }
            // Runs on every NormalDoor touch, whether or not the player moved.
            Resources.UnloadUnusedAssets();
        }
    }

    private void HandleEastDoorCollision(Collider2D collision)
    {
        if (collision.GetComponent<NormalDoor>() != null)
        {
            collision.gameObject.GetComponent<NormalDoor>().CheckIfClosed();
            
            if (collision.gameObject.GetComponent<NormalDoor>().IsClosed)
            {
                CommandPromptEvent.TriggerGameEvent("DataSet Type: E(ast)");
                // Moves the player 3.6 units to the right.
                transform.SetPositionAndRotation(transform.position + new Vector3(3.6f, 0, 0), transform.rotation);
                var health = playerEntityStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue();
                playerEntityStats.AddSpecificModifierToStat(new Modifier(new Health(), 
                    PlayerMainController.PlayerMainControllerInstance.maxHealth - health));
                healthBarStatsUI.UpdateCurrentHealth(null);
            }
            Resources.UnloadUnusedAssets();
        }
    }

    private void HandleSouthDoorCollision(Collider2D collision)
    {
        if (collision.GetComponent<NormalDoor>() != null)
        {
            collision.gameObject.GetComponent<NormalDoor>().CheckIfClosed();

            if (collision.gameObject.GetComponent<NormalDoor>().IsClosed)
            {
                CommandPromptEvent.TriggerGameEvent("DataSet Type: S(outh)");
                // Moves the player 2.6 units down.
                transform.SetPositionAndRotation(transform.position + new Vector3(0, -2.6f, 0), transform.rotation);
                var health = playerEntityStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue();
                playerEntityStats.AddSpecificModifierToStat(new Modifier(new Health(), 
                    PlayerMainController.PlayerMainControllerInstance.maxHealth - health));
                healthBarStatsUI.UpdateCurrentHealth(null);
            }
            Resources.UnloadUnusedAssets();
        }
    }

    private void HandleWestDoorCollision(Collider2D collision)
    {
        if (collision.GetComponent<NormalDoor>() != null)
        {
            collision.gameObject.GetComponent<NormalDoor>().CheckIfClosed();
            
            if (collision.gameObject.GetComponent<NormalDoor>().IsClosed)
            {
                CommandPromptEvent.TriggerGameEvent("DataSet Type: W(est)");
                // Moves the player 3.6 units to the left.
                transform.SetPositionAndRotation(transform.position + new Vector3(-3.6f, 0, 0), transform.rotation);
                var health = playerEntityStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue();
                playerEntityStats.AddSpecificModifierToStat(new Modifier(new Health(),
                    PlayerMainController.PlayerMainControllerInstance.maxHealth - health));
            }
            // For this door the health bar refresh runs on every NormalDoor touch, not only when
            // the player moves.
            healthBarStatsUI.UpdateCurrentHealth(null);
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Deals damage once per second while contact lasts; the loop stops when the enemy is destroyed
    /// or any exit event stops it.
    /// </summary>
    IEnumerator MeleeAttack(GameObject enemy)
    {
        while (_isAttacking && enemy != null)
        {
            // Damage per tick is the enemy's AttackDamage, read again each second.
            playerEntityStats.AddSpecificModifierToStat(new Modifier(new Health(),
                -enemy.GetComponent<EntityStats>().GetSpecificModifiedStat(new AttackDamage()).GetModifiedStatValue()));

            if (playerEntityStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue() <= 0 && !_alreadyDead)
            {
                ActionToCommandPrompt();
                _alreadyDead = true;
            }
        
            // Applies the same one-point score loss per tick as a projectile hit.
            if (playerEntityStats.GetSpecificModifiedStat(new VisitedRooms()).GetModifiedStatValue() >= 2)
            {
                score.text =
                    (int.Parse(score.text) - 1)
                    .ToString();
            }

            // The first hit lands as soon as contact begins; later hits come one second apart.
            yield return new WaitForSeconds(1f);
        }
    }
}

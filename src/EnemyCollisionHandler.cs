/*
 * Applies damage, death and item drops for an enemy. Collisions tagged "Attack" and triggers
 * tagged "Ability" are routed through tag-keyed dictionaries to handlers that add a negative
 * Health modifier equal to the hitter's AttackDamage or AbilityDamage. When health reaches zero or
 * below, the room's enemy count is decremented and ActionToCommandPrompt runs the death sequence
 * once. The drop pool is built in Start from the behavior's droppable items, filtered by drop
 * flags shared on the GameController, and dropping a unique item sets its flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class EnemyCollisionHandler : MonoBehaviour
{
    /// <summary>
    /// Guards the death sequence so that score, drop and destruction happen only once even if
    /// several hits land.
    /// </summary>
    private bool _alreadyDead;
    public BasicBehavior behavior;
    public EntityStats enemyStats;
    private const float TotalDropProbability = 1f;
    private List<GameObject> _possibleDroppableItems;
    private Dictionary<string, Action<Collision2D>> _collisionActions;
    private Dictionary<string, Action<Collider2D>> _triggerActions;
    private GameController _gameController;

    private void Awake()
    {
        _collisionActions = new Dictionary<string, Action<Collision2D>>();
        _triggerActions = new Dictionary<string, Action<Collider2D>>();
        _possibleDroppableItems = new List<GameObject>();
        // Il dizionario assegna ad ogni oggetto del gioco un metodo appropriato da usare quando si verifica una collisione.
        _collisionActions.Add("Attack", HandleAttackCollision);
        _triggerActions.Add("Ability", HandleAbilityCollision);
        // The GameController's static instance must already be set when this enemy wakes, because
        // both the drop list and the drop flags use it.
        _gameController = GameController.GameControllerInstance;
    }

    public void Start()
    {
        // The pool is fixed at this point. Flags that other enemies set later do not remove
        // entries from it; only the priority branches of DropItem recheck them.
        CreatDropItemList();
    }

    public void ActionToCommandPrompt()
    {
        if (!_alreadyDead)
        {
            // Set first, so any repeated call returns at once.
            _alreadyDead = true;
            behavior.ActionToCommandPrompt();
            // A drop needs a non-empty pool and canDropItem, which Spawner sets only on the first
            // enemy of a set. The score rises by 100 whether or not an item dropped.
            if (_possibleDroppableItems.Count > 0 && behavior.canDropItem)
            {
                DropItem();
            }

            IncreaseScoreEvent.ScoreUpdated(100);
            Destroy(gameObject);
        }
    }

    //Se un oggetto del gioco tocca il nemico viene chiamato questo metodo che a sua volta fa partire la metodo associato all'oggetto che ha toccato il nemico grazie al dizionario.
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (_collisionActions.TryGetValue(collision.gameObject.tag, out var collisionMethod))
        {
            collisionMethod(collision);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (_triggerActions.TryGetValue(collision.gameObject.tag, out var triggerMethod))
        {
            triggerMethod(collision);
        }
    }
    
    private void HandleAttackCollision(Collision2D collision)
    {
        // A projectile with AttackDamage 3 adds a Health modifier of -3, and the check below reads
        // the modified health that results.
        enemyStats.AddSpecificModifierToStat(new Modifier(new Health(), -collision.gameObject.GetComponent<EntityStats>().GetSpecificModifiedStat(new AttackDamage()).GetModifiedStatValue()));
        
        //Distrugge il proiettile.
        Destroy(collision.gameObject);
        if (enemyStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue() <= 0 && !_alreadyDead)
        {
            // The room count drops before the death sequence, and only while _alreadyDead is still
            // false, so each enemy lowers it once.
            behavior.DecrementRoomCount();
            ActionToCommandPrompt();
            _alreadyDead = true;
        }
    }

    private void HandleAbilityCollision(Collider2D collision)
    {
        // Abilities arrive as triggers and are not destroyed here, so one ability object can
        // damage several enemies.
        enemyStats.AddSpecificModifierToStat(
            new Modifier(new Health(), -collision.gameObject.GetComponent<EntityStats>()
                .GetSpecificModifiedStat(new AbilityDamage()).GetModifiedStatValue()));
        if (enemyStats.GetSpecificModifiedStat(new Health()).GetModifiedStatValue() <= 0 && !_alreadyDead)
        {
            behavior.DecrementRoomCount();
            ActionToCommandPrompt();
            _alreadyDead = true;
        }
    }

    private void CreatDropItemList()
    {
        foreach (var droppableItem in behavior.droppableItems.items)
        {
            // Names are matched exactly, including "ShotgunAttacksItem 1". Each unique item enters
            // the pool only if its flag is still false, PrototypeItem always enters, and items
            // with any other name are never added.
            if (droppableItem.gameObject.name == "FireWallAbilityItem" && !_gameController.fireAbilityWasDropped)
            {
                _possibleDroppableItems.Add(droppableItem);
            }
            else if (droppableItem.gameObject.name == "BombAbilityItem" && !_gameController.bombAbilityWasDropped)
            {
                _possibleDroppableItems.Add(droppableItem);
            }
            else if (droppableItem.gameObject.name == "SinAttacksItem" && !_gameController.circleAttackWasDropped)
            {
                _possibleDroppableItems.Add(droppableItem);
            }
            else if (droppableItem.gameObject.name == "RageAbilityItem" && !_gameController.rageAbilityWasDropped)
            {
                _possibleDroppableItems.Add(droppableItem);
            }
            else if (droppableItem.gameObject.name == "RocketAttacksItem" && !_gameController.rocketAttackWasDropped)
            {
                _possibleDroppableItems.Add(droppableItem);
            }
            else if (droppableItem.gameObject.name == "ShotgunAttacksItem 1" && !_gameController.shotgunAttackWasDropped)
            {
                _possibleDroppableItems.Add(droppableItem);
            }
            else if (droppableItem.gameObject.name == "PrototypeItem")
            {
                _possibleDroppableItems.Add(droppableItem);
            }
        }
    }

    private void DropItem()
    {
        // The int overload of Random.Range excludes the upper bound, so with three items the index
        // is 0, 1 or 2; the caller guarantees at least one item.
        var randomDropIndex = UnityEngine.Random.Range(0, _possibleDroppableItems.Count);
        var randomDropProbability = UnityEngine.Random.Range(0f, TotalDropProbability);

        // The roll is between 0 and 1 and is never above the total, so every branch condition
        // reduces to the dropped flags and the pool: fire wall first, then rage, then bomb, each
        // while it is in this enemy's pool, then a random pool item.
        if (randomDropProbability <= TotalDropProbability && !_gameController.fireAbilityWasDropped &&
            _possibleDroppableItems.Exists(item => item.gameObject.name == "FireWallAbilityItem"))
        {
            // The pool entry stays in the list; only the shared flag is set.
            Instantiate(_possibleDroppableItems.Find(item => item.gameObject.name == "FireWallAbilityItem").gameObject,
                transform.position, Quaternion.identity);
            _gameController.fireAbilityWasDropped = true;
        }
        else if (randomDropProbability <= TotalDropProbability && !_gameController.rageAbilityWasDropped &&
                 _possibleDroppableItems.Exists(item => item.gameObject.name == "RageAbilityItem"))
        {
            Instantiate(_possibleDroppableItems.Find(item => item.gameObject.name == "RageAbilityItem").gameObject,
                transform.position, Quaternion.identity);
            _gameController.rageAbilityWasDropped = true;
        }
        else if (randomDropProbability <= TotalDropProbability && !_gameController.bombAbilityWasDropped &&
                 _possibleDroppableItems.Exists(item => item.gameObject.name == "BombAbilityItem"))
        {
            Instantiate(_possibleDroppableItems.Find(item => item.gameObject.name == "BombAbilityItem").gameObject,
                transform.position, Quaternion.identity);
            _gameController.bombAbilityWasDropped = true;
        }
        else if (randomDropProbability <= TotalDropProbability)
        {
            // The fallback spawns the randomly indexed pool item without checking flags, then
            // removes it from the pool if it is one of the six named items.
            Instantiate(_possibleDroppableItems[randomDropIndex].gameObject,
                transform.position, Quaternion.identity);
            RemoveMarkedItemsFromList(_possibleDroppableItems[randomDropIndex]);
        }
    }

    /// <summary>
    /// Removes a named unique item from this enemy's pool and sets its shared flag. PrototypeItem
    /// and any other name are left in place, so they can drop again.
    /// </summary>
    private void RemoveMarkedItemsFromList(GameObject item)
    {
        if (item.gameObject.name == "FireWallAbilityItem")
        {
            _possibleDroppableItems.Remove(item);
            _gameController.fireAbilityWasDropped = true;
        }
        else if (item.gameObject.name == "BombAbilityItem")
        {
            _possibleDroppableItems.Remove(item);
            _gameController.bombAbilityWasDropped = true;
        }
        else if (item.gameObject.name == "SinAttacksItem")
        {
            _possibleDroppableItems.Remove(item);
            _gameController.circleAttackWasDropped = true;
        }
        else if (item.gameObject.name == "RageAbilityItem")
        {
            _possibleDroppableItems.Remove(item);
            _gameController.rageAbilityWasDropped = true;
        }
        else if (item.gameObject.name == "RocketAttacksItem")
        {
            _possibleDroppableItems.Remove(item);
            _gameController.rocketAttackWasDropped = true;
        }
        else if (item.gameObject.name == "ShotgunAttacksItem 1")
        {
            _possibleDroppableItems.Remove(item);
            _gameController.shotgunAttackWasDropped = true;
        }
    }
}

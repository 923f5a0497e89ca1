/*
 * Plays the tutorial room with simulated keys to check walking, dashing, using a test terminal and
 * picking up a drop item, with helpers for placing and picking up items in an abstract base class.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shared moves of a player in the tutorial room: dropping and picking up items.
/// </summary>
public abstract class PlayerActionTest : GameTest
{
    /// <summary>
    /// Spawns the first drop prefab whose name matches; First throws if none does.
    /// </summary>
    protected static GameObject DropItem(string itemName, float x, float y) =>
        Object.Instantiate(Prefabs.droppables.items.First(item => item.name == itemName), new Vector3(x, y, 0), Quaternion.identity);

    /// <summary>
    /// Lays the named drop item at the player's feet and presses E on it.
    /// </summary>
    protected static void PickUp(string itemName, float x = 0, float y = 0)
    {
        DropItem(itemName, x, y);
        PutPlayerAt(x, y);
        // The short waits let the game register the player over the item before E, and act on E
        // before the caller checks the result.
        Engine.Wait(0.1f);
        Engine.Do("key press E");
        Engine.Wait(0.1f);
    }
}

public class PlayerTests : PlayerActionTest
{
    private static Vector3 Position => PlayerMainController.Player.transform.position;

    [Fact]
    public void WasdMovesAtMovementSpeedAndStopsOnRelease()
    {
        StartGame();
        Engine.Do("key down W");
        Engine.Do("key down D");
        Engine.Wait(0.4f);
        Engine.Do("key up W");
        Engine.Do("key up D");
        Engine.Wait(0.2f);

        // Diagonal movement at speed 5 for 0.4 s covers 2 units, split over both axes: 2 / √2 ≈
        // 1.41 each.
        var step = 5 * 0.4f / (float)System.Math.Sqrt(2);
        Assert.Equal(step, Position.x, 0.1f);
        Assert.Equal(step, Position.y, 0.1f);
    }

    [Fact]
    public void SpaceDashesAlongTheLastDirectionOncePerCooldown()
    {
        StartGame();
        Engine.Do("key down A");
        Engine.Wait(0.2f);
        Engine.Do("key up A");
        Engine.Do("key press Space");
        Engine.Wait(0.05f);
        Engine.Do("key down S");
        Engine.Wait(0.35f);
        Engine.Do("key up S");

        // x expects -1 from 0.2 s of walking left at 5, plus 20 × 0.2 = 4 from the dash, giving
        // -5; y counts only 0.2 s of the S press, giving -1.
        Assert.Equal(-1 - 20 * 0.2f, Position.x, 0.15f);
        Assert.Equal(-5 * 0.2f, Position.y, 0.15f);
        Assert.True(Player.movementActive);

        var before = Position;
        // A second press right after the first dash must not move the player at all.
        Engine.Do("key press Space");
        Engine.Wait(0.3f);
        Assert.Equal(before, Position);

        Engine.Wait(0.5f);
        Engine.Do("key down D");
        Engine.Wait(0.05f);
        Engine.Do("key press Space");
        Engine.Do("key up D");
        Engine.Wait(0.3f);
        // Once the cooldown has run, a dash to the right must carry the player back past x = -1.
        Assert.True(Position.x > -1, $"no second dash, x = {Position.x}");
    }

    [Fact]
    public void TestTerminalWritesItsHandlersToTheLog()
    {
        StartGame();
        // The test terminal is expected at (4, 2) of the tutorial room, and its two handlers must
        // log in this order.
        PutPlayerAt(4, 2);
        Engine.Wait(0.1f);
        Engine.Do("key press E");
        Engine.Wait(0.1f);

        var log = Log.ToString();
        Assert.Contains("This is already working!!! Great Success", log);
        Assert.Contains("The following stats will be adjusted: ", log);
        Assert.Contains("AttackDamage: +5", log);
        Assert.Contains("MovementSpeed: +1", log);
        Assert.True(log.IndexOf("Great Success") < log.IndexOf("stats will be adjusted"));
    }

    [Fact]
    public void EOnlyReachesTheItemThePlayerStandsIn()
    {
        StartGame();
        DropItem("FireWallAbilityItem", 3, -2);
        // E pressed away from the item, and E pressed after walking off it, must both leave slot
        // one empty.
        Engine.Do("key press E");
        Engine.Wait(0.1f);
        PutPlayerAt(3, -2);
        Engine.Wait(0.1f);
        PutPlayerAt(0, -2);
        Engine.Wait(0.1f);
        Engine.Do("key press E");
        Engine.Wait(0.1f);
        Assert.Null(Player.playerAbilityController.standardAbilitySpawner.abilitySlotOne);

        PutPlayerAt(3, -2);
        Engine.Wait(0.1f);
        Engine.Do("key press E");
        Engine.Wait(0.1f);
        Assert.Same(Prefabs.firewallAbility, Player.playerAbilityController.standardAbilitySpawner.abilitySlotOne);
    }
}

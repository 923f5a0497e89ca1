/*
 * Starts a game, collects an ability item and presses its number key through engine input
 * commands, then inspects the live objects: the firewall ring's shape and lifetime, the rage
 * attack-speed bonus and its wing sprites, the three bomb waves, an enemy dying on the exact ring
 * contact that empties its health, and keys that spawn nothing before their item. Each Use presses
 * once and then advances game time, so the waits decide when each press lands against the
 * ability's duration and cooldown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests : PlayerActionTest
{
    private static StandardAbilitySpawner Slots => Player.playerAbilityController.standardAbilitySpawner;

    private static SpriteRenderer[] Wings() => All<SpriteRenderer>().Where(sprite => sprite.name.StartsWith("OverdriveWings")).ToArray();

    private static void Use(string key, float wait)
    {
        Engine.Do("key press " + key);
        Engine.Wait(wait);
    }

    [Fact]
    public void FirewallRingCirclesThePlayerForThreeSecondsOnAlpha1()
    {
        StartGame();
        PickUp("FireWallAbilityItem");
        Assert.Same(Prefabs.firewallAbility, Slots.abilitySlotOne);

        Use("Alpha1", 0.5f);
        var ring = All<FirewallObject>();
        Assert.Equal(8, ring.Length);
        // The distance is taken from the world origin, so this expects the player at the origin
        // when the ring appears.
        Assert.All(ring, fire => Assert.Equal(1f, fire.transform.position.magnitude, 0.05f));
        var angles = ring.Select(fire => Mathf.Atan2(fire.transform.position.y, fire.transform.position.x)).OrderBy(a => a).ToArray();
        // Pairs each sorted angle with the one before it: eight fires 45 degrees apart give seven
        // gaps of pi/4, and the wrap from the last back to the first is not checked.
        Assert.All(angles.Skip(1).Zip(angles), pair => Assert.Equal(Mathf.PI / 4, pair.First - pair.Second, 0.05f));

        // Timeline from the first press: the presses at 0.5 s and 3.1 s bring no ring, and the
        // press at 5.1 s does, so the cooldown ends between those two.
        Use("Alpha1", 2.6f);
        Assert.Empty(All<FirewallObject>());
        Use("Alpha1", 2f);
        Assert.Empty(All<FirewallObject>());
        Use("Alpha1", 0.1f);
        Assert.Equal(8, All<FirewallObject>().Length);
    }

    [Fact]
    public void RageModeRaisesAttackSpeedForThreeSecondsOnAlpha2()
    {
        StartGame();
        PickUp("RageAbilityItem");
        // 3 is the base attack speed, the item alone adds 1 and active rage adds 5.
        Assert.Equal(3 + 1, StatOf(Player.entityStats, new AttackSpeed()));

        Use("Alpha2", 0.1f);
        Assert.Equal(3 + 1 + 5, StatOf(Player.entityStats, new AttackSpeed()));
        Assert.Single(Wings());

        // Bonus and wings are gone 3.1 s after the first press; a press then is refused, while one
        // at 4.1 s applies the bonus again.
        Use("Alpha2", 3f);
        Assert.Equal(3 + 1, StatOf(Player.entityStats, new AttackSpeed()));
        Assert.Empty(Wings());
        Use("Alpha2", 0.1f);
        Assert.Equal(3 + 1, StatOf(Player.entityStats, new AttackSpeed()));
        Engine.Wait(0.9f);
        Use("Alpha2", 0.1f);
        Assert.Equal(3 + 1 + 5, StatOf(Player.entityStats, new AttackSpeed()));
    }

    [Fact]
    public void BombThrowsThreeWavesOfEightOnAlpha3()
    {
        StartGame();
        PickUp("BombAbilityItem");

        Use("Alpha3", 0.05f);
        Assert.Equal(8, All<BombObject>().Length);
        PutPlayerAt(2, 0);
        Engine.Wait(0.2f);
        var bombs = All<BombObject>().Select(bomb => bomb.transform.position).ToArray();
        Assert.Equal(24, bombs.Length);
        // The 24 positions sum to about zero, so the waves stay centred on the origin where they
        // were thrown rather than following the player to (2, 0); no two bombs share a position.
        Assert.True(bombs.Aggregate(Vector3.zero, (sum, bomb) => sum + bomb).magnitude < 0.01f, "the waves left from the player's new place");
        Assert.Equal(24, bombs.Distinct().Count());

        // From the first press: bombs are gone by 1.25 s, a press at 1.25 s throws nothing, and
        // one at 4.25 s throws eight again.
        Engine.Wait(1f);
        Assert.Empty(All<BombObject>());
        Use("Alpha3", 0.1f);
        Assert.Empty(All<BombObject>());
        Engine.Wait(2.9f);
        Use("Alpha3", 0.05f);
        Assert.Equal(8, All<BombObject>().Length);
    }

    [Fact]
    public void EnemyDiesOnTheRingContactThatTakesItsHealthToZero()
    {
        StartGame();
        PickUp("FireWallAbilityItem");
        var melee = All<MeeleBehavior>().Single();
        var health = melee.GetComponent<EntityStats>();

        Use("Alpha1", 0f);
        // 180 frames of 1/60 s cover three seconds; the loop stops early once the enemy is
        // destroyed, since a destroyed Unity object tests false.
        for (var frame = 0; frame < 180 && melee; frame++)
        {
            Engine.Wait(1 / 60f);
            // An enemy that still exists must have positive health, so it has to be removed on the
            // same frame that brings it to zero.
            Assert.True(!melee || StatOf(health, new Health()) > 0, "an enemy at zero health is still alive");
        }

        Assert.False(melee);
        Assert.Equal(1, Tutorial.GetEnemyCount());
        Assert.Equal("100", Text("Score"));
        Assert.Contains("Fixed Bug!", Engine.RenderScreen());
    }

    [Fact]
    public void AbilityKeysDoNothingUntilTheirItemIsCollected()
    {
        StartGame();
        Use("Alpha1", 0.1f);
        Use("Alpha2", 0.1f);
        Use("Alpha3", 0.1f);

        // No ability object exists, attack speed keeps its base 3, and nothing about a missing
        // behaviour is logged.
        Assert.Empty(All<Ability>());
        Assert.Equal(3, StatOf(Player.entityStats, new AttackSpeed()));
        Assert.DoesNotContain("no appropriate behavior", Log.ToString());
    }
}
